// Stand-in for the SDK's eCPM bookkeeping: it logs what it is asked to do.
using UnityEngine;

public class EcpmRewardedManager
{
    public static EcpmRewardedManager Get { get; } = new EcpmRewardedManager();

    public void InitAllPlatform() => Debug.Log("[ad SDK] eCPM platforms init");
    public void RefreshEcpm() => Debug.Log("[ad SDK] eCPM refreshed");
}
