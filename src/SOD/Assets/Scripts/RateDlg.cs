/*
 * On confirm, opens the store page and closes the popup.
 */
using UnityEngine;

public class RateDlg : ConfirmDlg
{
	protected override void OnConfirm()
	{
		Application.OpenURL(Global.STORE_URL);
		Hide();
	}
}
