// The rules that building rests on (room counts, the room ID map), through the real classes.
using System;
using System.Collections.Generic;
using Assets.Extensions;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using Assets.GameLogic.RoomInterfaces;
using Assets.GameLogic.Webservices;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BuildTests
    {
        [Fact]
        public void GetRoomCountCountsOneIdAnd999CountsEveryBuiltRoom()
        {
            Play.Village();
            // Cells are written straight into the room grid of a fresh village: ID 3 twice and ID
            // 9 once. That gives counts of 2 and 1. Passing 999 returns 2 + 1 = 3, so the fresh
            // village adds no other counted room.
            SaveManager.GameSave.Rooms[4, 5] = 3;
            SaveManager.GameSave.Rooms[6, 7] = 3;
            SaveManager.GameSave.Rooms[8, 9] = 9;
            Assert.Equal(2, SaveManager.getRoomCount(3));
            Assert.Equal(1, SaveManager.getRoomCount(9));
            Assert.Equal(3, SaveManager.getRoomCount(999));
        }

        [Fact]
        public void IDMapGivesTheRoomClassOfEveryId()
        {
            // Each ID from -1 through 26 must map to a room type whose new instance reports that
            // same ID. It must also appear in the unlock map exactly when that room's unlockCost
            // is at least 2.
            for (int id = -1; id <= 26; id++)
            {
                Type type = IDMap.getRoomType(id);
                Assert.Equal(id, ((IRooms)Activator.CreateInstance(type)).ID);
                var unlock = IDMap.getUnlockRoomType();
                Assert.Equal(((IRooms)Activator.CreateInstance(type)).unlockCost >= 2, unlock.ContainsKey(id));
            }
        }
    }
}
