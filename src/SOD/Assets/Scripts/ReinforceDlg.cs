/*
 * On confirm, closes itself and sends REINFORCED_CAR.
 */
using IceEngine.Patterns;

public class ReinforceDlg : ConfirmDlg
{
	protected override void OnConfirm()
	{
		Hide();
		Facade.Instance.SendNotification(Notifications.REINFORCED_CAR);
	}
}
