/*
 * Shows a help bubble with one of five fixed messages. Show clamps the id, sets the label text,
 * turns the pointer for that id and moves the dialog to Positions[id]. Callers fill in Positions
 * before the dialog is shown.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Factories;

public class HandDlg : BasePopupUI
{
	/// <summary>
	/// These ids also serve as indices into HELP_CONTENTS and Positions, so their order must match.
	/// </summary>
	public static int OPEN_ACHIEVEMENT = 0;
	public static int GET_ACHIEVEMENT = 1;
	public static int UPGRADE_MOTO = 2;
	public static int ATTACKING_MOTO = 3;
	public static int BUYING_MOTO = 4;
	
	const string HELP_OPEN_ACHIEVEMENT = "See all the achievements\n you can be got.";
	const string HELP_GET_ACHIEVEMENT = "Click to get the\n achievement rewards.";
	const string HELP_UPGRADE_MOTO = "Upgrade the moto";
	const string HELP_ATTACKING_MOTO = "Throw to the NPCMoto in a line";
	const string HELP_BUYING_MOTO = "Buy this better moto";

	private Transform pointerContainer;
	private Transform content;

	static readonly string[] HELP_CONTENTS = new string[] {HELP_OPEN_ACHIEVEMENT, HELP_GET_ACHIEVEMENT,HELP_UPGRADE_MOTO, HELP_ATTACKING_MOTO, HELP_BUYING_MOTO};
	/// <summary>
	/// Sized to match HELP_CONTENTS. Entries that are never set stay at the zero vector.
	/// </summary>
	public static Vector3[] Positions = new Vector3[HELP_CONTENTS.Length];

    public void Show(int id)
    {
		// Clamps out-of-range ids: -3 becomes 0 and 9 becomes 4.
		id = id<0 ? 0 : (id>=HELP_CONTENTS.Length? HELP_CONTENTS.Length-1 : id);

		Transform trans = this.transform;
		if(pointerContainer==null)
		{
			pointerContainer = trans.Find("pointerContainer");
		}
		if(content == null)
		{
			content = trans.Find("content");
		}

		content.GetComponent<UILabel>().text = HELP_CONTENTS[id];

		// Only the BUYING_MOTO branch moves the pointer and the text. The other branches change
		// rotation alone.
		if(id == UPGRADE_MOTO)
		{
			pointerContainer.eulerAngles = new Vector3(0, 180, 0);
		}
		else if(id == BUYING_MOTO)
		{
			pointerContainer.localPosition = new Vector3(0, -100, 0);
			pointerContainer.eulerAngles = new Vector3(0, 0, 180);
			content.localPosition = new Vector3(0, -100, 0);
		}
		else if(id == GET_ACHIEVEMENT)
		{
			pointerContainer.eulerAngles = new Vector3(0, 0, 45);
		}
		else
		{
			pointerContainer.eulerAngles = new Vector3(0, 0, 0);
		}

		// The ATTACKING_MOTO entry is treated as a world position. All other entries are local to
		// the parent.
		if(id == ATTACKING_MOTO)
		{
			trans.position = Positions[id];
		}
		else
		{
			trans.localPosition = Positions[id];
		}
		base.Show();
		enabled = true;
    }
}
