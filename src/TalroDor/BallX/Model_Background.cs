/*
 * Sets up the in-game top bar and its buttons: shop, diamond shop, watch-for-gold, watch-for-ball
 * and home. The two watch buttons stay hidden until MoveToTarget runs for the first time. On that
 * run it saves a PlayerPrefs flag and slides BtnPanel in from off-screen. The remaining ball
 * rewards are kept in the static watchTimes. InitData sets that count, and each ball reward spends
 * one through WatchVideoGiveBalls, which adds an extra shoot ball. The intro slide and a reward
 * share watchGiveBallTweener and watchGiveBallFlow, so a reward given mid-intro can take over the
 * panel's final drop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalroDor.BallX
{
	public class Model_Background : MonoBehaviour
	{
		[SerializeField] private RectTransform top;
		[SerializeField] private RectTransform scoreContainer;

		[Space]
		[SerializeField] private Image watchGoldBtn;
		[SerializeField] private Text watchGoldTxtBtn;

        [SerializeField] private Image watchBtn;
        [SerializeField] private Text watchTxtBtn;
        [SerializeField] private Image shopBtn;
		[SerializeField] private Image diamondShopBtn;
		[SerializeField] private Image homeBtn;

        [SerializeField] private Image BtnPanel;

		/// <summary>
		/// Assigned in Start, so it is null until Start has run, and the last instance to start
		/// wins.
		/// </summary>
		public static Model_Background instance;

		public Vector3 shopBtnPosition {
			get {
				return shopBtn.transform.position;
			}
		}

        /// <summary>
        /// PlayerPrefs key: 0 (the default) means the watch intro has not played yet; MoveToTarget
        /// stores 1.
        /// </summary>
        private string id = "Fist_show_watch";

		void Start ()
		{
			instance = this;

			Vector2 screenSize = Util.GetScreenSize ();

			// Pins the top bar at x 0 and the score container at half the screen width, both at
			// screen height.
			top.anchoredPosition = new Vector2 (0, screenSize.y);
			scoreContainer.anchoredPosition = new Vector2 (screenSize.x * 0.5f, screenSize.y);

		    // ActiveButton reuses an existing MyButton or adds one; assigning click replaces any
		    // earlier handler.
		    ActiveButton(shopBtn).click = (btn) =>
			{
				Panel_Shop shop = GameManager.GetInstance ().mPanelShop;
				// Cleared before opening so no StartClose value left by an earlier caller stays
				// attached to this opening.
				shop.StartClose = null;
				shop.gameObject.SetActive (true);

				shop.Open(true, true);
			};

            ActiveButton(diamondShopBtn).click = (btn) =>
			{
				Panel_DiamondShop shop = GameManager.GetInstance ().mPanelDiamondShop;
				shop.StartClose = null;
				shop.gameObject.SetActive (true);
				shop.Open(true, true);
			};

            ActiveButton(watchGoldBtn).click = (btn) =>
			{
				Umeng.Analytics.Event ("get_gold");

				// The 5 coins are added inside the ad callback, and the gold label is then re-read
				// from Utils.currentGold.
				AndroidManager.ShowVideoAds (delegate(bool finish) {
					Utils.AddCoins (5);

					GameManager.GetInstance ().mGoldNum.text = Utils.currentGold + "";

					Model_SayBubble.ShowTip (SayType.gold, 5);
				});
			};

            // Captured before MoveToTarget moves anything; this watch-button position is the
            // resting target every panel tween returns to.
            watchCore = watchBtn.transform.position;

			if (PlayerPrefs.GetInt (id, 0) == 0)
			{
				watchBtn.gameObject.SetActive (false);
				watchGoldBtn.gameObject.SetActive (false);
			}
			else
			{
				watchBtn.gameObject.SetActive (true);
				watchGoldBtn.gameObject.SetActive (true);
			}

			// The animator starts off; it can only be enabled later while watchTimes is above 0.
			ActiveWatchGiveBallAnimation (false);

            ActiveButton(watchBtn).click = (btn) =>
			{
				// Presses are ignored once no ball rewards remain.
				if(watchTimes <= 0)
				{
					return;
				}

				Umeng.Analytics.Event ("get_ball");

				// The very first press ever grants the ball with no ad; storing 1 sends every
				// later press through the ad.
				if (ObscuredPrefs.GetInt ("1024-WATCH_FIRST_ID", 0) == 0)
				{
					ObscuredPrefs.SetInt ("1024-WATCH_FIRST_ID", 1);

					WatchVideoGiveBalls ();
				}
				else
				{
					AndroidManager.ShowVideoAds (delegate(bool finish) {
						WatchVideoGiveBalls ();
					});
				}
			};

			ActiveButton(homeBtn).click = (btn)=>
			{
				Panel_Pause.instance.gameObject.SetActive (true);
                Panel_Pause.instance.Open(true, true);
			};
		}

		/// <summary>
		/// Spends one use, clamped at 0, and adds one extra shoot ball; e.g. watchTimes 1 becomes 0
		/// and the label reads "x0".
		/// </summary>
		private void WatchVideoGiveBalls()
		{
			watchTimes--;

			if (watchTimes <= 0)
			{
				watchTimes = 0;
			}

			LogicGame.GetInstance ().AddExtraShootBall (1);

			watchTxtBtn.text = "x" + watchTimes;

			Model_SayBubble.ShowTip (SayType.ball, 1);

			if (LogicGame.GetInstance ().isStable)
			{
				// Shows the extra-ball count plus one, e.g. 2 extra balls displays 3.
				Model_PlayerController.GetInstance ().UpdateRemainBallNum (LogicGame.GetInstance ().mShootExtraBallNum + 1);
			}

			// When the intro slide is still running, it is cut short and the button panel is sent
			// straight to its resting height.
			if (watchGiveBallFlow && watchGiveBallTweener != null)
			{
				watchGiveBallFlow = false;
				watchGiveBallTweener.Kill ();
				watchGiveBallTweener = null;

				watchGiveBallTweener = BtnPanel.transform.DOMoveY (watchCore.y, 1f).SetUpdate (true);
			}
		}

        private Animator watchGiveBallAni;
        private Vector3 watchCore;
        private Tweener watchGiveBallTweener;
        /// <summary>
        /// True from the start of the intro until its delayed drop begins or a reward cancels it.
        /// </summary>
        private bool watchGiveBallFlow;

        /// <summary>
        /// First call only: stores the flag, places the panel 300 left and 800 above its current
        /// spot, slides it on X over 0.5 s, then drops it on Y over 1 s after a 5 s delay.
        /// SetUpdate(true) runs both tweens on unscaled time, so they keep going while
        /// Time.timeScale is 0. Later calls snap the panel to watchCore at scale one.
        /// </summary>
        public void MoveToTarget()
        {
            Vector3 nowPos = BtnPanel.transform.position;

            if (PlayerPrefs.GetInt(id, 0) == 0)
            {
                watchGiveBallFlow = true;

                ActiveWatchGiveBallAnimation (false);

                PlayerPrefs.SetInt(id, 1);
                PlayerPrefs.Save();
                // E.g. a panel at (500, 200) is moved to (200, 1000) before sliding back.
                nowPos.x -= 300;
                nowPos.y += 800;
                BtnPanel.transform.position = nowPos;

                watchGiveBallTweener = BtnPanel.transform.DOMoveX (watchCore.x, 0.5f).SetUpdate (true).SetEase (Ease.OutBack).OnComplete (() => {
                    watchGiveBallTweener = BtnPanel.transform.DOMoveY (watchCore.y, 1f).SetUpdate (true).SetDelay (5f).OnStart (() => {
                        // When a watch has already cleared the flag, this delayed drop is
                        // cancelled, because WatchVideoGiveBalls has started its own.
                        if(!watchGiveBallFlow)
                        {
                            watchGiveBallTweener.Kill ();
                            watchGiveBallTweener = null;
                        }
                        watchGiveBallFlow = false;
                    });
                });

                watchBtn.gameObject.SetActive(true);
                watchGoldBtn.gameObject.SetActive(true);
            }
            else
            {
                BtnPanel.transform.position = watchCore;
                BtnPanel.transform.localScale = Vector3.one;
            }
        }

		/// <summary>
		/// Caches the watch button's Animator and does nothing if there is none; with no uses left
		/// the animation is forced off. The scale reset keeps a stopped animation from leaving the
		/// button enlarged.
		/// </summary>
		public void ActiveWatchGiveBallAnimation(bool active)
		{
			if (watchGiveBallAni == null) {
                watchGiveBallAni = watchBtn.gameObject.GetComponent<Animator>();
            }

			if (watchGiveBallAni == null) {
				return;
			}

			if (watchTimes <= 0) {
				active = false;
			}

			watchGiveBallAni.enabled = active;

            watchBtn.transform.localScale = Vector3.one;
		}

		public void InitData()
		{
			InitData (Utils.VALUE_TURN_EXTRA_SHOOT);
		}

		/// <summary>
		/// Sets the reward count and both "x" labels; the diamond shop button follows
		/// GameManager.isShowDiamondShop.
		/// </summary>
		public void InitData(int forceWatchTimes)
		{
			diamondShopBtn.gameObject.SetActive (GameManager.GetInstance ().isShowDiamondShop);

			watchTimes = forceWatchTimes;
			watchTxtBtn.text = "x" + watchTimes;

			watchGoldTxtBtn.text = "x" + Utils.GetWatchGoldTimes ();
		}

		public int watchTimesGiveBall {
			get {
				return watchTimes;
			}
		}

		/// <summary>
		/// Static, so every instance shares one count.
		/// </summary>
		private static ObscuredInt watchTimes;


		/// <summary>
		/// The sound only overrides mClickSound when non-null; no call here passes one.
		/// </summary>
		private MyButton ActiveButton(Image image, AudioClip sound = null)
		{
			MyButton component = image.GetComponent<MyButton> ();
			if (component == null) {
				component = image.gameObject.AddComponent<MyButton> ();
			}
			if (sound != null) {
				component.mClickSound = sound;
			}
			return component;
		}
	}
}
