using UnityEngine;

public class SelectCarDlg : BaseUI
{
	public int ShortGold;
}
