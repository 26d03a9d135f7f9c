/*
 * Drives the in-game HUD. Start caches child labels, sliders and the speed pointer by name,
 * registers GameMediator and publishes itself through the static instance. Score, combo, coins and
 * multiplier are properties whose setters write straight to labels and whose getters parse the
 * label text back, so those labels are the stored state. Reset and StartGame tween speed through
 * its own setter with Go. The pause label and the Escape key both raise PAUSE_GAME.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Utils;

public class GameUI : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component has started.
	/// </summary>
	public static GameUI instance = null;
	//blood
	bool isPressLeft = false;
	bool isPressRight = false;
	GameObject bloodEffect;

	int selectCar;

	UILabel _scoreTimes;
	UILabel _combosTimesUnits;
	UILabel _combosTimesTens;
	UILabel _coinNum;
    Transform _coinNumTrans;

	Camera uiCamera;

	UILabel _score;
	UILabel _time;
	UILabel _speedUnits;
	UILabel _speedTens;
	UILabel _speedHundred;
	UILabel _test;
	UILabel _highScoreLabel;
	UILabel _achievementSignLabel;
	Transform _achievementSign;
	UISlider leftAcc;
	UISlider rightAcc;
	Transform pointer;
	UISprite magnet;
	UISprite god;
	UISlider nitrogenSlider;
	UISlider nitrogenIconSlider;

	/// <summary>
	/// Each Transform.Find path must match a child of this object. A missing child gives null, and
	/// the chained GetComponent or a later use throws.
	/// </summary>
	void Start()
	{
		instance = this;
		Transform trans = this.transform;
		bloodEffect = trans.Find("BloodEffect").gameObject;

		if(_score==null)
		{
			_score = trans.Find("ScoreTxt").GetComponent<UILabel>();
		}
		_coinNumTrans = trans.Find("CoinNumTxt");
		_coinNum = _coinNumTrans.GetComponent<UILabel>();
		// Seeds the coin label from stored gold. The coinNum setter writes it as text.
		coinNum = LocalDB.gold ;
		if (_time == null)
		{
			_time = trans.Find("TimeTxt").GetComponent<UILabel>();
		}
		if (_speedUnits == null)
		{
			_speedUnits = trans.Find("SpeedTxtUnits").GetComponent<UILabel>();
		}
		if (_speedTens == null)
		{
			_speedTens = trans.Find ("SpeedTxtTens").GetComponent<UILabel> ();
		}
		if (_speedHundred == null)
		{
			_speedHundred = trans.Find("SpeedTxtHundred").GetComponent<UILabel>();
		}
		if (_achievementSignLabel == null)
		{
			_achievementSignLabel = trans.Find("AchievementCue/meter").GetComponent<UILabel>();
		}
		if (_achievementSign == null)
		{
			_achievementSign = trans.Find("AchievementCue");
		}

		if (_scoreTimes == null)
		{
			_scoreTimes = trans.Find("ScoreTimes").GetComponent<UILabel>();
		}
		if (_combosTimesUnits == null)
		{
			_combosTimesUnits = trans.Find("CombosTimesUnits").GetComponent<UILabel>();
		}
		if (_combosTimesTens == null)
		{
			_combosTimesTens = trans.Find("CombosTimesTens").GetComponent<UILabel>();
		}
		if (rightAcc == null)
		{
			rightAcc = trans.Find("RightAcc").GetComponent<UISlider>();
		}
		if (leftAcc == null)
		{
			leftAcc = trans.Find("LeftAcc").GetComponent<UISlider>();
		}
		if (pointer == null)
		{
			pointer = trans.Find("Pointer");
		}
		if (nitrogenIconSlider == null)
		{
			nitrogenIconSlider = trans.Find("NitrogenIconSlider").GetComponent<UISlider>();
		}
		if (nitrogenSlider == null)
		{
			nitrogenSlider = trans.Find("NitrogenSlider").GetComponent<UISlider>();
		}

		if(leftButton == null)
		{
			leftButton = this.transform.Find("leftButton");
		}
		// The touch buttons are shown only when gravity-sensor steering is off.
		leftButton.gameObject.SetActiveRecursively(!LocalDB.isGravitySensor);

		if(rightButton == null)
		{
			rightButton = this.transform.Find("rightButton");
		}
		rightButton.gameObject.SetActiveRecursively(!LocalDB.isGravitySensor);

		if(pause == null)
		{
			pause = this.transform.Find("PauseLabel").gameObject;
		}

		Facade.Instance.RegisterMediator(new GameMediator());

		uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
	}

	void Update()
	{
		// Pause is sent only when the game is not already paused, so repeated Escape presses send
		// it once.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!Global.m_gamePause)
			{
				Facade.Instance.SendNotification(Notifications.PAUSE_GAME);
			}
		}
	}
	
	/// <summary>
	/// Drops the cue in from y 1000 with a 0.6s bounce and fades its label over 1s. It then hides
	/// the cue and parks it back at y 1000 for the next call.
	/// </summary>
	public void ShowAchievementCue()
	{
		_achievementSign.gameObject.SetActiveRecursively(true);
		_achievementSignLabel.alpha = 1;
		_achievementSign.localPosition = new Vector3(0, 1000, 0);
		Go.to(_achievementSign, 0.6f, new GoTweenConfig().localPosition(new Vector3(0, 0, 0)).setEaseType(GoEaseType.BounceOut)
			.onComplete(c => 
			{
				Go.to(_achievementSignLabel, 1f, new GoTweenConfig().floatProp("alpha", 0).onComplete(cc =>
				{
					_achievementSign.gameObject.SetActiveRecursively(false);
					_achievementSign.localPosition = new Vector3(0, 1000, 0);
				}));
			}));
	}

	public Vector3 ScreenPointToUICamera(Vector3 screenPosition)
	{
		return uiCamera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0));
	}

	/// <summary>
	/// Places the popup at the screen point mapped into UI-camera space and flies it to the coin
	/// counter over 1.6s. It then fades its Number label in 0.1s and deactivates it. Only after
	/// that does it add Game.Instance.CoinCap to both gold totals and shake the counter.
	/// </summary>
	public void PlayAddCoinAnimation(Transform scoreAniTrans, Vector3 screenPosition)
	{
		UILabel number = scoreAniTrans.Find("Number").GetComponent<UILabel>();
		number.alpha = 1;
		Vector3 pos = uiCamera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0));
		scoreAniTrans.position = pos;
		GoTweenConfig config = new GoTweenConfig();
		config.position(_coinNumTrans.position);
		config.setEaseType(GoEaseType.BackIn);
		config.onComplete(c=>
		{
			Go.to(number, 0.1f, new GoTweenConfig().floatProp("alpha", 0).onComplete(cc =>
			{
				scoreAniTrans.gameObject.SetActiveRecursively(false);
				
				LocalDB.gold += Game.Instance.CoinCap;
				LocalDB.goldNoConsume += Game.Instance.CoinCap;
				
				Go.to(_coinNumTrans, 0.5f, new GoTweenConfig().shake(new Vector3(2, 1, 1),GoShakeType.Scale,1));
			}));
		});
		Go.to(scoreAniTrans, 1.6f, config);
	}

	/// <summary>
	/// With resetAll false, time and score are kept. In all cases the multiplier returns to 1, the
	/// combo to 0, nitrogen to 1 and the blood effect is hidden.
	/// </summary>
	public void Reset(bool resetAll = true)
	{
		UpdateNitrogen(1);
		scoreTimes = 1;
		combosTimes = 0;
		ShowBlood(0);
		if (resetAll)
		{
			time = 0;
			score = 0;
		}
		speed = 0;

		// Speed is set to 0 first, so the 2s tween climbs from zero to START_CAR_SPEED.z. Each
		// step goes through the speed setter, which moves the needle, digits and sliders.
		Go.to(this, 2f, new GoTweenConfig().floatProp("speed", Global.START_CAR_SPEED.z));
	}

	public void StartGame()
	{
		// Must come before the speed tween, because the speed setter indexes MAX_CAR_SPEED and
		// SPEED_RATE with selectCar.
		selectCar = LocalDB.selectCar;
		leftButton.gameObject.SetActiveRecursively(!LocalDB.isGravitySensor);
		rightButton.gameObject.SetActiveRecursively(!LocalDB.isGravitySensor);
		Go.to(this, 2f, new GoTweenConfig().floatProp("speed", Global.START_CAR_SPEED.z));
	}

	public void ResumeGame()
	{
		leftButton.gameObject.SetActiveRecursively(!LocalDB.isGravitySensor);
		rightButton.gameObject.SetActiveRecursively(!LocalDB.isGravitySensor);
		pause.active = true;
	}

	/// <summary>
	/// An alpha above 0 activates the effect and applies that alpha to every child sprite. An alpha
	/// of 0 or less deactivates it. Returns early while bloodEffect is unset, that is, before
	/// Start.
	/// </summary>
	public void ShowBlood(float alpha = 1)
	{
		if(bloodEffect == null)
		{
			return;
		}

		if(alpha > 0)
		{
			if(!bloodEffect.active)
			{
				bloodEffect.SetActiveRecursively(true);
			}
			UISprite[] sps = bloodEffect.GetComponentsInChildren<UISprite>();
			foreach(var sp in sps)
			{
				sp.alpha = alpha;
			}
		}
		else
		{
			if(bloodEffect.active)
			{
				bloodEffect.SetActiveRecursively(false);
			}
		}
	}

	public int score
	{
		get
		{
			// int.Parse throws if the label text is not a plain integer, so the label must hold a
			// number before this is read.
			return int.Parse(_score.text);
		}
		set
		{
			_score.text = value.ToString();
		}
	}

	public int coinNum
	{
		get
		{
			return int.Parse(_coinNum.text);
		}
		set
		{
			_coinNum.text = value.ToString();
		}
	}

	public int scoreTimes
	{
		get
		{
			return int.Parse(_scoreTimes.text);
		}
		set
		{
			_scoreTimes.text = value.ToString();
		}
	}

	public int combosTimes
	{
		get
		{
			// The count is spread over two labels: the tens text times 10, plus the units text.
			return int.Parse(_combosTimesUnits.text) + int.Parse(_combosTimesTens.text)*10;
		}
		set
		{
			// Equal values skip the update. Note that the getter's parse runs on every set.
			if(value == combosTimes)
			{
				return;
			}

			// Example: 23 shows tens "2" and units "3". A later 7 hides the tens label and resets
			// it to "0", so the getter still reads 7, and units shows "7".
			if(value >= 10)
			{
				_combosTimesTens.gameObject.SetActiveRecursively(true);
				_combosTimesTens.text = (value/10).ToString();
			}
			else if(_combosTimesTens.gameObject.active)
			{
				_combosTimesTens.gameObject.SetActiveRecursively(false);
				_combosTimesTens.text = "0";
			}

			_combosTimesUnits.text = (value%10).ToString();
		}
	}

	public int highScore
	{
		get
		{
			var _rankList = LocalDB.rankList;
			// Entry 0 of rankList is taken as the top score. An empty list gives 0.
			if(_rankList.Count == 0)
			{
				return 0;
			}
			return _rankList[0].score;
		}
	}

	public int achievementSignMeter
	{
		get
		{
			return int.Parse(_achievementSignLabel.text);
		}
		set
		{
			_achievementSignLabel.text = value.ToString();
		}
	}

	float _speedNum = 0;
	public float speed
	{
		get
		{
			return _speedNum;
		}
		set
		{
			// Ignored while selectCar is negative, since it is used below as an array index.
			if(_speedNum == value || selectCar < 0)
			{
				return;
			}


			var max_speed = Global.MAX_CAR_SPEED[selectCar];			

			// Clamps to the selected car's maximum speed.
			_speedNum = value > max_speed ? max_speed : value;

			Vector3 v = pointer.eulerAngles;
			// Needle angle: 90 degrees at rest, falling by SPEED_RATE degrees per unit of speed.
			v.z = 90 - _speedNum * Global.SPEED_RATE[selectCar];
            pointer.eulerAngles = v;

			// Digits example: 123.7 gives units 3, tens 2 and hundreds 1.
			_speedUnits.text = ((int)(_speedNum % 10)).ToString();
            _speedTens.text = ((int)((_speedNum % 100) / 10)).ToString();
            _speedHundred.text = ((int)(_speedNum / 100)).ToString();

			// Reuses value for the slider fill: speed 0 gives 1, and maximum speed gives 0.
			value = 1 - _speedNum / max_speed;
			leftAcc.sliderValue = value;
			rightAcc.sliderValue = value;
		}
	}

	float _nitrogenPercent = 0;
	public float nitrogenPercent
	{
		get
		{
			return _nitrogenPercent;
		}
		set
		{
			if(_nitrogenPercent == value)
			{
				return;
			}
			_nitrogenPercent = value;
			
			// Both sliders get the same value. There is no clamping here, so changeNitrogen can
			// push it outside 0 to 1.
			nitrogenSlider.sliderValue = value;
			nitrogenIconSlider.sliderValue = value;
		}
	}

	int _timeNum = 0;
	public int time
	{
		get
		{
			return _timeNum;
		}
		set
		{
			if(_timeNum == value)
			{
				return;
			}

			_timeNum = value;

			// The raw int is kept in _timeNum. The label is rendered by TimeUtil with 2 and false
			// as further arguments.
			_time.text = TimeUtil.FormatMilliSecondsToString(_timeNum, 2, false);
		}
	}

	public string timeStr
	{
		get
		{
			return _time.text;
		}
	}

	/// <summary>
	/// Dispatches on the name of the last collider hit by UICamera. BtnBrake does nothing.
	/// </summary>
	void OnClick()
	{
		GameObject btnGameObject = UICamera.lastHit.collider.gameObject;
		switch (btnGameObject.name)
		{
		case "BtnBrake":
			break;


		case "PauseLabel":
			// Pausing is allowed only while Running. The pause label stays hidden until ResumeGame
			// reactivates it.
			if (Game.Instance.state != Global.GameState.Running)
			{
				return;
			}
			pause.active = false;
			IvyFacade.Instance.ShowAd(AD_MODE.INT, AD_POS.PAUSE_MENU);
			Facade.Instance.SendNotification(Notifications.PAUSE_GAME);
			break;
		}
	}

	public void OnPressLeft()
	{
		isPressLeft = true;
	}

	public void OnReleaseLeft()
	{
		isPressLeft = false;
	}

	public void OnPressRight()
	{
		isPressRight = true;
	}

	public void OnReleaseRight()
	{
		isPressRight = false;
	}
	
	public void UpdateNitrogen(float percent)
	{
		nitrogenPercent = percent;
	}
	
	/// <summary>
	/// Adds a delta to the current level rather than setting it.
	/// </summary>
	public void changeNitrogen(float percent)
	{
		UpdateNitrogen(nitrogenPercent + percent);
	}

	Transform leftButton;
	Transform rightButton;
	GameObject pause;
}
