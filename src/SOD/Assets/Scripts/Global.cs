/*
 * Static tuning tables and the state of the current run, shared across scenes. The per-moto arrays
 * are indexed by moto number 0 to MAIN_MOTO_NUM - 1 and have that many entries. The m_ fields hold
 * the run's pause flag, score, distance and multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class Global
{
	public static class GameState
	{
		/// <summary>
		/// Aliases of Game's state constants.
		/// </summary>
		public const int Running = Game.ST_RUN;
		public const int TouchToGo = Game.ST_DEMO;
	}

	public const int MAIN_MOTO_NUM = 4;

	public static bool m_gamePause = false;
	public static float m_score = 0;
	public static float m_distance = 0;
	public static int m_scoreMultiFactor = 1;
	public static int maxNpcCarNum = 4;
	public static int propsType = -1;

	public static readonly Vector3 START_CAR_SPEED = new Vector3(0, 0, 60);
	public static readonly float[] MAX_CAR_SPEED = new float[] { 120, 150, 180, 220 };
	/// <summary>
	/// Each rate is 180 divided by the matching top speed in MAX_CAR_SPEED, e.g. 1.5 for 120 and
	/// about 0.82 for 220.
	/// </summary>
	public static readonly float[] SPEED_RATE = new float[] { 180f / 120, 180f / 150, 180f / 180, 180f / 220 };
	public static readonly Vector3[] CAR_ACCS = new Vector3[] { new Vector3(0, 0, 20), new Vector3(0, 0, 25), new Vector3(0, 0, 30), new Vector3(0, 0, 40) };
	public static readonly float[] MY_CAR_MASS = new float[] { 1, 1.2f, 1.4f, 1.6f };
	public static readonly float[] MY_CAR_DRAG = new float[] { 1, 1, 1.5f, 2 };
	public static readonly float[] SCORE_MULTI_STEP = new float[] { 15, 18, 20, 25 };

	/// <summary>
	/// Indexes are item types: GameScene spins types 0 to 4 and lays any of the seven at random.
	/// </summary>
	public static readonly string[] ITEM_NAME = new string[] { "Nitrogen", "Knife", "Bottle", "Stick", "Treasure", "Coal", "PoliceStation" };

	public static readonly List<Color> SKYBOX_COLOR = new List<Color> { new Color(0.5f, 0.7f, 1), new Color(1, 0.6f, 0.4f), new Color(0.2f, 0.2f, 0.4f) };
	public const float SKYBOX_COLOR_CHANGE_TIME = 30;
	public const float COMBOS_TIME = 3;

	public const string MOTO_ANIMATIONS_RUNNING = "running";
	public const string MOTO_ANIMATIONS_DEATH = "death";
	public const string MOTO_ANIMATIONS_ATTACKING = "attacking";
	public const string MOTO_ANIMATIONS_READYTOATTACKING = "readyToAttacking";
	public const string MOTO_ANIMATIONS_RIDE_ON = "rideOn";
	public const string MOTO_ANIMATIONS_READY_TO_GO = "readyToGo";

	/// <summary>
	/// Base ranks per moto; SelectCarDlg adds the stored upgrade rank to each.
	/// </summary>
	public static readonly int[] CAR_NITROGEN_RANK = new int[] { 1, 2, 3, 4 };
	public static readonly int[] CAR_SCORE_RANK = new int[] { 1, 2, 3, 4 };
	public static readonly int[] CAR_COIN_RANK = new int[] { 1, 2, 3, 4 };
	public const int CAR_NITROGENTIME_CAP_PER_RANK = 1;
	public const int CAR_SCORE_CAP_PER_RANK = 50;
	public const int CAR_COIN_CAP_PER_RANK = 5;
	public const int CAR_BASE_NITROGENTIME_CAP = 3;
	public const int CAR_BASE_SCORE_CAP = 100;
	public const int CAR_BASE_COIN_CAP = 10;

	/// <summary>
	/// Moto 0 costs nothing and LocalDB.Init marks it bought on first start.
	/// </summary>
	public static readonly int[] CAR_PRICE = new int[] { 0, 3000, 8000, 20000 };
	public const int MAX_REINFORCED_RANK = 5;
	/// <summary>
	/// An upgrade from rank r costs (r + 1) times this, so 0 to 1 costs 500 and 4 to 5 costs 2500.
	/// </summary>
	public const int REINFORCE_PRICE_PER_RANK = 500;

	public const string STORE_URL = "market://details?id=com.mypanda.sod";

	// what Game.UpdateScore checks for each achievement, and its reward in gold
	public static readonly string[] ACHIEVEMENT_NAME = new string[] { "Knock out a moto", "Knock out the police", "Ride 100 km", "Ride 500 km",
		"Ride 1000 km", "5 km in a run", "20 km in a run", "50 km in a run", "Race 30 minutes", "Race an hour", "Knock out 200 motos",
		"Knock out 1000 motos", "Knock out 5000 motos", null, null, null, null, null, "Earn 100000 gold", "Earn 1000000 gold" };
	/// <summary>
	/// Aligned by index with ACHIEVEMENT_NAME, both LocalDB.ACHIEVEMENT_NUM long; the null names
	/// carry a 0 reward.
	/// </summary>
	public static readonly int[] ACHIEVEMENT_REWARD = new int[] { 100, 300, 200, 500, 1000, 100, 300, 800, 300, 600, 500, 1000, 3000, 0, 0, 0, 0, 0, 1000, 5000 };
}
