// Stand-in for the Umeng analytics SDK: Analytics, writes each event to the log.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void Event(string eventId)
        {
            Debug.Log("[Umeng] Event " + eventId);
        }
    }
}
