using UnityEngine;

public class BasePopupUI : BaseUI
{
	protected GameObject parent;

	// whether the buttons of the screen under the popup take taps
	public bool parentEnabled
	{
		get
		{
			return parent == null || System.Array.TrueForAll(parent.GetComponentsInChildren<Collider>(), c => c.enabled);
		}
		set
		{
			if (parent != null)
			{
				foreach (Collider c in parent.GetComponentsInChildren<Collider>(true))
				{
					c.enabled = value;
				}
			}
		}
	}
}
