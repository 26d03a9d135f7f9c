/*
 * Moto picker: browses the motos, buys or upgrades the one shown, and starts a run with it. Buying
 * and upgrading go through Ask, which reports missing gold or asks for confirmation and remembers
 * which of the two it asked about; Reinforce later carries out that remembered choice. Refresh
 * redraws the labels after every tap and points the guide hand at buy or upgrade when the player
 * can afford it.
 */
using UnityEngine;
using IceEngine.Patterns;

public class SelectCarDlg : BaseUI
{
	/// <summary>
	/// Gold missing for the last price asked; zero or below when it was affordable.
	/// </summary>
	public int ShortGold;
	int car;
	/// <summary>
	/// Set by Ask and read by Reinforce, with no reset in between.
	/// </summary>
	bool buying;

	public override void Show()
	{
		base.Show();
		car = LocalDB.selectCar;
		Refresh();
	}

	void OnClick()
	{
		IFacade facade = Facade.Instance;
		facade.SendNotification(Notifications.PLAY_SOUND, "click");
		// owned is for the moto shown before the tap; next and prev change car afterward, and
		// Refresh reads ownership again.
		bool owned = LocalDB.isCarPurchased(car);
		switch (UICamera.lastHit.collider.gameObject.name)
		{
		case "next":
			car = (car + 1) % Global.MAIN_MOTO_NUM;
			break;
		case "prev":
			// Browsing wraps: next from moto 3 gives 0, and prev from 0 gives (0 + 4 - 1) % 4 = 3.
			car = (car + Global.MAIN_MOTO_NUM - 1) % Global.MAIN_MOTO_NUM;
			break;
		case "buy":
			if (owned)
			{
				facade.SendNotification(Notifications.SHOW_HAVED_REINFORCED, "You own this moto.");
			}
			else
			{
				Ask(true, "Buy this better moto for ");
			}
			break;
		case "upgrade":
			if (!owned)
			{
				facade.SendNotification(Notifications.SHOW_MOTO_SELECTED_NOT_PURCHASED);
			}
			else if (LocalDB.getReinforcedRank(car) >= Global.MAX_REINFORCED_RANK)
			{
				facade.SendNotification(Notifications.SHOW_HAVED_REINFORCED, "This moto is at the top rank.");
			}
			else
			{
				Ask(false, "Upgrade the moto for ");
			}
			break;
		case "start":
			if (!owned)
			{
				facade.SendNotification(Notifications.SHOW_MOTO_SELECTED_NOT_PURCHASED);
				break;
			}
			// Only an owned moto is saved as selected and started.
			LocalDB.selectCar = car;
			LocalDB.save();
			facade.SendNotification(Notifications.HIDE_SELECT_CAR);
			facade.SendNotification(Notifications.LOAD_GAME, "Game");
			break;
		case "back":
			facade.SendNotification(Notifications.HIDE_SELECT_CAR);
			facade.SendNotification(Notifications.SHOW_MAIN);
			break;
		}
		Refresh();
	}

	int Price(bool buy)
	{
		// The buy price is the moto's CAR_PRICE; the upgrade price grows with the rank, e.g. rank
		// 2 costs 1500.
		return buy ? Global.CAR_PRICE[car] : (LocalDB.getReinforcedRank(car) + 1) * Global.REINFORCE_PRICE_PER_RANK;
	}

	void Ask(bool buy, string question)
	{
		buying = buy;
		// A price of 3000 with 1200 gold gives ShortGold 1800 and the not-enough-gold notice; with
		// exactly 3000 gold it is 0 and the question is asked.
		ShortGold = Price(buying) - LocalDB.gold;
		if (ShortGold > 0)
		{
			Facade.Instance.SendNotification(Notifications.SHOW_NOT_ENOUGH_GOLD);
		}
		else
		{
			Facade.Instance.SendNotification(Notifications.SHOW_REINFORCED_CONFIRMED, question + Price(buying) + " gold?");
		}
	}

	// the purchase or upgrade the player confirmed
	public void Reinforce()
	{
		// The price is taken before the rank rises, so the charge matches the price asked; gold is
		// not checked again here.
		LocalDB.gold -= Price(buying);
		if (buying)
		{
			LocalDB.setCarPurchased(car);
		}
		else
		{
			LocalDB.setReinforcedRank(car, LocalDB.getReinforcedRank(car) + 1);
		}
		LocalDB.save();
		Refresh();
	}

	void Refresh()
	{
		Transform trans = transform;
		int rank = LocalDB.getReinforcedRank(car);
		trans.Find("moto").GetComponent<UILabel>().text = "Moto " + (car + 1) + "/" + Global.MAIN_MOTO_NUM;
		// Each shown rank is the base rank plus the upgrade rank, e.g. the second moto at upgrade
		// rank 3 shows nitrogen 5.
		trans.Find("ranks").GetComponent<UILabel>().text = "Nitrogen " + (Global.CAR_NITROGEN_RANK[car] + rank) + ", score "
			+ (Global.CAR_SCORE_RANK[car] + rank) + ", coin " + (Global.CAR_COIN_RANK[car] + rank) + (rank > 0 ? " (+" + rank + ")" : "");
		bool owned = LocalDB.isCarPurchased(car);
		trans.Find("price").GetComponent<UILabel>().text = owned ? "Owned" : "Price " + Global.CAR_PRICE[car];
		trans.Find("Title/coinNum").GetComponent<UILabel>().text = LocalDB.gold.ToString();
		int hint = owned ? HandDlg.UPGRADE_MOTO : HandDlg.BUYING_MOTO;
		// The hand hides when the next step costs more than the gold held, the moto is at
		// MAX_REINFORCED_RANK, or the dialog is inactive; Price(!owned) is the buy price for an
		// unowned moto and the upgrade price for an owned one.
		if (Price(!owned) > LocalDB.gold || owned && rank >= Global.MAX_REINFORCED_RANK || !gameObject.activeInHierarchy)
		{
			Facade.Instance.SendNotification(Notifications.HIDE_HAND);
		}
		else
		{
			HandDlg.Positions[hint] = trans.Find(owned ? "upgrade" : "buy").localPosition;
			Facade.Instance.SendNotification(Notifications.SHOW_HAND, hint);
		}
	}
}
