/*
 * Drives the pause dialog, the game-over dialog, restart, the menu button and the options dialog
 * end to end. Each test loads a scene through the TestEngine helpers, presses UI objects by
 * hierarchy path and steps frames, then checks what is shown, printed or saved. Crash gives the
 * tests that need a finished run one shared way to end it. Game state lives in statics such as
 * Game, Global and LocalDB, so every test starts again from Load or StartRace instead of reusing
 * an earlier scene.
 */
using UnityEngine;
using Xunit;
using static SOD.Tests.TestEngine;

namespace SOD.Tests
{
    public class PauseTests
    {
        /// <summary>
        /// Prefix for object paths under the in-game HUD, joined with child names in the Find,
        /// Shown and Text calls.
        /// </summary>
        const string HUD = "UI Root/GameUI/";

        /// <summary>
        /// Holds the right steering button until the game-over dialog is shown or 600 frames pass,
        /// then releases it so later input does not start with the button held.
        /// </summary>
        static void Crash()
        {
            UICamera.Press(Engine.Find(HUD + "rightButton"), true);
            // The 600-frame limit keeps the loop finite if no crash happens; the assertions that
            // follow then fail instead of hanging.
            for (int i = 0; i < 600 && !Shown("UI Root/GameOverDlg"); i++)
            {
                Engine.Frame();
            }
            UICamera.Press(Engine.Find(HUD + "rightButton"), false);
        }

        [Fact]
        public void PauseFreezesTheRaceAndResumeLeavesThePausedTimeOut()
        {
            Load("Game");
            // Before the race has started, clicking the pause label must not open the dialog.
            Click(HUD + "PauseLabel");
            Assert.False(Shown("UI Root/PauseDlg"));

            StartRace();
            Engine.Frames(60);
            // Pausing prints an interstitial-ad request tagged for the pause menu, which is
            // captured through Output.
            Assert.Contains("Ivy: ShowAd INT PAUSE_MENU", Output(() => Click(HUD + "PauseLabel")));
            Assert.True(Shown("UI Root/PauseDlg"));
            Assert.False(Shown(HUD + "PauseLabel"));
            // The position and the race timer are taken at the moment of pausing, and both must
            // still hold those values after 120 paused frames.
            float z = Game.mycar_transform.position.z;
            int time = GameUI.instance.time;
            Engine.Frames(120);
            Assert.Equal(z, Game.mycar_transform.position.z);
            Assert.Equal(time, GameUI.instance.time);

            Click("UI Root/PauseDlg/resumeBtn");
            Assert.True(Shown(HUD + "PauseLabel"));
            Assert.False(Shown("UI Root/PauseDlg"));
            Engine.Frames(60);
            Assert.True(Game.mycar_transform.position.z > z);
            // After 60 resumed frames the timer has moved on by 500 to 1600, so the 120 paused
            // frames were not counted.
            Assert.InRange(GameUI.instance.time - time, 500, 1600);

            // The Escape key also pauses, and it sets the global pause flag within one frame.
            Input.KeyDown(KeyCode.Escape);
            Engine.Frame();
            Assert.True(Shown("UI Root/PauseDlg") && Global.m_gamePause);
        }

        [Fact]
        public void GameOverShowsTheRunAndEntersTheRankList()
        {
            // A score of one million is saved before the scene loads, so it stays the best score
            // and the new run ranks below it.
            StartRace(() => LocalDB.addScore(1000000));
            string output = Output(Crash);
            Assert.Contains("Audio: car-collision", output);
            Assert.False(Shown(HUD + "ScoreTxt"));
            // The run's score is truncated to an int to match the text the dialog shows.
            int score = (int)Global.m_score;
            Assert.Equal(score.ToString(), Text("UI Root/GameOverDlg/score"));
            Assert.Equal("1000000", Text("UI Root/GameOverDlg/best"));

            // Rebooting on the same persistent directory reloads the rank list from disk, which
            // proves the run was saved after the stored best.
            Engine.Boot(Application.persistentDataPath);
            Assert.Equal(new[] { 1000000, score }, LocalDB.rankList.ConvertAll(r => r.score));
        }

        [Fact]
        public void RestartClearsTheRunAndCountsDownAfterATouch()
        {
            StartRace();
            Crash();
            // Restart resets the score label, clears the laid items and shows the countdown, which
            // after 120 frames leaves the game waiting for a touch.
            Click("UI Root/GameOverDlg/restartBtn");
            Assert.Equal("0", Text(HUD + "ScoreTxt"));
            Assert.Empty(GameScene.Instance.list_items);
            Assert.True(Shown("UI Root/CountDownShow"));
            Engine.Frames(120);
            Assert.Equal(Global.GameState.TouchToGo, Game.Instance.state);

            // The touch is held through 300 frames, and during them the start sound and the
            // looping background music are printed.
            Input.Touch(true);
            string output = Output(() => Engine.Frames(300));
            Input.Touch(false);
            Assert.Contains("Audio: start", output);
            Assert.Contains("Audio: bgmusic (loop)", output);
            Assert.Equal(Global.GameState.Running, Game.Instance.state);
            Assert.False(Shown("UI Root/CountDownShow"));
        }

        [Fact]
        public void TheMenuButtonGoesBackToTheMenuWithTheGold()
        {
            // Gold is set before the scene loads, so the car-select dialog reached from the menu
            // has a known value to show.
            StartRace(() => LocalDB.gold = 40);
            Click(HUD + "PauseLabel");
            Click("UI Root/PauseDlg/menuBtn");
            // These 30 frames give the Menu scene time to finish loading.
            Engine.Frames(30);
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.True(Shown("UI Root/MainMenu"));
            Click("UI Root/MainMenu/play");
            Assert.Equal("40", Text("UI Root/SelectCarDlg/Title/coinNum"));
        }

        [Fact]
        public void TheSoundVolumeChangedInARaceReachesTheSiren()
        {
            StartRace();
            Click(HUD + "PauseLabel");
            Click("UI Root/PauseDlg/optionBtn");
            // One click of volume- must reach the police car's siren AudioSource as 0.9, compared
            // to three decimals, and backing out returns to the pause dialog.
            Click("UI Root/OptionDlg/volume-");
            Click("UI Root/OptionDlg/backBtn");
            Assert.True(Shown("UI Root/PauseDlg"));
            Assert.Equal(0.9f, Engine.Find("PoliceCar").GetComponent<AudioSource>().volume, 3);
        }
    }
}
