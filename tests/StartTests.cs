/*
 * Checks the first screens: the Menu scene with its six main buttons shown and the help dialog
 * hidden, and the loading screen's count up to the Game scene. The race scene must then be waiting
 * for the first touch, with the selected moto's speed and its props in place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static SOD.Tests.TestEngine;

namespace SOD.Tests
{
    public class StartTests
    {
        [Fact]
        public void MenuShowsTheMainMenuWithItsButtons()
        {
            Load("Menu");
            Engine.Frames(60);

            Assert.True(Shown("UI Root/MainMenu"));
            foreach (string button in new[] { "play", "help", "more", "rank", "option", "achievement" })
            {
                Assert.True(Shown("UI Root/MainMenu/" + button));
            }
            Assert.False(Shown("UI Root/HelpDlg"));
        }

        [Fact]
        public void LoadingCountsUpAndTheRaceWaitsForTheFirstTouch()
        {
            Load("Menu", () => LocalDB.selectCar = 1);
            Engine.Find("UI Root/Loading").GetComponent<Loading>().Load("Game");
            List<int> progress = new List<int>();
            // Progress is read once per frame until the level changes; the list must hold more
            // than three values, and sorting it must leave it unchanged, which means it never
            // counts down.
            do
            {
                progress.Add(int.Parse(Text("UI Root/Loading/Num")));
                Engine.Frame();
            }
            while (Application.loadedLevelName == "Menu");
            Engine.Frames(30);

            Assert.True(progress.Count > 3);
            Assert.Equal(progress.OrderBy(p => p), progress);
            Assert.Equal(Game.ST_READYTORIDE, Game.Instance.state);
            Assert.Equal("0", Text("UI Root/GameUI/ScoreTxt"));
            // selectCar = 1, set before loading, picks the second entry of the speed table.
            Assert.Equal(Global.MAX_CAR_SPEED[1], Game.maxSpeed);
            Assert.NotNull(Engine.Find("MyMoto/Props/Knife"));
            Assert.True(Shown("UI Root/TouchToGo"));
        }
    }
}
