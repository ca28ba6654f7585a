/*
 * Animates the gold counter toward the Manager's gold and mirrors its mana stone count, lighting
 * particle effects while values change. Start copies both values so the display begins without
 * animating. It then runs an endless coroutine that steps the shown gold by 10 while the gap
 * exceeds 10, otherwise by 1. The same loop shows the gem total at once, enabling the gem
 * particles only on a pass where the count changed.
 */
using System.Collections;
using Assets.GameLogic.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.Base
{
    public class GoldUpdate : MonoBehaviour
    {
        public Manager Manager;
        public int Gold;
        public Text tx;
        public UIParticleSystem sParticle;

        public int Gem;
        public Text gemtx;
        public UIParticleSystem sgemParticle;
        private ParticleSystem.EmissionModule em;
        public GameObject LoadscreenGameObject;

        // Use this for initialization
        public void Start()
        {
            this.Gold = this.Manager.Gold;
            this.Gem = this.Manager.ManaStones;

            this.StartCoroutine("CheckChange");
        }

        private IEnumerator CheckChange()
        {
            while (true)
            {
                if (this.Gold < this.Manager.Gold)
                {
                    // A gain of 25 shows as +10, +10, then five steps of +1, seven passes in all;
                    // particles stay on until the values meet.
                    this.Gold += (this.Manager.Gold - this.Gold) > 10 ? 10 : 1;
                    this.tx.text = this.Gold.ToString();
                    this.sParticle.enabled = true;
                }
                else if (this.Gold > this.Manager.Gold)
                {
                    this.Gold -= (this.Gold - this.Manager.Gold) > 10 ? 10 : 1;
                    this.tx.text = this.Gold.ToString();
                    this.sParticle.enabled = true;
                }
                else
                {
                    this.tx.text = this.Gold.ToString();
                    this.sParticle.enabled = false;
                }
                // Compared before copying, so the gem particles are on for exactly the pass where
                // the count moved.
                this.sgemParticle.enabled = this.Gem != this.Manager.ManaStones;
                this.Gem = this.Manager.ManaStones;
                this.gemtx.text = this.Gem.ToString();

                yield return 0.1f;
            }
        }
    }
}
