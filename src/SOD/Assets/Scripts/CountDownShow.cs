/*
 * Runs a tap-to-start countdown popup. Show slides the "Hint" child in from the right and hides
 * every number object, then Update waits for a click while the game is in TouchToGo.
 * StartCountDown slides the hint off to the left, and ShowNum plays each entry of nums in turn,
 * chaining through tween completion callbacks. The last entry calls Hide, which sends START_GAME.
 */
using UnityEngine;
using IceEngine.Patterns;
using System.Collections.Generic;

public class CountDownShow : BasePopupUI
{
    /// <summary>
    /// Static, so the hint's resting position is read once, on the first Show of any instance.
    /// Later reads could catch the hint mid-slide or off-screen.
    /// </summary>
    private static bool isSavedOriginalPos = false;
    private static Vector3 hintOriginalPos;
    private Transform hint;
    public List<GameObject> nums;
    private bool startCountDown;
    public override void Show()
    {
        base.Show();
        // Update stays off until the slide-in finishes, so a click during the slide cannot start
        // the countdown.
        enabled = false;
        Transform trans = this.transform;
        hint = trans.Find("Hint");
        if (!isSavedOriginalPos)
        {
            isSavedOriginalPos = true;
            hintOriginalPos = hint.position;
        }
        // Starts off-screen at x 1500 with the saved y, then tweens back to the saved position
        // over 0.4s.
        hint.position = new Vector3(1500, hintOriginalPos.y, 0);
        Go.to(hint, 0.4f, new GoTweenConfig().position(hintOriginalPos).setEaseType(GoEaseType.BackOut)
            .onComplete(c => 
            {
                enabled = true;
                // Once the hint has arrived, it is moved one unit lower on z.
                Vector3 vec = hint.position;vec.z--;hint.position=vec;
            }));
        foreach (var item in nums)
        {
            item.SetActiveRecursively(false);
        }
    }
    public override void Hide()
    {
        base.Hide();
        Facade.Instance.SendNotification(Notifications.START_GAME);
        startCountDown = false;
    }
    public void Update()
    {
        if (!parentEnabled)
        {
            parentEnabled = true;
        }
        if (!Global.m_gamePause)
        {
            // startCountDown stops repeat clicks from restarting the sequence until Hide clears
            // it.
            if (!startCountDown && Input.GetMouseButtonDown(0) && Game.Instance.state == Global.GameState.TouchToGo)
            {
                StartCountDown();
            }
        }
    }
    private void StartCountDown()
    {
        startCountDown = true;
        Go.to(hint, 0.3f, new GoTweenConfig().position(new Vector3(-2000, hint.position.y, 0)).setEaseType(GoEaseType.BackIn)
            .onComplete(c =>
            {
                ShowNum(0);
                Facade.Instance.SendNotification(Notifications.PLAY_SOUND, "start");
            }));
    }
    /// <summary>
    /// Recurses through callbacks: idx 0 shows nums[0], bounces for 0.6s, fades for 0.3s and
    /// deactivates, then idx 1 runs. With three entries, the third fade ends in Hide. An empty nums
    /// list throws at nums[0].
    /// </summary>
    private void ShowNum(int idx)
    {
        nums[idx].SetActiveRecursively(true);
        var trans = nums[idx].transform;
        var originPos = trans.position;
        var sp = trans.GetComponent<UISprite>();
        // Restores full opacity, since the previous run left the sprite faded to 0.
        sp.alpha = 1;

        Go.to(trans, 0.6f, new GoTweenConfig().position(originPos).setEaseType(GoEaseType.BounceOut)
            .onComplete(c =>
            {
                Go.to(sp, 0.3f, new GoTweenConfig().floatProp("alpha", 0).onComplete(cc =>
                {
                    trans.gameObject.SetActiveRecursively(false);
                    if (++idx < nums.Count)
                    {
                        ShowNum(idx);
                    }
                    else
                    {
                        Hide();
                    }
                }));
            }));
    }
}
