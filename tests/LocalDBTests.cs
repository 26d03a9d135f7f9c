/*
 * Saves gold, one achievement status and the chosen car, then changes gold without saving and
 * boots again from the data path. The test expects the saved values back, achievement 4 still at
 * zero and car 0 already bought.
 */
using UnityEngine;
using Xunit;

namespace SOD.Tests
{
    public class LocalDBTests
    {
        [Fact]
        public void ProgressIsReadBackFromTheFile()
        {
            TestEngine.Boot();
            LocalDB.Init();
            LocalDB.gold = 350;
            LocalDB.saveAchievement(3, 1);
            LocalDB.selectCar = 2;
            LocalDB.save();
            LocalDB.gold = 999;

            Engine.Boot(Application.persistentDataPath);

            Assert.Equal(350, LocalDB.gold);
            Assert.Equal(1, LocalDB.getAchievementStatus(3));
            Assert.Equal(0, LocalDB.getAchievementStatus(4));
            Assert.Equal(2, LocalDB.selectCar);
            Assert.True(LocalDB.isCarPurchased(0));
        }
    }
}
