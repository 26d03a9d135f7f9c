/*
 * On confirm, saves preferences and quits the application.
 */
using UnityEngine;

public class ExitDlg : ConfirmDlg
{
	protected override void OnConfirm()
	{
		LocalDB.save();
		Application.Quit();
	}
}
