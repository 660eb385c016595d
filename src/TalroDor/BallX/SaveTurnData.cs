/*
 * Persists and restores a turn snapshot as one string in ObscuredPrefs, under one of two keys.
 * Save joins turn, extra ball count, removeWarning, score and watch count with '-', adds '@', then
 * appends the grid's own map string. Load splits on '@' and '-', restores those values, and hands
 * the map part, split on '|', to the grid's LoadMap.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalroDor.BallX
{
    public class SaveTurnData
    {
        static readonly string SaveTurnData_ID = "SaveTurnData_ID";
        static readonly string SaveClearData_ID = "SaveClearData_ID";

        public static void Save(string name)
        {
            string save = string.Empty;
            LogicGame logic = LogicGame.GetInstance();
            int turn = logic.turn;
            ObscuredInt addBallNum = logic.mShootExtraBallNum;
            int removeWarning = logic.removeWarning;
            ObscuredInt score = logic.currentScore;
            int watchTimes = Model_Background.instance.watchTimesGiveBall;
            save += turn + "-" + addBallNum + "-" + removeWarning + "-" + score + "-" + watchTimes + "@";
            Model_Grid grid = Model_Grid.instance;
            string mapStr = grid.SaveMap();
            save += mapStr;
            // Any name other than the turn key is saved under the clear key.
            if (name == SaveTurnData_ID)
            {
                ObscuredPrefs.SetString(SaveTurnData_ID, save);
            }
            else
            {
                ObscuredPrefs.SetString(SaveClearData_ID, save);
            }
            ObscuredPrefs.Save();
        }

        /// <summary>
        /// Only the turn key is emptied; the clear-key snapshot is kept.
        /// </summary>
        public static void Clear()
        {
            ObscuredPrefs.SetString(SaveTurnData_ID, string.Empty);
            ObscuredPrefs.Save();
        }

        public static void Load(UnityAction<bool> hasData, string name)
        {
            string save = string.Empty;
            if (name == SaveTurnData_ID)
            {
                save = ObscuredPrefs.GetString(SaveTurnData_ID);
            }
            else
            {
                save = ObscuredPrefs.GetString(SaveClearData_ID);
            }
            // An empty stored string counts as no save and reports false through the callback.
            if (save != string.Empty)
            {
                string[] dataStr = save.Split('@');
                LogicGame logic = LogicGame.GetInstance();
                // Fields are read back by position in the order Save wrote them; a non-numeric
                // field makes int.Parse throw before hasData is called.
                string[] turnData = dataStr[0].Split('-');
                logic.turn = int.Parse(turnData[0]);
                logic.mShootExtraBallNum = int.Parse(turnData[1]);
                logic.removeWarning = int.Parse(turnData[2]);
                logic.currentScore = int.Parse(turnData[3]);
                Model_Background.instance.InitData(int.Parse(turnData[4]));
                Model_Grid grid = Model_Grid.instance;
                string[] mapData = dataStr[1].Split('|');
                grid.LoadMap(mapData);
                // The callback gets true only after all values and the map have been restored.
                hasData(true);
            }
            else
            {
                hasData(false);
            }
        }
    }
}
