/*
 * A popup that turns off the buttons of the screen under it while open; confirmBtn runs OnConfirm,
 * which subclasses override, and cancelBtn closes it and turns those buttons back on.
 */
using UnityEngine;
using IceEngine.Patterns;

public class ConfirmDlg : BasePopupUI
{
	public virtual void Show(GameObject parent)
	{
		this.parent = parent;
		Show();
		parentEnabled = false;
	}

	public override void Hide()
	{
		parentEnabled = true;
		base.Hide();
	}

	protected virtual void OnConfirm()
	{
	}

	void OnClick()
	{
		Facade.Instance.SendNotification(Notifications.PLAY_SOUND, "click");
		switch (UICamera.lastHit.collider.gameObject.name)
		{
		case "confirmBtn":
			OnConfirm();
			break;
		case "cancelBtn":
			Hide();
			break;
		}
	}
}
