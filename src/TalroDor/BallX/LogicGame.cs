/*
 * Runs the turn loop and scoring. Setting isStable to false records how many ball removals to
 * expect; each removal from the tracked list counts one down. When none remain, the turn advances,
 * the grid moves down and deferred extra balls are credited. StartGame wires a timeout doing the
 * same advance, resets or keeps the turn state, and spends one daily item try-on.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalroDor.BallX
{
    public class LogicGame : MonoBehaviour
    {
        private static LogicGame _instance;

        private Model_Grid _grid;

        [HideInInspector]
        public int turn;
        [HideInInspector]
        public int removeWarning = 1;
        [HideInInspector]
        public ObscuredInt mShootExtraBallNum;
        [HideInInspector]
        public bool mGameOver;

        private List<Model_Ball> _ballList = new List<Model_Ball>();
        private int ballToAddCount;
        private float addBallProbability = 0.75f;
        private int _addShootBall;
        private bool _isStable = true;
        private ObscuredInt _tempShootExtraBallNum;

        private ObscuredInt _currentScore;
        private ObscuredInt _bestScore;

        private DateTime currentTime;
        private readonly string TRYON_ID = "TRYON_ID";
        private readonly string TRYON_TIMES_ID = "TRYON_TIMES_ID";
        private ObscuredInt tryOn = 2;

        void Awake()
        {
            _instance = this;
        }

        public static LogicGame GetInstance()
        {
            return _instance;
        }

        public bool isStable
        {
            get
            {
                return _isStable;
            }
            set
            {
                _isStable = value;
                if (!value)
                {
                    // The expected count is the extra balls plus the one base ball, so 4 extra
                    // balls mean 5 removals before the turn can end.
                    _tempShootExtraBallNum = mShootExtraBallNum + 1;
                }
            }
        }

        public ObscuredInt currentScore
        {
            get
            {
                return _currentScore;
            }
            set { _currentScore = value; }
        }

        public void AddExtraShootBall(int addBallNum=1)
        {
            // Balls earned while not stable wait in _addShootBall until the turn ends, leaving the
            // current turn's expected count unchanged.
            if (isStable)
            {
                mShootExtraBallNum += addBallNum;
            }
            else
            {
                _addShootBall += addBallNum;
            }
        }

        public void AddScore()
        {
            // Each call's points grow by one every 15 turns through integer division: turns 1 to
            // 14 give 1, turns 15 to 29 give 2, and turns 30 to 44 give 3.
            _currentScore += (Mathf.FloorToInt(turn / 15) + 1);
            UpdateScore();
        }
        private void UpdateScore()
        {
            GameManager.GetInstance().mCurrentScoreTxt.text = _currentScore + string.Empty;
            // The best score is read back from Utils every time and saved only when the current
            // score beats it, so a tie saves nothing.
            _bestScore = Utils.bestScores;
            if (_bestScore < _currentScore)
            {
                _bestScore = _currentScore;
                Utils.SetBestScore(_bestScore);
            }
            GameManager.GetInstance().mBestScoreTxt.text = _bestScore + string.Empty;
        }

        public void RemoveBallFromList(Model_Ball ballModel)
        {
            // An unknown ball is logged and ignored before the counter changes, so removing the
            // same ball twice counts only once.
            if (_ballList.Contains(ballModel))
            {
                _ballList.Remove(ballModel);

            }
            else
            {
                SNKDebuger.LogWarning("不存在当前的球");
                return;
            }

            _tempShootExtraBallNum--;
            // While stable or while the grid moves, the counter still drops but the turn cannot
            // advance on this call; advancing needs the counter at zero and the list empty.
            if (_isStable || _grid.isMoving)
            {
                return;
            }
            if (_tempShootExtraBallNum <= 0)
            {
                if (_ballList == null || _ballList.Count <= 0)
                {
                    _ballList = new List<Model_Ball>();
                    _tempShootExtraBallNum = 0;
                    turn++;
                    // The give-ball animation switches on when turn 3 starts and off at turn 8;
                    // the timeout path below skips this check.
                    if (turn == 3)
                    {
                        Model_Background.instance.ActiveWatchGiveBallAnimation(true);
                    }else if (turn ==8)
                    {
                        Model_Background.instance.ActiveWatchGiveBallAnimation(false);
                    }
                    _grid.MoveDown();
                    mShootExtraBallNum += _addShootBall;
                    _addShootBall = 0;
                }
            }
        }

        public void GameOver()
        {
            SaveTurnData.Clear();
            mGameOver = true;
        }

        public void ShowPanelFail()
        {
            Umeng.Analytics.Event("turn", turn + string.Empty);
            GameManager.GetInstance().mPanelFail.gameObject.SetActive(true);
            GameManager.GetInstance().mPanelFail.OpenPanel(_currentScore, _bestScore);
        }

        public void AddBallToList(Model_Ball ballModel)
        {
            _ballList.Add(ballModel);
        }

        public void StartGame(Model_Grid grid,string SaveID)
        {
            // Assigned to the player controller's WaitForTime; it ends the turn without waiting
            // for balls, discarding the tracked list and counter.
            Model_PlayerController.GetInstance().WaitForTime = delegate ()
            {
                SNKDebuger.Log("超时，进入下一轮");
                _ballList = new List<Model_Ball>();
                _tempShootExtraBallNum = 0;
                turn++;
                _grid.MoveDown();
                mShootExtraBallNum += _addShootBall;
                _addShootBall = 0;
            };

            Debug.Log("初始化游戏");
            mGameOver = false;
            this.isStable = true;
            if (_ballList != null)
            {
                _ballList.Clear();
            }
            _ballList = new List<Model_Ball>();
            _grid = grid;
            _grid.isMoving = false;
            Model_Background.instance.ActiveWatchGiveBallAnimation(false);
            // Runs before the save is loaded. Its re-equip branch refreshes ItemManager's bonuses,
            // which a fresh game reads into mShootExtraBallNum below.
            CheckCouldTryOn();
            SaveTurnData.Load((hasData) => {
                

                // With saved data, score, turn and ball counts keep their current values; only a
                // fresh game resets them and builds the first grid line.
                if (!hasData)
                {
                    //从新开始游戏
                    _currentScore = 0;
                    _addShootBall = 0;
                    removeWarning = Utils.VALUE_REMOVE_ROW_TIMES;
                    mShootExtraBallNum = GameManager.GetInstance().isInitShootBalls + ItemManager.instance.extraShootBallStartGame;
                    turn = 1;
                    _grid.CreateLine();
                    Effect_DeadLine.instance.ChangeType(WarningType.small);
                    Model_TipGameOVer.instance.Show();
                    Model_Background.instance.InitData();
                }
                Model_PlayerController.GetInstance().UpdateRemainBallNum(mShootExtraBallNum + 1);
                GameManager.GetInstance().mGoldNum.text = Utils.currentGold + string.Empty;
                UpdateScore();
                // Invoke runs on scaled time, so an add_speed bonus shortens the four-second
                // delay.
                Invoke("ShowWatchGiveBallBtn",4);
            },SaveID);
        }

        private void ShowTryOn()
        {
            tryOn--;
            ObscuredPrefs.SetInt(TRYON_TIMES_ID, tryOn);
            Utils.ResetTryID();
            Model_TryOn.instance.hasTryOn = false;
            // The trial panel is shown only when this game used the last try and a positive try-on
            // ID remains; otherwise the trial is cleared and the equipped item reapplied. With a
            // fresh allowance of 2, the day's first game drops it to 1 and re-equips, and the
            // second reaches 0.
            if (tryOn != 0 || Utils.tryClothID <= 0)
            {
                Utils.tryClothID = -1;
                ItemManager.instance.UpdateEquipItem();
            }
            else
            {
                Model_TryOn.instance.Show();
            }
        }

        private void ShowWatchGiveBallBtn()
        {
            Model_Background.instance.MoveToTarget();
        }

        private void CheckCouldTryOn()
        {
            tryOn = ObscuredPrefs.GetInt(TRYON_TIMES_ID, 2);
            currentTime = DateTime.Now;
            var dateStr = ObscuredPrefs.GetString(TRYON_ID, string.Empty);
            var strlist = dateStr.Split(new char[] { '-' });
            // A missing date string yields fewer than three parts and restores the allowance of 2
            // with today saved. So does a saved date a calendar day or more back, since it is read
            // as midnight.
            if(strlist.Length < 3)
            {
                tryOn = 2;
                SaveDate();
            }
            else
            {
                DateTime SaveTime = new DateTime(int.Parse(strlist[0]), int.Parse(strlist[1]), int.Parse(strlist[2]));
                TimeSpan dateDiff = currentTime - SaveTime;
                double day = dateDiff.TotalDays;
                if (day >= 1)
                {
                    tryOn = 2;
                    SaveDate();
                }
            }

            ShowTryOn();
        }

        private void SaveDate()
        {
            ObscuredPrefs.SetInt(TRYON_TIMES_ID, tryOn);
            var tTxt = currentTime.Year + "-" + currentTime.Month + "-" + currentTime.Day;
            ObscuredPrefs.SetString(TRYON_ID, tTxt);
        }

    }
}
