/*
 * Shows one slot of the current character's spell list, picked by spellNumber, and refreshes it
 * every frame from CharacterDetailsHandle. A slot is visible only when the list has an entry at
 * that index whose ID is non-zero; slot 0 shows even with ID 0. Otherwise the image, the three
 * texts and the border are all hidden. Clicking the slot passes its number to the spell
 * controller.
 */
namespace Assets.UILogic.Combat
{
    using Assets.GameLogic.Base;
    using Assets.GameLogic.Spells;
    using Assets.UILogic.Base;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class SpellCharDisplay : MonoBehaviour
    {
        public Spells spell;

        public CharacterDetailsHandle Character;

        public Text NameText;

        public Text DiscriptionText;

        public Text StatText;

        public GameObject boarder;

        public Int32 spellNumber;

        public void Update()
        {
            // The bounds check keeps slots past the end of the list from indexing out of range;
            // they clear their spell instead.
            if (Character.Character1.GetSpells().Count > spellNumber)
            {
                spell = Character.Character1.GetSpells()[spellNumber];
            }
            else
            {
                spell = null;
            }

            if (spell != null)
            {
                if (spell.ID != 0 || this.spellNumber == 0)
                {
                    this.gameObject.GetComponent<Image>().enabled = true;
                    this.NameText.gameObject.SetActive(true);
                    this.DiscriptionText.gameObject.SetActive(true);
                    this.StatText.gameObject.SetActive(true);
                    this.boarder.SetActive(true);
                    this.NameText.text = this.spell.Name;
                    this.DiscriptionText.text = this.spell.Discription;

                    // Damage is floor((Strength / 10 + amount / 100 + 1) * Attack()); e.g.
                    // Strength 5, amount 20 and Attack 10 give floor(1.7 * 10) = 17.
                    this.StatText.text = "Damage : " +
                        Mathf.Floor(((Character.Character1.getSkill(Abilitys.Strength) / 10f) + (this.spell.amount / 100f) + 1) *
                        Character.Character1.Attack()) + "\nEnergy : " + this.spell.energy;
                }
                else
                {
                    this.gameObject.GetComponent<Image>().enabled = false;
                    this.NameText.gameObject.SetActive(false);
                    this.DiscriptionText.gameObject.SetActive(false);
                    this.StatText.gameObject.SetActive(false);
                    this.boarder.SetActive(false);
                }
            }
            else
            {
                this.gameObject.GetComponent<Image>().enabled = false;
                this.NameText.gameObject.SetActive(false);
                this.DiscriptionText.gameObject.SetActive(false);
                this.StatText.gameObject.SetActive(false);
                this.boarder.SetActive(false);
            }
        }

        public void click()
        {
            // Passes the slot index, not the spell, so the controller reads the spell from its own
            // list.
            this.Character.SpellControler.AddNewSpell(this.spellNumber);
        }
    }
}
