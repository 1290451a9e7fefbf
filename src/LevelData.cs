/*
 * Tracks the current level as a group index plus a position inside that group, and turns it into a
 * level asset name and a background colour. onLevelReset shuffles the order of levels in each
 * group and the colour list, onLevelPases advances the position and the colour, and getLevel_name
 * builds names of the form level_group_index or, for child levels,
 * level_child_direction_group_index. The first two groups play one level each, after which play
 * stays in the last group and loops through it.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Linq;
using System;


	
	namespace TORVARIO
{
		public class LevelData
		{
				/// <summary>
				/// Level count per group: group 0 has 11, group 1 has 15 and group 2 has 24.
				/// </summary>
				Dictionary<int, int> dict_levelnum; 
				/// <summary>
				/// Child level counts per child group and direction; getLevel_name reads only the
				/// Left count.
				/// </summary>
				Dictionary<int, Dictionary<Direction_move, int>> dict_levelnum_child;
		
				/// <summary>
				/// Per-group play order built in initLevelOrder; it stays empty until onLevelReset
				/// runs, so getLevel_name without isChild needs a reset first.
				/// </summary>
				Dictionary<int, int[]> dirc_levelOrder;
			
				List<Color> colors_level;
				

				/// <summary>
				/// idlevel_0 is the group and idlevel_1 the position in that group's play order.
				/// </summary>
				int idlevel_0;
				int idlevel_1 = 10;
				
				int idlevel_child_0;
				int idlevel_child_1 = 10;
				/// <summary>
				/// Index into colors_level, advanced with each passed level.
				/// </summary>
				int colors_level_pos = 0;
				string levelChild_Direction_str;
		
				public LevelData (){
						dict_levelnum = new Dictionary<int, int> ();
						dict_levelnum [0] = 11;
						dict_levelnum [1] = 15;
						dict_levelnum [2] = 24;
				
				
						dict_levelnum_child = new Dictionary<int, Dictionary<Direction_move, int>> ();
						dict_levelnum_child [0] = new Dictionary<Direction_move, int> ();
						dict_levelnum_child [0] [Direction_move.Left] = 3;
						dict_levelnum_child [0] [Direction_move.Right] = 3;	
				
						dict_levelnum_child [1] = new Dictionary<Direction_move, int> ();
						dict_levelnum_child [1] [Direction_move.Left] = 2;
						dict_levelnum_child [1] [Direction_move.Right] = 2;
			
						dirc_levelOrder = new Dictionary<int, int[]> ();
						
						//简约/美观：色彩保持饱和度，比如：
						//#008E99  0-90-
						//#00998A  0-92-
						//#009971  0-94-
						//#009957  0-96-
						//#00993D  0-98-
						//#009924  0-100 -
						//#00990B  0-102-
						//#0F9900  15-102-
						//#289900  40-102-
						//#429900  66-102-
						//#5B9900  91-102-
						//#759900  117-102-
						//#8E9900  142-102 -
						//#998A00  102-90-
						//#997100  102-78-
						//#995700  102-66-
						//#993E00  102-53-
						//#992400  102-41-
						//#990B00  102-15-
						//#99000F  103-0-
						//#990028  103-10-
						//#990042  103-26-
						//#99005B  103-42-
						//#990075  103-58-
						//#99008F  103-76-
						//#8A0099  90-0-
						//#710099  78-0-
						//#570099  64-0-
						//#3E0099  42-0-
						//#004299  0-66-
						//#005C99  0-92-
						//#007599  0-117-
				
						colors_level = new List<Color> ();
						
						
						levelColorAdd ("#008E99");
						
						
						levelColorAdd ("#00998A");
						//#009971  0-94-
						levelColorAdd ("#009971");
						//#009957  0-96-
						levelColorAdd ("#009957");
						//#00993D  0-98-
						levelColorAdd ("#00993D");
						//#009924  0-100 -
						levelColorAdd ("#009924");
						//#00990B  0-102-
						levelColorAdd ("#00990B");
						//#0F9900  15-102-
						levelColorAdd ("#0F9900");
						//#289900  40-102-
						levelColorAdd ("#289900");
						//#429900  66-102-
						levelColorAdd ("#429900");
						//#5B9900  91-102-
						levelColorAdd ("#5B9900");
						//#759900  117-102-
						levelColorAdd ("#759900");
						//#8E9900  142-102 -
						levelColorAdd ("#8E9900");
						//#998A00  102-90-
						levelColorAdd ("#998A00");
						//#997100  102-78-
						levelColorAdd ("#997100");
						//#995700  102-66-
						levelColorAdd ("#995700");
						//#993E00  102-53-
						levelColorAdd ("#993E00");	
						//#992400  102-41-
						levelColorAdd ("#992400");
						//#990B00  102-15-
						levelColorAdd ("#990B00");
						//#99000F  103-0-
						levelColorAdd ("#99000F");
						//#990028  103-10-
						levelColorAdd ("#990028");
						//#990042  103-26-
						levelColorAdd ("#990042");
						//#99005B  103-42-
						levelColorAdd ("#99005B");
						//#990075  103-58-
						levelColorAdd ("#990075");
						//#99008F  103-76-
						levelColorAdd ("#99008F");
						//#8A0099  90-0-
						levelColorAdd ("#8A0099");
						//#710099  78-0-
						levelColorAdd ("#710099");
						//#570099  64-0-
						levelColorAdd ("#570099");
						//#3E0099  42-0-
						levelColorAdd ("#3E0099");
						//#004299  0-66-
						levelColorAdd ("#004299");
						//#005C99  0-92-
						levelColorAdd ("#005C99");
						//#007599  0-117-
						levelColorAdd ("#007599");
		}
		
				public bool isFirstLevel ()
				{
						if (idlevel_0 == 0) {
								return true;
						} else {
								return false;
						}
				}
		
				void levelColorAdd (string hex)
				{
						Color color;
						// The parse result is ignored, so whatever the out parameter holds is
						// added even for a bad string.
						ColorUtility.TryParseHtmlString (hex, out color);
						colors_level.Add (color);
				}
		
				public Color32 getcolors_level ()
				{
						// Group 0 always gets one fixed colour, independent of colors_level_pos.
						if (idlevel_0 == 0) {
								Color color;
								ColorUtility.TryParseHtmlString ("#000F99", out color);
								return color;
						} 
						return colors_level [colors_level_pos];
				}
				
				
				public void onLevelReset (){
						// Returns to group 0, position 0, with new level and colour orders.
						idlevel_0 = 0;
						idlevel_1 = 0;
						initLevelOrder ();
						init_colors_level ();
				}

				void init_colors_level ()
				{
						colors_level = Utility.OrderByRandom_list (colors_level);
						colors_level_pos = 0;
				}
			
				//	   * 重置清空，执行顺序关卡随机！
				void initLevelOrder ()
				{
				
						dirc_levelOrder.Clear ();
						foreach (KeyValuePair<int, int> pair in dict_levelnum) {
								// Each group gets its own order from
								// Utility.getUniqueRandomRange(0, count, count), e.g. (0, 24, 24)
								// for group 2, which getLevel_name indexes with idlevel_1.
								dirc_levelOrder [pair.Key] = Utility.getUniqueRandomRange (0, pair.Value, pair.Value);
						}
			
				}

				public void onLevelPases ()
				{
						// Groups 0 and 1 advance after a single level, so only the first entry of
						// their play order is used.
						if (idlevel_0 < 2) {
								idlevel_0++;
								idlevel_1 = 0;
						} else {
								// Example in group 2: position 23 is the last of 24, so the
								// position wraps to 0, and because this is the last group the
								// group index stays 2 and the same order repeats.
								if (idlevel_1 + 1 >= dict_levelnum [idlevel_0]) {
										if (idlevel_0 != dict_levelnum.Count () - 1) {
												idlevel_0++;
										} 
										idlevel_1 = 0;
								} else {
										idlevel_1++;
								}
						}
						colors_level_pos++;
						// The colour position wraps at the end of the list, so colours repeat in
						// the same shuffled order.
						if (colors_level_pos >= colors_level.Count) {
								colors_level_pos = 0;
						}
				}

		
				public string getLevel_name (bool isChild = false,Direction_move levelChild_Direction_move = Direction_move.Left)
				{
						// The tutorial overrides everything with one fixed level name.
						if (GameCtl.instance.isTutorial) {
								return "level_0_6";
						}
						if (isChild) {
								//0:101,1:102
								if (idlevel_0 < 2) {
										idlevel_child_0 = 0;
								} else {
										// Random.Range on ints excludes the upper bound, so a
										// value from 1 to 99 is drawn, and child group 1 wins for
										// 51 to 99, which is 49 of the 99 values.
										idlevel_child_0 = UnityEngine.Random.Range (1, 100) > 50 ? 1 : 0;
								}
				
				
								//2:201, 3:202,
								if (levelChild_Direction_move == Direction_move.Left) {
										levelChild_Direction_str = "left";
								} else {
										levelChild_Direction_str = "right";
								}
								// Both directions hold the same counts, so the Left count serves
								// both; e.g. group 1 gives index 0 or 1 and a name such as
								// level_child_right_1_0.
								int maxRange = dict_levelnum_child [idlevel_child_0] [Direction_move.Left];
								idlevel_child_1 = UnityEngine.Random.Range (0, maxRange);
								return "level_child_" + levelChild_Direction_str + "_" + idlevel_child_0 + "_" + idlevel_child_1;
						} else {
								// Example: group 2, position 5 and an order whose entry 5 is 17
								// give level_2_17.
								return "level_" + idlevel_0 + "_" + (dirc_levelOrder [idlevel_0] [idlevel_1]);
						}
				}
		
				public Color getLevel_maincolor (string name)
				{
						
						// The name is not used; the colour follows only the current group and
						// colour position.
						return getcolors_level ();
				}
		
	
		}
}
