/// <summary>
/// String keys for notifications sent through the facade, covering sound, menu, dialog, purchase
/// and game-flow events; in the scripts here PLAY_SOUND carries a sound name such as "click",
/// SHOW_MAIN carries nothing and SHOW_RATE carries the sending dialog's GameObject. Every value is
/// a distinct literal, and it is the value, not the field name, that is sent, so
/// SHOW_MOTO_SELECTED_NOT_PURCHASED goes out as "showNotPurchased". Because these are const fields,
/// their values are copied into each using assembly when it compiles, so changing one means
/// rebuilding those assemblies.
/// </summary>
public sealed class Notifications
{
	// 显示倒计时
	public const string SHOW_COUNTDOWN = "countdown";
	//显示点击屏幕继续画面
	public const string SHOW_TOUCHTOGO = "touchToGo";
	//隐藏点击屏幕继续画面
	public const string HIDE_TOUCHTOGO = "hideTouchToGo";
    //播放音效
    public const string PLAY_SOUND = "playSound";
    //停止音效
    public const string STOP_SOUND = "stopSound";
    //播放音效Loop
    public const string PLAY_SOUND_LOOP = "playSoundLoop";
    //Bg音乐
    public const string PLAY_BGMUSIC = "playBgMusic";
    // 显示主菜单
    public const string SHOW_MAIN = "showMain";
    // 隐场主菜单
    public const string HIDE_MAIN = "hideMain";
    // 显示帮助界面
    public const string SHOW_HELP = "showHelp";
	// 显示设置界面
	public const string SHOW_OPTION = "showOption";
	// 显示成就界面
	public const string SHOW_ACHIEVEMENT = "showAchievement";
	// 显示引导界面
	public const string SHOW_HAND = "showHand";
	// 隐藏引导界面
	public const string HIDE_HAND = "hideHand";
    // 隐藏帮助界面
    public const string HIDE_HELP = "hideHelp";
    // 显示排名top20界面
    public const string SHOW_RANK = "showRank";
    // 显示下载免费界面
    public const string SHOW_RATE = "showRate";
    // 加载游戏关卡
    public const string LOAD_GAME = "loadGame";
	//显示选择配置
	public const string SHOW_SELECT_CAR = "showSelectCar";
	//隐藏选择配置
	public const string HIDE_SELECT_CAR = "hideSelectCar";
	//提示金币不足
	public const string SHOW_NOT_ENOUGH_GOLD = "showNotEnoughGold";
	//提示未购买
	public const string SHOW_MOTO_SELECTED_NOT_PURCHASED = "showNotPurchased";
	//提示已购买
	public const string SHOW_HAVED_REINFORCED = "showHavedReinforced";
	//购买确认
	public const string SHOW_REINFORCED_CONFIRMED = "showReinforcedConfirmed";
	//强化摩托
	public const string REINFORCED_CAR = "reinforcedCar";
	//退出游戏
	public const string SHOW_EXIT = "showExit";
	//开始游戏
	public const string START_GAME = "startGame";
	//重新开始游戏
	public const string RESTART_GAME = "restartGame";
	//游戏暂停
	public const string PAUSE_GAME = "pauseGame";
	//游戏结束
	public const string GAME_OVER = "gameOver";
	//继续游戏
	public const string RESUME_GAME = "resumeGame";
	//声音开关
	public const string SOUND_OFF = "soundOff";
	//音乐音量
	public const string CHANGE_MUSICVOLUME = "changeMusicVolume";
	//音效音量
	public const string CHANGE_SOUNDVOLUME = "changeSoundVolume";
	//添加金币动画
	public const string PLAY_ADDCOIN_ANIMATION = "playAddCoinAnimation";
}
