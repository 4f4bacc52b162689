using UnityEngine;
using System.Collections.Generic;

/***
 * Simple class for caching stats on structures (e.g. total ATK).
 * Needed since getting these values is possibly expensive due to looping through neighbors
 */
public class StatCache {

    private Dictionary<string, int> cache = new Dictionary<string, int>();
    private Dictionary<string, float> cacheAges = new Dictionary<string, float>();

    /// <summary>
    /// The key combines the cell's Unity instance id with the numeric stat, so the same stat on
    /// different cells never collides.
    /// </summary>
    private string GetCacheId(HexTileCell cell, Stat stat)
    {
        // uses instance id + stat to create unique key, e.g. 11023_1
        return cell.GetInstanceID() + "_" + ((int)stat).ToString();
    }

    public void CacheStat(HexTileCell cell, Stat stat, int val)
    {
        string id = GetCacheId(cell, stat);

        cache[id] = val;

        cacheAges[id] = Time.timeSinceLevelLoad;
    }

    // get the creation time of the stat cache
    public float GetCacheTime(HexTileCell cell, Stat stat)
    {

        // A null cell, like a stat never cached, reports an age that is never fresh, so the caller
        // reaches its own null check.
        if(cell == null)
        {
            Debug.LogWarning("Cell is null");
            return float.NegativeInfinity;
        }

        string id = GetCacheId(cell, stat);

        if(cacheAges.ContainsKey(id))
        {
            return cacheAges[id];
        }
        else
        {
            return float.NegativeInfinity;
        }


    }

    // This method should be called only after GetCacheTime
    public int GetStatVal(HexTileCell cell, Stat stat)
    {

        string id = GetCacheId(cell, stat);
        if (cache.ContainsKey(id))
        {
            return cache[id];
        }

        else return 0;
    }
}
