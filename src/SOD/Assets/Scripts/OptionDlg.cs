/*
 * Options dialog whose buttons toggle sound and steering and step music volume, sound volume and
 * tilt sensitivity. Each tap changes the stored value, sends the matching notification for the
 * sound and volume settings, then saves and redraws the text.
 */
using UnityEngine;
using IceEngine.Patterns;

public class OptionDlg : HelpDlg
{
	public override void Show()
	{
		base.Show();
		Refresh();
	}

	void OnOption(GameObject button)
	{
		IFacade facade = Facade.Instance;
		facade.SendNotification(Notifications.PLAY_SOUND, "click");
		switch (button.name)
		{
		case "sound":
			LocalDB.soundOff = !LocalDB.soundOff;
			facade.SendNotification(Notifications.SOUND_OFF, LocalDB.soundOff);
			break;
		case "music+":
		case "music-":
			LocalDB.musicVolume = Step(LocalDB.musicVolume, button.name, 0.1f, 0, 1);
			facade.SendNotification(Notifications.CHANGE_MUSICVOLUME, LocalDB.musicVolume);
			break;
		case "volume+":
		case "volume-":
			LocalDB.soundVolume = Step(LocalDB.soundVolume, button.name, 0.1f, 0, 1);
			facade.SendNotification(Notifications.CHANGE_SOUNDVOLUME, LocalDB.soundVolume);
			break;
		case "steering":
			LocalDB.isGravitySensor = !LocalDB.isGravitySensor;
			break;
		case "sensor+":
		case "sensor-":
			// Sensitivity moves in halves between 0.5 and 3.
			LocalDB.gravitySensor = Step(LocalDB.gravitySensor, button.name, 0.5f, 0.5f, 3);
			break;
		}
		LocalDB.save();
		Refresh();
	}

	static float Step(float value, string button, float step, float min, float max)
	{
		// The button name's last character picks the sign, the sum is rounded to one decimal so
		// float drift does not build up, then clamped; e.g. music 0.7 with "music+" gives 0.8, and
		// 1.0 + 0.1 clamps back to 1.
		return Mathf.Clamp(Mathf.Round((value + (button.EndsWith("+") ? step : -step)) * 10) / 10, min, max);
	}

	void Refresh()
	{
		// Volumes show as whole percents rounded half up, e.g. 0.7 shows 70%.
		transform.Find("content").GetComponent<UILabel>().text = "Sound " + (LocalDB.soundOff ? "off" : "on")
			+ "\nMusic " + (int)(LocalDB.musicVolume * 100 + 0.5f) + "%\nVolume " + (int)(LocalDB.soundVolume * 100 + 0.5f)
			+ "%\nSteering by " + (LocalDB.isGravitySensor ? "tilt" : "buttons") + "\nTilt sensitivity " + LocalDB.gravitySensor;
	}
}
