/*
 * Lays out the boundary colliders, the land strip, the grid container and the deadline in canvas
 * units from `Util.GetScreenSize` when the scene starts. It exposes each wall as a world-space
 * `AAB2` box, computed on first read from the collider's size and offset scaled by `Screen.width`
 * / 720, and reused after that. `SetDeadLine` moves the bottom wall and the deadline marker
 * together and publishes the marker's world y to `GameManager`. `Start` clears the box caches
 * before positioning the walls, so boxes read afterwards come from those positions. `Awake` sets
 * the static instance before any `Start` runs.
 */
using Dest.Math;
using UnityEngine;

namespace TalroDor.BallX
{
	public class Model_WallController: MonoBehaviour
	{
		public static Model_WallController instance;
		[SerializeField]
		private BoxCollider2D leftWall;
		[SerializeField]
		private BoxCollider2D rightWall;
		[SerializeField]
		private BoxCollider2D bottomWall;
		[SerializeField]
		private BoxCollider2D topWall;
		[SerializeField]
		private BoxCollider2D land;
		[SerializeField]
		private RectTransform gridContainer;
		[SerializeField]
		private RectTransform deadline;
		/// <summary>
		/// Canvas units: the land strip is 120 high and the floor collider is 90 thick.
		/// </summary>
		private float _landHeight = 120;
		private float _deadLineHeight = 90;
		/// <summary>
		/// `y` is in canvas units and is clamped to at least 210 (120 + 90). For example,
		/// `SetDeadLine(0)` from `Start` places the bottom wall at y 210.
		/// </summary>
		public void SetDeadLine(float y)
		{
			if (y < _landHeight + _deadLineHeight) {
				y = _landHeight + _deadLineHeight;
			}
			(bottomWall.transform as RectTransform).anchoredPosition = new Vector2(_screen.x * 0.5f, y);
			// The marker copies the bottom wall's local position; its resulting world y is what
			// `GameManager.mDeadLine` receives.
			deadline.anchoredPosition = new Vector2 (bottomWall.transform.localPosition.x, bottomWall.transform.localPosition.y);
			GameManager.GetInstance().mDeadLine = deadline.transform.position.y;
		}
		public float floorY {
			get{ 
				return bottomWall.transform.position.y;
			}
		}
		private bool _createFloorBox = false;
		private AAB2 _floorBox;
		public AAB2 floorBox {
			get{ 
				if (!_createFloorBox) {
					_createFloorBox = true;
					Vector3 pos =  bottomWall.transform.position;
					// Box corners are the world position plus the offset, plus or minus half the
					// size, with size and offset scaled by `_screenScale`. For the floor (size.y
					// 90, offset.y -45, scale 1), y runs from pos.y - 90 to pos.y.
					Vector3 p1 = new Vector3 (pos.x - 0.5f * bottomWall.size.x * _screenScale + bottomWall.offset.x * _screenScale, pos.y - 0.5f * bottomWall.size.y * _screenScale+ bottomWall.offset.y * _screenScale, 0);
					Vector3 p2 = new Vector3 (pos.x + 0.5f * bottomWall.size.x * _screenScale + bottomWall.offset.x * _screenScale, pos.y + 0.5f * bottomWall.size.y * _screenScale+ bottomWall.offset.y * _screenScale, 0);
					_floorBox = AAB2.CreateFromTwoPoints (p1, p2);		
				}
				return _floorBox;
			}
		}
		private bool _createLeftWall;
		private AAB2 _leftWall;
		public AAB2 leftWallBox {
			get{ 
				if (!_createLeftWall) {
					_createLeftWall = true;
					Vector3 pos =  leftWall.transform.position;
					Vector3 p1 = new Vector3 (pos.x - 0.5f * leftWall.size.x * _screenScale + leftWall.offset.x * _screenScale, pos.y - 0.5f * leftWall.size.y * _screenScale+ leftWall.offset.y * _screenScale, 0);
					Vector3 p2 = new Vector3 (pos.x + 0.5f * leftWall.size.x * _screenScale + leftWall.offset.x * _screenScale, pos.y + 0.5f * leftWall.size.y * _screenScale+ leftWall.offset.y * _screenScale, 0);
					_leftWall = AAB2.CreateFromTwoPoints (p1, p2);		
				}
				return _leftWall;
			}
		}

		private bool _createRightWall = false;
		private AAB2 _rightWall;
		public AAB2 rightWallBox {
			get{ 
				if (!_createRightWall) {
					_createRightWall = true;
					Vector3 pos =  rightWall.transform.position;
					Vector3 p1 = new Vector3 (pos.x - 0.5f * rightWall.size.x * _screenScale + rightWall.offset.x * _screenScale, pos.y - 0.5f * rightWall.size.y * _screenScale+ rightWall.offset.y * _screenScale, 0);
					Vector3 p2 = new Vector3 (pos.x + 0.5f * rightWall.size.x * _screenScale + rightWall.offset.x * _screenScale, pos.y + 0.5f * rightWall.size.y * _screenScale+ rightWall.offset.y * _screenScale, 0);
					_rightWall = AAB2.CreateFromTwoPoints (p1, p2);		
				}
				return _rightWall;
			}
		}
		private bool _createTopWall;
		private AAB2 _topWall;
		public AAB2 topWallBox {
			get{ 
				if (!_createTopWall) {
					_createTopWall = true;
					Vector3 pos =  topWall.transform.position;
					Vector3 p1 = new Vector3 (pos.x - 0.5f * topWall.size.x * _screenScale + topWall.offset.x * _screenScale, pos.y - 0.5f * topWall.size.y * _screenScale+ topWall.offset.y * _screenScale, 0);
					Vector3 p2 = new Vector3 (pos.x + 0.5f * topWall.size.x * _screenScale + topWall.offset.x * _screenScale, pos.y + 0.5f * topWall.size.y * _screenScale+ topWall.offset.y * _screenScale, 0);
					_topWall = AAB2.CreateFromTwoPoints (p1, p2);		
				}
				return _topWall;
			}
		}
		private Vector2 _screen;
		private float _screenScale;
		private float _topWallPoint;
		/// <summary>
		/// Lies 100 scaled units below the top wall. The value is cached once it is positive; a
		/// result of 0 or less is recomputed on every read.
		/// </summary>
		public float topWallPoint {
			get{ 
				if (_topWallPoint <= 0)
					_topWallPoint = topWall.transform.position.y - 100 * _screenScale;
				return _topWallPoint;
			}
		}
		void Start () {
			// Reference width is 720. For example, a screen 1080 pixels wide gives a scale of 1.5.
			_screenScale = Screen.width / 720f;
			_createFloorBox = false;
			_createRightWall = false;
			_createLeftWall = false;
			_createTopWall = false;
			_screen = Util.GetScreenSize ();
			SetVertical (leftWall, true);
			SetVertical (rightWall, false);
			SetHorizontal (topWall, true);
			(land.transform as RectTransform).anchoredPosition =  new Vector2(_screen.x * 0.5f, 0);
			// The land is 1.2 times the screen width and centred; its offset lifts the box so it
			// spans y 0 to 120 above its anchor.
			land.size = new Vector2 (_screen.x * 1.2f, _landHeight);
			land.offset = new Vector2 (0, _landHeight * 0.5f);
			(bottomWall.transform as RectTransform).anchoredPosition =  new Vector2(_screen.x * 0.5f, 0);
			// Twice the screen width. The -45 offset hangs the box 90 below its anchor, so its top
			// edge sits exactly at the deadline y.
			bottomWall.size = new Vector2 (_screen.x * 2f, _deadLineHeight);
			bottomWall.offset = new Vector2 (0, -_deadLineHeight *  0.5f);
			// Places the grid container 350 units below the top of the screen.
			gridContainer.anchoredPosition = new Vector2(0, _screen.y - 350);
			SetDeadLine (0);
		}

		private void SetHorizontal(BoxCollider2D collider,bool top)
		{
			Vector2 pos = new Vector2 (_screen.x * 0.5f, _screen.y);
			if(!top)
				pos.y = 0;
			(collider.transform as RectTransform).anchoredPosition = pos;
			float width = _screen.x * 1.2f;
			float height = 100;
			// At the top the box spans from `screen.y` - 100 to `screen.y`; at the bottom it spans
			// 0 to 100. Either way it stays inside the screen edge.
			float offsety = (top ? -0.5f : 0.5f) * height;
			collider.size = new Vector2 (width, height);
			collider.offset = new Vector2 (0, offsety);
		}

		private void SetVertical(BoxCollider2D collider, bool left)
		{
			Vector2 pos = Vector2.zero;
			if (!left)
				pos.x = _screen.x;

			(collider.transform as RectTransform).anchoredPosition = pos;
			float width = 100;
			float height = _screen.y  * 1.2f;
			// The left wall spans x -100 to 0 and the right wall spans `screen.x` to `screen.x` +
			// 100, both just outside the screen, each centred vertically at 1.2 times the screen
			// height.
			float offsetx = (left ? -0.5f : 0.5f) * width;
			collider.size = new Vector2 (width, height);
			collider.offset = new Vector2 (offsetx, _screen.y * 0.5f);
		}
		void Awake () {
			instance = this;

		}
	}
}
