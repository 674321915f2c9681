/*
 * Sends a Unity Analytics custom event under the given name, with type, strParam and numParam
 * placed in its parameter dictionary under those same keys.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public class TrackService : ITrackService, IBaseService
{
    public void Init()
    {

    }

    public void Track(string name, string type, string strParam, int numParam)
    {
        AnalyticsEvent.Custom(name, new Dictionary<string, object>
        {
            { "type", type },
            { "strParam", strParam },
            { "numParam", numParam }
        });
    }
}
