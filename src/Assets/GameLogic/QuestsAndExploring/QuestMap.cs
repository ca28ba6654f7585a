/*
 * Builds a quest map as a 2D array of room instances. Every cell is first filled with one room
 * type, and then a random path of a second room type is carved from a fixed start cell. CreateMap
 * keeps a walking position (x, y) and moves it with right, left and up. Each of these steps one
 * row in y and shifts x by 0 or 1 depending on row parity, and the cell at each new position is
 * replaced. The walk runs four rounds, each picking one of eight fixed step patterns through
 * UnityEngine.Random, so the path can vary between calls.
 */
using UnityEngine;
using System;
using Assets.GameLogic.Base;
using Assets.GameLogic.RoomInterfaces;


namespace Assets.GameLogic.QuestsAndExploring
{
    /// <summary>
    /// A map for Quest Exploring
    /// </summary>
    public static class QuestMap
    {
        /// <summary>
        /// genrerates a new map which is always different. Starting a new Quest with the same data
        /// will yield a different map
        /// </summary>
        /// <returns>the new map</returns>
        public static IRooms[,] CreateMap()
        {
        IRooms[,] map; 

        // The first index is x and the second is y, matching map[x, y] everywhere below.
        map = new IRooms[StaticData.mapX, StaticData.mapY];
        for (int counterX = 0; counterX < StaticData.mapX; counterX++)
        {
            for (int counterY = 0; counterY < StaticData.mapY; counterY++)
            {
                
                // The as cast yields null if the created object does not implement IRooms, and the
                // next line would then throw a NullReferenceException.
                map[counterX, counterY] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(-1)) as IRooms;
                // Only these filler instances get a timestamp here; path rooms placed later are
                // new instances that replace them, so this method does not set their
                // UpdatedDateTime.
                map[counterX, counterY].UpdatedDateTime =  DateTime.Now ;

                
            }
        }
            //Allways start in the place centerPlace

            map[StaticData.QuestMapStartX, StaticData.QuestMapStartY] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms ;

        // x, y is the walking position. x_start, y_start holds a branch point that cases 3 to 7
        // return to after drawing a side branch. Indices are used unchecked, so the start cell and
        // map size must hold the whole walk. In y it can reach two rows above the start and up to
        // 20 rows below it, since a round moves y down by at most five net steps.
        int x =  StaticData.QuestMapStartX,
            y = StaticData.QuestMapStartY,
            x_start = StaticData.QuestMapStartX,
            y_start =  StaticData.QuestMapStartY;


        //here the maze is generated

        for (int s = 0; s <4; s++)
        {
            // The int overload excludes the upper bound, so this yields 0 to 7.
            switch(UnityEngine.Random.Range(0, 8))
            {
                // Two steps right and then two up return to the same row two columns lower in x.
                // For example, (5, 4) visits (4, 5), (4, 6), (3, 5), (3, 4).
                case 0
                    :

                    right(ref x, ref y, 1);
                    // Each step writes a new instance even where an earlier round already placed a
                    // path room, so overlapping legs simply replace those cells.
                    map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                    right(ref x, ref y, 1);
                    map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                    up(ref x, ref y, 1);
                    map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                    up(ref x, ref y, 1);
                    map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;
                    break;

                // Three steps left and two up end five rows lower in y. For example, (5, 10)
                // visits (5, 9), (6, 8), (6, 7), (6, 6), (5, 5).
                case 1:
                    left(ref x, ref y, 1);
                    map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                    left(ref x, ref y, 1);
                    map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                    left(ref x, ref y, 1);
                    map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                    up(ref x, ref y, 1);
                    map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                    up(ref x, ref y, 1);
                    map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;
                    break;

                // Two steps up lower x by one in total for either row parity. For example, (5, 10)
                // goes to (4, 9) and then to (4, 8).
                case 2:
                    up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;
                
                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;
                break;

            case 3:
				// The current cell is saved so that a two-cell branch can be drawn upward first.
				x_start = x;
                  y_start = y;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  // Returning to the saved cell makes the up branch a dead end. The walk then
                  // continues along the case 0 pattern, and the next round starts where that
                  // pattern ends.
                  x = x_start;
                  y = y_start;

                  right(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  right(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;
                break;

            // Same up branch as case 3, but the walk continues along the case 1 pattern of three
            // left and two up.
            case 4:
				x_start = x;
                  y_start = y;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  x = x_start;
                  y = y_start;

                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                break;
            
            // The dead-end branch here is the case 0 pattern of two right and two up, and the walk
            // continues with three left and two up from the saved cell.
            case 5:
				x_start = x;
                  y_start = y;

                  right(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  right(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;


                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  x = x_start;
                  y = y_start;

                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;
                break;

            // Mirror of case 5: three left and two up form the dead end, and the walk continues
            // with two right and two up, ending on the saved row.
            case 6:
			 x_start = x;
                  y_start = y;
                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;


                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  x = x_start;
                  y = y_start;

                  right(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  right(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;
                break;

            // Like case 5, but the continuing leg adds two right steps after the two up steps.
            // From (5, 10) that leg visits (5, 9), (6, 8), (6, 7), (6, 6), (5, 5), then (5, 6),
            // (4, 7).
            case 7:
				x_start = x;
                  y_start = y;

                  right(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  right(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  x = x_start;
                  y = y_start;

                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  left(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  up(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  right(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  right(ref x, ref y, 1);
                  map[x, y] = ScriptableObject.CreateInstance(Assets.GameLogic.Base.IDMap.getRoomType(21)) as IRooms;

                  break;

                default:
                    up(ref x, ref y, 1);
                    break;
            }
        }

        // Cells the walk never reached keep their filler room.
        return map;
        }
        /// <summary>
        /// maze algorythm. Does move the index by condition moves right
        /// </summary>
        /// <param name="x">field-index x-axe</param>
        /// <param name="y">field-index y-axe</param>
        /// <param name="moves">count of movemements</param>
        public static void right(ref int x, ref int y, int moves)
        { 
            int even = 0;
            // Steps are applied one at a time because the x shift depends on the parity of each
            // row passed; a moves of 0 or less leaves x and y unchanged.
            for (int i = 0; i < moves; i++)
            {
                // Leaving an even row lowers x by one, and leaving an odd row keeps it. For
                // example, (5, 4) becomes (4, 5) and (5, 5) becomes (5, 6). For a negative y, C#
                // gives y % 2 == -1, so x would drop by 2.
                even = y % 2;
                x = x - (1 - even);

                y = y + 1;
                
            }
        }
        /// <summary>
        /// maze algorythm. Does move the index by condition moves left
        /// </summary>
        /// <param name="x">field-index x-axe</param>
        /// <param name="y">field-index y-axe</param>
        /// <param name="moves">count of movemements</param>
        public static void left(ref int x, ref int y, int moves)
        {
            int even = 0;
            for (int i = 0; i < moves; i++)
            {
                
                // y is lowered before the parity test, so the new row decides the shift, and one
                // left step exactly undoes one right step. For example, (4, 5) becomes (5, 4) and
                // (5, 6) becomes (5, 5).
                y = y - 1;
                even = y % 2;
                x = x + (1 - even);
                
                
            }
        }
        /// <summary>
        /// maze algorythm. Does move the index by condition moves up
        /// </summary>
        /// <param name="x">field-index x-axe</param>
        /// <param name="y">field-index y-axe</param>
        /// <param name="moves">count of movemements</param>
        public static void up(ref int x, ref int y, int moves)
        {
            int even = 0;
            for (int i = 0; i < moves; i++)
            {
                // The old row's parity decides the shift, so up and left from the same cell land
                // on neighbouring cells of row y - 1. From (5, 4), up gives (4, 3) and left gives
                // (5, 3); from (5, 5), up gives (5, 4) and left gives (6, 4).
                even = y % 2;
                x = x - (1 - even);
                y = y - 1;
            }
        }
    }

}
