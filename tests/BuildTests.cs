// Issue 2: the rules that later jobs rest on, through the real classes.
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
        public void SaveManagerStartsNewGameSavesAndLoadsItBackPerSlot()
        {
            string data = Play.Menu();
            PlayerPrefs.SetInt("SaveSlot", 1);
            var manager = Play.Village(data);
            Assert.Equal(3500, SaveManager.GameSave.Gold);
            Assert.Equal(new List<int> { 1, 2, 3, 5, 9, 9, 10 }, SaveManager.GameSave.RoomsInDeck);

            manager.Gold1 = 1234;
            manager.saveManager.initSave();

            Play.Menu(data);
            SaveManager.GameSave = null;
            new GameObject("Second").AddComponent<SaveManager>();
            SaveManager.initLoad();
            Assert.Equal(1234, SaveManager.GameSave.Gold);

            PlayerPrefs.SetInt("SaveSlot", 2);
            SaveManager.initLoad();
            Assert.Equal(3500, SaveManager.GameSave.Gold);
        }

        [Fact]
        public void PoolAddsTheWorkersSkillAndStopsAtNeededPoints()
        {
            Play.Village();
            var room = (IProductionRoom)Play.Find("5,5").AddComponent(IDMap.getRoomType(3));
            var worker = new Assets.GameLogic.Character.Character { abillitySpeech = 4, Armor = new Equipment(), MiscItem = new Equipment(), Weapons = new Equipment() };
            room.AssignedCharacter = new List<Assets.GameLogic.Character.Character> { worker };

            room.Pool();
            Assert.Equal(4, room.pointsGained);

            room.pointsGained = room.NeededPoints - 1;
            room.Pool();
            Assert.Equal(room.NeededPoints, room.pointsGained);
        }

        [Fact]
        public void GetRoomCountCountsOneIdAnd999CountsEveryBuiltRoom()
        {
            Play.Village();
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
