/*
 * On every physics step, scans this object and its descendants, including inactive ones, for
 * DestroyIfInactive components. It destroys each one whose own GameObject is switched off and
 * forces a garbage collection after each.
 */
using UnityEngine;

namespace Assets.UILogic.Base
{
    internal class DestroyIfInactive : MonoBehaviour
    {
        public void FixedUpdate()
        {
            DestroyIfInactive[] children =
                gameObject.transform.GetComponentsInChildren<
                    DestroyIfInactive>(true);
            foreach (var destroyIfInactive in children)
            {
                if (!destroyIfInactive.gameObject.activeSelf)
                {
                    Destroy(destroyIfInactive.gameObject);
                    System.GC.Collect();
                }
            }
        }
    }
}
