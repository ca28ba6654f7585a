/*
 * Shows the level-up popup with the gold, gems and new level, plus the image of any room that
 * unlocks at that level. FixedUpdate then grows the panel from 5% scale to full size in 5% steps.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.RoomInterfaces;
using System.Linq;
using System;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.UILogic.Base
{
    using System.Collections.Generic;

    public class LevelUpPanel : MonoBehaviour
    {   
        public Text GoldText;
        public Text GemText;
        public Text LevelText;

        public GameObject RoomGameObject;
        public Image RoomImage; 

        public float startSize = 0.05f;

        public void open(int gold, int gem, int level)
        {this.RoomGameObject.SetActive(false);
            SelectionUtility.clearMenus();
            this.GoldText.text = gold.ToString();
            this.GemText.text = gem.ToString();
            this.LevelText.text = "level up! \nlv " + level;
            this.startSize = 0.05f;

            // Each unlockable room type is instantiated only to read its unlockCost and
            // imageFolder; if several match the level, the last one's image is kept.
            foreach (KeyValuePair<int, Type> type in IDMap.getUnlockRoomType())
            {
                IRooms room = (Activator.CreateInstance(type.Value) as IRooms);
                if (room.unlockCost == level)
                {
                    this.RoomGameObject.SetActive(true);
                    // Treats the first asset in the room's image folder as a Texture2D and cuts a
                    // 500 by 500 sprite from its lower-left corner.
                    RoomImage.sprite = Sprite.Create((Texture2D)Resources.LoadAll(room.imageFolder)[0], new Rect(0, 0, 500, 500), new Vector2());
                }
            }

            this.gameObject.SetActive(true);
        }

        public void FixedUpdate()
        {
            // Scale is capped at 1 while startSize keeps growing; open resets it, so each opening
            // replays the pop and reaches full size on about the twentieth step.
            this.gameObject.transform.localScale = new Vector3(Mathf.Min(1, this.startSize), Mathf.Min(1, this.startSize), Mathf.Min(1, this.startSize));
            this.startSize += 0.05f;
        }
    }
}
