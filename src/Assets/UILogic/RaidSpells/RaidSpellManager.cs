/*
 * Runs the raid spell bar. Energy regenerates over time, each of three spells costs energy, and a
 * cast takes two steps. setState picks the pending spell from a button index. Run then places it
 * at the given world position, spends its cost and resets the pending action. Update greys out and
 * disables any spell button whose cost exceeds the current energy, and ButtonInUse reads action to
 * highlight the pending one.
 */
using Assets.GameLogic.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.RaidSpells
{
    public class RaidSpellManager : MonoBehaviour
    {
        public Manager Manager;
        public UIProgressBar EnergySlider;
        public GameObject FireballGameObject;
        public GameObject IceGameObject;
        public GameObject LightGameObject;

        /// <summary>
        /// The pending spell chosen by setState. Run clears it back to none after each attempt,
        /// whether or not the spell was cast.
        /// </summary>
        public RaidSpellAction action = RaidSpellAction.none;

        public enum RaidSpellAction
        {
            none = 0,
            Spell1 = 1,
            Spell2 = 2,
            Spell3 = 3
        }

        /// <summary>
        /// Capped at 100 in MoreEnergy and only spent by Run when at least the cost remains.
        /// </summary>
        public int Energy = 100;

        public int fireballCost = 10;
        public int IceCost = 20;
        public int LightCost = 40;

        public GameObject Spell1GreyOutGameObject;
        public GameObject Spell2GreyOutGameObject;
        public GameObject Spell3GreyOutGameObject;
        public Button Spell1Button;
        public Button Spell2Button;
        public Button Spell3Button;



        public void Start()
        {
            // Calls MoreEnergy every second, starting one second after Start.
            this.InvokeRepeating("MoreEnergy", 1, 1);
        }

        public void MoreEnergy()
        {
            // Adds 2 and caps at 100. For example, from 60 after a 40-cost spell, the bar is full
            // again after 20 seconds. Dividing by 100f gives the 0–1 fill; integer division would
            // give 0 for anything below 100.
            Energy += 2;
            Energy = Mathf.Min(100, Energy);
            EnergySlider.fillAmount = Energy / 100f;
        }


        public void Update()
        {
            // Each button is usable exactly when energy is at least its cost. With 15 energy, only
            // the 10-cost first spell is enabled.
            if (Energy < fireballCost)
            {
                Spell1GreyOutGameObject.SetActive(true);
                Spell1Button.interactable = false;
            }
            else
            {
                Spell1GreyOutGameObject.SetActive(false);
                Spell1Button.interactable = true;
            }
            if (Energy < IceCost)
            {
                Spell2GreyOutGameObject.SetActive(true);
                Spell2Button.interactable = false;
            }
            else
            {
                Spell2GreyOutGameObject.SetActive(false);
                Spell2Button.interactable = true;
            }
            if (Energy < LightCost)
            {
                Spell3GreyOutGameObject.SetActive(true);
                Spell3Button.interactable = false;
            }
            else
            {
                Spell3GreyOutGameObject.SetActive(false);
                Spell3Button.interactable = true;
            }
        }




        /// <summary>
        /// Casts the pending spell at the given position; with no pending spell, nothing happens.
        /// If energy is short, a notification is shown instead and nothing is spawned.
        /// </summary>
        public void Run(Vector3 vector3)
        {
            if (action != RaidSpellAction.none)
            {
                GameObject g = null;
                if (action == RaidSpellAction.Spell1)
                {
                    if (Energy < fireballCost)
                    {
                        Manager.PopUpNotification.open("Not enough", "energy");
                    }
                    else
                    {

                        // Depth is forced to -2 whatever z the caller passed.
                        vector3 = new Vector3(vector3.x, vector3.y, -2);
                        g = Instantiate(FireballGameObject, vector3, new Quaternion());
                        Energy -= fireballCost;
                    }
                }
                if (action == RaidSpellAction.Spell2)
                {
                    if (Energy < IceCost)
                    {
                        Manager.PopUpNotification.open("Not enough", "energy");
                    }
                    else
                    {

                        vector3 = new Vector3(vector3.x, vector3.y, -2);
                        g = Instantiate(IceGameObject, vector3, new Quaternion());
                        Energy -= IceCost;
                    }
                }
                if (action == RaidSpellAction.Spell3)
                {
                    if (Energy < LightCost)
                    {
                        Manager.PopUpNotification.open("Not enough", "energy");
                    }
                    else
                    {

                        vector3 = new Vector3(vector3.x, vector3.y, -2);
                        g = Instantiate(LightGameObject, vector3, new Quaternion());
                        Energy -= LightCost;
                    }
                }
                // Only a successful cast updates the slider and restarts the spawned effect's
                // particle systems from time zero.
                if (g != null)
                {
                    EnergySlider.fillAmount = Energy / 100f;
                    ParticleSystem[] p = g.GetComponentsInChildren<ParticleSystem>();
                    foreach (ParticleSystem s in p)
                    {
                        s.Stop();
                        s.time = 0;
                        s.Play();
                    }
                    g.GetComponent<ParticleSystem>().Stop();
                    g.GetComponent<ParticleSystem>().time = 0;
                    g.GetComponent<ParticleSystem>().Play();
                }
                // Because the action is cleared here, setState must be called again before the
                // next cast.
                action = RaidSpellAction.none;
            }
        }

        /// <summary>
        /// Maps 1, 2 and 3 to the three spells. Any other value leaves the pending action
        /// unchanged.
        /// </summary>
        public void setState(int Action)
        {
            if (Action == 1)
            {
                action = RaidSpellAction.Spell1;
            }
            else
            {
                if (Action == 2)
                {
                    action = RaidSpellAction.Spell2;
                }
                else
                {
                    if (Action == 3)
                    {
                        action = RaidSpellAction.Spell3;
                    }
                }
            }
        }

    }
}
