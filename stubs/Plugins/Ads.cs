// Stand-ins for the ad layer (ad services are not available here): no ad is ever ready, so the
// game goes on as it does without ads. The log says what was asked for.
using UnityEngine;

public class ReklamScript : MonoBehaviour
{
    public static ReklamScript instance;

    public string bannerID, interstitialID, rewardedID;
    /// <summary>Whether an interstitial ad is loaded and ready to show: never, here.</summary>
    public bool advertActive;

    void Awake() { instance = this; }

    public void StartBanner() { Debug.Log("Ads: banner " + bannerID + " requested, none served"); }

    public void StartInertial() { Debug.Log("Ads: interstitial " + interstitialID + " requested, none served"); }
}

public class ApplovinManager : MonoBehaviour
{
    public static ApplovinManager instance;

    /// <summary>Rewarded videos watched today.</summary>
    public int VideoCount;

    void Awake() { instance = this; }
}
