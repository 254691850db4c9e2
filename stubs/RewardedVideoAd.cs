// Stand-in for the rewarded-video ad service (a native ad plug-in): not the service's code. It
// shows no ad; it prints that a rewarded ad played and reports it watched to the end.
public static class RewardedVideoAd
{
    // How the plug-in calls back into C# once the player has earned the reward.
    public delegate void RewardCallback();

    public static void Show(RewardCallback onRewarded)
    {
        UnityEngine.Debug.Log("Rewarded ad played to the end");
        onRewarded();
    }
}
