// Stand-in for the ad plugin's component on the scene's "admob" object; no part of the game.
// No ad network here: it prints where an interstitial would show.
using UnityEngine;

public class AdMob : MonoBehaviour
{
    bool loaded;

    void RequestInterstitial() { loaded = true; }

    void ShowInterstitial()
    {
        if (loaded) Debug.Log("Interstitial shown");
        loaded = false;
    }
}
