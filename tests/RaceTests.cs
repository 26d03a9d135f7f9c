/*
 * Covers gameplay during a running race. Most tests start a race and use Ride to empty the road,
 * so only the items and cars the test places can reach the moto. Lay and Npc place those objects
 * relative to the moto's current transform, with positive z ahead of it and x to the side. Frames
 * are then stepped, and the tests check the static game state, the HUD text, the speed and the
 * saved progress.
 */
using UnityEngine;
using Xunit;
using static SOD.Tests.TestEngine;

namespace SOD.Tests;

public class RaceTests
{
    const string HUD = "UI Root/GameUI/";
    /// <summary>
    /// Both properties are re-read on every access, so they follow the current scene's game and
    /// moto after each reload.
    /// </summary>
    static Game game { get { return Game.Instance; } }
    static Transform moto { get { return Game.mycar_transform; } }

    /// <summary>
    /// Starts a race and clears the road without stepping any frames, so the test begins with no
    /// items or traffic.
    /// </summary>
    static void Run(System.Action prepare = null)
    {
        StartRace(prepare);
        Ride(0);
    }

    // road emptied: nothing reaches the moto for 3 s
    static void Ride(int frames)
    {
        // Laid scene items are destroyed first and then the active cars; the frames run only after
        // that, so anything spawned during them stays.
        GameScene.Instance.DestroyGameScene();
        Car.ClearActiveCars();
        Engine.Frames(frames);
    }

    /// <summary>
    /// Lays an item 3 units ahead of the moto, shifted sideways by x; for example Lay(5, 0.7f) puts
    /// type 5 at +0.7 on x and +3 on z.
    /// </summary>
    static void Lay(int type, float x = 0)
    {
        GameScene.Instance.Lay(type, moto.position + new Vector3(x, 0, 3));
    }

    /// <summary>
    /// Generates NPC cars, treats the last entry of Car.cars as the one just made, and moves it to
    /// the given offset from the moto.
    /// </summary>
    static Car Npc(float x, float z)
    {
        NpcCar.GenerateNpcCars();
        Car car = Car.cars[Car.cars.Count - 1];
        car.transform.position = moto.position + new Vector3(x, 0, z);
        return car;
    }

    [Fact]
    public void FirstTouchRidesOnThenRuns()
    {
        Load("Game");
        Assert.True(Shown("UI Root/TouchToGo"));
        Touch();
        Assert.False(Shown("UI Root/TouchToGo"));
        // The first touch starts the ride-on animation; 35 frames later the state is ready-to-go,
        // and 95 more frames on an empty road bring the timer to one second.
        Assert.Equal(Game.ST_RIDEON_ANIMATION, game.state);
        Engine.Frames(35);
        Assert.Equal(Game.ST_READYTOGO_ANIMATION, game.state);
        Ride(95);
        Assert.StartsWith("00:01", Text(HUD + "TimeTxt"));
    }

    [Fact]
    public void HudShowsTheRunMultiplierFollowsSpeed()
    {
        Run(() => LocalDB.gold = 120);
        Ride(60);
        Assert.NotEqual("0", Text(HUD + "ScoreTxt"));
        Assert.Equal("120", Text(HUD + "CoinNumTxt"));
        // Speed is shown in three digit labels; joined, they read 060 at a speed of 60.
        Assert.Equal("060", Text(HUD + "SpeedTxtHundred") + Text(HUD + "SpeedTxtTens") + Text(HUD + "SpeedTxtUnits"));
        game.PlayAddCoinAnimation();
        Engine.Frames(100);
        // 100 frames after the coin animation starts, its number label is fading while the Score
        // object is still shown.
        Assert.True(Engine.Find("Score/Number").GetComponent<UILabel>().alpha < 1 && Shown("Score"));
        Input.Touch(true);
        Ride(150);
        // The multiplier is the speed above 60 divided by 15 and truncated; at a z speed of 80,
        // for example, (80 - 60) / 15 = 1.33, which gives 1.
        Assert.Equal((int)((Game.moveSpeed.z - 60) / 15), Global.m_scoreMultiFactor);
    }

    [Fact]
    public void SteeringEdgeBleedsThenCrashes()
    {
        Run();
        GameObject left = Engine.Find(HUD + "leftButton");
        // 32 frames holding left, then 10 more after release, bring the moto to x = -6.4, where
        // the left blood effect starts to show.
        UICamera.Press(left, true);
        Ride(32);
        UICamera.Press(left, false);
        Ride(10);
        Assert.Equal(-6.4f, moto.position.x, 3);
        UISprite blood = Engine.Find(HUD + "BloodEffect/Left").GetComponent<UISprite>();
        float alpha = blood.alpha;
        Assert.True(Shown(HUD + "BloodEffect") && alpha > 0);
        // With the gravity sensor on, a small rightward tilt moves the moto off the edge within 34
        // frames and hides the blood effect.
        LocalDB.isGravitySensor = true;
        Input.acceleration = new Vector3(0.1f, 0, 0);
        Ride(34);
        Assert.False(Shown(HUD + "BloodEffect"));
        Input.acceleration = Vector3.zero;
        // Holding D for 49 frames raises the left blood alpha above its first value, and 7 more
        // frames end in the after-collide state.
        Input.Hold(KeyCode.D, true);
        Ride(49);
        Assert.True(blood.alpha > alpha);
        Ride(7);
        Assert.Equal(Game.ST_AFTER_COLLIDE, game.state);
    }

    [Fact]
    public void NitrogenBoostsDrainsRefills()
    {
        Run();
        Input.Touch(true);
        Ride(60);
        // Holding the touch reaches a speed of 80 within 60 frames, with the nitrogen slider at
        // about 0.75.
        Assert.Equal(80, Game.moveSpeed.z, 1);
        Assert.True(Shown("Main Camera/SpeedLine/SpeedLine"));
        Assert.Equal(0.75f, Engine.Find(HUD + "NitrogenSlider").GetComponent<UISlider>().sliderValue, 1);
        Input.Touch(false);
        // After release the speed is back to 60 within 90 frames.
        Ride(90);
        Assert.Equal(60, Game.moveSpeed.z);
        // With nitrogen emptied, touching no longer raises the speed; a type 0 item laid ahead
        // then brings nitrogenTime to 2.4 within 3 frames.
        game.nitrogenTime = 0;
        Input.Touch(true);
        Ride(30);
        Assert.Equal(60, Game.moveSpeed.z);
        Lay(0);
        Engine.Frames(3);
        Assert.Equal(2.4f, game.nitrogenTime, 1);
    }

    [Fact]
    public void ItemsLaidAheadRemovedBehindPicked()
    {
        Run(() => LocalDB.selectCar = 3);
        Ride(30);
        Item item = GameScene.Instance.list_items[0];
        // The first laid item appears 170 to 200 units ahead; after it is moved 10 ahead and 5
        // aside, 30 frames take the moto past it and it is dropped from the list.
        Assert.InRange(item.transform.position.z - moto.position.z, 170, 200);
        item.transform.position = moto.position + new Vector3(5, 0, 10);
        Engine.Frames(30);
        Assert.DoesNotContain(item, GameScene.Instance.list_items);
        // At least one mesh under the scene stays within 50 units of the moto, so road keeps being
        // laid around it.
        Assert.Contains(GameScene.Instance.GetComponentsInChildren<MeshRenderer>(), r => Mathf.Abs(r.transform.position.z - moto.position.z) < 50);
        // Type 4 is laid at speed 200 up to nine times, each time on a cleared road, until gold
        // has been collected and a prop type is set.
        for (int i = 0; i < 9 && (game.goldThisTime == 0 || Global.propsType < 0); i++)
        {
            Ride(0);
            Game.moveSpeed = new Vector3(0, 0, 200);
            Lay(4);
            Engine.Frames(4);
        }
        Assert.True(game.goldThisTime > 0 && Global.propsType > 0);
        // Types 1 and 3 show the knife and the stick props on the moto.
        Lay(1);
        Engine.Frames(4);
        Assert.True(Shown("MyMoto/Props/Knife"));
        Lay(3);
        Engine.Frames(4);
        Assert.True(Shown("MyMoto/Props/Stick"));
        Ride(110);
    }

    /// <summary>
    /// Type 5 straight ahead and type 6 one unit aside crash, while type 5 at 0.7 aside does not; a
    /// crash leaves the run state with zero forward velocity, and 70 frames later the game-over
    /// dialog replaces the HUD.
    /// </summary>
    [Theory]
    [InlineData(5, 0, true)]
    [InlineData(6, 1, true)]
    [InlineData(5, 0.7f, false)]
    public void CrashesEndTheRunCoalAtTheSidePushes(int type, float x, bool crash)
    {
        Run();
        Lay(type, x);
        Engine.Frames(5);
        Assert.Equal(crash, game.state != Game.ST_RUN);
        Assert.Equal(crash, moto.GetComponent<Rigidbody>().velocity.z == 0);
        Engine.Frames(70);
        Assert.Equal(crash, Shown("UI Root/GameOverDlg") && !Shown("UI Root/GameUI"));
    }

    [Fact]
    public void TrafficAndPoliceWithSirenHitsCrash()
    {
        // The sound volume is preset so the siren volume can be checked against it.
        Run(() => LocalDB.soundVolume = 0.5f);
        Engine.Frames(60);
        // Sixty frames in, four traffic cars are spread between 70 and 250 units ahead.
        Assert.Equal(4, Car.cars.Count);
        Assert.All(Car.cars, c => Assert.InRange(c.transform.position.z - moto.position.z, 70, 250));
        // Six 150-frame rides on a cleared road, then 30 frames, bring the police car into
        // Car.cars with its siren playing.
        for (int i = 0; i < 6; i++)
        {
            Ride(150);
        }
        Engine.Frames(30);
        Car police = game.policeCar.GetComponent<Car>();
        AudioSource siren = police.GetComponent<AudioSource>();
        Assert.Contains(police, Car.cars);
        Assert.True(siren.isPlaying && siren.volume == 0.5f);
        // Once its collider is disabled, RemoveNotColliderCar hides the police car, stops the
        // siren and counts one destroyed police car.
        police.collider.enabled = false;
        Car.RemoveNotColliderCar();
        Assert.False(Shown("PoliceCar") || siren.isPlaying);
        Assert.Equal(1, LocalDB.destroyPoliceCarNum);
        Ride(0);
        // An NPC placed one unit ahead of the moto collides within two frames.
        Npc(0, 1);
        Engine.Frames(2);
        Assert.Equal(Game.ST_AFTER_COLLIDE, game.state);
    }

    [Fact]
    public void PropLocksKnocksOutPaysAndCombos()
    {
        Run(() => LocalDB.gold = 100);
        Lay(1);
        // The prop locks onto the nearer car at 60; moving that car 5 aside switches the lock to
        // the one at 75. After the hit the target's collider is off, the prop is gone, the score
        // lands between ScoreCap and ScoreCap + 20, and gold rises by CoinCap.
        Car lost = Npc(0, 60), target = Npc(0, 75);
        Engine.Frames(4);
        Assert.Same(lost.transform, Game.sight.MoveTarget);
        Assert.True(Shown("UI Root/HandDlg"));
        lost.transform.position += new Vector3(5, 0, 0);
        Engine.Frames(2);
        Assert.Same(target.transform, Game.sight.MoveTarget);
        Engine.Frames(32);
        Assert.False(Shown("UI Root/HandDlg"));
        // The combo count is taken before a second knock-out raises it by one; 250 frames without
        // a hit reset it to 0.
        int combos = game.CombosTimes;
        Engine.Frames(40);
        Assert.False(target.collider.enabled);
        Engine.Frames(30);
        Assert.Equal(Game.RACER_STATE.NOPROPS, game.racerStateInRun);
        Assert.InRange(Global.m_score, game.ScoreCap, game.ScoreCap + 20);
        Engine.Frames(40);
        Assert.Equal(100 + game.CoinCap, LocalDB.gold);
        Lay(1);
        Npc(0, 40);
        Engine.Frames(40);
        Assert.Equal(combos + 1, game.CombosTimes);
        Ride(250);
        Assert.Equal(0, game.CombosTimes);
        // Going through 12 and then 0 before 10 checks that the tens digit is shown for 10 after
        // an intermediate zero.
        game.CombosTimes = 12;
        game.CombosTimes = 0;
        game.CombosTimes = 10;
        Assert.True(Shown(HUD + "CombosTimesTens"));
    }

    [Fact]
    public void AttackPicksInReachKnockedOutLeave()
    {
        Run();
        // Only the car at x = 1, z = 40 is picked; the cars behind, far ahead or 4 aside are not.
        // With its collider off no car qualifies, and removal then takes it out of the list.
        Npc(0, -10);
        Npc(0, 100);
        Npc(4, 30);
        Car near = Npc(1, 40);
        Assert.Same(near, Car.FindSuitableMotoForAttack(moto.position));
        near.collider.enabled = false;
        Assert.Null(Car.FindSuitableMotoForAttack(moto.position));
        Car.RemoveNotColliderCar();
        Assert.DoesNotContain(near, Car.cars);
    }

    [Fact]
    public void AchievementCueDropsAndIsSaved()
    {
        // A run distance of 99999 preset before loading shows the achievement cue at the start; it
        // drops to y = 0 in 40 frames and fades 30 frames later, and after a reboot on the same
        // directory achievement 2 is still recorded.
        Run(() => LocalDB.runDistance = 99999);
        Assert.True(Shown(HUD + "AchievementCue"));
        Engine.Frames(40);
        Assert.Equal(0, Engine.Find(HUD + "AchievementCue").transform.localPosition.y, 1);
        Engine.Frames(30);
        Assert.True(Engine.Find(HUD + "AchievementCue/meter").GetComponent<UILabel>().alpha < 1 && Shown(HUD + "AchievementCue"));
        Engine.Boot(Engine.dataDir);
        Assert.Equal(1, LocalDB.getAchievementStatus(2));
    }
}
