// Stand-in for the Lean Pool asset-store library (a small replacement written from menuScript's calls):
// a pool of clones of one prefab, made ready ahead and handed out on spawn.
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public class LeanPool : MonoBehaviour
    {
        public GameObject Prefab;
        readonly List<GameObject> ready = new List<GameObject>();

        /// <summary>Makes one inactive clone ready.</summary>
        public void FastPreload()
        {
            GameObject clone = Instantiate(Prefab);
            clone.SetActive(false);
            ready.Add(clone);
        }

        /// <summary>Takes a ready clone, or makes one, and places it.</summary>
        public void FastSpawn(Vector3 position, Quaternion rotation, Transform parent)
        {
            ready.RemoveAll(c => c == null);
            GameObject clone = ready.Count > 0 ? ready[0] : Instantiate(Prefab);
            ready.Remove(clone);
            clone.transform.parent = parent;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(true);
        }
    }
}
