// Stand-in for the TalkingData game analytics SDK: TalkingDataGA, writes each custom event to the log.
using System.Collections.Generic;
using UnityEngine;

public class TalkingDataGA
{
    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Debug.Log("[TalkingData] Event " + actionId + (parameters == null ? "" : " (" + string.Join(", ", parameters) + ")"));
    }
}
