/*
 * Revives the player from the defeat screen: a rewarded ad plays, and once it has been watched a
 * level of the same chapter and stage loads, picked as LevelButtons.ContinueLevel picks it.
 */
using UnityEngine;

public class RewardAdHandler : MonoBehaviour
{
    public void UserOptToWatchAd()
    {
        RewardedVideoAd.Show(OnAdRewarded);
    }

    [MonoPInvokeCallback(typeof(RewardedVideoAd.RewardCallback))]
    private static void OnAdRewarded()
    {
        GameObject.Find("sbym").GetComponent<LevelButtons>().ContinueLevel();
    }
}
