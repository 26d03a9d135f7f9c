/*
 * Shows saved scores numbered from 1, best first, or a placeholder when there are none.
 */
using UnityEngine;
using System.Linq;

public class RankDlg : HelpDlg
{
	public override void Show()
	{
		base.Show();
		var list = LocalDB.rankList;
		transform.Find("list").GetComponent<UILabel>().text = list.Count == 0 ? "No races yet"
			: string.Join("\n", list.Select((r, i) => (i + 1) + ". " + r.score).ToArray());
	}
}
