/*
 * Pause screen that turns button taps into notifications: resume, restart, back to the Menu scene,
 * or options, after a click sound.
 */
using UnityEngine;
using IceEngine.Patterns;

public class PauseDlg : BaseUI
{
	void OnClick()
	{
		IFacade facade = Facade.Instance;
		facade.SendNotification(Notifications.PLAY_SOUND, "click");
		// The tapped button is read from UICamera.lastHit by its collider's name.
		switch (UICamera.lastHit.collider.gameObject.name)
		{
		case "resumeBtn":
			facade.SendNotification(Notifications.RESUME_GAME);
			break;
		case "restartBtn":
			facade.SendNotification(Notifications.RESTART_GAME);
			break;
		case "menuBtn":
			facade.SendNotification(Notifications.LOAD_GAME, "Menu");
			break;
		case "optionBtn":
			facade.SendNotification(Notifications.SHOW_OPTION, gameObject);
			break;
		}
	}
}
