/*
 * Game-over panel. OpenPanel fills in the scores, asks Rate whether to show its prompt and opens
 * the panel. Without a prompt, it picks an ad from a saved play counter, and a successful video
 * grants the "watch" package through AddGold. The buttons replay, open the shop over this panel,
 * or show more games.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.BallX
{
    /// <summary>
    /// 游戏结束
    /// </summary>
    public class Panel_Fail : PanelCore
    {
        public static Panel_Fail instance;
        [SerializeField]
        private Image _shopBtnImg;
        [SerializeField]
        private Image _replayButtonImg;
        [SerializeField]
        private Image _moreButtonImg;
        [SerializeField]
        private Text _bestTxt;
        [SerializeField]
        private Text _currentTxt;


        private bool _showRateUS;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            InitData();
        }

        public override void InitData()
        {
            base.InitData();
            ActiveButton(_replayButtonImg).click = ReplayGame;
            ActiveButton(_moreButtonImg).click = MoreGame;
            ActiveButton(_shopBtnImg).click = OpenShop;
        }

        void OpenShop(MyButton myButton)
        {
            Panel_Shop shop = GameManager.GetInstance().mPanelShop;
            // On shop close, the background is shown and this panel, then the shop, move to the
            // last sibling, which keeps the shop above this panel. The callback then clears itself
            // so it runs once.
            shop.StartClose = () =>
              {
                  Panel_BG.Show();
                  this.rectTrans.SetAsLastSibling();
                  shop.rectTrans.SetAsLastSibling();
                  shop.StartClose = null;
              };
            shop.gameObject.SetActive(true);
            shop.Open(true, true);
        }

        void ReplayGame(MyButton myButton)
        {
            ClosePanel();
            // The new game starts 0.2 seconds after the close begins, through Invoke by method
            // name.
            Invoke("ContinueGame", 0.2f);
        }

        void ContinueGame()
        {
            Umeng.Analytics.Event("click_continue");
            GameManager.GetInstance().StartGame("SaveTurnData_ID");
        }

        void MoreGame(MyButton myButton)
        {
            AndroidManager.ShowMoreGamesAds();
        }

        public void OpenPanel(int currentScore, int bestScore)
        {
            _bestTxt.text = string.Empty + bestScore;
            _currentTxt.text = string.Empty + currentScore;
            _showRateUS = Rate.instance.CheckOut();
            Open(true, true);
            if (!_showRateUS)
            {
                // Trace of PlayTimes: 0 becomes 1, giving an interstitial, and 1 is saved. Then 2
                // gives an interstitial and 2 is saved. Then 3 plays a video and the counter
                // resets to 0.
                int time = PlayerPrefs.GetInt("PlayTimes");
                time++;
                if (time < 3)
                {
                    AndroidManager.ShowIntersAds();
                    PlayerPrefs.SetInt("PlayTimes", time);
                }
                else
                {
                    AndroidManager.ShowVideoAds((success) =>
                    {
                        //奖励金币
                        if (success) AddGold("watch");
                    });
                    PlayerPrefs.SetInt("PlayTimes", 0);
                }
                PlayerPrefs.Save();
            }
            Umeng.GA.FinishLevel("level");
        }

        void AddGold(string payID)
        {
            // Credits the getDiamond amount of the first package whose id equals payID, then
            // refreshes the game gold text, the shop label, a bubble and the diamond tip. No match
            // changes nothing.
            diamondDetail[] list = DataShop.instance.diamondDetailList;
            for(int i = 0; i < list.Length; i++)
            {
                if(list[i].id == payID)
                {
                    int num = list[i].getDiamond;
                    Utils.AddCoins(num);
                    GameManager.GetInstance().mGoldNum.text = Utils.currentGold +string.Empty;
                    //更新金钱
                    Panel_Shop.instance.UpdateGold();
                    //提示
                    Model_SayBubble.ShowTip(SayType.gold, num);
                    Panel_TipDiamond.Tip(num);
                    break;
                }
            }
        }

        protected override void OnOpen()
        {
            Rate.instance.ShowBtn();
        }
    }
}
