using UnityEngine;

namespace Assets.GameLogic.Base
{
    /// <summary>
    /// Sits on the camera, keeps it over the followed object until told to stop
    /// </summary>
    public class CamControl : MonoBehaviour
    {
        public GameObject Target;

        public void follow(GameObject target)
        {
            Target = target;
        }

        public void stopFollowing()
        {
            Target = null;
        }

        public void LateUpdate()
        {
            if (Target != null)
            {
                transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y, -10);
            }
        }
    }
}
