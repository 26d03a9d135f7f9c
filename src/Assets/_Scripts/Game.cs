/*
 * Drives one motorcycle run from intro camera move to game over, as a state machine on an integer
 * state plus a props-and-attack sub-state used while running. FirstStart caches the camera, UI,
 * scene, shaders and police car, then calls InitGame, which loads the selected moto, resets
 * globals and starts either the camera intro (first run) or the countdown. Each frame, Update
 * dispatches on the state. In ST_RUN it steers, integrates speed, checks collisions, scores on a
 * half-second tick and moves the car with the camera following. Speed, camera offsets and moto
 * references are static, so the static moveSpeed setter and other classes can reach them.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using IceEngine.Utils;
using IceEngine.Interfaces;
using IceEngine.Patterns;

/// <summary>
/// Update does nothing until FirstStart has set the static scene reference. State changes should go
/// through the state property so its side effects on speed, pause and notifications run.
/// </summary>
public class Game : MonoBehaviour
{
    /// <summary>
    /// Sub-state used only inside ST_RUN. Picking up a prop moves NOPROPS to PICKINGPROPS, and
    /// ShowPickingUpPropsAnimation immediately sets HADPROPS. HADPROPS becomes SIGHTING once a
    /// target moto is found. SIGHTING becomes ATTACKING when the sight allows it. ATTACKING returns
    /// to NOPROPS after both the rider clip and the throw tween have finished.
    /// </summary>
    public enum RACER_STATE
    {
        NOPROPS,
        PICKINGPROPS,
        HADPROPS,
        SIGHTING,
        ATTACKING,
    }


    /// <summary>
    /// NORMAL holds the start speed. SPEED_UP accelerates toward maxSpeed while the screen is held
    /// and nitrogen remains. SLOW_DOWN bleeds speed back to the start speed and then drops to
    /// NORMAL.
    /// </summary>
    public enum SPEED_STATE
    {
        NORMAL,
        SPEED_UP,
        SLOW_DOWN,
    }

    delegate void Callback();

    /// <summary>
    /// State codes for _curState; the values are not contiguous. Update handles ST_RUN,
    /// ST_AFTER_COLLIDE, ST_START, ST_COUNTDOWN, the camera-rotation states, the ride-on states and
    /// ST_DEMO; any other value, ST_OVER included, falls to the default case and nothing moves.
    /// </summary>
    public const int ST_START = 0;
    public const int ST_RUN = 1;
    public const int ST_OVER = 2;
    public const int ST_AFTER_COLLIDE = 5;
    public const int ST_COUNTDOWN = 10;
    public const int ST_DEMO = 11;
    public const int ST_ROTATE_CAMERA = 12;
    public const int ST_ROTATE_CAMERA_ANGLE = 13;
    public const int ST_READYTORIDE = 14;
    public const int ST_RIDEON_ANIMATION = 15;
    public const int ST_READYTOGO_ANIMATION = 16;

    private const int FORWARD = 0;
    private const int LEFT = 1;
    private const int RIGHT = 2;

    /// <summary>
    /// Target for cameraAngleX in ST_ROTATE_CAMERA_ANGLE. Once the angle is no longer below it, the
    /// camera position is frozen and the follow offsets are derived from it.
    /// </summary>
    private const float finalCameraRotateX = 0;

    /// <summary>
    /// -1 matches no case in Update, so nothing moves until a state is assigned.
    /// </summary>
    private int _curState = -1;

    /// <summary>
    /// Replaced in LoadMyCar on every InitGame; all the other mycar_ fields are re-cached from the
    /// new instance at the same time.
    /// </summary>
    private static GameObject mycar;

    public static Transform mycar_transform;

    /// <summary>
    /// Captured right after instantiation. It is used to derive the camera-to-car distance and to
    /// place the car behind the camera on restarts.
    /// </summary>
    private static Vector3 mycar_initialPos;

    /// <summary>
    /// Only its x component is reused while steering, so leaning changes yaw and roll but never
    /// pitch.
    /// </summary>
    private static Vector3 mycar_initEulerAngle;

    private static Quaternion mycar_initRotation;

    private static BoxCollider mycar_collider;

    private static Animation mycar_animation;

    /// <summary>
    /// These flags mirror whether the speed lines and exhaust particles are on. ShowSpeedLine acts
    /// only when the flag differs from the request, so the flag must match the real object state.
    /// </summary>
    private static bool isShowSpeedLine = false;

    private static bool isShowGas = false;

    /// <summary>
    /// Filled in LoadMyCar by matching shader names. SetCarHiding moves both lists to the
    /// alpha-color shader, and SetCarUnHiding restores each list to its own shader, so list
    /// membership records the original shader.
    /// </summary>
    private static readonly List<Material> mycar_solidShader_materials = new List<Material>();

    private static readonly List<Material> mycar_alphaShader_materials = new List<Material>();

    private Material skyBoxMaterialUp;

    private Material skyBoxMaterialDown;

    static Transform camera_transform;

    private static Camera mainCamera;

    private static ParticleEmitter speedLine;

    private static MotionBlurEx motionBlur;

    /// <summary>
    /// Follow point for the camera before the offset is added. Its x tracks the car through
    /// ReviseCameraX and its z is copied from the car each frame.
    /// </summary>
    private static Vector3 camera_move;

    /// <summary>
    /// Set at the end of the camera intro to (camera x, camera y, -distance). camera_move + offset
    /// therefore keeps the camera that distance behind the car, shifted by the intro's x and
    /// height.
    /// </summary>
    private static Vector3 camera_initOffset;

    public static Vector3 camera_initialPos;

    public static Sight sight = null;

    /// <summary>
    /// Car z minus camera z, measured once in ST_ROTATE_CAMERA_ANGLE. UpdateCar subtracts it from
    /// the camera z to get the reference z passed to Car.UpdateActiveCars.
    /// </summary>
    public static float camera_car_init_distance = 0;


    /// <summary>
    /// Amount subtracted from the forward speed on every ST_AFTER_COLLIDE frame, not scaled by
    /// deltaTime. With a start speed of 20, the collide state begins at 10 and reaches 0 after 20
    /// frames, which triggers ST_OVER.
    /// </summary>
    private float speed_after_collide = 0;



    /// <summary>
    /// Time.time when running began. UpdateTime subtracts it and the pause total, and Pause/Resume
    /// treat a non-zero value as "a run has started".
    /// </summary>
    private float game_start_time = 0;

    /// <summary>
    /// realtimeSinceStartup of the last half-second tick in ST_RUN. It is unaffected by time scale.
    /// </summary>
    private float updatetime = 0;

    private float game_pause_time = 0;

    /// <summary>
    /// Total paused seconds, added in Resume and subtracted by UpdateTime. StartGame and
    /// RestartGame reset it.
    /// </summary>
    private float game_pause_time_sum = 0;

    /// <summary>
    /// Remaining boost seconds. It drains in Update while the exhaust is shown and is refilled by
    /// nitrogen items. Boost starts only while it is above 0, and it can dip slightly below 0
    /// before a pickup clamps it back.
    /// </summary>
    private float last_nitrogen_time = 0;

    /// <summary>
    /// The first InitGame plays the camera intro; later ones place the car behind the camera and
    /// run the countdown.
    /// </summary>
    private bool isFirstStartGame = true;

    private Shader alphaColor_shader;

    private Shader solid_shader;

    private Shader alpha_shader;

    /// <summary>
    /// Maps item type codes 1, 2 and 3 to the prop objects in the rider's hand. Global.propsType is
    /// -1 when no prop is held, which is why lookups are guarded by ContainsKey.
    /// </summary>
    private Dictionary<int, GameObject> propsMap = new Dictionary<int, GameObject>();

    public static Transform behindWheel = null;

    public static Transform beforeWheel = null;

    /// <summary>
    /// Skybox color indices that SetSkyBoxColor cycles; next is picked at random from
    /// Global.SKYBOX_COLOR.
    /// </summary>
    private int current = 1;

    private int next = 2;

    /// <summary>
    /// Copied from LocalDB.selectCar in LoadMyCar and used to index the per-moto Global arrays
    /// (speed, acceleration, mass, drag, score step).
    /// </summary>
    private static int selectCar = 0;


    public static float acc_DirX = 0;

    /// <summary>
    /// Per-moto top speed set in LoadMyCar. The moveSpeed setter clamps to it and SPEED_UP stops at
    /// it.
    /// </summary>
    public static float maxSpeed = 0.0f;

    /// <summary>
    /// ui and scene are assigned in FirstStart. Update returns early while scene is still null.
    /// </summary>
    static GameUI ui;

    private static GameScene scene;

    /// <summary>
    /// Written through curSpeedState so that entering or leaving SPEED_UP starts or stops the
    /// looping engine sound.
    /// </summary>
    private SPEED_STATE _curSpeedState = SPEED_STATE.NORMAL;

    private Transform leftBtn;

    private Transform rightBtn;

    private BoxCollider leftBtncollider;

    private BoxCollider rightBtncollider;

    /// <summary>
    /// Scene transform wrapped by the PoliceCar created in FirstStart.
    /// </summary>
    public Transform policeCar;

    public PoliceCar police;

    RotateAroundTarget rotateScript;

    float position;

    /// <summary>
    /// Z offset of the point the camera looks at during the intro rotation. It grows by 0.2 per
    /// frame until it reaches finalCameraRotateX.
    /// </summary>
    float cameraAngleX;

    private GameObject knife;

    private GameObject bottle;

    private GameObject stick;

    private GameObject propsJunction;

    private Transform score;

    public int goldThisTime = 0;

    /// <summary>
    /// Found as child "veh_shadow 2" in LoadMyCar. Its world angles are saved and restored around
    /// each steering rotation so the shadow does not lean with the bike.
    /// </summary>
    public Transform motoShadow;

    public RACER_STATE racerStateInRun = RACER_STATE.NOPROPS;

    /// <summary>
    /// Seconds since the last attack or combo reset. When it reaches Global.COMBOS_TIME, the combo
    /// count drops to 0.
    /// </summary>
    private static float _combosTimer = 0;

    /// <summary>
    /// Starts at -1 so that the first assignment of 0 differs and is pushed to the UI by the
    /// CombosTimes setter.
    /// </summary>
    private static int _combosTimes = -1;

    /// <summary>
    /// Refilled with five false entries in each InitGame.
    /// </summary>
    private static List<bool> hasShowedAchieSignList = new List<bool>();

    /// <summary>
    /// Set by the last tween callback in ShowPropThrowAnimation. ATTACKING waits for it together
    /// with the end of the rider's attack clip, and the flag is cleared again when ATTACKING ends.
    /// </summary>
    private bool isNpcMotoAnimationPlayOver;

    private float addForceTimer;

    /// <summary>
    /// Looked up lazily from the Score object's "Number" child on the first coin animation.
    /// </summary>
    private UILabel scoreNum;

    ///Game instance
    private static Game _instance;

    /// <summary>
    /// Returns the cached instance and searches the scene only while it is null, which happens
    /// before FirstStart assigns it or after OnDestroy clears it.
    /// </summary>
    public static Game Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Game)) as Game;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Set and cleared by the on-screen left button callbacks and read only when gravity sensing is
    /// off. The right button works the same way.
    /// </summary>
    bool isPressLeft = false;

    public void OnPressLeft()
    {
        isPressLeft = true;
    }
    public void OnReleaseLeft()
    {
        isPressLeft = false;
    }

    bool isPressRight = false;

    public void OnPressRight()
    {
        isPressRight = true;
    }
    public void OnReleaseRight()
    {
        isPressRight = false;
    }

    /// <summary>
    /// Time and value of the previous steering sample; the turn sound compares each new sample with
    /// them.
    /// </summary>
    float last_sense_time;

    float pre0SenseX;

    float pre1SenseX;

    float pre2SenseX;

    // 控制车辆运动
    private void UpdateMyCarByGravitySense()
    {
        // Runs every ST_RUN frame after UpdateCar. It first derives a lateral input realCarAcc and
        // a speed state from input, then, unless paused, plays the turn sound, leans the model,
        // shifts the car in x, checks the road edge and integrates speed. A crash at the edge
        // returns early, but the rest of Update's ST_RUN branch still runs in that frame.
        float realCarAcc = 0;
        // Button mode: pressing both buttons gives +0.2 because the right check comes last. Boost
        // needs a touch or held mouse button with neither steering button pressed and nitrogen
        // left.
        if (!LocalDB.isGravitySensor)
        {
            bool hadCheckSpeedUp = false;
            if (isPressLeft)
            {
                realCarAcc = -0.2f;
            }
            if (isPressRight)
            {
                realCarAcc = 0.2f;
            }
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                if (!isPressLeft && !isPressRight && last_nitrogen_time > 0)
                {
                    curSpeedState = SPEED_STATE.SPEED_UP;
                    hadCheckSpeedUp = true;
                    if (!isShowGas)
                    {
                        ShowCarGas(true);
                    }
                    if (!isShowSpeedLine)
                    {
                        ShowSpeedLine(true);
                    }
                }
            }
            // No boost this frame. Within 4 units of the start speed the state is NORMAL, which
            // snaps to the start speed; otherwise SLOW_DOWN bleeds speed off gradually. For
            // example, with start speed 20 and current speed 30 the gap is 10, so SLOW_DOWN is
            // chosen.
            if (!hadCheckSpeedUp)
            {
                if (moveSpeed.z - Global.START_CAR_SPEED.z < 4)
                {
                    curSpeedState = SPEED_STATE.NORMAL;
                }
                else
                {
                    curSpeedState = SPEED_STATE.SLOW_DOWN;
                }
                if (isShowGas)
                {
                    ShowCarGas(false);
                }
                if (isShowSpeedLine)
                {
                    ShowSpeedLine(false);
                }
            }
        }
        else
        {
            // 获取当前重力感应值
            realCarAcc = Input.acceleration.x * LocalDB.gravitySensor;
            // 调整重力感应值范围
            realCarAcc = AdjustGravitySensor(realCarAcc);
            // The A and D keys override the sensor reading with a fixed ±0.2.
            if (Input.GetKey(KeyCode.A))
            {
                realCarAcc = -0.2f;
            }
            if (Input.GetKey(KeyCode.D))
            {
                realCarAcc = 0.2f;
            }
            bool hadCheckSpeedUp = false;
            // Any touch that has not ended or been cancelled starts a boost while nitrogen
            // remains; several touches just set the same state again.
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && last_nitrogen_time > 0)
                {
                    curSpeedState = SPEED_STATE.SPEED_UP;
                    hadCheckSpeedUp = true;
                    if (!isShowGas)
                    {
                        ShowCarGas(true);
                    }
                    if (!isShowSpeedLine)
                    {
                        ShowSpeedLine(true);
                    }
                }
            }
            if (!hadCheckSpeedUp)
            {
                if (moveSpeed.z - Global.START_CAR_SPEED.z < 4)
                {
                    curSpeedState = SPEED_STATE.NORMAL;
                }
                else
                {
                    curSpeedState = SPEED_STATE.SLOW_DOWN;
                }
                if (isShowGas)
                {
                    ShowCarGas(false);
                }
                if (isShowSpeedLine)
                {
                    ShowSpeedLine(false);
                }
            }
        }

        // Speed-state changes and the gas and speed-line effects above still apply; only the
        // movement below is skipped while paused.
        if (Global.m_gamePause)
        {
            return;
        }

        // The turn sound needs a strong input (at least 0.1), a previous sample no older than 0.1
        // s and a jump of at least 5 from that sample. Button input only produces 0 or ±0.2, so
        // such a jump can only come from scaled sensor values.
        if (Mathf.Abs(realCarAcc) >= 0.1f && last_sense_time != 0)
        {
            if (Time.time - last_sense_time <= 0.1f)
            {
                if (Mathf.Abs(realCarAcc - pre0SenseX) >= 5)
                {
                    last_sense_time = Time.time;
                    pre0SenseX = realCarAcc;
                    Facade.Instance.SendNotification(Notifications.PLAY_SOUND, "car_turn");
                }
            }
        }


        // acc*|acc| keeps the sign and curves the response. For acc = 0.2 the roll z0 is 0.04*250
        // = 10 degrees and the yaw offset z1 is 0.8. For acc = 0.5 the roll would be 62.5, which
        // is clamped to 60.
        float z0 = realCarAcc * Mathf.Abs(realCarAcc) * 250;
        z0 = z0 >= 60f ? 60f : z0 <= -60f ? -60f : z0;
        float z1 = realCarAcc * Mathf.Abs(realCarAcc) * 20;
        z1 = z1 >= 60f ? 60f : z1 <= -60f ? -60f : z1;

        // Saved before and restored after the bike rotation so the child shadow keeps its world
        // orientation.
        Vector3 shadowEulerAngles = motoShadow.eulerAngles;
        mycar_transform.eulerAngles = new Vector3(mycar_initEulerAngle.x, z1 + 180, z0);
        motoShadow.eulerAngles = shadowEulerAngles;

        // The lateral shift is applied per frame, without deltaTime.
        mycar_transform.position += new Vector3(realCarAcc, 0, 0);

        last_sense_time = Time.time;
        pre0SenseX = realCarAcc;

        //x限制距离
        Vector3 mycarPos = mycar_transform.position;

        // The road edge is at |x| = 8. Within 2 units of it the blood overlay strength is 1.2 -
        // remain/2; at x = 6.5, remain is 1.5 and the overlay is 0.45. At or past the edge the run
        // switches to the collide state with the death clip.
        float remain_x = 8f - (mycarPos.x > 0 ? mycarPos.x : -mycarPos.x);
        if (remain_x <= 2f)
        {
            ui.ShowBlood(1.2f - remain_x / 2f);
            if (remain_x <= 0)
            {
                state = ST_AFTER_COLLIDE;
                speed_after_collide = 0.5f;
                if (!mycar_animation.IsPlaying(Global.MOTO_ANIMATIONS_DEATH))
                {
                    mycar_animation.Play(Global.MOTO_ANIMATIONS_DEATH);
                }
                return;
            }
        }
        else 
        {
            ui.ShowBlood(0);
        }

        // Integrates forward speed for the chosen state through the moveSpeed setter, which clamps
        // the value to 0..maxSpeed and updates the UI and score multiplier.
        switch (_curSpeedState)
        {
            // All three branches assign START_CAR_SPEED, so NORMAL always snaps to the start
            // speed. The setter returns early when z already matches.
            case SPEED_STATE.NORMAL:
                {
                    if (_moveSpeed.z < Global.START_CAR_SPEED.z - moveAcc.z * Time.deltaTime * 5)
                    {
                        moveSpeed = Global.START_CAR_SPEED;
                    }
                    else if (_moveSpeed.z > Global.START_CAR_SPEED.z + moveAcc.z * Time.deltaTime * 5)
                    {
                        moveSpeed = Global.START_CAR_SPEED;
                    }
                    else
                    {
                        moveSpeed = Global.START_CAR_SPEED;
                    }
                    break;
                }
            // At or above maxSpeed, z is written to _moveSpeed directly, bypassing the setter's UI
            // update. Below it, speed grows by moveAcc per second.
            case SPEED_STATE.SPEED_UP:
                {
                    if (_moveSpeed.z >= maxSpeed)
                    {
                        _moveSpeed.z = maxSpeed;
                    }
                    else
                    {
                        moveSpeed += moveAcc * Time.deltaTime;
                    }
                    break;
                }
            // Once speed is back at the start speed, the state returns to NORMAL, and the
            // curSpeedState setter stops the "run" sound.
            case SPEED_STATE.SLOW_DOWN:
                {
                    if (_moveSpeed.z <= Global.START_CAR_SPEED.z)
                    {
                        moveSpeed = Global.START_CAR_SPEED;
                        curSpeedState = SPEED_STATE.NORMAL;
                    }
                    else
                    {
                        moveSpeed -= moveAcc * Time.deltaTime;
                    }
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Scales sensor input by the average of the height ratio to 854 and the width ratio to 480. A
    /// 480x854 screen gives a rate of 1. A 720x1280 screen gives (1.499 + 1.5) / 2 ≈ 1.5, so a tilt
    /// of 0.1 becomes about 0.15.
    /// </summary>
    private float AdjustGravitySensor(float src)
    {
        int curScreenHeight = Screen.height;
        int curScreenWidth = Screen.width;
        float adjustRate = ((float)curScreenHeight / 854 + (float)curScreenWidth / 480) / 2;
        return src * adjustRate;
    }

    /// <summary>
    /// 判断矩形里面是否包含一个点
    /// </summary>
    /// <param name="point">点</param>
    /// <param name="center">矩形中心点</param>
    /// <param name="size">矩形的大小</param>
    /// <returns>bool值，是否包含其中</returns>
    bool contains(Vector3 point, Vector3 center, Vector3 size)
    {
        // Only x and y are tested; z is ignored. size is the full extent, so half of it is used on
        // each side, and points on the edge count as inside.
        if (
            (point.x >= (center.x - size.x / 2))
            && (point.x <= (center.x + size.x / 2))
            && (point.y >= (center.y - size.y / 2))
            && (point.y <= (center.y + size.y / 2)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Static so the static moveSpeed setter and the state setter can share them across the class.
    /// </summary>
    static Vector3 _moveAcc = new Vector3();

    static Vector3 _moveSpeed = new Vector3();

    /// <summary>
    /// Accumulates total play time for the 1800 s and 3600 s achievements in UpdateScore. Inside
    /// FixedUpdate, Time.deltaTime is the fixed step. There is no pause check here.
    /// </summary>
    void FixedUpdate()
    {
        LocalDB.runTime += Time.deltaTime;
    }

    /// <summary>
    /// Escape requests a pause only when not already paused. After the guard, items update every
    /// frame in every state before the per-state work.
    /// </summary>
    void Update()
    {
        if (!Global.m_gamePause && Input.GetKeyDown(KeyCode.Escape))
        {
            Facade.Instance.SendNotification(Notifications.PAUSE_GAME);
        }
        if (scene == null || Global.m_gamePause)
        {
            return;
        }

        scene.UpdateItems();

        switch (_curState)
        {
            // Running step. The order is: wheels, skybox, combo timer, props sub-state, NPC cars,
            // steering and speed, car collisions, half-second tick, world move, camera follow,
            // item collisions, ground. The camera must follow after the car moves so the offset
            // uses this frame's position.
            case ST_RUN:
                {
                    // Wheel spin in degrees is speed * deltaTime * 100. The same formula is used
                    // in ST_DEMO and ShowMyCar.
                    behindWheel.RotateAroundLocal(Vector3.back, moveSpeed.z * Time.deltaTime * 100);
                    beforeWheel.RotateAroundLocal(Vector3.back, moveSpeed.z * Time.deltaTime * 100);

                    SetSkyBoxColor();

                    // If no attack happens within Global.COMBOS_TIME, the combo count resets to 0
                    // and the window restarts.
                    if (_combosTimer < Global.COMBOS_TIME)
                    {
                        _combosTimer += Time.deltaTime;
                    }
                    else
                    {
                        CombosTimes = 0;
                        _combosTimer = 0;
                    }

                    switch (racerStateInRun)
                    {
                        case RACER_STATE.NOPROPS:
                            {
                                break;
                            }
                        case RACER_STATE.PICKINGPROPS:
                            {
                                break;
                            }
                        case RACER_STATE.HADPROPS:
                            {
                                // Looks for an attackable moto near the player; when one is found,
                                // the sight is attached between the player and the target.
                                Car valid_target = Car.FindSuitableMotoForAttack(mycar_transform.position);
                                if (valid_target != null)
                                {
                                    racerStateInRun = RACER_STATE.SIGHTING;
                                    sight.Show(mycar_transform, valid_target);
                                }
                                break;
                            }
                        case RACER_STATE.SIGHTING:
                            {
                                // Attack: an attack inside the combo window raises the combo count
                                // and restarts the window. The first attack ever sets
                                // LocalDB.hasAttackingMoto and hides the tutorial hand. The method
                                // then starts the rider clip and throw tween, awards coins, counts
                                // the kill and waits in ATTACKING.
                                if (sight.isShouldAttacking())
                                {
                                    if (_combosTimer < Global.COMBOS_TIME)
                                    {
                                        CombosTimes++;
                                        _combosTimer = 0;
                                    }
                                    if (!LocalDB.hasAttackingMoto)
                                    {
                                        LocalDB.hasAttackingMoto = true;
                                        Facade.Instance.SendNotification(Notifications.HIDE_HAND);
                                    }
                                    ShowAttackingAnimation();
                                    PlayAddCoinAnimation();
                                    LocalDB.destroyMotoNum++;
                                    racerStateInRun = RACER_STATE.ATTACKING;
                                }
                                else if (sight.isShouldChangeTarget())
                                {
                                    racerStateInRun = RACER_STATE.HADPROPS;
                                    sight.Reset();
                                    if (!LocalDB.hasAttackingMoto)
                                    {
                                        Facade.Instance.SendNotification(Notifications.HIDE_HAND);
                                    }
                                }
                                else if (!LocalDB.hasAttackingMoto)
                                {
                                    // Until the first attack, the hint hand follows the target.
                                    // Its world position is projected to the screen, converted to
                                    // the UI camera and offset by (-160, 140).
                                    Vector3 uicampos = ui.ScreenPointToUICamera(mainCamera.WorldToScreenPoint(sight.MoveTarget.position));
                                    HandDlg.Positions[HandDlg.ATTACKING_MOTO] = uicampos + new Vector3(-160, 140, 0);
                                    Facade.Instance.SendNotification(Notifications.SHOW_HAND, HandDlg.ATTACKING_MOTO);
                                }
                                break;
                            }
                        case RACER_STATE.ATTACKING:
                            {
                                // Both the rider's attack clip and the target's knock-over tween
                                // must be done. The held prop is then hidden, propsType returns to
                                // -1, the running clip resumes and ScoreCap is added to the score.
                                if (!mycar_animation.IsPlaying(Global.MOTO_ANIMATIONS_ATTACKING) && isNpcMotoAnimationPlayOver)
                                {
                                    racerStateInRun = RACER_STATE.NOPROPS;
                                    isNpcMotoAnimationPlayOver = false;
                                    if (propsMap.ContainsKey(Global.propsType))
                                    {
                                        GameObject props = null;
                                        propsMap.TryGetValue(Global.propsType, out props);
                                        props.SetActiveRecursively(false);
                                    }
                                    Global.propsType = -1;
                                    mycar_animation.Play(Global.MOTO_ANIMATIONS_RUNNING);
                                    sight.Reset();
                                    Global.m_score += ScoreCap;
                                }
                                break;
                            }
                    }
                    UpdateCar();
                    UpdateMyCarByGravitySense();

                    UpdateDetectCollisionWithCars();

                    // Half-second tick for item generation, the timer display and scoring.
                    // UpdateScore adds this frame's deltaTime * 90 per tick; at 60 fps that is
                    // about 1.5 units per tick, or 3 per second.
                    float now = Time.realtimeSinceStartup;
                    if (now - updatetime >= 0.5f)
                    {
                        scene.GenerateAllItems();
                        UpdateTime();
                        UpdateScore();
                        updatetime = now;
                    }
                    // World-space move by the current speed; the camera follows in z at the
                    // captured offset and in x through ReviseCameraX.
                    mycar_transform.Translate(_moveSpeed * Time.deltaTime, Space.World);
                    ReviseCameraX(mycar_transform.position);
                    camera_move.z = mycar_transform.position.z;
                    camera_transform.position = camera_move + camera_initOffset;

                    DetectCollisionWithItems();
                    scene.UpdateGround();
                    break;
                }
            // Crash roll-out. Boost effects turn off, a Rigidbody with the moto's mass and drag is
            // added if missing, and forward speed drops by speed_after_collide each frame. The car
            // keeps moving only while it is less than 50 units ahead of the camera. When speed
            // reaches 0 the state becomes ST_OVER.
            case ST_AFTER_COLLIDE:
                {
                    if (isShowGas)
                    {
                        ShowCarGas(false);
                    }
                    if (isShowSpeedLine)
                    {
                        ShowSpeedLine(false);
                    }

                    Rigidbody rig = mycar.GetComponent<Rigidbody>();
                    if (rig == null)
                    {
                        rig = mycar.AddComponent<Rigidbody>();
                    }
                    rig.mass = Global.MY_CAR_MASS[selectCar];
                    rig.drag = Global.MY_CAR_DRAG[selectCar];
                    _moveSpeed.z -= speed_after_collide;
                    if (mycar_transform.position.z < camera_transform.position.z + 50)
                    {
                        mycar_transform.position += _moveSpeed * Time.deltaTime;
                    }

                    UpdateCar();
                    camera_move.z = mycar_transform.position.z;
                    camera_transform.position = camera_move + camera_initOffset;
                    scene.UpdateGround();


                    if (_moveSpeed.z <= 0)
                    {
                        _moveSpeed.z = 0;
                        state = ST_OVER;
                    }

                    break;
                }
            // Drive-in: the car is moved until it leads the camera by the captured distance
            // (offset.z is negative, so the threshold is camera z + distance). Items, time, score
            // and cars are generated meanwhile, then running starts.
            case ST_START:
                {
                    if (mycar_transform.position.z >= camera_transform.position.z - camera_initOffset.z)
                    {
                        state = ST_RUN;
                        police.LastDeactiveTime = Time.time;
                    }
                    else
                    {
                        ShowMyCar();
                        scene.GenerateAllItems();
                        UpdateTime();
                        UpdateScore();
                        UpdateCar();
                    }
                    break;
                }
            // Same drive-in as ST_START, but ending in ST_DEMO.
            case ST_COUNTDOWN:
                {
                    if (mycar_transform.position.z >= camera_transform.position.z - camera_initOffset.z)
                    {
                        state = ST_DEMO;
                    }
                    else
                    {
                        ShowMyCar();
                    }
                    break;
                }
            // Passes straight into ST_ROTATE_CAMERA_ANGLE by writing _curState directly; the state
            // setter has no case for either value.
            case ST_ROTATE_CAMERA:
                {
                    _curState = ST_ROTATE_CAMERA_ANGLE;
                    break;
                }
            case ST_ROTATE_CAMERA_ANGLE:
                {
                    // The look target moves 0.2 per frame until cameraAngleX reaches
                    // finalCameraRotateX. Then the follow geometry is frozen: with the car at z 10
                    // and the camera at z -15, the distance is 25 and offset.z is -25. The method
                    // then waits for a touch.
                    if (cameraAngleX < finalCameraRotateX)
                    {
                        cameraAngleX += 0.2f;
                        camera_transform.LookAt(mycar.transform.position + new Vector3(0, 0, cameraAngleX));
                    }
                    else
                    {
                        camera_initialPos = camera_transform.position;
                        camera_car_init_distance = mycar_initialPos.z - camera_initialPos.z;
                        camera_initOffset = new Vector3(camera_initialPos.x, camera_initialPos.y, -camera_car_init_distance);
                        camera_move = Vector3.zero;
                        WaitTouchToGo();
                    }
                    break;
                }
            case ST_READYTORIDE:
                {
                    // The first mouse-button press starts the ride-on clip and hides the touch
                    // prompt.
                    if (Input.GetMouseButtonDown(0))
                    {
                        ShowRideOnAnimation();
                        _curState = ST_RIDEON_ANIMATION;
                        Facade.Instance.SendNotification(Notifications.HIDE_TOUCHTOGO);
                    }
                    break;
                }
            case ST_RIDEON_ANIMATION:
                {
                    // Moves on once no clip is playing at all, not only the ride-on clip.
                    if (!mycar_animation.isPlaying)
                    {
                        state = ST_READYTOGO_ANIMATION;
                        if (!mycar_animation.IsPlaying(Global.MOTO_ANIMATIONS_READY_TO_GO))
                        {
                            mycar_animation.Play(Global.MOTO_ANIMATIONS_READY_TO_GO);
                        }
                    }
                    break;
                }
            case ST_READYTOGO_ANIMATION:
                {
                    // When the ready-to-go clip ends, running begins and the police timer and run
                    // clock start now.
                    if (!mycar_animation.isPlaying)
                    {
                        state = ST_RUN;
                        police.LastDeactiveTime = Time.time;
                        game_start_time = Time.time;
                        if (!mycar_animation.IsPlaying(Global.MOTO_ANIMATIONS_RUNNING))
                        {
                            mycar_animation.Play(Global.MOTO_ANIMATIONS_RUNNING);
                        }
                    }
                    break;
                }
            // Cruise at the start speed with the camera following and no input or items. Update
            // never leaves this state; StartGame is the method here that moves it to ST_RUN.
            case ST_DEMO:
                {
                    mycar_transform.position += _moveSpeed * Time.deltaTime;
                    camera_move.z = mycar_transform.position.z;
                    camera_transform.position = camera_move + camera_initOffset;
                    scene.UpdateGround();

                    behindWheel.RotateAroundLocal(Vector3.back, moveSpeed.z * Time.deltaTime * 100);
                    beforeWheel.RotateAroundLocal(Vector3.back, moveSpeed.z * Time.deltaTime * 100);
                    break;
                }
            default:
                {
                    break;
                }
        }

        // Nitrogen drains whenever the exhaust is shown, in any state, and the UI receives the
        // remaining fraction of the cap.
        if (isShowGas)
        {
            last_nitrogen_time -= Time.deltaTime;
            ui.UpdateNitrogen(last_nitrogen_time / NitrogenTimeCap);
        }
    }

    public void ChangeSoundVolume()
    {
        police.UpdateSoundVolume();
    }

    /// <summary>
    /// Intro drive used by ST_START and ST_COUNTDOWN. Below the start speed, speed jumps by 10 per
    /// frame, bypassing the setter. The car moves at 1.4 times the speed and the camera at 1 times,
    /// so the car gains 0.4 times the speed on the camera until the caller's threshold is met. The
    /// camera sits at camera_move without the follow offset.
    /// </summary>
    private void ShowMyCar()
    {
        if (_moveSpeed.z < Global.START_CAR_SPEED.z)
        {
            _moveSpeed.z += 10f;
        }
        if (!mycar_animation.IsPlaying(Global.MOTO_ANIMATIONS_RUNNING))
        {
            mycar_animation.Play(Global.MOTO_ANIMATIONS_RUNNING);
        }
        mycar_transform.position += _moveSpeed * 1.4f * Time.deltaTime;

        ReviseCameraX(camera_initialPos);
        camera_move.y = camera_initialPos.y;
        camera_move.z += _moveSpeed.z * Time.deltaTime;
        camera_transform.position = camera_move;
        scene.UpdateGround();

        behindWheel.RotateAroundLocal(Vector3.back, moveSpeed.z * Time.deltaTime * 100);
        beforeWheel.RotateAroundLocal(Vector3.back, moveSpeed.z * Time.deltaTime * 100);
    }

    private void ShowRideOnAnimation()
    {
        if (!mycar_animation.IsPlaying(Global.MOTO_ANIMATIONS_RIDE_ON))
        {
            mycar_animation.Play(Global.MOTO_ANIMATIONS_RIDE_ON);
        }
    }


    /// <summary>
    /// Only x is copied; y and z of camera_move are managed by the callers.
    /// </summary>
    private void ReviseCameraX(Vector3 pos)
    {
        camera_move.x = pos.x;
    }

    /// <summary>
    /// Elapsed run time in milliseconds, excluding pauses. For example, a start at 10 s, now 75 s
    /// and 5 s paused gives 60000.
    /// </summary>
    public void UpdateTime()
    {
        ui.time = (int)((Time.time - game_start_time - game_pause_time_sum) * 1000);
    }

    /// <summary>
    /// Walks the list backwards so Remove does not skip entries. The first item hit is handled and
    /// ends the loop. Items not hit that lie at or below the camera z plus half of |initial camera
    /// z| are disposed and removed as they are passed.
    /// </summary>
    public void DetectCollisionWithItems()
    {
        if (scene.list_items.Count == 0)
        {
            return;
        }
        for (int i = scene.list_items.Count - 1; i >= 0; i--) // 只可以同时触发他自身与车之间的碰撞
        {
            Item item = scene.list_items[i];
            if (item == null)
            {
                continue;
            }
            if (item.HitTest(mycar_collider.bounds))
            {
                switch (item.Type)
                {
                    // A treasure rolls a random index over Global.ITEM_NAME. Indices 0 to 3 turn
                    // it into that item type and rescan, so the matching case below handles it;
                    // any other index awards coins. In ATTACKING it gives nothing. In every case
                    // this branch then disposes and removes the item.
                    case 4: // treasure
                        {
                            if (racerStateInRun == RACER_STATE.NOPROPS || racerStateInRun == RACER_STATE.PICKINGPROPS ||
                                racerStateInRun == RACER_STATE.HADPROPS || racerStateInRun == RACER_STATE.SIGHTING)
                            {
                                int itemType = Random.Range(0, Global.ITEM_NAME.Length);
                                switch (itemType)
                                {
                                    case 0:
                                    case 1:
                                    case 2:
                                    case 3:
                                        {
                                            item.Type = itemType;
                                            DetectCollisionWithItems();
                                            break;
                                        }
                                    default:
                                        {
                                            PlayAddCoinAnimation();
                                            break;
                                        }
                                }
                            }
                            item.Dispose();
                            scene.list_items.Remove(item);
                            break;
                        }
                    case 5: // coal
                        {
                            // A head-on hit, closer in x than the coal's width, is fatal. The
                            // state setter sets half speed, but the zero assignment after it
                            // leaves the roll-out at 0, so ST_OVER follows on the next frame. A
                            // glancing hit adds a Rigidbody to the coal once and knocks the car
                            // back (z -20) and away to the side.
                            float distance_to_barrier = mycar_transform.position.x - item.transform.position.x;
                            if (Mathf.Abs(distance_to_barrier) < item.collider.bounds.size.x)
                            {
                                state = ST_AFTER_COLLIDE;
                                moveSpeed = Vector3.zero;
                                if (!mycar_animation.IsPlaying(Global.MOTO_ANIMATIONS_DEATH))
                                {
                                    mycar_animation.Play(Global.MOTO_ANIMATIONS_DEATH);
                                }
                            }
                            else
                            {
                                Rigidbody rig = item.transform.gameObject.GetComponent<Rigidbody>();
                                Rigidbody mycar_rig = mycar.GetComponent<Rigidbody>();
                                if (mycar_rig == null)
                                {
                                    mycar_rig = mycar.AddComponent<Rigidbody>();
                                }
                                if (rig == null)
                                {
                                    rig = item.transform.gameObject.AddComponent<Rigidbody>();
                                    rig.mass = 10;
                                    rig.drag = 10;
                                    if (mycar_transform.position.x > item.transform.position.x)
                                    {
                                        mycar_rig.AddForce(new Vector3(1, 0, -20), ForceMode.Impulse);
                                    }
                                    else
                                    {
                                        mycar_rig.AddForce(new Vector3(-1, 0, -20), ForceMode.Impulse);
                                    }
                                }
                            }
                            break;
                        }
                    case 6: // police station
                        {
                            // Hitting a police station always ends the run the same way as a
                            // head-on coal hit.
                            state = ST_AFTER_COLLIDE;
                            moveSpeed = Vector3.zero;
                            if (!mycar_animation.IsPlaying(Global.MOTO_ANIMATIONS_DEATH))
                            {
                                mycar_animation.Play(Global.MOTO_ANIMATIONS_DEATH);
                            }
                            break;
                        }
                    case 0: // nitrogen
                        {
                            // Refills 60% of the cap (cap / 1.667) after clamping a negative
                            // remainder to 0. The UI is updated before the upper clamp: with a cap
                            // of 10 and 7 left, it shows 1.3 once and then the value is clamped to
                            // 10.
                            if (last_nitrogen_time < 0)
                            {
                                last_nitrogen_time = 0;
                            }
                            last_nitrogen_time += NitrogenTimeCap / 1.6666666666666666666666666666667f;
                            ui.UpdateNitrogen(last_nitrogen_time / NitrogenTimeCap);
                            if (last_nitrogen_time > NitrogenTimeCap)
                            {
                                last_nitrogen_time = NitrogenTimeCap;
                            }
                            item.Dispose();
                            scene.list_items.Remove(item);
                            break;
                        }
                    case 1: // knife
                    case 2: // bottle
                    case 3: // stick
                        {
                            // Outside ATTACKING, the held prop is swapped for the picked one.
                            // ShowPickingUpPropsAnimation(true) moves PICKINGPROPS on to HADPROPS
                            // in the same call. During ATTACKING the item is consumed with no
                            // effect.
                            if (racerStateInRun == RACER_STATE.NOPROPS || racerStateInRun == RACER_STATE.PICKINGPROPS ||
                                racerStateInRun == RACER_STATE.HADPROPS || racerStateInRun == RACER_STATE.SIGHTING)
                            {
                                if (propsMap.ContainsKey(Global.propsType))
                                {
                                    GameObject props = null;
                                    propsMap.TryGetValue(Global.propsType, out props);
                                    props.SetActiveRecursively(false);
                                }
                                Global.propsType = item.Type;
                                GameObject pickedProps = null;
                                propsMap.TryGetValue(Global.propsType, out pickedProps);
                                pickedProps.SetActiveRecursively(true);
                                racerStateInRun = RACER_STATE.PICKINGPROPS;
                                sight.Reset();
                                ShowPickingUpPropsAnimation(true);
                            }
                            item.Dispose();
                            scene.list_items.Remove(item);
                            break;
                        }
                }
                // The pickup sound plays for every handled hit, including coal and police
                // stations.
                Facade.Instance.SendNotification(Notifications.PLAY_SOUND, "eat_coins");
                break;
            }
            if (item.transform.position.z <= camera_transform.position.z + Mathf.Abs(camera_initialPos.z) / 2)
            {
                item.Dispose();
                scene.list_items.Remove(item);
            }
        }
    }

    // 使车显示为半透明
    public void SetCarHiding()
    {
        // Both lists switch to the alpha-color shader with a tint color. SetCarUnHiding later
        // restores the shaders from list membership but does not reset the tint.
        foreach (Material mat in mycar_solidShader_materials)
        {
            mat.shader = alphaColor_shader;
            mat.SetColor("_TintColor", new Color(1, 1, 1, 0.21176471f));
        }
        foreach (Material mat in mycar_alphaShader_materials)
        {
            mat.shader = alphaColor_shader;
            mat.SetColor("_TintColor", new Color(1, 1, 1, 0.21176471f));
        }
    }

    public void SetSkyBoxColor()
    {
        // Only advances the timer and rotates the current/next indices. When the period elapses,
        // current takes the old next and a new next is chosen at random.
        if (skyBoxTimer > Global.SKYBOX_COLOR_CHANGE_TIME)
        {
            skyBoxTimer = 0;
            current = next;//循环播放
            next = Random.Range(0, Global.SKYBOX_COLOR.Count);
        }
        else
        {
            skyBoxTimer += Time.deltaTime;
        }
    }

    // 使车显示为正常
    public void SetCarUnHiding()
    {
        // Each list goes back to the shader it was matched on in LoadMyCar. The lists hold shared
        // materials, so shader changes reach every renderer using them; this is why the shaders
        // are restored on destroy and before a new moto loads.
        foreach (Material mat in mycar_solidShader_materials)
        {
            mat.shader = solid_shader;
        }
        foreach (Material mat in mycar_alphaShader_materials)
        {
            mat.shader = alpha_shader;
        }
    }

    private void UpdateDetectCollisionWithCars()
    {
        // A hit with any active NPC car switches to the roll-out state, and the state setter gives
        // half the start speed.
        if (Car.HitTestWithActiveCars(mycar_collider))
        {
            state = ST_AFTER_COLLIDE;
            if (!mycar_animation.IsPlaying(Global.MOTO_ANIMATIONS_DEATH))
            {
                mycar_animation.Play(Global.MOTO_ANIMATIONS_DEATH);
            }
        }
    }

    float skyBoxTimer;

    /// <summary>
    /// Adds deltaTime * 90 to run and lifetime distance. The NPC car limit is 4 + distance / 1000,
    /// capped at 10: 3500 gives 7, and 6000 or more gives 10. The score grows by the speed
    /// multiplier times that distance. Then one-time achievements are checked.
    /// </summary>
    private void UpdateScore()
    {
        float dis = Time.deltaTime * 90;
        Global.m_distance += dis;
        LocalDB.runDistance += dis;
        Global.maxNpcCarNum = 4 + (int)(Global.m_distance / 1000f);
        Global.maxNpcCarNum = Global.maxNpcCarNum > 10 ? 10 : Global.maxNpcCarNum;
        Global.m_score += Global.m_scoreMultiFactor * dis;
        ui.score = (int)Global.m_score;
        ui.coinNum = LocalDB.gold;
        // Each achievement fires once, while its status is 0: the UI cue shows, the status becomes
        // 1 and LocalDB is saved. The first two test for a count of exactly 1, so they trigger
        // only if a tick lands while the count is 1.
        if (LocalDB.destroyMotoNum == 1 
            && LocalDB.getAchievementStatus(0) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(0,1);
            LocalDB.save();
        }
        if (LocalDB.destroyPoliceCarNum == 1 
            && LocalDB.getAchievementStatus(1) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(1,1);
            LocalDB.save();
        }
        if (LocalDB.runDistance > 100000f
            && LocalDB.getAchievementStatus(2) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(2,1);    
            LocalDB.save();
        }
        if (LocalDB.runDistance > 500000f
            && LocalDB.getAchievementStatus(3) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(3,1);
            LocalDB.save();
        }
        if (LocalDB.runDistance > 1000000f
            && LocalDB.getAchievementStatus(4) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(4,1);
            LocalDB.save();
        }
        if ((int)Global.m_distance > 5000
            && LocalDB.getAchievementStatus(5) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(5,1);
            LocalDB.save();
        }
        if ((int)Global.m_distance > 20000
            && LocalDB.getAchievementStatus(6) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(6,1);
            LocalDB.save();
        }
        if ((int)Global.m_distance > 50000
            && LocalDB.getAchievementStatus(7) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(7,1);
            LocalDB.save();
        }
        if (LocalDB.runTime > 1800f
            && LocalDB.getAchievementStatus(8) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(8,1);
            LocalDB.save();
        }
        if (LocalDB.runTime > 3600f
            && LocalDB.getAchievementStatus(9) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(9,1);
            LocalDB.save();
        }
        if (LocalDB.destroyMotoNum > 200
            && LocalDB.getAchievementStatus(10) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(10,1);
            LocalDB.save();
        }
        if (LocalDB.destroyMotoNum > 1000
            && LocalDB.getAchievementStatus(11) == 0)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(11,1);
            LocalDB.save();
        }
        if (LocalDB.getAchievementStatus(12) == 0
            && LocalDB.destroyMotoNum > 5000)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(12,1);
            LocalDB.save();
        }
        if (LocalDB.getAchievementStatus(18) == 0
            && LocalDB.goldNoConsume > 100000)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(18,1);
            LocalDB.save();
        }
        if (LocalDB.getAchievementStatus(19) == 0
            && LocalDB.goldNoConsume > 1000000)
        {
            ui.ShowAchievementCue();
            LocalDB.saveAchievement(19,1);
            LocalDB.save();
        }
    }

    void UpdateCar()
    {
        // Reference z for the NPC cars is the camera z minus the camera-to-car distance. Police
        // activation and NPC spawning run on every tenth rendered frame.
        Car.UpdateActiveCars(camera_transform.position.z - camera_car_init_distance);

        if (Time.frameCount % 10 == 0)
        {
            police.Active();
            NpcCar.GenerateNpcCars();
        }
    }

    //得到点击屏幕点的实际世界位置
    public Vector3 GetPhyWorldPoint()
    {
        // Raycasts from Camera.main through the mouse position up to 10000 units. A miss returns
        // Vector3.zero, which cannot be told apart from a real hit at the origin.
        Vector3 res = Vector3.zero;
        Ray touchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitinfo = new RaycastHit();
        if (Physics.Raycast(touchRay, out hitinfo, 10000))
        {
            res = hitinfo.point;
        }
        return res;
    }

    //判断点object是否在box里
    public bool IsPointInBounds(Bounds _bounds, Vector3 _point)
    {
        // Checks x and z only, edges inclusive; y is ignored.
        bool inbounds = false;
        Vector3 min = _bounds.min;
        Vector3 max = _bounds.max;
        if (_point.x >= min.x && _point.x <= max.x && _point.z >= min.z && _point.z <= max.z)
        {
            inbounds = true;
        }
        return inbounds;
    }

    //得到点object屏幕坐标
    private Vector3 GetScreenPoint(Vector3 worldPoint)
    {
        // Uses Camera.main rather than the cached mainCamera.
        return Camera.main.WorldToScreenPoint(worldPoint);
    }

    /// <summary>
    /// Raw access to the remaining nitrogen, with no clamping against NitrogenTimeCap.
    /// </summary>
    public float nitrogenTime
    {
        set
        {
            last_nitrogen_time = value;
        }
        get
        {
            return last_nitrogen_time;
        }
    }

    /// <summary>
    /// Returns early when z is unchanged, even if x or y differ. z is clamped to 0..maxSpeed before
    /// the UI is told. Above the start speed, the score multiplier is floor((speed - start) /
    /// step), at least 1. With start 20, step 5 and speed 32, 12 / 5 gives 2. At or below the start
    /// speed the old multiplier is kept.
    /// </summary>
    public static Vector3 moveSpeed
    {
        set
        {
            if (_moveSpeed.z == value.z)
            {
                return;
            }
            value.z = value.z > maxSpeed ? maxSpeed : value.z < 0 ? 0 : value.z;
            _moveSpeed = value;
            float speed = _moveSpeed.z;
            ui.speed = speed;
            float start_speed = Global.START_CAR_SPEED.z;
            if (speed > start_speed)
            {
                int factor = (int)((speed - start_speed) / Global.SCORE_MULTI_STEP[selectCar]);
                factor = factor < 1 ? 1 : factor;
                if (factor != Global.m_scoreMultiFactor)
                {
                    ui.scoreTimes = factor;
                    Global.m_scoreMultiFactor = factor;
                }
            }
        }
        get
        {
            return _moveSpeed;
        }
    }

    /// <summary>
    /// If the stored acceleration has a z of 0 or less, the getter reloads the selected moto's
    /// default from Global.CAR_ACCS.
    /// </summary>
    public Vector3 moveAcc
    {
        set
        {
            _moveAcc = value;
        }
        get
        {
            if (_moveAcc.z <= 0)
            {
                _moveAcc = Global.CAR_ACCS[selectCar];
            }
            return _moveAcc;
        }
    }

    private void ResetSpeed()
    {
        curSpeedState = SPEED_STATE.NORMAL;
    }

    /// <summary>
    /// Write-only. Setting SPEED_UP starts the looping "run" sound, any other new value stops it,
    /// and repeating the current value does nothing.
    /// </summary>
    public SPEED_STATE curSpeedState
    {
        set
        {
            if (_curSpeedState == value)
            {
                return;
            }
            _curSpeedState = value;
            if (value == SPEED_STATE.SPEED_UP)
            {
                Facade.Instance.SendNotification(Notifications.PLAY_SOUND_LOOP, "run");
            }
            else
            {
                Facade.Instance.SendNotification(Notifications.STOP_SOUND, "run");
            }
        }
    }

    /// <summary>
    /// Scheduled by InvokeRepeating in FirstStart: first after 50 s, then every 30 s.
    /// </summary>
    void GC()
    {
        SafeObjPool<GameObject>.GC();
    }

    /// <summary>
    /// Looks up the Gas1 and Gas2 children on each call and skips any that are missing. The flag is
    /// set either way, and while it is true Update drains nitrogen.
    /// </summary>
    private void ShowCarGas(bool value = true)
    {
        Transform gas = mycar_transform.FindChild("Gas1");
        if (gas)
        {
            if (value)
            {
                gas.GetComponent<ParticleSystem>().Play();
            }
            else
            {
                gas.GetComponent<ParticleSystem>().Stop();
            }
        }
        gas = mycar_transform.FindChild("Gas2");
        if (gas)
        {
            if (value)
            {
                gas.GetComponent<ParticleSystem>().Play();
            }
            else
            {
                gas.GetComponent<ParticleSystem>().Stop();
            }
        }
        isShowGas = value;
    }

    private void ShowPickingUpPropsAnimation(bool value = true)
    {
        // With value true the ready-to-attack clip always restarts, stopping others on its layer,
        // and the racer becomes HADPROPS at once.
        if (!mycar_animation.IsPlaying(Global.MOTO_ANIMATIONS_READYTOATTACKING) || value)
        {
            mycar_animation.Play(Global.MOTO_ANIMATIONS_READYTOATTACKING, PlayMode.StopSameLayer);
            racerStateInRun = RACER_STATE.HADPROPS;
        }
    }

    //目标爆炸随后加分 
    public void ShowAttackingAnimation()
    {
        // The throw tween starts only together with a fresh attack clip, so repeated calls while
        // the clip plays do nothing.
        if (!mycar_animation.IsPlaying(Global.MOTO_ANIMATIONS_ATTACKING))
        {
            mycar_animation.Play(Global.MOTO_ANIMATIONS_ATTACKING, PlayMode.StopSameLayer);
            ShowPropThrowAnimation();
        }
    }

    //加分动画
    public void PlayAddCoinAnimation()
    {
        // Adds CoinCap to this run's gold tally, shows the floating score at the car's screen
        // position and lets the UI animate it.
        goldThisTime += CoinCap;
        score.gameObject.SetActiveRecursively(true);
        if (scoreNum == null)
        {
            scoreNum = score.Find("Number").GetComponent<UILabel>();
        }
        scoreNum.text = CoinCap.ToString();
        ui.PlayAddCoinAnimation(score, mainCamera.WorldToScreenPoint(mycar_transform.position));
    }

    //道具从骑手身上飞向目标车动画
    public void ShowPropThrowAnimation()
    {
        // Two-stage tween, relying on Global.propsType being a key of propsMap. First the prop
        // flies to the target in 0.6 s with a bounce, then snaps back to the rider's hand pose.
        // Next the target's collider is disabled and the target tips over by (0, 90, -60) in 0.4
        // s. Finally colliderless cars are removed, the sight is reset and
        // isNpcMotoAnimationPlayOver lets ATTACKING finish.
        GameObject prop = null;
        propsMap.TryGetValue(Global.propsType, out prop);
        Transform propTrans = prop.transform;
        Vector3 tempPosition = propTrans.localPosition;
        Quaternion localRotation = propTrans.localRotation;

        GoTweenConfig goTweenConfig = new GoTweenConfig();
        goTweenConfig.position(sight.MoveTarget.position, false);
        goTweenConfig.setEaseType(GoEaseType.BounceOut);
        goTweenConfig.localRotation(new Vector3(prop.transform.localRotation.x + 360, prop.transform.localRotation.y + 360, prop.transform.localRotation.z + 360), false);
        goTweenConfig.onComplete(delegate(AbstractGoTween goTween)
        {
            propTrans.localPosition = tempPosition;
            propTrans.localRotation = localRotation;
            BoxCollider boxCollider = sight.MoveTarget.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = false;
            }
            Vector3 al = new Vector3(0, 90, -60) + sight.MoveTarget.eulerAngles;
            GoTweenConfig otherConfig = new GoTweenConfig();
            otherConfig.position(sight.MoveTarget.position, false);
            otherConfig.localEulerAngles(al, false);
            otherConfig.onComplete(delegate(AbstractGoTween go)
                                   {
                Car.RemoveNotColliderCar();
                sight.Reset();
                isNpcMotoAnimationPlayOver = true;
            });
            Go.to(sight.MoveTarget, 0.4f, otherConfig);
        });

        Go.to(propTrans, 0.6f, goTweenConfig);

    }

    private void ShowSpeedLine(bool value = true)
    {
        // Acts only when the requested state differs from the flag.
        if (isShowSpeedLine != value)
        {
            speedLine.gameObject.SetActiveRecursively(value);
            isShowSpeedLine = value;
        }
    }


    private void Awake()
    {
        // Caps the frame rate at 60 and schedules ShowBanner through IceTimer.
        Application.targetFrameRate = 60;

        IceTimer.Start(1, 1, null, () =>
        {
            ShowBanner();
        }, true);
    }

    void OnDestroy()
    {
        // Restores the shared car materials' shaders and clears the singleton so Instance searches
        // again.
        SetCarUnHiding();
        _instance = null;
    }

    void LoadMyCar()
    {
        // Shaders are restored before the old moto goes away, because its materials are shared.
        SetCarUnHiding();
        if (mycar != null)
        {
            // DestroyImmediate removes the old moto now, so the tag searches for wheels in
            // InitGame cannot find its children; Destroy would wait until the end of the frame.
            DestroyImmediate(mycar);
        }
        selectCar = LocalDB.selectCar;
        maxSpeed = Global.MAX_CAR_SPEED[selectCar];
        // Loads prefab "Car/Moto" + index from Resources. The initial position and rotation are
        // taken from the new instance, which is the prefab's own pose.
        GameObject res = Resources.Load("Car/Moto" + selectCar) as GameObject;
        mycar = Instantiate<GameObject>(res);
        mycar.name = "MyMoto";
        mycar_transform = mycar.transform;
        mycar_collider = mycar.GetComponent<BoxCollider>();
        if (mycar_collider == null)
        {
            Debug.LogError("my car hadn't band BoXCollider");
        }
        mycar_animation = mycar.GetComponent<Animation>();
        mycar_initialPos = mycar_transform.position;
        mycar_initEulerAngle = mycar_transform.eulerAngles;
        mycar_initRotation = mycar_transform.rotation;
        motoShadow = mycar_transform.Find("veh_shadow 2");
        mycar_solidShader_materials.Clear();
        mycar_alphaShader_materials.Clear();
        // Materials are sorted by shader name against alpha_shader and solid_shader, so FirstStart
        // must have found those shaders first. Materials with any other shader are left out of
        // both lists.
        if (mycar.GetComponent<Renderer>() != null)
        {
            foreach (Material material in mycar.GetComponent<Renderer>().sharedMaterials)
            {
                if (material.shader.name == alpha_shader.name)
                {
                    mycar_alphaShader_materials.Add(material);
                }
                else if (material.shader.name == solid_shader.name)
                {
                    mycar_solidShader_materials.Add(material);
                }
            }
        }
        foreach (MeshRenderer mr in mycar.GetComponentsInChildren<MeshRenderer>())
        {
            foreach (Material material in mr.sharedMaterials)
            {
                if (material.shader.name == alpha_shader.name)
                {
                    mycar_alphaShader_materials.Add(material);
                }
                else if (material.shader.name == solid_shader.name)
                {
                    mycar_solidShader_materials.Add(material);
                }
            }
        }
    }

    public void InitGame()
    {
        // Resets the camera and effects, refills nitrogen and clears this run's gold before the
        // new moto loads.
        camera_transform.position = camera_initialPos;
        camera_move = Vector3.zero;
        motionBlur.enabled = false;
        speedLine.gameObject.SetActiveRecursively(false);
        last_nitrogen_time = NitrogenTimeCap;
        goldThisTime = 0;

        LoadMyCar();
        propsJunction = GameObject.FindWithTag("PropsJunction");
        if (propsJunction == null)
        {
            Debug.LogError("don't set the props junction");
        }
        knife = propsJunction.transform.Find("Knife").gameObject;
        bottle = propsJunction.transform.Find("Bottle").gameObject;
        stick = propsJunction.transform.Find("Stick").gameObject;
        if (knife == null || bottle == null || stick == null)
        {
            Debug.LogError("don't band  props in racer hand");
        }
        knife.SetActiveRecursively(false);
        bottle.SetActiveRecursively(false);
        stick.SetActiveRecursively(false);
        // Keys 1 to 3 match the knife, bottle and stick item types used in
        // DetectCollisionWithItems.
        propsMap.Clear();
        propsMap.Add(1, knife);
        propsMap.Add(2, bottle);
        propsMap.Add(3, stick);

        isNpcMotoAnimationPlayOver = false;

        isShowSpeedLine = false;
        isShowGas = false;
        ShowCarGas(false);
        ShowSpeedLine(false);

        curSpeedState = SPEED_STATE.NORMAL;

        // Run after LoadMyCar so the tags resolve to the wheels of the newly loaded moto.
        behindWheel = GameObject.FindGameObjectWithTag("BehindWheel").transform;
        beforeWheel = GameObject.FindGameObjectWithTag("BeforeWheel").transform;
        if (behindWheel == null || beforeWheel == null)
        {
            Debug.LogError("MainMoto behind wheel or before wheel  tag is not set");
        }

        ui.gameObject.SetActiveRecursively(true);
        ui.Reset(true);
        ui.StartGame();
        Global.m_gamePause = false;
        Global.maxNpcCarNum = 4;
        Global.m_score = 0;
        Global.m_distance = 0;
        Global.propsType = -1;//无道具

        racerStateInRun = RACER_STATE.NOPROPS;
        sight.Reset();

        hasShowedAchieSignList.Clear();
        for (int i = 0; i < 5; i++)
        {
            hasShowedAchieSignList.Add(false);
        }
        scene.InitScene();

        // Written directly so the moveAcc getter does not need its fallback.
        _moveAcc = Global.CAR_ACCS[selectCar];

        if (isFirstStartGame)
        {
            isFirstStartGame = false;
            RotateCamera();
        }
        else
        {
            // Restarts place the car behind its start by the camera distance: with an initial z of
            // 10 and offset.z of -25, it starts at -15 and drives in during the countdown.
            Vector3 v1 = mycar_initialPos;
            v1.z += camera_initOffset.z;
            mycar_transform.position = v1;
            StartCountDown();
        }
    }

    public void FirstStart()
    {
        // Must run once before anything else: Update stays idle until scene is set, and InitGame
        // needs the UI, scene, shaders, police car and initial camera position cached here.
        _instance = this;

        camera_transform = transform;
        mainCamera = gameObject.GetComponent<Camera>();
        speedLine = transform.Find("SpeedLine/SpeedLine").GetComponent<ParticleEmitter>();
        sight = transform.Find("Sight").GetComponent<Sight>();
        motionBlur = gameObject.GetComponent<MotionBlurEx>();

        SetSkyBoxColor();

        score = GameObject.Find("Score").transform;
        if (score == null)
        {
            Debug.LogError("hadn't set the coin score gameobject");
        }

        #region 隐藏展示的fakemoto
        for (int i = 0; i < Global.MAIN_MOTO_NUM; i++)
        {
            GameObject moto = GameObject.Find("Moto" + i);
            if (moto != null)
            {
                moto.SetActiveRecursively(false);
            }
        }
        #endregion

        // Captured before InitGame, which moves the camera back to this position on every run.
        camera_initialPos = camera_transform.position;
        ui = GameUI.instance;
        scene = GameScene.Instance;
        // Starts the periodic pool cleanup in GC.
        InvokeRepeating("GC", 50, 30);
        // Looked up by name; LoadMyCar sorts the moto's materials by these names, and SetCarHiding
        // swaps to the alpha-color one.
        alphaColor_shader = Shader.Find("iPhone/AlphaBlend_Color");
        alpha_shader = Shader.Find("iPhone/AlphaBlend");
        solid_shader = Shader.Find("iPhone/SolidTexture");

        police = new PoliceCar(policeCar);

        leftBtn = ui.transform.Find("leftButton");
        rightBtn = ui.transform.Find("rightButton");
        leftBtncollider = leftBtn.GetComponent<BoxCollider>();
        rightBtncollider = rightBtn.GetComponent<BoxCollider>();
        InitGame();
    }

    public void StartCountDown()
    {
        // The state setter unpauses and sets half the start speed for the drive-in.
        state = ST_COUNTDOWN;
        SetCarUnHiding();
        Facade.Instance.SendNotification(Notifications.SHOW_COUNTDOWN);
    }

    public void WaitTouchToGo()
    {
        // The touch prompt is shown, and ST_READYTORIDE waits for the press.
        state = ST_READYTORIDE;
        Facade.Instance.SendNotification(Notifications.SHOW_TOUCHTOGO);
    }

    public void RotateCamera()
 {
        // Starts the intro; the RotateAroundTarget component is only fetched here.
        state = ST_ROTATE_CAMERA;
        SetCarUnHiding();
        rotateScript = camera_transform.GetComponent<RotateAroundTarget>();
    }

    public void RestartGame()
    {
        // Clears the pause total, tears the scene down, then runs InitGame, which after the first
        // run takes the countdown path.
        game_pause_time_sum = 0;
        Dispose();
        InitGame();
    }

    public void Dispose()
    {
        // Destroys scene items and clears active NPC cars; the player's moto is replaced later in
        // LoadMyCar.
        scene.DestroyGameScene();
        Car.ClearActiveCars();
    }

    public void StartGame()
    {
        // Enters running directly, restarting the police timer, run clock and pause total.
        state = ST_RUN;
        police.LastDeactiveTime = Time.time;
        game_start_time = Time.time;
        game_pause_time_sum = 0;
        ui.StartGame();
        Facade.Instance.SendNotification(Notifications.PLAY_BGMUSIC);
    }

    public void Resume()
    {
        // Adds the time since Pause to the pause total, but only after a run has started, then
        // unpauses. For example, a pause at 40 s and resume at 47 s adds 7.
        if (game_start_time != 0)
        {
            game_pause_time_sum += (Time.time - game_pause_time);
        }
        Global.m_gamePause = false;
        ui.ResumeGame();
    }

    public void HideProp()
    {
        if (propsMap.ContainsKey(Global.propsType))
        {
            GameObject props = null;
            propsMap.TryGetValue(Global.propsType, out props);
            props.SetActiveRecursively(false);
        }
    }

    public void Pause()
    {
        // Only records when the pause began; it does not change Global.m_gamePause.
        if (game_start_time != 0)
        {
            game_pause_time = Time.time;
        }
    }

    public int state
    {
        get
        {
            return _curState;
        }
        set
        {
            // Side effects per target state: ST_RUN recentres camera_move, the countdown and start
            // states unpause at half speed, ST_DEMO unpauses at full start speed, ST_OVER pauses,
            // hides the UI and sends GAME_OVER, and the collide state plays the crash sound at
            // half speed. After the switch, _curState always becomes value.
            switch (value)
            {
                case ST_RUN:
                    camera_move = Vector3.zero;
                    break;
                case ST_START:
                case ST_COUNTDOWN:
                    Global.m_gamePause = false;
                    _moveSpeed = Global.START_CAR_SPEED * 0.5f;
                    break;
                case ST_DEMO:
                    Global.m_gamePause = false;
                    _moveSpeed = Global.START_CAR_SPEED;
                    camera_move = Vector3.zero;
                    break;
                case ST_OVER:
                    Global.m_gamePause = true;
                    curSpeedState = SPEED_STATE.NORMAL;
                    _curState = -1;
                    ui.gameObject.SetActiveRecursively(false);
                    Facade.Instance.SendNotification(Notifications.GAME_OVER);
                    break;
                case ST_AFTER_COLLIDE:
                    Facade.Instance.SendNotification(Notifications.PLAY_SOUND, "car-collision");
                    speed_after_collide = 0.5f;
                    _moveSpeed = Global.START_CAR_SPEED * 0.5f;
                    break;
            }
            _curState = value;
        }
    }

    public int NitrogenTimeCap
    {
        get
        {
            // Boost cap = (base rank + upgrade rank) * seconds per rank + base seconds. It is read
            // from LocalDB.selectCar, not the cached selectCar field.
            int selectCar = LocalDB.selectCar;
            return (Global.CAR_NITROGEN_RANK[selectCar] + LocalDB.getReinforcedNitrogenRank(selectCar)) * Global.CAR_NITROGENTIME_CAP_PER_RANK + Global.CAR_BASE_NITROGENTIME_CAP;
        }
    }

    public int ScoreCap
    {
        get
        {
            int selectCar = LocalDB.selectCar;
            // Kill score uses the same rank formula plus 50 per combo; a combo of 3 adds 150.
            return (Global.CAR_SCORE_RANK[selectCar] + LocalDB.getReinforcedScoreRank(selectCar)) * Global.CAR_SCORE_CAP_PER_RANK + Global.CAR_BASE_SCORE_CAP + CombosTimes * 50;
        }
    }

    public int CoinCap
    {
        get
        {
            int selectCar = LocalDB.selectCar;
            // Coins per kill use the rank formula plus 1 per combo.
            return (Global.CAR_COIN_RANK[selectCar] + LocalDB.getReinforcedCoinRank(selectCar)) * Global.CAR_COIN_CAP_PER_RANK + Global.CAR_BASE_COIN_CAP + CombosTimes;
        }
    }

    public int CombosTimes
    {
        // Pushes the value to the UI only when it changes.
        set
        {
            if (_combosTimes == value)
            {
                return;
            }
            _combosTimes = value;
            ui.combosTimes = value;
        }
        get
        {
            return _combosTimes;
        }
    }

    /// <summary>
    /// Shows a banner ad at the bottom centre through IvyFacade.
    /// </summary>
    public void ShowBanner()
    {
        IvyFacade.Instance.ShowAd(AD_MODE.MODE_BANNER, AD_POS.POS_BANNER_MIDDLE_BOTTOM);
    }
}
