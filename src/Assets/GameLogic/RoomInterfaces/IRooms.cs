/*
 * Declares what every map tile exposes: identity, text, cost, level, unlock cost, assigned
 * characters and enemies, an update time and a click handler. Only manager, AssignedCharacter,
 * UpdatedDateTime and AssignedEnemys are settable. Pool treats a null AssignedCharacter as having
 * no workers.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.Base;
using Assets.GameLogic.Enemy;

namespace Assets.GameLogic.RoomInterfaces
{
    /// <summary>
    /// A tile of the map: dirt, background or a built room
    /// </summary>
    public interface IRooms
    {
        Manager manager { get; set; }

        string Name { get; }

        int ID { get; }

        Abilitys Ability { get; }

        int BaseCost { get; }

        int CurrentLevel { get; }

        string Description { get; }

        List<Character.Character> AssignedCharacter { get; set; }

        DateTime UpdatedDateTime { get; set; }

        string imageFolder { get; }

        List<IEnemy> AssignedEnemys { get; set; }

        int Gem { get; }

        int unlockCost { get; }

        void OnClick();
    }
}
