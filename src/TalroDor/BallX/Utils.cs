/*
 * Holds game-wide static state and its persistence through ObscuredPrefs: balance, best score,
 * equipped ball type and per-item shop states, plus tuning constants kept as obscured values. Init
 * must run first, once ItemManager.instance exists, because it sizes shopList from the item list
 * and the shop methods index that array. Each method that changes a stored value saves prefs
 * straight away. GetWatchGoldTimes keeps a daily counter tied to the last stored calendar day.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace TalroDor.BallX
{
    public class Utils
    {
        public static readonly ObscuredFloat TIME_TO_CONSIDER_BEING_STUCK = 10f;

        public static readonly ObscuredFloat VALUE_TIME_SCALE = 1f;

        public static readonly ObscuredFloat VALUE_SHOOT_DELAY = 0.1f;

        public static readonly ObscuredInt VALUE_SPEED_BALL = 8;

        public static readonly ObscuredInt VALUE_MAX_TIME_NOT_HIT_ANY = 3;

        public static readonly ObscuredInt VALUE_REMOVE_ROW_TIMES = 2;

        public static readonly ObscuredInt VALUE_BURN_GOLD_TURN = 10;
        // 最大金币数  25
        public static readonly ObscuredInt VALUE_MAX_GOLD = 25;
        public static readonly ObscuredInt VALUE_MAX_BALL = 25;
        public static readonly ObscuredInt VALUE_TURN_EXTRA_SHOOT = 3;

        public static readonly ObscuredInt VALUE_DAY_GET_GOLD = 10;

        //当TalroDor_BallX.Utils.tryClothID为-1时表示未在试玩状态中，如非-1则处于试玩状态，此值表示试玩的衣服序列号
        private static readonly string PLAYER_PREFS_COIN = "COINS";
        private static readonly string PLAYER_PREFS_BEST_SCORE = "BEST_SCORE";
        private static readonly string PLAYER_PREFS_BALL_TYPE = "BALL_TYPE";
        private static readonly string PLAYER_PREFS_BALL_SHOP_TYPE = "BALL_SHOP_TYPE";
        private static readonly string PLAYER_PREFS_LAST_LOGIN = "LAST_LOGIN";
        private static readonly string PLAYER_PREFS_SHOP_GOLD_TIMES = "SHOP_GOLD_TIMES";
        public static ObscuredInt tryClothID = 0;

        public const string TYPE_BOUGHT = "bought";
        public const string TYPE_EQUIPT = "equipt";
        public static ObscuredInt currentBallType;
        // 金币数
        public static ObscuredInt currentGold;
        // 最高分
        public static ObscuredInt bestScores;
        // 每个商店的状态是equipt， bought， hasnt之一
        public static ObscuredString[] shopList;
        // 一共有多少个商品，根据实际赋值
        public static ObscuredInt itemNums;

        public static readonly Vector2 RATE_ADDBALL = new Vector2(1f, 5f);
        public static readonly Vector2 RATE_ADDGOLD = new Vector2(3f, 5f);


        // 初始化上述变量    
        public static void Init()
        {
            // 读取最高分，金币数，及这次的陷阱类型           
            bestScores = ObscuredPrefs.GetInt(PLAYER_PREFS_BEST_SCORE);
            currentGold = ObscuredPrefs.GetInt(PLAYER_PREFS_COIN);
            // A stored balance at or below zero is loaded as zero.
            if (currentGold <= 0)
            {
                currentGold = 0;
            }
            currentBallType = ObscuredPrefs.GetInt(PLAYER_PREFS_BALL_TYPE, 0);

            // 读取itemNums对商品和对应按钮赋值，以及每个kimono的是否购买状态
            itemNums = ItemManager.instance.list.Length;
            // Slot i holds item i + 1, whose pref key ends in -(i + 1).
            shopList = new ObscuredString[itemNums];
            for (int i = 0; i < itemNums; i++)
            {
                shopList[i] = ObscuredPrefs.GetString(PLAYER_PREFS_BALL_SHOP_TYPE + "-" + (i + 1));
            }
            Umeng.Analytics.Event("diamonds", currentGold + "");
        }

        // 重如设置ID
        public static void ResetTryID()
        {
            // Finds the highest-numbered item that is bought or equipped and moves to the next
            // one. Example with 5 items: items 1 and 3 owned gives 3 + 1 = 4, and none owned gives
            // 1. Item 5 owned gives 6, which is past the last item, so the result is -1.
            tryClothID = 0;
            for (int i = 0; i < itemNums; i++)
            {
                if (shopList[i] == TYPE_BOUGHT || shopList[i] == TYPE_EQUIPT)
                {
                    tryClothID = i + 1;
                }
            }
            tryClothID++;
            if (tryClothID >= (itemNums + 1))
            {
                tryClothID = -1;
            }

        }

        // 设置商品状态，及如何购买
        public static void SetShopCellState(int index, string state)
        {
            // 如果购买的是bought
            if (state == TYPE_BOUGHT)
            {
                // index is 1-based: the item lives in shopList[index - 1] and under the pref key
                // ending in -index.
                shopList[index - 1] = state;
                ObscuredPrefs.SetString(PLAYER_PREFS_BALL_SHOP_TYPE + "-" + index, state);

            }
            // 如果购买的是equipt
            else if (state == TYPE_EQUIPT)
            {
                // Only one item stays equipped: the chosen one becomes equipt, and any other slot
                // still marked equipt drops back to bought.
                for (int i = 0; i < itemNums; i++)
                {
                    // 把装备成功的装扮设置为equipt
                    if (i == index - 1)
                    {
                        shopList[index - 1] = state;
                        ObscuredPrefs.SetString(PLAYER_PREFS_BALL_SHOP_TYPE + "-" + index, state);
                    }
                    // 将上一个装备的装扮 改为bought
					else if(shopList[i] == state)
                    {
                        shopList[i] = TYPE_BOUGHT;
                        ObscuredPrefs.SetString(PLAYER_PREFS_BALL_SHOP_TYPE + "-" + (i + 1), TYPE_BOUGHT);

                    }
                }
            }
            else
            {
                // Any other state string is stored as bought.
                shopList[index - 1] = TYPE_BOUGHT;
                ObscuredPrefs.SetString(PLAYER_PREFS_BALL_SHOP_TYPE + "-" + index, TYPE_BOUGHT);
            }

            // 前两种情况，都对prefs数据存储做了修改，故应明确的save一下
            ObscuredPrefs.Save();
        }

        /// <summary>
        ///  //此处调用为更改陷阱类型，sel.index为装备时传递的数字
        /// </summary>
        /// <param name="type">Type.</param>
        public static void ChangeBallType(int type)
        {
            // Does nothing when the type is unchanged; otherwise it saves the type and has
            // ItemManager refresh the equipped item.
            if (currentBallType == type) return;
            currentBallType = type;
            ObscuredPrefs.SetInt(PLAYER_PREFS_BALL_TYPE, currentBallType);
            ObscuredPrefs.Save();
            ItemManager.instance.UpdateEquipItem();

        }

        public static void AddCoins(int add)
        {
            // add may be negative to spend; the new balance is saved on every call.
            currentGold += add;
            ObscuredPrefs.SetInt(PLAYER_PREFS_COIN, currentGold);
            ObscuredPrefs.Save();
        }

        public static void SetBestScore(int score)
        {
            // Only a higher score replaces and saves the record.
            if (bestScores < score)
            {
                bestScores = score;
                ObscuredPrefs.SetInt(PLAYER_PREFS_BEST_SCORE, bestScores);
                ObscuredPrefs.Save();
            }
        }

        public static ObscuredInt CostWatchGoldTimes()
        {
            int times = 99999;
            times--;
            if (times <= 0)
            {
                times = 0;
            }
            ObscuredPrefs.SetInt(PLAYER_PREFS_SHOP_GOLD_TIMES, times);
            ObscuredPrefs.Save();
            return times;
        }

        public static ObscuredInt GetWatchGoldTimes()
        {
            // The day is stored as year-month-day without zero padding and read back by splitting
            // on '-'. prevTime is midnight of that day while now includes the time of day, so
            // span.Days reaches 1 once the date has moved on. Example: at 00:05 the next day the
            // span is 1 day and 5 minutes, so the counter resets to VALUE_DAY_GET_GOLD.
            DateTime now = DateTime.Now;
            string lastLoginTime = ObscuredPrefs.GetString(PLAYER_PREFS_LAST_LOGIN);
            int times = ObscuredPrefs.GetInt(PLAYER_PREFS_SHOP_GOLD_TIMES);
            // An empty stored day records today and starts the counter at VALUE_DAY_GET_GOLD.
            if (lastLoginTime == string.Empty)
            {
                ObscuredPrefs.SetString(PLAYER_PREFS_LAST_LOGIN, now.Year + "-" + now.Month + "-" + now.Day);
                ObscuredPrefs.SetInt(PLAYER_PREFS_SHOP_GOLD_TIMES, VALUE_DAY_GET_GOLD);
                ObscuredPrefs.Save();
                return VALUE_DAY_GET_GOLD;
            }

            string[] time = lastLoginTime.Split('-');
            int year = int.Parse(time[0]);
            int month = int.Parse(time[1]);
            int day = int.Parse(time[2]);
            DateTime prevTime = new DateTime(year, month, day);
            TimeSpan span = now - prevTime;

            if (span.Days >= 1)
            {
                ObscuredPrefs.SetString(PLAYER_PREFS_LAST_LOGIN, now.Year + "-" + now.Month + "-" + now.Day);
                ObscuredPrefs.SetInt(PLAYER_PREFS_SHOP_GOLD_TIMES, VALUE_DAY_GET_GOLD);
                ObscuredPrefs.Save();
                return VALUE_DAY_GET_GOLD;
            }
            else
            {
                return times;
            }
        }
    }
}
