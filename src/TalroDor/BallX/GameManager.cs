/*
 * Central scene controller. Awake creates platform and sound services, looks up the object pool
 * and the sibling Model_Grid and LogicGame components, and applies the debug switches. Start sets
 * the opening panel layout and initialises saved data, the player and the equipped item. StartGame
 * then clears the scene and hands the grid and a save ID to LogicGame. Other classes reach panels,
 * texts and containers through the static instance.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PathologicalGames;
using DG.Tweening;

namespace TalroDor.BallX
{
    public class GameManager : MonoBehaviour
    {
        private static GameManager _instance;
        [SerializeField]
        private CanvasScaler _uiScaler;

        public bool isShowLog;
        public bool isDebug;
        public bool isUseTriangle;
        public bool isUsePlayerMove;
        public bool isUseBGParticel;
        public bool isShowDiamondShop;

        /// <summary>
        /// Holds a count, not a flag: LogicGame adds it to the item bonus to get a new game's
        /// starting extra balls.
        /// </summary>
        public int isInitShootBalls;

        [SerializeField]
        private GameObject _bgParticel;
        [SerializeField]
        private GameObject _debugLayer;

        public RectTransform effectContainer;

        public Panel_Shop mPanelShop;

        public Panel_DiamondShop mPanelDiamondShop;

        public Panel_Open mPanelOpen;

        public Panel_Fail mPanelFail;

        public Model_Background mPanel_InGameBackground;

        [SerializeField]
        private Transform _ballContainer;

        private Model_Grid _modelGrid;

        [Tooltip("玩家管理器")]
        public Model_PlayerController mPlayerController;
        [Tooltip("当前分数")]
        public Text mCurrentScoreTxt;
        [Tooltip("最高分数分数")]
        public Text mBestScoreTxt;

        public Text mGoldNum;

        [HideInInspector]
        public LogicGame mLogic;
        [HideInInspector]
        public SpawnPool mPool;
        [HideInInspector]
        public float mDeadLine;

        private bool _inited;
        public static GameManager GetInstance()
        {
            return _instance;
        }

        public Model_Grid ModelGrid
        {
            get
            {
                return _modelGrid;
            }
        }

        public void InGame(bool isIn)
        {
            mPanel_InGameBackground.gameObject.SetActive(isIn);
            mPanelOpen.gameObject.SetActive(!isIn);
        }

        void Awake()
        {
            AndroidManager.Create();
            SoundManager.GetInstance();

            Application.targetFrameRate = 60;

            Util.GetScreenSize(_uiScaler);

            // Needs a pool registered under the name pool by the time this Awake runs.
            mPool = PoolManager.Pools["pool"];

            _instance = this;
            _inited = false;
            if (_bgParticel != null)
            {
                _bgParticel.SetActive(isUseBGParticel);
            }
            if (_debugLayer != null)
            {
                _debugLayer.SetActive(isDebug);
            }
            _modelGrid = GetComponent<Model_Grid>();
            mLogic = GetComponent<LogicGame>();
            SNKDebuger.EnableLog = isShowLog;
        }

        public void RemoveAllBall() {
            int num = _ballContainer.childCount;
            // Children are deactivated rather than destroyed, so they stay in their containers for
            // reuse.
            for (int i = num - 1; i >= 0; i--)
            {
                _ballContainer.GetChild(i).gameObject.SetActive(false);
            }

            num = effectContainer.childCount;
            for (int i = num - 1; i >= 0; i--)
            {
                effectContainer.GetChild(i).gameObject.SetActive(false);
            }

            Model_Grid.instance.RemoveAllBlock();
        }
        void Start()
        {
            Umeng.Analytics.StartWithAppKeyAndChannelId("UMENG_APP_KEY_PLACEHOLDER", "GOOGLE_BAIDU_TEST");
            Umeng.Analytics.SetLogEnabled(true);

            mPanelShop.gameObject.SetActive(false);
            mPanel_InGameBackground.gameObject.SetActive(false);
            mPanelFail.gameObject.SetActive(false);
            mPanelDiamondShop.gameObject.SetActive(false);
            mPanelOpen.gameObject.SetActive(true);

            // Runs before ItemManager.UpdateEquipItem, which reads Utils.currentBallType to apply
            // the equipped item's bonuses.
            Utils.Init();

            mPlayerController.Init();

            ItemManager.instance.UpdateEquipItem();

            Umeng.Analytics.Event("start_game");
            // From here on, Unity's Debug logging is off, so later Debug.Log calls print nothing;
            // SNKDebuger has its own switch, set from isShowLog in Awake.
            Debug.logger.logEnabled = false;
        }

        public void InitGame()
        {
            if (!_inited)
            {
                _inited = true;
            }
        }
        public void StartGame(string SaveID)
        {
            Umeng.GA.StartLevel("level");
            // Old balls, effects and blocks are cleared and the grid data reset before LogicGame
            // builds the game on that grid. Only after that is the player reset.
            RemoveAllBall();
            _modelGrid.InitData();
            mLogic.StartGame(_modelGrid, SaveID);
            var player = Model_PlayerController.GetInstance();
            player.ReplayGame();
        }

    }
}
