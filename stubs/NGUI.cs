// Stand-in for the NGUI widgets the menus use: UIPanel.alpha, UILabel.text and UIToggle.value, as
// plain components; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}
