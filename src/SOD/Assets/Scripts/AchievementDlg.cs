/*
 * Lists the achievements with their states and pays out rewards. Show writes one line per child
 * named by its index, and points the guide hand at the first achievement whose reward is waiting,
 * or hides the hand if there is none. A tap adds the reward to gold, marks it taken, saves and
 * redraws.
 */
using UnityEngine;
using IceEngine.Patterns;

public class AchievementDlg : HelpDlg
{
	/// <summary>
	/// Indexed by the stored status 0, 1 or 2, and {0} takes the reward.
	/// </summary>
	static readonly string[] STATES = new string[] { "not reached", "tap to get {0} gold", "done" };

	public override void Show()
	{
		base.Show();
		string hand = Notifications.HIDE_HAND;
		for (int i = 0; i < LocalDB.ACHIEVEMENT_NUM; i++)
		{
			Transform item = transform.Find(i.ToString());
			if (item != null)
			{
				item.GetComponent<UILabel>().text = Global.ACHIEVEMENT_NAME[i] + ": "
					+ string.Format(STATES[LocalDB.getAchievementStatus(i)], Global.ACHIEVEMENT_REWARD[i]);
				if (hand == Notifications.HIDE_HAND && LocalDB.getAchievementStatus(i) == 1)
				{
					hand = Notifications.SHOW_HAND;
					HandDlg.Positions[HandDlg.GET_ACHIEVEMENT] = item.localPosition;
				}
			}
		}
		Facade.Instance.SendNotification(hand, HandDlg.GET_ACHIEVEMENT);
	}

	public override void Hide()
	{
		base.Hide();
		Facade.Instance.SendNotification(Notifications.HIDE_HAND);
	}

	// a reached achievement pays its reward once
	void OnAchievement(GameObject button)
	{
		Facade.Instance.SendNotification(Notifications.PLAY_SOUND, "click");
		// The button's name is its index, the same name Show finds it by.
		int i = int.Parse(button.name);
		if (LocalDB.getAchievementStatus(i) == 1)
		{
			LocalDB.gold += Global.ACHIEVEMENT_REWARD[i];
			LocalDB.saveAchievement(i, 2);
			LocalDB.save();
			Show();
		}
	}
}
