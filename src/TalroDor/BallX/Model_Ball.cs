/*
 * Moves a shot ball by hand in FixedUpdate instead of through physics. Each step advances it by
 * Direction × Speed × fixedDeltaTime, then checks the floor, then the grid cells returned by
 * BlockHitBall.CheckHit, then the walls. A brick hit first searches back toward the previous
 * position for a point outside the brick, then bends Direction according to which face or corner
 * was struck. Coins and add-ball cells are consumed without a bounce. Extra balls drop after their
 * first cell hit, and any ball drops once it reaches the floor after hitting something. A drop
 * tells the shoot action, removes the ball from LogicGame and hands it to Model_BallController to
 * fade out.
 */
using Dest.Math;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.BallX
{
	public class Model_Ball : MonoBehaviour
	{
		/// <summary>
		/// Static and shared by all balls, so at most one hit effect spawns per real-time second
		/// across the whole field.
		/// </summary>
		private static float _lastHitEffectSpawn;
		[SerializeField] private AudioClip hitBrick;
		[SerializeField] private AudioClip hitPickable;
		public Action<Model_Ball> HitFloor;
		private Vector3 _boundForce = Vector3.zero;
		private Transform _trans;
		private Model_BallController _controller;
		/// <summary>
		/// Once set, CheckHit stops moving the ball.
		/// </summary>
		private bool _hitGround;
		public float Speed;
		public float SpeedValue;
		private Vector3 Direction;
		private Collision2D _lastCollider2D;
		private RaycastHit2D _hit;
		private Vector2 _size;
		/// <summary>
		/// The floor test only runs after the ball has hit a wall or cell, so a ball still leaving
		/// the launch line is not counted as landed.
		/// </summary>
		private bool _hitOthers;
		private Vector3 baseOffsetDirection = Vector3.down * 0.15f;
		/// <summary>
		/// Seconds since the last hit; it is reset on each hit and compared with
		/// Utils.TIME_TO_CONSIDER_BEING_STUCK to nudge looping balls.
		/// </summary>
		private float timer = 0;
		private Vector3 lastPosition = Vector3.zero;
		private bool _isExtraBall;
		private float _stepLength;
		/// <summary>
		/// The _lastHit fields remember the last brick hit so a second contact with the same brick
		/// at nearly the same spot can be told apart from a real hit.
		/// </summary>
		private Model_Cell _lastHitBlock;
		private Vector3 _lastHitDirection;
		private Vector3 _lastHitPosition;
		private int _lastHitTimes;
		private Vector3 _lastHitLastPosition;
		/// <summary>
		/// Negative means not computed yet; FixPosition fills it on first use.
		/// </summary>
		private float wallOffsetValue = -1;
		private Collider2D _lastHit;

		public void InitFly(Vector3 direction, bool isExtraBall = false)
		{
			_hitOthers = false;

			_hitGround = false;
			Direction = direction;
			_isExtraBall = isExtraBall;

			if (_isExtraBall) {
				GetComponent<Model_BallController> ().ExtraBall ();
			}
		}

		/// <summary>
		/// The skin index is Utils.currentBallType, or the try-on skin while a try-on is active and
		/// tryClothID is at least 1; index 0 shows no effect.
		/// </summary>
		private void PlayEffect()
		{
			int lastIndex = Utils.currentBallType;
			if (Model_TryOn.instance.hasTryOn && Utils.tryClothID - 1 >= 0) {
				lastIndex = Utils.tryClothID;
			}

			if (lastIndex < 1) {
				return;
			}

			if (Time.realtimeSinceStartup - _lastHitEffectSpawn > 1) {
				_lastHitEffectSpawn = Time.realtimeSinceStartup;
				Effect_Hit effect = GameManager.GetInstance ().mPool.Spawn ("Effect_Hit").GetComponent<Effect_Hit> ();
				effect.transform.SetParent (GameManager.GetInstance ().effectContainer);
				effect.transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, 0);
				effect.transform.localScale = Vector3.one;
				effect.ShowEffect ();
			}
		}

		private void DropThisBall()
		{
			_hitGround = true;
			_controller.ChangeToRigidbodyMode (Direction);
			LogicGame.GetInstance ().RemoveBallFromList (this);
		}

		#region 手动碰撞检测
		/// <summary>
		/// Order matters: move, floor, grid, walls, then record lastPosition, which the next step's
		/// brick backtrack starts from.
		/// </summary>
		private void CheckHit()
		{
			if (_hitGround) {
				return;
			}

			timer += Time.fixedDeltaTime;
			// E.g. Speed 500 with a 0.02 s fixed step moves 10 units per step.
			_stepLength = Time.fixedDeltaTime * Speed;
			_trans.position += Direction * _stepLength;

			if (CheckHittedFloor ()) {
				return;
			}

			CheckHittedGrid ();
			FixPosition ();
			lastPosition = new Vector3 (_trans.position.x, _trans.position.y, 0);
		}

		private bool CheckHittedFloor()
		{
			if (!_hitOthers) {
				return false;
			}

			if (transform.position.y <= Model_WallController.instance.floorY) {
				Model_PlayerController.GetInstance ().shootAction.BallLanded (transform);

				DropThisBall ();

				return true;
			}

			return false;
		}

		/// <summary>
		/// The wall margin is 20 units at 720 wide, scaled with width (30 at 1080). Each wall
		/// forces the matching Direction component to point away from it and clears _lastHitBlock.
		/// </summary>
		private void FixPosition(){
			if (wallOffsetValue < 0) {
				wallOffsetValue = 20 * Screen.width / 720f;
			}

			Vector3 pos = _trans.position;

			//左边判断
			if (pos.x <= BlockHitBall.ballSize + wallOffsetValue) {
				pos.x = BlockHitBall.ballSize + wallOffsetValue;
				Direction.x = Mathf.Abs (Direction.x);

				_hitOthers = true;

				_lastHitBlock = null;
			}
			//右边判断
			else if (pos.x > Screen.width - BlockHitBall.ballSize - wallOffsetValue) {
				pos.x = Screen.width - BlockHitBall.ballSize - wallOffsetValue;
				Direction.x = -1 * Mathf.Abs (Direction.x);

				_hitOthers = true;

				_lastHitBlock = null;
			}
			//上边判断
			if (pos.y >= Model_WallController.instance.topWallPoint - BlockHitBall.ballSize - wallOffsetValue) {
				pos.y = Model_WallController.instance.topWallPoint - BlockHitBall.ballSize - wallOffsetValue;
				Direction.y = -1 * Mathf.Abs (Direction.y);

				_hitOthers = true;

				_lastHitBlock = null;
			}
		}

		/// <summary>
		/// Pickups are handled for every cell in the list, but the loop stops at the first brick.
		/// </summary>
		private void CheckHittedGrid()
		{
			if (grid == null) {
				grid = Model_Grid.instance;
			}

			if (grid == null) {
				return;
			}
			hitList = BlockHitBall.CheckHit (grid, this);

			int length = hitList.Count;

			if (length <= 0) {
				return;
			}

			for (int i = 0; i < length; i++) {
				cell = hitList [i];

				if (cell.type == HitType.brick) {
					//当没有刷新的时候，当前球已经到达砖块内部，需要找回来
				
					bool flag = false;

					// Probes from lastPosition in half-step increments, up to three times, and
					// ends one half step before the first overlap. E.g. with a step of 10, if
					// lastPosition+10 overlaps the brick the ball is placed at lastPosition+5; if
					// no probe overlaps it ends at lastPosition+15.
					float small = _stepLength * 0.5f;
					int count = 3;
					Vector3 pos = lastPosition + Direction * small;
					while (!flag && count > 0)
					{
						if (HitTest.CheckHitRect (cell.transform.position, BlockHitBall.blockSize, pos, BlockHitBall.ballSize))
						{
							pos -= Direction * small;

							break;
						}

						pos += Direction * small;
						count--;

						if (count <= 0)
						{
							pos -= Direction * small;
							break;
						}
					}

					_trans.position = pos;
					// A new brick is recorded and damaged.
					if (_lastHitBlock == null || _lastHitBlock != cell) {
						_lastHitBlock = cell;
						_lastHitDirection = Direction;
						_lastHitPosition = _trans.position;
						_lastHitLastPosition = lastPosition;
						_lastHitTimes = 1;

						HitBlock (cell);
					} else {
						// A repeat hit on the same brick within 10 units on both axes only steps
						// the ball back and turns it, taking no life.
						if (Mathf.Abs (_lastHitPosition.x - _trans.position.x) <= 10) {
							if (Mathf.Abs (_lastHitPosition.y - _trans.position.y) <= 10) {
								_trans.position = lastPosition - Direction * small;

								ChangeNewDirection (cell.transform.position);

								_lastHitTimes++;

								return;
							}
						}
					
						HitBlock (cell);
					}

					break;
				} else if (cell.type == HitType.coin || cell.type == HitType.addBall) {
					_lastHitBlock = null;
					_hitOthers = true;
					cell.IsHittedCanRemove ();
					PlaySound (HitType.coin);
					PlayEffect ();
					timer = 0;

					if (_isExtraBall) {
						DropThisBall ();
					}
				}
			}
		}

		/// <summary>
		/// Direction is changed first, then the brick is damaged, sound and effect play, and an
		/// extra ball drops after this single hit.
		/// </summary>
		private void HitBlock(Model_Cell hitCell)
		{
			ChangeNewDirection (hitCell.transform.position);

			_hitOthers = true;
			hitCell.IsHittedCanRemove ();
			PlaySound (HitType.brick);
			PlayEffect ();
            
			if (_isExtraBall) {
				DropThisBall ();
			}

			timer = 0;
		}

		private void ChangeNewDirection(Vector3 cellPosition)
		{
			Vector3 offset = Vector3.zero;
			// A ball that has gone this long without hitting anything gets a small downward nudge
			// (0.15) to break loops.
			if (timer >= Utils.TIME_TO_CONSIDER_BEING_STUCK) {
				timer = 0f;
				offset = baseOffsetDirection;
			}

			Direction = Vector3.Reflect (Direction, _hit.normal) + offset;

			// A ball still exactly at the recorded hit spot is moved back from lastPosition by
			// half a fixed step along the new Direction.
			if (_lastHitPosition == _trans.position) {
				_trans.position = lastPosition - Direction * Time.fixedDeltaTime * 0.5f;
			}

			float x = _trans.position.x;
			float y = _trans.position.y;

			float dLeft = cellPosition.x - BlockHitBall.blockSize * 0.5f;
			float dRight = cellPosition.x + BlockHitBall.blockSize * 0.5f;
			float dBottom = cellPosition.y - BlockHitBall.blockSize * 0.5f;
			float dTop = cellPosition.y + BlockHitBall.blockSize * 0.5f;

			// Inside the brick's x range means a top or bottom face: Y flips, and a flat result
			// (|y| ≤ 0.2) gets 0.5 added away from the block. E.g. (0.98, 0.1) under a brick
			// becomes (0.98, -0.6).
			if (x < dRight && x > dLeft) {
				Direction.y *= -1;
				if (Mathf.Abs (Direction.y) <= 0.2f) {
					if (y <= dBottom) {
						Direction += Vector3.down * 0.5f;
					} else {
						Direction += Vector3.up * 0.5f;
					}
				}

				return;
			}

			// Inside the y range means a side face, handled the same way on X.
			if (y < dTop && y > dBottom) {
				Direction.x *= -1;
				if (Mathf.Abs (Direction.x) <= 0.2f) {
					if (x <= dLeft) {
						Direction += Vector3.left * 0.5f;
					} else {
						Direction += Vector3.right * 0.5f;
					}
				}

				return;
			}

			// Corner cases: a 100-unit triangle outside the corner, on the side face's half of the
			// diagonal, decides the face. A point inside flips the component for that side;
			// otherwise the other component flips.
			if (y <= dBottom && x <= dLeft) {
				a = cellPosition;
				a.x = dLeft;
				a.y = dBottom;

				b = cellPosition;
				b.x = dLeft - 100;
				b.y = dBottom - 100;

				c = cellPosition;
				c.x = dLeft - 100;
				c.y = dBottom;

				if (HitTest.CheckPointInTriangle (_trans.position, a, b, c)) {
					Direction.x *= -1;
					if (Mathf.Abs (Direction.x) <= 0.2f) {
						Direction += Vector3.left * 0.5f;
					}
				} else {
					Direction.y *= -1;
					if (Mathf.Abs (Direction.y) <= 0.2f) {
						Direction += Vector3.down * 0.5f;
					}
				}

				return;
			}

			if (y <= dBottom && x >= dRight) {
				a = cellPosition;
				a.x = dRight;
				a.y = dBottom;

				b = cellPosition;
				b.x = dRight + 100;
				b.y = dBottom;

				c = cellPosition;
				c.x = dRight + 100;
				c.y = dBottom - 100;

				if (HitTest.CheckPointInTriangle (_trans.position, a, b, c)) {
					Direction.x *= -1;
					if (Mathf.Abs (Direction.x) <= 0.2f) {
						Direction += Vector3.right * 0.5f;
					}
				} else {
					Direction.y *= -1;
					if (Mathf.Abs (Direction.y) <= 0.2f) {
						Direction += Vector3.down * 0.5f;
					}
				}

				return;
			}

			if (y >= dTop && x <= dLeft) {
				a = cellPosition;
				a.x = dLeft;
				a.y = dTop;

				b = cellPosition;
				b.x = dLeft - 100;
				b.y = dTop + 100;

				c = cellPosition;
				c.x = dLeft;
				c.y = dTop + 100;

				if (HitTest.CheckPointInTriangle (_trans.position, a, b, c)) {
					Direction.y *= -1;
					if (Mathf.Abs (Direction.y) <= 0.2f) {
						Direction += Vector3.up * 0.5f;
					}
				} else {
					Direction.x *= -1;
					if (Mathf.Abs (Direction.x) <= 0.2f) {
						Direction += Vector3.left * 0.5f;
					}
				}

				return;
			}

			if (y >= dTop && x >= dRight) {
				a = cellPosition;
				a.x = dRight;
				a.y = dTop;

				b = cellPosition;
				b.x = dRight;
				b.y = dTop + 100;

				c = cellPosition;
				c.x = dRight + 100;
				c.y = dTop + 100;

				if (HitTest.CheckPointInTriangle (_trans.position, a, b, c)) {
					Direction.y *= -1;
					if (Mathf.Abs (Direction.y) <= 0.2f) {
						Direction += Vector3.up * 0.5f;
					}
				} else {
					Direction.x *= -1;
					if (Mathf.Abs (Direction.x) <= 0.2f) {
						Direction += Vector3.right * 0.5f;
					}
				}

				return;
			}
		}

		/// <summary>
		/// Working values for CheckHittedGrid and ChangeNewDirection, kept as fields and
		/// overwritten on each call.
		/// </summary>
		private Model_Grid grid;
		private List<Model_Cell> hitList;
		private Model_Cell cell;
		private Vector3 a;
		private Vector3 b;
		private Vector3 c;
		#endregion

		private void Awake ()
		{
			_trans = transform;
			// Speed is scaled to screen width against 720; e.g. VALUE_SPEED_BALL 10 at 1080 wide
			// gives 1500.
			Speed = 100f * Utils.VALUE_SPEED_BALL * Screen.width / 720f;

			SpeedValue = Speed;

			if (hitPickable == null) {
				hitPickable = Resources.Load<AudioClip> ("ballXSounds/hitCoin");
			}

			if (hitBrick == null) {
				hitBrick = Resources.Load<AudioClip> ("ballXSounds/HitBox");
			}

			_controller = GetComponent<Model_BallController> ();
			_size = ((RectTransform)_trans).sizeDelta;
		}

		/// <summary>
		/// Pickups use Play, while brick and wall hits use PlayLimit.
		/// </summary>
		private void PlaySound(HitType type)
		{
			switch (type)
			{
				case HitType.addBall:
					{
						SoundManager.GetInstance().Play(hitPickable);
					}
					break;
				case HitType.coin:
					{
						SoundManager.GetInstance().Play(hitPickable);
					}
					break;
				case HitType.brick:
					{
						SoundManager.GetInstance().PlayLimit(hitBrick);
					}
					break;
				case HitType.wall:
					{
						SoundManager.GetInstance().PlayLimit(hitBrick);
					}
					break;
			}
		}

		private void FixedUpdate()
		{
			CheckHit();
		}

		private void OnEnable ()
		{
			ResetData (); 
		}

		void OnDisable ()
		{
			ResetData ();
		}

		/// <summary>
		/// Called on both enable and disable so a re-enabled ball starts with no stuck timer or
		/// remembered brick.
		/// </summary>
		public void ResetData()
		{
			timer = 0;
			_lastHitBlock = null;
		}
	}

	public class HitWall
	{
		public int wallType;
		public float hitTime;

		public HitWall()
		{
			hitTime = Time.realtimeSinceStartup;
		}
	}
}
