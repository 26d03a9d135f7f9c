/*
 * Plays named clips from Resources/Sound, each on its own AudioSource added to one GameObject on
 * first use. Instance builds a new mediator when that object is gone. A plain PLAY_SOUND plays
 * once, the other play names loop, and a null body means the background music. Each fetch applies
 * volume and mute from LocalDB, so the option notifications only need to fetch every known source
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using IceEngine.Patterns;
using IceEngine.Interfaces;

// the one sound player of both scenes: sources kept across levels, muted and set by the options in LocalDB
public class SoundMediator : Mediator
{
	const string MUSIC = "bgmusic";

	static SoundMediator instance;
	GameObject player;
	Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

	public static SoundMediator Instance
	{
		get
		{
			// player == null also catches a destroyed object, since Unity's == treats destroyed
			// objects as null.
			if (instance == null || instance.player == null)
			{
				instance = new SoundMediator();
			}
			return instance;
		}
	}

	SoundMediator() : base("SoundMediator", null)
	{
		player = new GameObject("SoundPlayer");
		Object.DontDestroyOnLoad(player);
		ViewComponent = player;
	}

	public override string[] ListNotificationInterests()
	{
		return new string[] { Notifications.PLAY_SOUND, Notifications.PLAY_SOUND_LOOP, Notifications.STOP_SOUND, Notifications.PLAY_BGMUSIC,
			Notifications.SOUND_OFF, Notifications.CHANGE_MUSICVOLUME, Notifications.CHANGE_SOUNDVOLUME };
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
		case Notifications.PLAY_SOUND:
		case Notifications.PLAY_SOUND_LOOP:
		case Notifications.PLAY_BGMUSIC:
			// A null body plays MUSIC, e.g. PLAY_BGMUSIC sent without a name.
			AudioSource source = Source((string)notification.Body ?? MUSIC);
			source.loop = notification.Name != Notifications.PLAY_SOUND;
			source.Play();
			return;
		case Notifications.STOP_SOUND:
			Source((string)notification.Body).Stop();
			return;
		}
		// SOUND_OFF and the volume changes land here and apply the current settings to every
		// source made so far.
		foreach (string name in sources.Keys)
		{
			Source(name);
		}
	}

	AudioSource Source(string name)
	{
		if (!sources.ContainsKey(name))
		{
			sources[name] = player.AddComponent<AudioSource>();
			// Each clip is loaded once per name and kept with its source.
			sources[name].clip = Resources.Load<AudioClip>("Sound/" + name);
		}
		AudioSource source = sources[name];
		source.volume = name == MUSIC ? LocalDB.musicVolume : LocalDB.soundVolume;
		source.mute = LocalDB.soundOff;
		// A muted source is also stopped, so turning sound back on does not resume it until it is
		// played again.
		if (source.mute)
		{
			source.Stop();
		}
		return source;
	}
}
