// Stand-in for the TalkingData game analytics SDK: TDGAMission, writes each mission result to the log.
using UnityEngine;

public class TDGAMission
{
    public static void OnCompleted(string missionId)
    {
        Debug.Log("[TalkingData] Mission completed " + missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        Debug.Log("[TalkingData] Mission failed " + missionId + ": " + cause);
    }
}
