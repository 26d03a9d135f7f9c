/*
 * Runs the main menu. Start initialises LocalDB, subscribes the free-gold handler, registers
 * UIMediator, caches the buttons named in btnNames and slides them in. OnClick routes each button
 * name to a notification, usually hiding the menu, and dismisses the hand hint until the
 * achievement button has been clicked. Update debounces Escape/Home into SHOW_EXIT and pulses the
 * play button's scale. The hint's position is passed through HandDlg's static Positions table.
 */
using UnityEngine;
using System.Collections.Generic;
using IceEngine.Patterns;

public class MainMenu : BaseUI 
{
    /// <summary>
    /// True means an exit request may be sent. It is cleared for about one second after each
    /// request.
    /// </summary>
    bool shouldExited = true;

    public enum TWEEN_DIRECTION : int
    {
        VERTICAL = 0,
        HORIZONTAL = 1
    }

    string[] btnNames = new string[] { "play", "help", "more", "rank", "option", "achievement", "title" };

    List<Transform> btns;

	/// <summary>
	/// Credits the granted gold, saves it and refreshes the coin label on the sibling SelectCarDlg.
	/// That path must exist under this object's parent.
	/// </summary>
	void GetFreeGold(int gold)
	{
		LocalDB.gold += gold;
		LocalDB.save();
		IvyFacade.Instance.Toast("You have received " + gold + " free golds.");
		transform.parent.Find("SelectCarDlg/Title/coinNum").GetComponent<UILabel>().text = LocalDB.gold.ToString();
	}

    void Awake()
    {
        // Awake runs before Start, so the ad facade is initialised before Start schedules the
        // banner.
        IvyFacade.Instance.Init();
    }

    void OnDestroy()
    {
        FacadeListener.GetFreeGoldSuccessEvent -= GetFreeGold;
    }

    void Start()
    {
        LocalDB.Init();

		// Removing before adding keeps a single subscription even if Start runs again. OnDestroy
		// removes it.
		FacadeListener.GetFreeGoldSuccessEvent -= GetFreeGold;
		FacadeListener.GetFreeGoldSuccessEvent += GetFreeGold;
		
        Facade.Instance.RegisterMediator(new UIMediator());
        Application.targetFrameRate = 60;

		IceTimer.Start(1, 1,null, ()=>
		{
			ShowBanner();
        });
        // Built once, in btnNames order. Every name must match a child, because showBtns reads
        // each entry's name.
        if (btns == null)
        {
            btns = new List<Transform>();
            foreach (var i in btnNames)
            {
                btns.Add(transform.Find(i));
            }
        }

        playBtn = transform.Find("play");
        Show();

        if (!LocalDB.hasClickedAchievementDlg)
        {
			// Writes the hint's local position into the static table that HandDlg.Show reads, then
			// requests the hint.
			HandDlg.Positions[HandDlg.OPEN_ACHIEVEMENT] = new Vector3(50, -297, 0);
            Facade.Instance.SendNotification(Notifications.SHOW_HAND, HandDlg.OPEN_ACHIEVEMENT);
        }

    }

    float timer;
    void Update()
    {
        // After a request, timer accumulates frame time. Once it passes 1s, the flag is set back
        // and the timer zeroed, so presses within that second are ignored.
        if (!shouldExited)
        {
            if (timer > 1)
            {
                shouldExited = true;
                timer = 0;
            }
            else
            {
                timer += Time.deltaTime;
            }
        }

		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        { 
            if (shouldExited)
            {
                shouldExited = false;
                CallBack();
            }
        }

		// Every 25 frames the play button tweens over 0.5s to a scale of 1.05 or 1/1.05 (about
		// 0.952), alternating via hasReachEnd.
		++frameCounter;
		if (frameCounter % 25 == 0)
		{
			if(hasReachEnd)
			{
                Go.to(playBtn, 0.5f, new GoTweenConfig().scale(1.05f));
				hasReachEnd = false;
			}
			else
			{
                Go.to(playBtn, 0.5f, new GoTweenConfig().scale(1/1.05f));
				hasReachEnd = true;
			}
		}
    }
	
    public void ShowBanner()
    {
        IvyFacade.Instance.ShowAd(AD_MODE.MODE_BANNER, AD_POS.POS_BANNER_MIDDLE_BOTTOM);
    }

    public void CallBack()
    {
        Facade.Instance.SendNotification(Notifications.SHOW_EXIT);
    }
	
    public override void Show()
    {
        base.Show();
        showBtns();
        // Showing the menu re-enables the exit key at once, even in the middle of a debounce.
        shouldExited = true;
    }
	
	int frameCounter = 0;
	bool hasReachEnd = false;
	Transform playBtn;

    void OnClick()
    {
        IFacade facade = Facade.Instance;
        // The click sound plays for every hit, including names that match no case.
        facade.SendNotification(Notifications.PLAY_SOUND, "click");

        GameObject btnGameObject = UICamera.lastHit.collider.gameObject;
        switch (btnGameObject.name)
        {
            case "play":
                // Until the achievement button is clicked, each button also dismisses the hand
                // hint.
                if (!LocalDB.hasClickedAchievementDlg)
                {
                    Facade.Instance.SendNotification(Notifications.HIDE_HAND);
                }
                facade.SendNotification(Notifications.SHOW_SELECT_CAR);
                Hide();
                break;
            case "help":
                if (!LocalDB.hasClickedAchievementDlg)
                {
                    Facade.Instance.SendNotification(Notifications.HIDE_HAND);
                }
                facade.SendNotification(Notifications.SHOW_HELP);
                Hide();
                break;
            // The more and rate buttons leave the menu visible. The other handled buttons hide it.
            case "more":
                if (!LocalDB.hasClickedAchievementDlg)
                {
                    Facade.Instance.SendNotification(Notifications.HIDE_HAND);
                }
                IvyFacade.Instance.ShowMoreGame();
                break;
            case "rank":
                if (!LocalDB.hasClickedAchievementDlg)
                {
                    Facade.Instance.SendNotification(Notifications.HIDE_HAND);
                }
                facade.SendNotification(Notifications.SHOW_RANK);
                Hide();
                break;
            // "rate" has no entry in btnNames, so it never slides in, but it still responds if a
            // collider with that name is hit.
            case "rate":
                if (!LocalDB.hasClickedAchievementDlg)
                {
                    Facade.Instance.SendNotification(Notifications.HIDE_HAND);
                }
                facade.SendNotification(Notifications.SHOW_RATE, this.gameObject);
                break;
            case "option":
                if (!LocalDB.hasClickedAchievementDlg)
                {
                    Facade.Instance.SendNotification(Notifications.HIDE_HAND);
                }
                facade.SendNotification(Notifications.SHOW_OPTION, this.gameObject);
                Hide();
                break;
            case "achievement":
                if (!LocalDB.hasClickedAchievementDlg)
                {
                    // Only this button sets the flag that Start checks before showing the hint.
                    LocalDB.hasClickedAchievementDlg = true;
                    Facade.Instance.SendNotification(Notifications.HIDE_HAND);
                }
                facade.SendNotification(Notifications.SHOW_ACHIEVEMENT, this.gameObject);
                Hide();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Takes the button's current local position as its resting spot. The button jumps off-screen
    /// (x 1500 or y -1500, other axes kept) and returns over 0.5s with CubicIn. Calling this
    /// mid-slide would take a partial position as the target.
    /// </summary>
    private void showBtns(TWEEN_DIRECTION direction, Transform trans)
    {
		Vector3 buttonShownPos = trans.localPosition;
        Vector3 pos = buttonShownPos;
        if (direction == TWEEN_DIRECTION.HORIZONTAL)
        {
            pos.x = 1500;
		    trans.localPosition = pos;
        }
        else {
            pos.y = -1500;
			trans.localPosition = pos;
        }

		Go.to(trans, 0.5f, new GoTweenConfig().localPosition(buttonShownPos).setEaseType(GoEaseType.CubicIn));
    }

    private void showBtns()
    {
        foreach(var i in btns)
        {
            if ("play" == i.name)
            {
                showBtns(TWEEN_DIRECTION.HORIZONTAL, i);
            }
            else if ("help" == i.name)
            {
                showBtns(TWEEN_DIRECTION.VERTICAL, i);
            }
            else if ("more" == i.name)
            {
                showBtns(TWEEN_DIRECTION.VERTICAL, i);
            }
            else if ("rank" == i.name)
            {
                showBtns(TWEEN_DIRECTION.VERTICAL, i);
            }
            else if ("option" == i.name)
            {
                showBtns(TWEEN_DIRECTION.VERTICAL, i);
            }
            else if ("achievement" == i.name)
            {
                // The badge shows the number of new achievements when it is positive and is hidden
                // otherwise.
                if (LocalDB.hasNewAchievements > 0)
                {
                    i.Find("sign").gameObject.SetActiveRecursively(true);
                    i.Find("sign/Number").GetComponent<UILabel>().text = LocalDB.hasNewAchievements.ToString();
                }
                else { i.Find("sign").gameObject.SetActiveRecursively(false); }
                showBtns(TWEEN_DIRECTION.VERTICAL, i);
            }
            else if ("title" == i.name)
            {
                // title and play slide in horizontally. The other buttons slide in vertically.
                showBtns(TWEEN_DIRECTION.HORIZONTAL, i);
            }
        }
    }
}
