/*
 * Tests the car-select dialog opened from the main menu with a preset amount of gold. It covers
 * browsing with wraparound, buying, upgrading and starting a race. Results are checked through
 * label text, which dialogs are shown and what LocalDB holds, sometimes after a reboot reloads it
 * from disk. Tests that use Open start with the first moto shown, and the help hand appears or
 * hides as a hint depending on the gold and on the moto shown.
 */
using UnityEngine;
using Xunit;
using static SOD.Tests.TestEngine;

namespace SOD.Tests
{
    public class SelectCarTests
    {
        const string DLG = "UI Root/SelectCarDlg/";

        static void Open(int gold)
        {
            // Gold is set in prepare, before the scene loads, so the dialog's coin label shows it.
            Load("Menu", () => LocalDB.gold = gold);
            Click("UI Root/MainMenu/play");
        }

        [Fact]
        public void PlayShowsTheCurrentMotoAndBrowsingWraps()
        {
            Open(620);
            Assert.False(Shown("UI Root/MainMenu"));
            Assert.Equal("Moto 1/4", Text(DLG + "moto"));
            Assert.Equal("Owned", Text(DLG + "price"));
            Assert.Equal("620", Text(DLG + "Title/coinNum"));
            // Next goes from moto 1 to moto 2 at 3000; two prev clicks wrap to moto 4; next from
            // moto 4 wraps to moto 1, where the hand hint shows again.
            Click(DLG + "next");
            Assert.Equal("Price 3000", Text(DLG + "price"));
            Assert.StartsWith("Nitrogen 2", Text(DLG + "ranks"));
            Click(DLG + "prev");
            Click(DLG + "prev");
            Assert.Equal("Moto 4/4", Text(DLG + "moto"));
            Click(DLG + "next");
            Assert.True(Shown("UI Root/HandDlg"));
            Click(DLG + "back");
            Assert.True(Shown("UI Root/MainMenu"));
            Assert.False(Shown("UI Root/HandDlg"));
        }

        [Fact]
        public void BuyingTakesThePriceOnlyWhenTheGoldIsThere()
        {
            Open(3500);
            // With 3500 gold, moto 2 gets the buy hint and moto 3 does not; buying moto 3 shows
            // 4500 short, and confirming asks for free coins while the gold stays the same.
            Click(DLG + "next");
            Assert.Equal("Buy this better moto", Text("UI Root/HandDlg/content"));
            Click(DLG + "next");
            Assert.False(Shown("UI Root/HandDlg"));
            Click(DLG + "buy");
            Assert.True(Shown("UI Root/NotEnoughGoldDlg"));
            Assert.Equal("4500", Text("UI Root/NotEnoughGoldDlg/shortGold"));
            Assert.Contains("Ivy: ShowFreeCoin", Output(() => Click("UI Root/NotEnoughGoldDlg/confirmBtn")));
            Assert.False(Shown("UI Root/NotEnoughGoldDlg"));
            Assert.Equal(3500, LocalDB.gold);

            // Buying moto 2 leaves 3500 - 3000 = 500 gold and marks car 1 as purchased, both read
            // back after a reboot from the saved data.
            Click(DLG + "prev");
            Click(DLG + "buy");
            Assert.Contains("3000 gold?", Text("UI Root/ReinforceDlg/content"));
            Click("UI Root/ReinforceDlg/confirmBtn");
            Engine.Boot(Application.persistentDataPath);
            Assert.Equal(500, LocalDB.gold);
            Assert.True(LocalDB.isCarPurchased(1));
        }

        [Fact]
        public void UpgradeRaisesTheRanksUpToTheTop()
        {
            Open(100000);
            Assert.Equal("Upgrade the moto", Text("UI Root/HandDlg/content"));
            // The expected gold assumes five upgrades costing 500 times the rank reached: 7500 in
            // all, which leaves 92500.
            for (int i = 0; i < Global.MAX_REINFORCED_RANK; i++)
            {
                Click(DLG + "upgrade");
                Click("UI Root/ReinforceDlg/confirmBtn");
            }
            Assert.Equal(Global.MAX_REINFORCED_RANK, LocalDB.getReinforcedRank(0));
            Assert.Equal(100000 - 500 * (1 + 2 + 3 + 4 + 5), LocalDB.gold);
            Assert.False(Shown("UI Root/HandDlg"));
            // One more upgrade at the top rank only shows a message, and the rank stays the same.
            Click(DLG + "upgrade");
            Assert.Equal("This moto is at the top rank.", Text("UI Root/MessageDlg/content"));
            Assert.Equal(Global.MAX_REINFORCED_RANK, LocalDB.getReinforcedRank(0));
        }

        [Fact]
        public void UpgradesRaiseTheRaceCaps()
        {
            // Rank 2 is saved before the Game scene loads; the cap is the base plus (rank + 1)
            // per-rank steps, which is three steps here.
            Load("Game", () => LocalDB.setReinforcedRank(0, 2));
            Assert.Equal((1 + 2) * Global.CAR_NITROGENTIME_CAP_PER_RANK + Global.CAR_BASE_NITROGENTIME_CAP, Game.Instance.NitrogenTimeCap);
        }

        [Fact]
        public void OnlyAnOwnedMotoStartsTheRace()
        {
            // With 500 gold, start on an unowned moto shows a message and the scene is still Menu
            // after 30 frames; back on the owned first moto, start hides the hint and loads Game
            // with that moto's maximum speed.
            Open(500);
            Click(DLG + "next");
            Click(DLG + "start");
            Assert.Equal("Buy this moto first.", Text("UI Root/MessageDlg/content"));
            Click("UI Root/MessageDlg/confirmBtn");
            Engine.Frames(30);
            Assert.Equal("Menu", Application.loadedLevelName);

            Click(DLG + "prev");
            Assert.True(Shown("UI Root/HandDlg"));
            Click(DLG + "start");
            Assert.False(Shown("UI Root/HandDlg"));
            Engine.Frames(30);
            Assert.Equal("Game", Application.loadedLevelName);
            Assert.Equal(Global.MAX_CAR_SPEED[0], Game.maxSpeed);
        }
    }
}
