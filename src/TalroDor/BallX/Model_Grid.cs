/*
 * Holds the play field as one list of cells per column and moves the field down one row per turn.
 * CreateLine spawns a new top row above _line, which is the y of the highest row. That row has one
 * add-ball cell, sometimes a coin, and a number of bricks that depends on the turn. MoveDown
 * checks cells against the dead line for game over and warnings, tweens every cell down one cell
 * height, then ends the turn and saves, creating a new row once _line gets low enough.
 * RemoveWarning clears the bottom rows, and SaveMap and LoadMap turn the grid into text and back.
 * Each method reads and edits mMap, so a cell's column field must match the list it sits in.
 */
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace TalroDor.BallX
{
    public class Model_Grid : MonoBehaviour
    {
        public static Model_Grid instance;

        /// <summary>
        /// Local width and height of one cell. Awake sets it to a seventh of the screen width and
        /// makes it square.
        /// </summary>
        private Vector2 _cellSize = Vector2.zero;
        /// <summary>
        /// Screen width relative to a 720-pixel reference width. It stays -1 until Awake runs.
        /// </summary>
        private float _screenScale = -1f;

        //移动完成回调
        private Action MoveDone;

        [HideInInspector]
        public int minColumn = 0;

        /// <summary>
        /// The loops run from minColumn or 0 up to maxColumn inclusive, and mMap has only MaxColumn
        /// (7) lists, so maxColumn must stay below 7.
        /// </summary>
        [HideInInspector]
        public int maxColumn = 6;

        private const int MaxColumn = 7;

        /// <summary>
        /// One list per column holding that column's live cells. RemoveCell and RemoveAllBlock take
        /// cells out of it when they deactivate them.
        /// </summary>
        public List<Model_Cell>[] mMap;

        [SerializeField]
        private RectTransform gridContainer;

        //记录最顶行block的位置
        private float _line;

        #region 游戏参数
        // Generation.
        private SpawnPool _pool;
        private int _speed = 0;
        private int _level;

        #region 道具相关参数
        //距离上次刷出加球块的间隔
        private int _lastAddBallIndex;
        //距离上次刷出金币的间隔
        private int _lastAddGoldIndex;
        //记录上次创建Block是几轮
        private int _lastTurn;
        #endregion
        //随机生成加球块 ，1到n之间
        private int _ballLoc;
        //生成十轮一次的金币
        private List<int> _loc;
        /// <summary>
        /// Column of this row's coin, or -1 when the row has none.
        /// </summary>
        private int _diamondLoc;
        //生成倍率Block
        private int _doubleNum;
        /// <summary>
        /// Whether this row turns some bricks into multiplied-life bricks; _doubleRateTimes is the
        /// multiplier.
        /// </summary>
        private bool _isDouble;
        private int _doubleRateTimes;

        //判断是否清空该轮如果清空的话设置为true
        bool IsClearAll = false;
        [SerializeField]
        GameObject ParticlesFirework;
        [SerializeField]
        GameObject ClearText;

        #endregion

        /// <summary>
        /// Blocks a second MoveDown until the current move's completion callback clears it.
        /// </summary>
        private bool _isMoving = false;

        void Awake()
        {
            instance = this;
            _pool = GameManager.GetInstance().mPool;
            // Every column list is created up front, so later code can index any column 0..6
            // without null checks.
            mMap = new List<Model_Cell>[MaxColumn];
            for (int i = 0; i < MaxColumn; i++)
            {
                //一维数组下标为i的列
                mMap[i] = new List<Model_Cell>();
            }
            //初始化容器尺寸
            Vector2 ScreenSize = Util.GetScreenSize();
            _cellSize.x = ScreenSize.x / MaxColumn;
            _cellSize.y = _cellSize.x;
            _screenScale = Screen.width / 720f;
        }

        public float cellSizeY
        {
            get
            {
                // Converts the local cell size to screen scale. For example, a 100-unit cell on a
                // 1080-pixel-wide screen gives 100 × 1080 / 720 = 150.
                return this._cellSize.y * _screenScale;
            }
        }

        public float cellSizeX
        {
            get
            {
                return this._cellSize.x * _screenScale;
            }
        }

        public void CreateLine()
        {
            int column, Len;
            int currentTurn = LogicGame.GetInstance().turn;
            // Keeps _lastTurn in step with the game turn. A second call in the same turn, such as
            // the empty-row retry, moves to the next value (turn 5 then gives 6). The value -1 set
            // by GameOver is never incremented, so it always resyncs.
            if (_lastTurn != currentTurn)
            {
                _lastTurn = currentTurn;
            }
            else if (_lastTurn >= 0)
            {
                _lastTurn++;
            }
            //创造数字0 到 6的容器
            List<int> columns = new List<int>();
            for (column = minColumn; column <= maxColumn; column++)
            {
                columns.Add(column);
            }
            //容器随机
            System.Random ran = new System.Random(Guid.NewGuid().GetHashCode());

            //特殊块位置
            // 产生球的位置不可重复.
            _ballLoc = ran.Next(minColumn, maxColumn + 1);
            // The add-ball column is drawn from minColumn..maxColumn inclusive and removed from
            // the candidates, so no brick or coin shares its column.
            columns.Remove(_ballLoc);

            //金币位置每十轮生成一个
            List<int> temp = new List<int>();
            // Shuffles the remaining columns by inserting each one at a random index, so taking
            // from the front later gives random columns.
            foreach (int n in columns)
                temp.Insert(ran.Next(temp.Count + 1), n);
            columns = temp;
            temp = null;
            _diamondLoc = -1;
            // A coin is only possible every VALUE_BURN_GOLD_TURN turns. The integer Range returns
            // 0..99, so a rate of r passes for r + 1 of the 100 outcomes; at turn 10 that is 11 in
            // 100. From turn 50 on, the rate is capped at 50.
            if (_lastTurn % Utils.VALUE_BURN_GOLD_TURN == 0)
            {
                int goldRate = 50;
                if (_lastTurn <= 50)
                {
                    //前50轮1%到50%概率生成
                    goldRate = _lastTurn;
                }
                if (goldRate >= UnityEngine.Random.Range(0, 100))
                {
                    // The coin takes the first shuffled column and is removed from the list, so
                    // bricks can't land on it.
                    _diamondLoc = columns[0];
                    columns.RemoveAt(0);
                }
            }

            //获取Block生成的个数
            BlockRateDetail detail = BlockRate.GetDetail(_lastTurn);
            // The block count for this turn keeps only the first blockNum shuffled columns. If it
            // is larger than the number left, every remaining column gets a brick.
            int randomNum = detail.blockNum;
            _doubleNum = detail.doubleNum;
            _isDouble = detail.doubleRate;
            _doubleRateTimes = detail.doubleRateTimes;
            //获取当前容器长度
            Len = columns.Count;
            //删除不需要的容器行数长度
            if (randomNum < Len)
            {
                columns.RemoveRange(randomNum, Len - randomNum);
            }


            //创造倍率块
            List<int> doubleLocs = new List<int>();            
            if (_isDouble)
            {
                Len = columns.Count;
                // Clamps the double-brick count to the bricks actually placed. The first
                // _doubleNum shuffled brick columns become doubles.
                _doubleNum = Len < _doubleNum ? Len : _doubleNum;

                for (column = 0; column < _doubleNum; column++)
                {
                    doubleLocs.Add(columns[column]);
                }
            }

            // Create Blocks and Coins.
            List<float> yLocs = new List<float>();
            // Each column gets at most one cell. The add-ball column wins over the coin column,
            // which wins over brick columns, and the rest stay empty.
            for (column = minColumn; column <= maxColumn; column++)
            {
                int Currentlife = _lastTurn;
                Transform child = null;
                // 随机生成.
                if (column == _ballLoc)
                {
                    child = _pool.Spawn("addBall");
                }
                else if (column == _diamondLoc)
                {
                    child = _pool.Spawn("Coin");
                }
                else if (columns.Contains(column))
                {
                    if (doubleLocs.Contains(column))
                    {
                        Currentlife *= _doubleRateTimes;
                        _doubleNum--;
                    }
                    child = _pool.Spawn("Square");
                }
                //指定Cell的相关属性
                if (child != null)
                {
                    child.localScale = Vector3.zero;
                    child.SetParent(gridContainer);
                    // Centres the cell in its column and places it one cell above the highest
                    // existing row. For example, column 2 with a 100-unit cell gives x = 250.
                    child.localPosition = new Vector3((column + 0.5f) * _cellSize.x, _line + _cellSize.y, 0);
                    // Grows from zero scale over 0.8 s. SetUpdate(true) runs the tween on unscaled
                    // time.
                    child.DOScale(Vector3.one, 0.8f).SetEase(Ease.OutBack).SetUpdate(true);

                    Model_Cell _cell = child.GetComponent<Model_Cell>();
                    _cell.column = column;
                    // A brick's life equals the row's turn value, multiplied by _doubleRateTimes
                    // for double columns.
                    if (_cell.type == HitType.brick)
                    {
                        //生成轮数
                        _cell.SetLife(Currentlife);
                    }
                    else if (_cell.type == HitType.addBall)
                    {
                        _cell.InitBallType();
                    }

                    mMap[column].Add(_cell);
                    yLocs.Add(child.localPosition.y);
                }
            }
            //记录最高的一行
            Len = yLocs.Count;
            // Raises _line to the highest new cell so the next row stacks above it. If no cell was
            // spawned at all, CreateLine runs again.
            for (int i = 0; i < Len; i++)
            {
                if (_line < yLocs[i])
                    _line = yLocs[i];
            }
            //压根就没有生成任何一列，那就重新来一次
            if (Len == 0)
                CreateLine();
        }

        public void InitData()
        {
            // Resets the top-row marker so the first CreateLine starts its row one cell above the
            // container origin.
            _line = 0;

            _speed = 1;

            //取消之前的难度等级刷出方式
            _level = 8;

            // Random.Range here takes the float components of the rate vectors, and the cast
            // truncates the result to an int.
            _lastAddBallIndex = (int)UnityEngine.Random.Range(Utils.RATE_ADDBALL.x, Utils.RATE_ADDBALL.y);
            _lastAddGoldIndex = (int)UnityEngine.Random.Range(Utils.RATE_ADDGOLD.x, Utils.RATE_ADDGOLD.y);           
            // _level is fixed at 8 just above, so this switch always sets _speed to 10.
            switch (_level)
            {
                case 1: _speed = 1; break;
                case 2: _speed = 1; break;
                case 3: _speed = 3; break;
                case 4: _speed = 3; break;
                case 5: _speed = 6; break;
                case 6: _speed = 6; break;
                case 7: _speed = 10; break;
                case 8: _speed = 10; break;
            }
        }

        //生成方块
        public Transform Spawn(int column)
        {
            Transform child = null;
            // Always spawns a brick with life _lastTurn at the current top row position. Unlike
            // CreateLine, it does not update _line.
            child = _pool.Spawn("Square");
            //指定Cell的相关属性
            if (child != null)
            {
                child.localScale = Vector3.zero;
                child.SetParent(gridContainer);
                child.localPosition = new Vector3((column + 0.5f) * _cellSize.x, _line + _cellSize.y, 0);
                child.DOScale(Vector3.one, 0.8f).SetEase(Ease.OutBack).SetUpdate(true);

                Model_Cell _cell = child.GetComponent<Model_Cell>();
                _cell.column = column;
                if (_cell.type == HitType.brick)
                {
                    //生成轮数
                    _cell.SetLife(_lastTurn);
                }
                else if (_cell.type == HitType.addBall)
                {
                    _cell.InitBallType();
                }
                mMap[column].Add(_cell);
                return child;
            }
            return null;
        }

        //清除cell
        public void RemoveCell(Model_Cell cell)
        {
            // Uses the cell's stored column to find its list. A cell not found in that list is
            // left active and untouched.
            int column = cell.column;

            if (mMap[column].Contains(cell))
            {
                cell.gameObject.SetActive(false);
                mMap[column].Remove(cell);
            }
        }

        public void RemoveAllBlock()
        {
            int j;
            // Deactivates every still-active cell, then empties each column list.
            for (int i = 0; i <= maxColumn; i++)
            {
                j = mMap[i].Count;
                for (int n = 0; n < j; n++)
                {
                    if (mMap[i][n].gameObject.activeSelf)
                    {
                        mMap[i][n].gameObject.SetActive(false);
                    }
                }
                mMap[i].Clear();
                mMap[i] = new List<Model_Cell>();
            }
        }

        public void GameOver(bool pause = false)
        {
            // -1 makes the next CreateLine resync _lastTurn to the game turn instead of
            // incrementing it.
            _lastTurn = -1;
            LogicGame.GetInstance().GameOver();
            Model_RemoveRowBtn.instance.Hide();

            // pause skips the fail panel but still resets the player and clears the grid.
            if (!pause)
            {
                LogicGame.GetInstance().ShowPanelFail();
            }

            //玩家回到中心位置
            Model_PlayerController.GetInstance().ReplayGame();

            RemoveAllBlock();
        }

        public bool isMoving {
            get{
                return _isMoving;
            }
            set{
                _isMoving=value;
            }
        }

        public void MoveDown()
        {
            // Ignores calls while a previous move is still animating or after game over.
            if (_isMoving)
            {
                return;
            }
            if (LogicGame.GetInstance().mGameOver)
            {

                return;
            }
            _isMoving = true;

            float posY;
            Model_Cell temp;
            //对原来1280游戏设定的缩小比
            float gameRate = Screen.height / 1280f;
            // Thresholds are measured above GameManager's dead line and scaled from a
            // 1280-pixel-high design. For example, a 100-unit cell on a 1920-high screen gives
            // 225, 375 and 525 for the dead, big and middle lines.
            float deadLine = 1.5f * _cellSize.y * gameRate;
            float bigDeadLine = 2.5f * _cellSize.y * gameRate;
            float middleDeadLine = 3.5f * _cellSize.y * gameRate;
            int i, j, Len;
            bool removeWarning = false;
            bool middleWarning = false;
            float DurationTime = 0.3f;
            float brickCount;
            #region 判断是否有行被删除
            // Counts bricks before anything moves. Zero means the player cleared the board this
            // turn.
            brickCount = 0;
            for (i = 0; i <= maxColumn; i++)
            {
                Len = mMap[i].Count;
                // Walking each column from the end keeps lower indices valid when RemoveCell drops
                // a coin or add-ball cell.
                for (j = Len - 1; j >= 0; j--)
                {
                    temp = mMap[i][j];
                    if (temp.type == HitType.brick)
                    {
                        brickCount++;
                    }
                    // 游戏结束
                    if (temp.transform.position.y - deadLine <= GameManager.GetInstance().mDeadLine)
                    {
                        // Any brick inside the dead line ends the game at once, and the grid is
                        // not moved.
                        if (temp.type == HitType.brick)
                        {
                            Debug.Log("游戏结束");
                            GameOver();
                            return;
                        }
                        else if ((temp.type == HitType.coin) || (temp.type == HitType.addBall))
                        {
                            // Coins and add-ball cells that reach the dead line are simply
                            // removed.
                            RemoveCell(temp);
                        }
                    }
                    else if (temp.transform.position.y - bigDeadLine <= GameManager.GetInstance().mDeadLine)
                    {
                        if (removeWarning == false && temp.type == HitType.brick)
                        {
                            // The big warning and the remove-row button appear only while
                            // LogicGame still has removeWarning uses left.
                            if (LogicGame.GetInstance().removeWarning > 0)
                            {
                                removeWarning = true;
                                Model_RemoveRowBtn.instance.Show();
                                Effect_DeadLine.instance.ChangeType(WarningType.big);
                            }
                        }
                    }
                    else if (temp.transform.position.y - middleDeadLine <= GameManager.GetInstance().mDeadLine)
                    {
                        // A middle warning is set only if no big warning has been flagged earlier
                        // in the scan.
                        if (middleWarning == false && removeWarning == false && temp.type == HitType.brick)
                        {
                            middleWarning = true;
                            Effect_DeadLine.instance.ChangeType(WarningType.middle);
                        }
                    }
                }
            }
            #endregion

            #region 移动容器内所有Block相对位置
            //从第0列开始
            for (i = 0; i <= maxColumn; i++)
            {
                //计算出每列Block的个数
                Len = mMap[i].Count;
                //-1的原因是正常计算个数是从0开始计算，所以到容器数-1结束
                for (j = Len - 1; j >= 0; j--)
                {
                    //计算移动后的位置 相对位置
                    posY = mMap[i][j].transform.localPosition.y - _cellSize.y;
                    //渐变移动到新位置
                    mMap[i][j].transform.DOLocalMoveY(posY, DurationTime).SetUpdate(true);
                }
            }

            #endregion
            //清空所有块时播放烟花特效
            if(brickCount <= 0)
            {
                // Plays the clear-board firework. IsClearAll defers saving that record until the
                // move completes.
                StartCoroutine(ParticlesOpen());
                IsClearAll = true;
            }
            if (removeWarning == false && middleWarning == false)
            {
                // With no brick near the line, the warning effect returns to its calm state.
                Effect_DeadLine.instance.ChangeType(WarningType.small);
            }

            // The rotation tween's completion, after 0.3 × 2.2 = 0.66 s, ends the move: it unlocks
            // MoveDown, marks the game stable, ends the turn and saves.
            transform.DORotate(Vector3.zero, DurationTime * 2.2f, RotateMode.Fast).SetUpdate(true).OnComplete(() =>
            {
                _isMoving = false;
                //游戏能进入稳定状态，玩家可操作发射
                LogicGame.GetInstance().isStable = true;
                //回合结束
                Model_PlayerController.GetInstance().EndTurn();
                //保存清空记录
                if (IsClearAll == true)
                {
                    SaveTurnData.Save("SaveClearData_ID");
                    IsClearAll = false;
                }
                SaveTurnData.Save("SaveTurnData_ID");
            });
            //增加对上一个偏移值的偏移
            _line -= _cellSize.y;
            //增加新行
            if (_line <= _cellSize.y)
            {
                // _line has already dropped by one cell height. Once the top row sits within one
                // cell of the origin, a new row is spawned above it.
                CreateLine();
            }
        }

        IEnumerator ParticlesOpen()
        {
            ParticlesFirework.SetActive(true);
            ClearText.SetActive(true);
            // WaitForSeconds uses scaled time, so the firework and clear text stay for 6 s of game
            // time.
            yield return new WaitForSeconds(6f);
            ParticlesFirework.SetActive(false);
            ClearText.SetActive(false);
        }

        public void RemoveWarning()
        {
            // Removes bricks in the three lowest rows, measured from the lowest cell of any type.
            Effect_Boom.instance.Show();
            //消除底部3行
            int rows = 3;
            int i, j, Len;
            Model_Cell temp;
            float currentMaxPositionY = float.MaxValue;
            for (i = 0; i <= maxColumn; i++)
            {
                Len = mMap[i].Count;
                for (j = Len - 1; j >= 0; j--)
                {
                    temp = mMap[i][j];
                    // The first pass finds the lowest local y among all cells.
                    if (temp.transform.localPosition.y <= currentMaxPositionY)
                    {
                        currentMaxPositionY = temp.transform.localPosition.y;
                    }
                }
            }
            for (i = 0; i <= maxColumn; i++)
            {
                Len = mMap[i].Count;
                for (j = Len - 1; j >= 0; j--)
                {
                    temp = mMap[i][j];
                    if (temp.type == HitType.brick)
                    {
                        //在下3行消失
                        if (temp.transform.localPosition.y < (rows - 0.2f) * _cellSize.y + currentMaxPositionY)
                        {
                            // Removes bricks below lowest + 2.8 cell heights; the 0.2 leaves room
                            // for positions slightly off the grid. For example, with a 100-unit
                            // cell and the lowest row at -50, bricks at -50, 50 and 150 go, and
                            // 250 stays.
                            RemoveCell(temp);
                        }
                    }
                }
            }
            Effect_DeadLine.instance.ChangeType(WarningType.small);
        }

        public void UpdateSkin()
        {
            int i, j;
            Model_Cell _cell;
            for (i = 0; i <= maxColumn; i++)
            {
                j = mMap[i].Count;
                for (j = j - 1; j >= 0; j--)
                {
                    _cell = mMap[i][j];

                    // Only add-ball cells depend on the skin, so only they are re-initialised.
                    if (_cell.type == HitType.addBall)
                    {
                        _cell.InitBallType();
                    }
                }
            }
        }

        #region 保存游戏地图
        public string SaveMap()
        {
            // Each cell becomes "column#x#y#type#life#|", with positions rounded to one decimal,
            // for example "3#250.0#150.0#brick#12#|".
            string content = string.Empty;
            Model_Cell temp;
            for (int i = 0; i <= maxColumn; i++)
            {
                int count = mMap[i].Count;
                for (int j = 0; j < count; j++)
                {
                    temp = mMap[i][j];
                    content += i + "#" + temp.transform.localPosition.x.ToString("0.0") + "#" + temp.transform.localPosition.y.ToString("0.0") + "#" + temp.type + "#" + temp.currentLife + "#";
                    content += "|";
                }
            }
            // The record ends with the warning type and the top-row y. LoadMap expects these as
            // the last two entries once the text is split on '|'.
            content += Effect_DeadLine.instance.warningType;
            content += "|" + _line;
            return content;
        }

        public void LoadMap(string[] list)
        {
            // Clears the grid first so loaded cells don't stack on existing ones.
            RemoveAllBlock();
            int i, column;

            //最后两个是警戒状态和行位置，前面几个是块
            int Len = list.Length - 2;
            int currentLife;
            float posX, posY;
            string[] rowData;

            string type;
            string typeName;
            Transform child;

            // Only "middle" and "big" are recognised; any other value loads as the small warning.
            // "big" also shows the remove-row button.
            string warningType = list[list.Length - 2];
            WarningType warning = WarningType.small;
            if (warningType == "middle")
            {
                warning = WarningType.middle;
            }
            else if (warningType == "big")
            {
                warning = WarningType.big;
                Model_RemoveRowBtn.instance.Show();
            }

            Effect_DeadLine.instance.ChangeType(warning);

            for (i = 0; i < Len; i++)
            {
                //指定列,位置,类型,当前参数   
                rowData = list[i].Split('#');
                // Reads the fields in the order SaveMap writes them. The extra empty field after
                // the life is ignored.
                column = int.Parse(rowData[0]);
                posX = float.Parse(rowData[1]);
                posY = float.Parse(rowData[2]);
                type = rowData[3];
                currentLife = int.Parse(rowData[4]);

                switch (type)
                {
                    case "addBall":
                        typeName = "addBall";
                        break;
                    case "brick":
                        typeName = "Square";
                        break;
                    case "coin":
                        typeName = "Coin";
                        break;
                    // Unknown type names spawn a brick.
                    default:
                        typeName = "Square";
                        break;
                }
                child = _pool.Spawn(typeName);
                child.localScale = Vector3.zero;
                //改变位置
                child.SetParent(gridContainer);
                child.localPosition = new Vector3(posX, posY, 0);
                child.DOScale(Vector3.one, 0.8f).SetEase(Ease.OutBack).SetUpdate(true);
                Model_Cell _cell = child.GetComponent<Model_Cell>();
                _cell.column = column;
                // Only bricks take the saved life; coins ignore it and add-ball cells pick their
                // skin again.
                if (_cell.type == HitType.brick)
                {
                    //生成轮数
                    _cell.SetLife(currentLife);
                }
                else if (_cell.type == HitType.addBall)
                {
                    _cell.InitBallType();
                }
                //刷出列信息
                mMap[column].Add(_cell);
            }
            // The last entry restores _line so the next CreateLine stacks above the loaded rows.
            _line = float.Parse(list[list.Length - 1]);
        }
        #endregion
    }
}
