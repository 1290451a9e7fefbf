/*
 * Holds global settings as mutable static fields: life and spin-wheel limits, save and leaderboard
 * keys, tile sizes, and two lookup tables for Direction_move. The tables map each direction to a
 * unit vector and to its opposite; Org pairs with Vector2.down and with Top. getIAPProductId
 * builds a store product id by appending the item id to a fixed prefix.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TORVARIO
{
    public class Options
    {


        public static int lifenum_max = 3;

        //每4小时一次的轮盘
        public static int time_FreeSpinWheel = 60 * 60 * 4;
        public static int spinWheel_CoinUse = 150;

        public static string systemdata = "systemdata";
        public static string systemdata_RecordID = "_79e3f2c80ad72462ee68b56037287e91";

        //排行榜ID
        public static string Leaderboard_IOS = "com.pellero.tombrun_score";
        public static string Leaderboard_Android = "YOUR_ANDROID_LEADERBOARD_ID";

        public static bool isLocal_userdata = true;

        public static int TileSize = 96;
        /// <summary>
        /// This is half of TileSize (96 / 2 = 48). The fields are independent, so changing TileSize
        /// updates neither this one nor TileSize_075 (96 * 0.75 = 72).
        /// </summary>
        public static int TileSize_half = 48;
        public static int TileSize_075 = 72;
        public static int tileX = 32;
        public static float levelpropsRate = 0.15f;

        public static Dictionary<Direction_move, Vector2> VectorDirectionFromDirection_move = new Dictionary<Direction_move, Vector2>(){
			{Direction_move.Left,Vector2.left},
			{Direction_move.Right,Vector2.right},
			{Direction_move.Top,Vector2.up},
			{Direction_move.Org,Vector2.down},
		};

        public static Dictionary<Direction_move, Direction_move> InvertDirection_move = new Dictionary<Direction_move, Direction_move>(){
			{Direction_move.Left,Direction_move.Right},
			{Direction_move.Right,Direction_move.Left},
			{Direction_move.Top,Direction_move.Org},
			{Direction_move.Org,Direction_move.Top}
		};


        //得到商店id
        public static string getIAPProductId(string iditem)
        {
            // Plain concatenation: item id "2001" gives the fixed prefix followed directly by
            // "2001".
            return "com.pellero.tombrun_" + iditem;

        }
    }
}
