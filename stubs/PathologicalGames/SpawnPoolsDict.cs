// Stand-in for PathologicalGames SpawnPoolsDict: pools by name; a missing (or destroyed) pool is made on first use.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> m_Pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!m_Pools.TryGetValue(poolName, out pool) || pool == null)
                {
                    pool = new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
                    m_Pools[poolName] = pool;
                }
                return pool;
            }
        }
    }
}
