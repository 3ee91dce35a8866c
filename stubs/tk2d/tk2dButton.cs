// Stand-in for 2D Toolkit (tk2d): a button that sends its message to its target when clicked.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";

	/// <summary>Stand-in only: the host's click. A disabled button does nothing.</summary>
	public void Click()
	{
		if (enabled && targetObject != null) targetObject.SendMessage(messageName);
	}
}
