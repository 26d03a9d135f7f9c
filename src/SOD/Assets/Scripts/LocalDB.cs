/*
 * Keeps player progress and options in PlayerPrefs, one key per value, behind static properties.
 * Setters only write PlayerPrefs, and save flushes them to storage, so callers set several values
 * and then call save once. Init seeds defaults on first start, with the gravitySensor key as the
 * marker. The rank list is stored as one comma-joined string of scores.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class RankInfo
{
	public int score;
}

public class LocalDB
{
	/// <summary>
	/// Also the number of keys achievement0 to achievement19 that hasNewAchievements counts.
	/// </summary>
	public const int ACHIEVEMENT_NUM = 20;
	public const int RANK_NUM = 20;

	public static void Init()
	{
		// The branch writes gravitySensor, so it runs until the first save; it marks moto 0 owned
		// so a new player can start a run.
		if (!PlayerPrefs.HasKey("gravitySensor"))
		{
			gravitySensor = 1;
			setCarPurchased(0);
			save();
		}
	}

	public static void save()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Int and bool values read 0 or false when the key is missing, and bools are stored as 1 or 0.
	/// </summary>
	public static int gold { get { return PlayerPrefs.GetInt("gold"); } set { PlayerPrefs.SetInt("gold", value); } }
	public static int goldNoConsume { get { return PlayerPrefs.GetInt("goldNoConsume"); } set { PlayerPrefs.SetInt("goldNoConsume", value); } }
	public static int selectCar { get { return PlayerPrefs.GetInt("selectCar"); } set { PlayerPrefs.SetInt("selectCar", value); } }
	public static bool isGravitySensor { get { return PlayerPrefs.GetInt("isGravitySensor") == 1; } set { PlayerPrefs.SetInt("isGravitySensor", value ? 1 : 0); } }
	/// <summary>
	/// Reads 1 before anything is stored, the same value Init writes.
	/// </summary>
	public static float gravitySensor { get { return PlayerPrefs.GetFloat("gravitySensor", 1); } set { PlayerPrefs.SetFloat("gravitySensor", value); } }
	public static bool hasClickedAchievementDlg { get { return PlayerPrefs.GetInt("hasClickedAchievementDlg") == 1; } set { PlayerPrefs.SetInt("hasClickedAchievementDlg", value ? 1 : 0); } }
	public static bool hasAttackingMoto { get { return PlayerPrefs.GetInt("hasAttackingMoto") == 1; } set { PlayerPrefs.SetInt("hasAttackingMoto", value ? 1 : 0); } }
	public static int destroyMotoNum { get { return PlayerPrefs.GetInt("destroyMotoNum"); } set { PlayerPrefs.SetInt("destroyMotoNum", value); } }
	public static int destroyPoliceCarNum { get { return PlayerPrefs.GetInt("destroyPoliceCarNum"); } set { PlayerPrefs.SetInt("destroyPoliceCarNum", value); } }
	public static float runDistance { get { return PlayerPrefs.GetFloat("runDistance"); } set { PlayerPrefs.SetFloat("runDistance", value); } }
	public static bool soundOff { get { return PlayerPrefs.GetInt("soundOff") == 1; } set { PlayerPrefs.SetInt("soundOff", value ? 1 : 0); } }
	/// <summary>
	/// Volumes read 1, full, when unset.
	/// </summary>
	public static float musicVolume { get { return PlayerPrefs.GetFloat("musicVolume", 1); } set { PlayerPrefs.SetFloat("musicVolume", value); } }
	public static float soundVolume { get { return PlayerPrefs.GetFloat("soundVolume", 1); } set { PlayerPrefs.SetFloat("soundVolume", value); } }
	public static float runTime { get { return PlayerPrefs.GetFloat("runTime"); } set { PlayerPrefs.SetFloat("runTime", value); } }

	// achievements reached whose reward is not taken yet
	public static int hasNewAchievements
	{
		// Returns a count, not a flag; e.g. two reached and uncollected achievements give 2.
		get { return Enumerable.Range(0, ACHIEVEMENT_NUM).Count(i => getAchievementStatus(i) == 1); }
	}

	// 0 not reached, 1 reached, 2 reward taken
	public static int getAchievementStatus(int i)
	{
		// A missing key reads 0, not reached.
		return PlayerPrefs.GetInt("achievement" + i);
	}

	public static void saveAchievement(int i, int status)
	{
		PlayerPrefs.SetInt("achievement" + i, status);
	}

	public static List<RankInfo> rankList
	{
		get
		{
			string s = PlayerPrefs.GetString("rankList");
			// An empty or missing string gives an empty list; splitting "" would give one empty
			// entry that int.Parse throws on.
			return s.Length == 0 ? new List<RankInfo>() : s.Split(',').Select(v => new RankInfo { score = int.Parse(v) }).ToList();
		}
		set
		{
			// Scores are joined without spaces, e.g. 900,450,120.
			PlayerPrefs.SetString("rankList", string.Join(",", value.Select(r => r.score.ToString()).ToArray()));
		}
	}

	// a run's score enters the rank list, best first, as many as it keeps
	public static void addScore(int score)
	{
		List<RankInfo> list = rankList;
		list.Add(new RankInfo { score = score });
		// The lowest scores fall off past RANK_NUM, and a score below all 20 kept ones is dropped
		// at once; ties keep stored order, so a new equal score goes after the older.
		rankList = list.OrderByDescending(r => r.score).Take(RANK_NUM).ToList();
	}

	public static bool isCarPurchased(int car)
	{
		// Only a stored 1 counts as bought.
		return PlayerPrefs.GetInt("carPurchased" + car) == 1;
	}

	public static void setCarPurchased(int car)
	{
		PlayerPrefs.SetInt("carPurchased" + car, 1);
	}

	// an upgrade raises the moto's nitrogen, score and coin ranks together
	public static int getReinforcedRank(int car) { return PlayerPrefs.GetInt("reinforced" + car); }
	public static void setReinforcedRank(int car, int rank) { PlayerPrefs.SetInt("reinforced" + car, rank); }
	public static int getReinforcedNitrogenRank(int car) { return getReinforcedRank(car); }
	public static int getReinforcedScoreRank(int car) { return getReinforcedRank(car); }
	public static int getReinforcedCoinRank(int car) { return getReinforcedRank(car); }
}
