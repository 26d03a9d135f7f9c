// Stand-in for the Ivy ad SDK: shows no ads, says on the console what was asked.
using System;
using UnityEngine;

public enum AD_MODE { MODE_BANNER, INT }

public enum AD_POS { POS_BANNER_MIDDLE_BOTTOM, PAUSE_MENU }

public class IvyFacade
{
    static IvyFacade instance;

    public static IvyFacade Instance
    {
        get { return instance ?? (instance = new IvyFacade()); }
    }

    public void Init()
    {
        Debug.Log("Ivy: Init");
    }

    public void ShowAd(AD_MODE mode, AD_POS pos)
    {
        Debug.Log("Ivy: ShowAd " + mode + " " + pos);
    }

    public void ShowMoreGame()
    {
        Debug.Log("Ivy: ShowMoreGame");
    }

    public void Toast(string text)
    {
        Debug.Log("Ivy: Toast " + text);
    }

    // Grants no gold: only FacadeListener.GetFreeGoldSuccess does, as the SDK would after a rewarded ad.
    public void ShowFreeCoin()
    {
        Debug.Log("Ivy: ShowFreeCoin");
    }
}

public static class FacadeListener
{
    public static event Action<int> GetFreeGoldSuccessEvent;

    public static void GetFreeGoldSuccess(int gold)
    {
        if (GetFreeGoldSuccessEvent != null)
        {
            GetFreeGoldSuccessEvent(gold);
        }
    }
}
