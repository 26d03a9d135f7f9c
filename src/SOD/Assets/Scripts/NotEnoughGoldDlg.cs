/*
 * Confirm dialog showing the gold shortfall taken from its car-selection parent; confirming asks
 * for free coins, then hides it.
 */
using IceEngine.Patterns;

public class NotEnoughGoldDlg : ConfirmDlg
{
    protected override void OnConfirm()
    {
		IvyFacade.Instance.ShowFreeCoin();
		Hide();
	}

	public override void Show (UnityEngine.GameObject parent)
	{
		base.Show(parent);
		UILabel gold = transform.Find("shortGold").GetComponent<UILabel>();
		// The parent must have a SelectCarDlg.
		var selectCarScript = parent.GetComponent<SelectCarDlg>();
		gold.text = selectCarScript.ShortGold.ToString();
	}
}
