/*
 * Game-over screen: adds the run's score to the saved rank list, saves, then fills the score,
 * distance, coin and best labels.
 */
using UnityEngine;

public class GameOverDlg : PauseDlg
{
	public override void Show()
	{
		// Score and distance are cut to whole numbers, not rounded.
		LocalDB.addScore((int)Global.m_score);
		LocalDB.save();
		base.Show();
		Transform trans = transform;
		trans.Find("score").GetComponent<UILabel>().text = ((int)Global.m_score).ToString();
		trans.Find("distance").GetComponent<UILabel>().text = ((int)Global.m_distance).ToString();
		trans.Find("coins").GetComponent<UILabel>().text = Game.Instance.goldThisTime.ToString();
		trans.Find("best").GetComponent<UILabel>().text = GameUI.instance.highScore.ToString();
	}
}
