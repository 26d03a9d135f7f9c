/*
 * Routes game-scene notifications to the Game singleton and the scene's screens, adding its own
 * names to those SceneMediator handles. Registering starts the first game. Pause sets the global
 * pause flag before pausing and showing the dialog, and resume and restart hide their dialogs
 * before calling Game.
 */
using System.Linq;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class GameMediator : SceneMediator
{
	public GameMediator() : base("GameMediator")
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		Game.Instance.FirstStart();
	}

	public override string[] ListNotificationInterests()
	{
		return base.ListNotificationInterests().Concat(new string[] { Notifications.SHOW_TOUCHTOGO, Notifications.HIDE_TOUCHTOGO,
			Notifications.SHOW_COUNTDOWN, Notifications.START_GAME, Notifications.PAUSE_GAME, Notifications.RESUME_GAME,
			Notifications.RESTART_GAME, Notifications.GAME_OVER, Notifications.SHOW_OPTION, Notifications.CHANGE_SOUNDVOLUME }).ToArray();
	}

	public override void HandleNotification(INotification notification)
	{
		Game game = Game.Instance;
		switch (notification.Name)
		{
		case Notifications.SHOW_TOUCHTOGO:
			// The name is passed because the default lookup would search for a child called
			// "BaseUI".
			Get<BaseUI>("TouchToGo").Show();
			break;
		case Notifications.HIDE_TOUCHTOGO:
			Get<BaseUI>("TouchToGo").Hide();
			break;
		case Notifications.SHOW_COUNTDOWN:
			Get<CountDownShow>().Show();
			break;
		case Notifications.START_GAME:
			game.StartGame();
			break;
		case Notifications.PAUSE_GAME:
			// RESUME_GAME does not clear this flag in this method.
			Global.m_gamePause = true;
			game.Pause();
			Get<PauseDlg>().Show();
			break;
		case Notifications.RESUME_GAME:
			Get<PauseDlg>().Hide();
			game.Resume();
			break;
		case Notifications.RESTART_GAME:
			Get<PauseDlg>().Hide();
			Get<GameOverDlg>().Hide();
			game.RestartGame();
			break;
		case Notifications.GAME_OVER:
			Get<GameOverDlg>().Show();
			break;
		case Notifications.SHOW_OPTION:
			Get<OptionDlg>().Show();
			break;
		case Notifications.CHANGE_SOUNDVOLUME:
			game.ChangeSoundVolume();
			break;
		default:
			// Names not handled here go to SceneMediator for the hand and scene loading.
			base.HandleNotification(notification);
			break;
		}
	}
}
