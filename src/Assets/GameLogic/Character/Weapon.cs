/*
 * ScriptableObject asset type whose only data is a numeric ID.
 */
using UnityEngine;

namespace Assets.GameLogic.Character
{
    public class Weapon : ScriptableObject
    {
        public int ID;
    }
}
