/*
 * Opens and closes the menu dialogs when named notifications arrive. ListNotificationInterests
 * adds this mediator's names to its base's, and HandleNotification maps each name to a Show, Hide
 * or Reinforce call on a dialog fetched with Get; any other name goes to the base handler. Message
 * dialogs take a parent object: the select-car dialog for purchase and reinforce prompts, the main
 * menu for exit, and the notification body for rating.
 */
using UnityEngine;
using System.Linq;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class UIMediator : SceneMediator
{
	public UIMediator() : base("UIMediator")
	{
	}

	public override string[] ListNotificationInterests()
	{
		// The base names stay in the list because the facade delivers only listed names; without
		// them, inherited notifications would never reach the default branch below.
		return base.ListNotificationInterests().Concat(new string[] { Notifications.SHOW_MAIN, Notifications.HIDE_MAIN,
			Notifications.SHOW_HELP, Notifications.HIDE_HELP, Notifications.SHOW_RANK, Notifications.SHOW_OPTION,
			Notifications.SHOW_ACHIEVEMENT, Notifications.SHOW_RATE, Notifications.SHOW_EXIT, Notifications.SHOW_SELECT_CAR,
			Notifications.HIDE_SELECT_CAR, Notifications.SHOW_NOT_ENOUGH_GOLD, Notifications.SHOW_MOTO_SELECTED_NOT_PURCHASED,
			Notifications.SHOW_HAVED_REINFORCED, Notifications.SHOW_REINFORCED_CONFIRMED, Notifications.REINFORCED_CAR }).ToArray();
	}

	public override void HandleNotification(INotification notification)
	{
		// Get<SelectCarDlg>() runs for every notification, including those whose branch never uses
		// selectCar.
		GameObject selectCar = Get<SelectCarDlg>().gameObject;
		switch (notification.Name)
		{
		case Notifications.SHOW_MAIN:
			Get<MainMenu>().Show();
			break;
		case Notifications.HIDE_MAIN:
			Get<MainMenu>().Hide();
			break;
		case Notifications.SHOW_HELP:
			Get<HelpDlg>().Show();
			break;
		case Notifications.HIDE_HELP:
			Get<HelpDlg>().Hide();
			break;
		case Notifications.SHOW_RANK:
			Get<RankDlg>().Show();
			break;
		case Notifications.SHOW_OPTION:
			Get<OptionDlg>().Show();
			break;
		case Notifications.SHOW_ACHIEVEMENT:
			Get<AchievementDlg>().Show();
			break;
		case Notifications.SHOW_RATE:
			// The body must be a GameObject or null; any other type throws InvalidCastException
			// here.
			Get<RateDlg>().Show((GameObject)notification.Body);
			break;
		case Notifications.SHOW_EXIT:
			Get<ExitDlg>().Show(Get<MainMenu>().gameObject);
			break;
		case Notifications.SHOW_SELECT_CAR:
			Get<SelectCarDlg>().Show();
			break;
		case Notifications.HIDE_SELECT_CAR:
			Get<SelectCarDlg>().Hide();
			break;
		case Notifications.SHOW_NOT_ENOUGH_GOLD:
			Get<NotEnoughGoldDlg>().Show(selectCar);
			break;
		case Notifications.SHOW_MOTO_SELECTED_NOT_PURCHASED:
			Ask(Get<MessageDlg>(), selectCar, "Buy this moto first.");
			break;
		case Notifications.SHOW_HAVED_REINFORCED:
			Ask(Get<MessageDlg>(), selectCar, (string)notification.Body);
			break;
		case Notifications.SHOW_REINFORCED_CONFIRMED:
			Ask(Get<ReinforceDlg>(), selectCar, (string)notification.Body);
			break;
		case Notifications.REINFORCED_CAR:
			Get<SelectCarDlg>().Reinforce();
			break;
		default:
			base.HandleNotification(notification);
			break;
		}
	}

	/// <summary>
	/// Shows the dialog over parent, then writes text into the UILabel on its child named
	/// "content"; a dialog lacking that child or label makes the chain throw
	/// NullReferenceException.
	/// </summary>
	static void Ask(ConfirmDlg dlg, GameObject parent, string text)
	{
		dlg.Show(parent);
		dlg.transform.Find("content").GetComponent<UILabel>().text = text;
	}
}
