/*
 * Handles aiming and shooting for the player. While LogicGame is stable, Update reads the pointer
 * each frame: dragging shows a rotated aim line, and releasing starts a shot. While not stable,
 * Update fires the remaining extra balls at ItemManager's delay, then moves the player toward the
 * landing spot. _canAim and _moveDone gate a new shot. The ring effect's end callback sets
 * _canAim, and the shoot action's MoveDone callback sets _moveDone. EndTurn, called when the grid
 * finishes moving, resets the hand and count for the next turn.
 */
using TalroDor.BallX;
using PathologicalGames;
using Tools;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalroDor.BallX
{
	public class Model_PlayerController : MonoBehaviour
	{
        [HideInInspector]
        public Action<Vector3> ShootBall;

        [SerializeField]
        private RectTransform _armRectTrans;

        [SerializeField]
        private RectTransform _ballRectTrans;

        [SerializeField]
        private RectTransform _aimRectTrans;

        [SerializeField]
        private RectTransform _ballContainer;

        [SerializeField]
        private Image _effectRing;

        [SerializeField]
        private Text _ballNumber;

		private static Model_PlayerController _instance;

		public UnityEngine.Events.UnityAction WaitForTime;

        private Vector3 aimStartPosition;
        private Vector3 touchPosition; //拉杆终点
		private SpawnPool _pool;

		private LogicGame _logic;
        private RectTransform _ballLayer;

        private bool _isReady;
		private float _lastShootTime;

        [HideInInspector]
        public EM_PC_ShootBallAction shootAction;

        /// <summary>
        /// NaN means the aim-line scale has not been computed yet. FixAim sets it on first use to
        /// 720 / Screen.width.
        /// </summary>
        private float _scaleDistance = float.NaN;

        private EM_PC_Effect _effect;
		/// <summary>
		/// Extra shots still to fire this turn. It is loaded on release and counted down in Update.
		/// </summary>
		private ObscuredInt _extraShootNum = 0;
		private bool _canAim;//是否可以拉杆瞄准

        [HideInInspector]
		public Transform firstBall;

		private bool _moveDone;

		public static Model_PlayerController GetInstance()
        {
			return _instance;
		}

        void Awake()
        {
            _instance = this;
            aimStartPosition = _aimRectTrans.position;
        }
		
		void Start()
		{
            // Start creates the shoot action and the effect and hooks up their callbacks before
            // ReplayGame and Init, which both use them.
            shootAction = new EM_PC_ShootBallAction(transform);
            shootAction.MoveDone = () => { _moveDone = true; };

            _effect = new EM_PC_Effect(_armRectTrans, _ballRectTrans, _effectRing);
            // The end of the arm-wave effect spawns the real ball through WaveArmEnded.
            _effect.WaveArmEnded = WaveArmEnded;
			_effect.RingEnded = () => { _canAim = true; };
            _pool = GameManager.GetInstance().mPool; 
			_logic = LogicGame.GetInstance();

            ReplayGame();
			Init();
		}

        //用户显示剩余弹头
        public void UpdateRemainBallNum(int balls)
        {
            _ballNumber.text = "X" + balls;
        }
        //游戏重玩
		public void ReplayGame()
        {
			// ReplayGame needs Start to have created _effect and shootAction first.
			_canAim = true;
			_moveDone = true;
            _effect.Init();
            shootAction.InitData();
            shootAction.ResetPlayerLocation();
        }

		public void Init()
        {
            if (_effect != null)
            {
                _effect.Init();
                _effect.ShowHandBall();
            }
            _extraShootNum = 0;
            _aimRectTrans.gameObject.SetActive(false);            
		}

        public void EndTurn()
        {
			Init();
            _effect.ShowRing();
            // Shows the next turn's count as extra balls plus the main one.
            UpdateRemainBallNum(LogicGame.GetInstance().mShootExtraBallNum + 1);
        }

        public void AddBall(Vector3 direction)
        {
			// The ball starts at the player's horizontal offset inside the ball container and is
			// registered with LogicGame so it is tracked.
			Transform child = _pool.Spawn("Model_Ball");
            child.SetParent(_ballContainer);
            child.localPosition = new Vector3(shootAction.playerOffsetXScale,0,0);
            child.localScale = Vector3.one;

            Model_Ball temp = child.GetComponent<Model_Ball>();
			temp.InitFly(direction, false);
			_logic.AddBallToList(temp);

			child = null;
			temp = null;
		}

        private void WaveArmEnded()
        {
            // Fires from the aim origin shifted by the player's x offset toward the last touch
            // point. The direction is normalised so only the angle matters.
            Vector3 startLocation = new Vector3(aimStartPosition.x + shootAction.playerOffsetX, aimStartPosition.y, aimStartPosition.z);
            AddBall((touchPosition - startLocation).normalized);
            if (ShootBall != null) ShootBall(Vector3.zero);

            _aimRectTrans.gameObject.SetActive(false);
            _aimRectTrans.sizeDelta = new Vector2(_aimRectTrans.sizeDelta.x, 0);
            _aimRectTrans.rotation = Quaternion.Euler(0, 0, 0);
            // After the arm wave, the counter shows the shots still queued.
            UpdateRemainBallNum(_extraShootNum);
        }

		public void ShotBall(bool turnStart = false)
        {
            _aimRectTrans.gameObject.SetActive(false);            
            // Backdates _lastShootTime by the effect's duration so the animation counts toward the
            // delay. For example, a 0.1 s delay and a 0.05 s effect let the next shot fire 0.05 s
            // after this call.
            _lastShootTime = Time.realtimeSinceStartup;
            float duration = _effect.ShootBall();            
            _lastShootTime -= duration;
            if (turnStart)
            {
                if (ItemManager.instance.extraShootBallEachTurn > 0)
                {
                    int direction = 1;
                    float spread = 150f;
                    Vector3 startLocation = new Vector3(aimStartPosition.x + shootAction.playerOffsetX, aimStartPosition.y, aimStartPosition.z);
                    Vector3 touchLocation = new Vector3(touchPosition.x, touchPosition.y, 0);
                    for (int i = 0; i < ItemManager.instance.extraShootBallEachTurn; i++)
                    {
                        // The target x shift grows by i × 150 and flips sign each time, giving
                        // offsets 0, -150, +150, -300 and so on.
                        touchLocation.x += direction * i * spread;
                        Transform child = _pool.Spawn("Model_Ball");
                        child.SetParent(_ballContainer);
                        child.localPosition = new Vector3(shootAction.playerOffsetXScale, 0, 0);
                        // These extra balls are smaller and are not passed to AddBallToList,
                        // unlike the balls from AddBall.
                        child.localScale = Vector3.one * 0.7f;
                        Model_Ball temp = child.GetComponent<Model_Ball>();
                        temp.InitFly((touchLocation - startLocation).normalized, true);
                        direction *= -1;
                    }
                }
            }
        } 

        private void FixAim()
        {
            if (float.IsNaN(_scaleDistance))
            {
                _scaleDistance = 720f / Screen.width;
            }

			Vector2 startLocation=new Vector2(aimStartPosition.x + shootAction.playerOffsetX,aimStartPosition.y);
			float xAxis = touchPosition.x - startLocation.x;
			float yAxis = touchPosition.y - aimStartPosition.y;
			float angle = 0;
			if(xAxis!=0){
				// Tilt of the aim line: it leans clockwise (negative angle) when the touch is to
				// the right of the origin.
				angle = Mathf.Atan(Mathf.Abs(xAxis) / yAxis) * (xAxis > 0 ? -1 : 1) * Mathf.Rad2Deg;
			}
            // The aim line's length is the touch distance scaled to the 720-wide design, plus 200.
            // For example, 300 pixels on a 1080-wide screen gives 300 × 0.667 + 200 = 400.
            float height = Vector2.Distance(touchPosition, startLocation) * _scaleDistance + 200f;
            _aimRectTrans.sizeDelta = new Vector2(_aimRectTrans.sizeDelta.x, height);
            _aimRectTrans.rotation = Quaternion.Euler(0, 0, angle);
			_aimRectTrans.gameObject.SetActive (true);
        }

        public void AddExtraShootNum()
        {
            _extraShootNum++;
        }

        private void CheckStableTouch()
        {
            // 捕获 EventSystem 底下触碰到的所有物件集合
            PointerEventData pointerEvent = new PointerEventData(EventSystem.current);
            pointerEvent.pressPosition = Input.mousePosition;
            pointerEvent.position = Input.mousePosition;
            List<RaycastResult> hits = new List<RaycastResult>();
            // Any UI element under the pointer means the touch is for the interface, not for
            // aiming.
            EventSystem.current.RaycastAll(pointerEvent, hits);
            // 当点击的物件不只一个时, 此时使用者等于选到 UI 了
            if (hits.Count > 0)
            {
                return;
            }

            if (Tools.InputManager.IsLeftMouseButtonDown || Tools.InputManager.IsLeftMouseButtonKeep || Tools.InputManager.IsLeftMouseButtonUp)
            {
                touchPosition = Input.mousePosition;
                Vector2 startLocation = new Vector2(aimStartPosition.x + shootAction.playerOffsetX, aimStartPosition.y);
                float xAxis = touchPosition.x - startLocation.x;
                float yAxis = touchPosition.y - aimStartPosition.y;
                float angle = 0;

                if (xAxis != 0)
                {
                    angle = Mathf.Atan(Mathf.Abs(xAxis) / yAxis) * (xAxis > 0 ? -1 : 1) * Mathf.Rad2Deg;
                }

                // Rejects touches below the origin or within 10° of horizontal. For example, dx =
                // 100 and dy = 10 gives about 84°, so the touch is ignored and the aim line
                // hidden.
                if (touchPosition.y < aimStartPosition.y || Mathf.Abs(angle) >= 80f)
                {
                    _aimRectTrans.gameObject.SetActive(false);
                    return;
                }

                if (Tools.InputManager.IsLeftMouseButtonUp)
                {
                    if (_canAim && _moveDone)
                    {
                        //打下去 表示为不稳定 用于计算反弹挡板
                        _logic.isStable = false;
                        shootAction.StartShoot();
                        _extraShootNum = LogicGame.GetInstance().mShootExtraBallNum;
                        _canAim = false;
                        // When player movement is on, the next shot waits for the shoot action's
                        // MoveDone callback.
                        _moveDone = !GameManager.GetInstance().isUsePlayerMove;
                        ShotBall(true);
                    }
                }
                else
                {
                    if (_canAim && _moveDone)
                    {
                        FixAim();
                    }
                }
            }
        }

        void Update()
        {
			if(!LogicGame.GetInstance().isStable){
				// Fires one queued shot each time more than shootDelay seconds of real time have
				// passed since the last one.
				if(_extraShootNum>0 && Time.realtimeSinceStartup-_lastShootTime>ItemManager.instance.shootDelay)
                {
                    _extraShootNum--;
					ShotBall();
                }
                if (_extraShootNum <= 0 && shootAction != null)
                {
                    // Once no extra shots remain, the player is moved toward the landing spot
                    // every frame until the game is stable again.
                    shootAction.MoveToLandLocation();
                }
            }else{
                CheckStableTouch();
            }
        }
    }
}
