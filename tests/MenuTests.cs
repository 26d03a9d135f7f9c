/*
 * Drives the Menu scene through taps, frames and key presses, then checks what the screens show,
 * what LocalDB holds and what reaches the console. Load builds the scene, taking an optional
 * action that sets LocalDB values for the scene to start from. Click, Shown and Text address
 * objects by their path under the UI Root, and Output captures the console text written during an
 * action. Several tests boot again from the persistent data path, so a value that survives the
 * reboot was written to the file.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using IceEngine.Patterns;
using Xunit;
using static SOD.Tests.TestEngine;

namespace SOD.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Path prefix shared by the main menu's buttons.
        /// </summary>
        const string MENU = "UI Root/MainMenu/";

        [Fact]
        public void StartAsksForTheBannerAndGuidesToTheAchievements()
        {
            Load("Menu");
            Assert.Contains("Ivy: ShowAd MODE_BANNER", Output(() => Engine.Frames(60)));
            Assert.True(Shown("UI Root/HandDlg"));
            Assert.Contains("achievements", Text("UI Root/HandDlg/content"));
            // No achievement has been reached yet, so the counter sign over the achievement button
            // stays hidden.
            Assert.False(Shown(MENU + "achievement/sign"));
        }

        [Fact]
        public void SignCountsReachedAchievementsWhoseRewardIsNotTaken()
        {
            // Achievements 0 and 5 are at status 1 and achievement 2 is at status 2. The sign
            // reads 2, so it counts status 1 (reached, reward waiting) and skips status 2 (reward
            // taken). Setting hasClickedAchievementDlg keeps the guide hand away at start.
            Load("Menu", () =>
            {
                LocalDB.saveAchievement(0, 1);
                LocalDB.saveAchievement(5, 1);
                LocalDB.saveAchievement(2, 2);
                LocalDB.hasClickedAchievementDlg = true;
            });
            Assert.False(Shown("UI Root/HandDlg"));
            Assert.Equal("2", Text(MENU + "achievement/sign/Number"));

            Click(MENU + "achievement");
            Assert.Contains("rewards", Text("UI Root/HandDlg/content"));
            // Claiming achievement 0 adds 100 gold and moves it to status 2. A second tap on it,
            // and a tap on achievement 1 (not reached), add nothing more.
            Click("UI Root/AchievementDlg/0");
            Assert.Equal(100, LocalDB.gold);
            Click("UI Root/AchievementDlg/0");
            Click("UI Root/AchievementDlg/1");
            Assert.Equal(100, LocalDB.gold);
            Assert.Equal(2, LocalDB.getAchievementStatus(0));
            Assert.True(Shown("UI Root/HandDlg"));
            // Leaving the dialog hides the hand, and the sign drops to 1 because only achievement
            // 5 is still waiting.
            Click("UI Root/AchievementDlg/backBtn");
            Assert.False(Shown("UI Root/HandDlg"));
            Assert.Equal("1", Text(MENU + "achievement/sign/Number"));
            Click(MENU + "achievement");
            // Claiming the last waiting reward hides the hand straight away.
            Click("UI Root/AchievementDlg/5");
            Assert.False(Shown("UI Root/HandDlg"));
        }

        [Fact]
        public void FirstAchievementClickHidesTheHand()
        {
            Load("Menu");
            Click(MENU + "achievement");
            Assert.True(LocalDB.hasClickedAchievementDlg);
            Assert.False(Shown("UI Root/HandDlg"));
            Assert.True(Shown("UI Root/AchievementDlg"));
            Assert.Contains("Knock out a moto: not reached", Text("UI Root/AchievementDlg/0"));
        }

        [Fact]
        public void HelpRateAndMoreGames()
        {
            Load("Menu");
            Assert.Contains("Ivy: ShowMoreGame", Output(() => Click(MENU + "more")));
            Click(MENU + "help");
            Assert.False(Shown("UI Root/MainMenu"));
            Click("UI Root/HelpDlg/rate");
            Assert.Contains("OpenURL market://", Output(() => Click("UI Root/RateDlg/confirmBtn")));
            Click("UI Root/HelpDlg/backBtn");
            Assert.True(Shown("UI Root/MainMenu"));
            Assert.False(Shown("UI Root/HelpDlg"));
        }

        [Fact]
        public void RankListsTheBestScoresFirst()
        {
            Load("Menu", () =>
            {
                for (int i = 1; i <= 25; i++)
                {
                    LocalDB.addScore(i * 10);
                }
            });
            Click(MENU + "rank");
            string[] lines = Text("UI Root/RankDlg/list").Split('\n');
            Assert.Equal(LocalDB.RANK_NUM, lines.Length);
            Assert.Equal("1. 250", lines[0]);
            Assert.Equal("20. 60", lines[19]);
        }

        [Fact]
        public void OptionsAreKeptAfterARestart()
        {
            Load("Menu");
            Click(MENU + "option");
            // After the reboot below, these taps are expected to leave the gravity sensor on,
            // sensitivity at 1.5, sound volume at 0.9 and sound switched off.
            Click("UI Root/OptionDlg/steering");
            Click("UI Root/OptionDlg/sensor+");
            Click("UI Root/OptionDlg/volume-");
            Click("UI Root/OptionDlg/sound");
            // With sound off, a click request must write no "Audio: click".
            Assert.DoesNotContain("Audio: click", Output(() => Facade.Instance.SendNotification(Notifications.PLAY_SOUND, "click")));

            Engine.Boot(Application.persistentDataPath);
            Assert.True(LocalDB.isGravitySensor);
            Assert.Equal(1.5f, LocalDB.gravitySensor);
            Assert.Equal(0.9f, LocalDB.soundVolume, 3);
            Assert.True(LocalDB.soundOff);
        }

        [Fact]
        public void SoundsPlayThroughOnePlayerInBothScenes()
        {
            Load("Menu");
            // Music starts in Menu and is then checked in Game after two frames. It must still be
            // playing and looping, and at the new 0.5 volume.
            Facade.Instance.SendNotification(Notifications.PLAY_BGMUSIC);
            Engine.LoadScene("Game");
            Engine.Frames(2);
            LocalDB.musicVolume = 0.5f;
            Facade.Instance.SendNotification(Notifications.CHANGE_MUSICVOLUME, 0.5f);
            string output = Output(() => Facade.Instance.SendNotification(Notifications.PLAY_SOUND, "click"));

            // Exactly one "Audio: click" means a single player answers the request across both
            // scenes, rather than one player per scene.
            Assert.Single(Regex.Matches(output, "Audio: click"));
            AudioSource music = Engine.Find("SoundPlayer").GetComponent<AudioSource>();
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal(0.5f, music.volume);
        }

        [Fact]
        public void EscapeAsksBeforeQuittingAndIgnoresASecondEscapeWithinASecond()
        {
            Load("Menu");
            Input.KeyDown(KeyCode.Escape);
            Engine.Frame();
            Assert.True(Shown("UI Root/ExitDlg"));
            // While the exit popup is up, a tap on play must not land: Click returns false.
            Assert.False(Click(MENU + "play"));
            Click("UI Root/ExitDlg/cancelBtn");
            // Escape pressed again right after cancelling must not reopen the dialog. After 60
            // more frames it reopens, and confirming sets quit.
            Input.KeyDown(KeyCode.Escape);
            Engine.Frame();
            Assert.False(Shown("UI Root/ExitDlg"));

            Engine.Frames(60);
            Input.KeyDown(KeyCode.Escape);
            Engine.Frame();
            Click("UI Root/ExitDlg/confirmBtn");
            Assert.True(Engine.quit);
        }

        [Fact]
        public void FreeGoldIsAddedSavedAndShown()
        {
            Load("Menu", () => LocalDB.gold = 20);
            // Worked case: 20 gold plus the 50 granted gives 70. The coin label must show 70, and
            // the value must survive the reboot.
            Assert.Contains("You have received 50 free golds.", Output(() => FacadeListener.GetFreeGoldSuccess(50)));
            Assert.Equal("70", Text("UI Root/SelectCarDlg/Title/coinNum"));
            Engine.Boot(Application.persistentDataPath);
            Assert.Equal(70, LocalDB.gold);
        }
    }
}
