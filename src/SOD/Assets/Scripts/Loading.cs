/*
 * Loading popup that starts an asynchronous level load and shows its progress as a whole
 * percentage in the Num label.
 */
using UnityEngine;
using IceEngine.Core;
using IceEngine.Utils;

public class Loading : BasePopupUI
{
    const string MAX_PROGRESS = "100";

    UILabel num;

    void Awake()
    {
        // Keeps Update off until Load sets num.
        enabled = false;
    }

    public void Load(string level)
    {
        Show();
		IceEngineCore.InitBehaviour(this);
        Transform trans = transform;
        num = trans.Find("Num").GetComponent<UILabel>();
        enabled = true;
		AsyncUtil.AsyncLoadLevel(level);
    }

    void Update()
    {
        num.text = string.Format("{0}", (int)(AsyncUtil.async.progress * 100));
    }
}
