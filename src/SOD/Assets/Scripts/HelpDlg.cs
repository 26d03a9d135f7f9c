/*
 * Help dialog click handler that plays a click sound, then acts on the clicked button's name.
 */
using IceEngine.Patterns;
using UnityEngine;

public class HelpDlg : BaseUI 
{
    void OnClick()
    {
		IFacade facade = Facade.Instance;
		facade.SendNotification(Notifications.PLAY_SOUND, "click");

		GameObject btnGameObject = UICamera.lastHit.collider.gameObject;
        // Names are matched exactly; backBtn returns to the main menu and hides this dialog.
        if (btnGameObject.name.Equals("backBtn"))
        {
            facade.SendNotification(Notifications.SHOW_MAIN);
            Hide();
        }

        if (btnGameObject.name.Equals("rate"))
        {
            facade.SendNotification(Notifications.SHOW_RATE, this.gameObject);
        }
    }
}
