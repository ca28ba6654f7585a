/*
 * Drives the spell panel in two modes: display, and a selection mode where Character1's pending
 * spell, held in slot 4 of its spell list, is moved into a chosen slot or dropped. The
 * IsAddingNewSpell flag set by the two open methods gates slot clicks, and SpellSlot carries the
 * chosen slot from PromptForConfirmation to the parameterless AddNewSpell.
 */
using Assets.GameLogic.Base;
using UnityEngine;

namespace Assets.UILogic.Base
{
    public class SpellControler : MonoBehaviour
    {
        public GameObject[] spellsForDisplay;
        public GameObject[] SpellsForSelection;
        public CharacterDetailsHandle CharacterDetailsHandle;
        public int SpellSlot;
        public bool IsAddingNewSpell;
        public GameObject PromptGameObject;

        public void OpenAsDisplay()
        {
            IsAddingNewSpell = false;
            gameObject.SetActive(true);
            foreach (GameObject spell in SpellsForSelection)
            {
                spell.SetActive(false);
            }
            foreach (GameObject spell in spellsForDisplay)
            {
                spell.SetActive(true);
            }
        }

        public void OpenAsSelection()
        {
            IsAddingNewSpell = true;
            foreach (GameObject spell in spellsForDisplay)
            {
                spell.SetActive(false);
            }
            foreach (GameObject spell in SpellsForSelection)
            {
                spell.SetActive(true);
            }
            gameObject.SetActive(true);
        }

        public void PromptForConfirmation(int slot)
        {
            if (IsAddingNewSpell)
            {
                // Slot 4 holds the pending spell itself, so it is never accepted as a target.
                if (slot != 4)
                {
                    // Stored so that the parameterless AddNewSpell, run after confirmation, knows
                    // where to write.
                    SpellSlot = slot;
                    PromptGameObject.SetActive(true);
                }
            }
        }


        public void AddNewSpell(int slot)
        {
            if (IsAddingNewSpell)
            {
                if (slot != 4)
                {
                    SpellSlot = slot;
                    AddNewSpell();
                }
            }
        }

        public void AddNewSpell()
        {
            CharacterDetailsHandle.Character1.AddSpell(CharacterDetailsHandle.Character1.GetSpells()[4].ID, SpellSlot);
            // Must run before the next line clears slot 4, since it reads the pending spell's
            // school from there to zero that school's SpellExp.
            CharacterDetailsHandle.Character1.SpellExp[CharacterDetailsHandle.Character1.GetSpells()[4].School] = 0;
            // Writing ID 0 into slot 4 empties the pending slot; SkipSpell does the same without
            // learning the spell.
            CharacterDetailsHandle.Character1.AddSpell(0, 4);
            OpenAsDisplay();

        }

        public void SkipSpell()
        {
            CharacterDetailsHandle.Character1.SpellExp[CharacterDetailsHandle.Character1.GetSpells()[4].School] = 0;
            CharacterDetailsHandle.Character1.AddSpell(0, 4);
            OpenAsDisplay();
        }
    }
}
