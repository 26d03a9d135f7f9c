// Stand-in for NGUI (UI library): only the members SOD calls, and taps delivered the way NGUI does.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public float alpha = 1f;
}

public class UISprite : MonoBehaviour
{
    public float alpha = 1f;
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UICamera : MonoBehaviour
{
    public static RaycastHit lastHit;

    public static bool Click(GameObject go)
    {
        return Hit(go) && Send(go, "OnClick", null);
    }

    // the release reaches the pressed object even when it is gone from the screen
    public static bool Press(GameObject go, bool pressed)
    {
        return (Hit(go) || !pressed) && Send(go, "OnPress", pressed);
    }

    // a tap reaches only a shown object whose collider takes taps, as NGUI's raycast does
    static bool Hit(GameObject go)
    {
        lastHit.collider = go.GetComponent<Collider>();
        return go.activeInHierarchy && lastHit.collider != null && lastHit.collider.enabled;
    }

    static bool Send(GameObject go, string message, object value)
    {
        go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    void OnPress(bool isPressed)
    {
        if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
        {
            Send();
        }
    }

    void Send()
    {
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
