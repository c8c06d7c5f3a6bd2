// Stand-in for the GoogleIAB billing plug-in: nothing can be paid here, so every purchase stays
// unpaid and nothing is owned.
using UnityEngine;

public static class GoogleIAB
{
	public static void queryInventory(string[] skus) { Debug.Log("[billing] inventory of " + string.Join(", ", skus) + ": nothing owned"); }
	public static void purchaseProduct(string sku) { Debug.Log("[billing] purchase of " + sku + ": unpaid"); }
	public static void consumeProduct(string sku) { Debug.Log("[billing] consume " + sku + ": not owned"); }
}

namespace Assets.Plugins.GoogleIAB.example
{
	public static class GoogleIABEventListener
	{
		public static string productID;
	}
}
