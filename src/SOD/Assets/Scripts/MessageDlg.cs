/*
 * Message dialog whose confirm button just hides it, with no other effect.
 */
using IceEngine.Patterns;

public class MessageDlg : ConfirmDlg 
{
    protected override void OnConfirm()
    {
		Hide();
	}
}
