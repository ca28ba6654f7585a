/*
 * Handles a click on a character row built by CharacterListHandle. A character still exploring or
 * on a quest only opens its details in away mode. A character at home is found among the scene's
 * Character objects by ID, marked, focused by the camera and shown in details. The list's mode
 * then decides the next step: assign it to the list's Room, or send it on a quest by moving its
 * record into the save's quest list and loading another scene.
 */
using Assets.GameLogic.Character;
using Assets.GameLogic.Webservices;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.GameLogic.Base;

namespace Assets.UILogic.Base
{
    public class CharacterPanelMap : MonoBehaviour
    {
        public Text NameText;
        public Text LevelText;
        public Text GuildRankText;
        public Text RoomText;
        public Text ArmorAndWeaponText;
        /// <summary>
        /// Save record the row was built from; only its ID and whether it is in the away lists are
        /// read here.
        /// </summary>
        public charecterData BaseCharcter;
        public CharacterListHandle handel;
        public CharacterDetailsHandle CharacterDetailsHandle;
        public Manager Manager;
        public void find()
        {
            // Away characters exist only as save records, so their details open from the record
            // converted by Manager.DataToCharacter, and nothing else happens.
            if ((SaveManager.GameSave.CharectersExploring != null &&
                 SaveManager.GameSave.CharectersExploring
                            .Contains(BaseCharcter)) ||
                (SaveManager.GameSave.CharectersOnQuests != null
                 &&
                 SaveManager.GameSave.CharectersOnQuests
                            .Contains(BaseCharcter)))
            {
                var charactersAway = (SaveManager.GameSave.CharectersExploring ?? new System.Collections.Generic.List<charecterData>())
                    .Concat(SaveManager.GameSave.CharectersOnQuests ?? new System.Collections.Generic.List<charecterData>());
                foreach (var character in charactersAway)
                {
                    if (character.ID == BaseCharcter.ID)
                    {
                        Manager.CharacterDetailsHandle.openCharacterDetailsAsExploring(
                                     Manager.DataToCharacter(character));
                    }
                }

                return;
            }

            // Home characters are matched by ID against every Character in the scene, and each
            // match gets the full selection treatment.
            Character[] characters =
                FindObjectsOfType(typeof(Character))
                    as Character[];

            foreach (var character in characters)
            {
                if (character.ID == BaseCharcter.ID)
                {

                    // Only one selection marker exists at a time: the previous one is destroyed
                    // before a new one is parented to this character.
                    if (GameObject.FindGameObjectWithTag("Select") != null)
                    {
                        Destroy(
                            GameObject.FindGameObjectWithTag(
                                "Select"));
                    }

                    var obj =
                        Instantiate(
                            character.Manager
                                     .SelectCharObject,
                            character.gameObject.transform,
                            false);
                    obj.tag = "Select";
                    Manager.CharacterDetailsHandle.openCharacterDetails(
                                 character);
                    character.click();
                    // The camera jumps to the character's x and y, stays at z -10, and then keeps
                    // following the character.
                    character.Manager.camera.gameObject.transform.position = new Vector3(character.gameObject.transform.position.x,
                                                                     character.gameObject.transform.position.y - 0.0f,
                                                                     -10);
                    handel.gameObject.SetActive(false);
                    handel.CamControl.follow(character.gameObject);
                    if (handel.mode == CharacterListHandle.CharcterListMode.selectForRoom)
                    {
                        handel.Assigne(character, handel.Room);
                    }
                    else if (handel.mode == CharacterListHandle.CharcterListMode.QuestSelect)
                    {
                         
                        // Quest dispatch marks the character as exploring, questing and returning,
                        // with the return time set to now and the start time three hours earlier.
                        character.isReturning = true;
                        character.isExploring = true;
                        character.isQuesting = true;
                        character.ExploreReturnDateTime = System.DateTime.Now;
                        character.ExploreStartDateTime = System.DateTime.Now.Subtract(new System.TimeSpan(3, 0, 0));
                        if (SaveManager.GameSave.CharectersOnQuests == null)
                        {
                            SaveManager.GameSave.CharectersOnQuests = new System.Collections.Generic.List<charecterData>();
                        }
                        SaveManager.GameSave.CharectersOnQuests.Add(Manager.characterToData(character));


                        // The quest index points at the record just added, the last in
                        // CharectersOnQuests; the save is written before scene 2 loads.
                        StaticData.CharToUseInQuest = SaveManager.GameSave.CharectersOnQuests.Count - 1;
                        SaveManager.GameSave.Charecters.Remove(Manager.characterToData(character));
                        Manager.saveManager.initSave();
                        SceneManager.LoadScene(2);
                    }
                }
                
            }
        }
    }
}
