// Stand-in for PathologicalGames SpawnPool: spawns copies of prefabs under itself and reuses despawned ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Keeps despawned instances per prefab and reuses the latest one before instantiating a new
    /// one; Despawn only deactivates instances it did not spawn.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        private readonly Dictionary<Transform, Transform> m_PrefabOf = new Dictionary<Transform, Transform>();
        private readonly Dictionary<Transform, List<Transform>> m_Despawned = new Dictionary<Transform, List<Transform>>();

        /// <summary>
        /// 优先复用已回收的同一预设的实例，没有则新建
        /// </summary>
        public Transform Spawn(Transform prefab)
        {
            List<Transform> free;
            if (m_Despawned.TryGetValue(prefab, out free))
            {
                free.RemoveAll(t => t == null);
                if (free.Count > 0)
                {
                    Transform reused = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                    reused.parent = transform;
                    reused.localPosition = prefab.localPosition;
                    reused.localEulerAngles = prefab.localEulerAngles;
                    reused.localScale = prefab.localScale;
                    reused.gameObject.SetActive(true);
                    return reused;
                }
            }
            Transform inst = (Transform)Instantiate(prefab);
            inst.parent = transform;
            inst.gameObject.SetActive(true);
            m_PrefabOf[inst] = prefab;
            return inst;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            Transform prefab;
            if (!m_PrefabOf.TryGetValue(instance, out prefab))
                return;
            if (!m_Despawned.ContainsKey(prefab))
                m_Despawned[prefab] = new List<Transform>();
            if (!m_Despawned[prefab].Contains(instance))
                m_Despawned[prefab].Add(instance);
        }
    }
}
