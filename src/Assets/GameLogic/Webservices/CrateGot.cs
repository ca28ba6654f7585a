/*
 * Destroys its own game object once the saved item limit exceeds 100000. It checks at start and on
 * every frame, so a limit raised while it is shown removes it at once.
 */
using Assets.GameLogic.Events;
using Assets.UILogic.Reward;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.GameLogic.Webservices {
    class CrateGot : MonoBehaviour {
        public void Start() {
            if (SaveManager.GameSave.maxItems > 100000) {
                Destroy(this.gameObject);
            }
        }

        public void Update() {
            if (SaveManager.GameSave.maxItems > 100000)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
