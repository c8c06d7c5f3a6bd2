// Stand-in for the Java class com.unity3d.player.UnityPlayer: the current activity, and
// UnitySendMessage, which delivers a message to the active GameObject of that name at the end of
// the frame, as Unity delivers messages from the Android side.
namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static readonly object currentActivity = "UnityPlayerActivity";
		public static void UnitySendMessage(string gameObject, string methodName, string message)
		{
			System.Console.WriteLine("[android] UnitySendMessage(" + gameObject + ", " + methodName + ", " + message + ")");
			UnityEngine.UnityHost.Post(gameObject, methodName, message);
		}
	}
}
