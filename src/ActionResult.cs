/*
 * Stores string values by string key; reading a key that was never set returns null instead of
 * throwing, and writing overwrites.
 */
using System.Collections.Generic;

/// <summary>
/// 操作结果（键值对）
/// </summary>
public class ActionResult
{
    private Dictionary<string, string> m_Data = new Dictionary<string, string>();

    public string this[string key]
    {
        get { string value; m_Data.TryGetValue(key, out value); return value; }
        set { m_Data[key] = value; }
    }
}
