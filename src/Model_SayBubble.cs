/*
 * Shows a single speech bubble that pops up a gold, ball or video icon with a "+num" count, then
 * shrinks away after a wait. The static `ShowTip` forwards to the one instance and does nothing
 * before `Awake` has set it. The video icon is the only clickable part: tapping it hides the
 * bubble and asks `Model_Grid` to clear warning rows. Each new scale tween kills the running one,
 * so only one animation drives the bubble at a time, and all of them ignore the time scale.
 */
using UnityEngine;
using DG.Tweening;
using TalroDor.BallX;
using UnityEngine.UI;

public class Model_SayBubble : MonoBehaviour {
	static Model_SayBubble instance;
	[SerializeField]
	Image _video;
	[SerializeField]
	Image _gold;
	[SerializeField]
	Image _ball;
	[SerializeField]
	Text _num;
	bool _startToHide;
	RectTransform _rect;
	Tweener _tweener;
	SayType _type;
	void Awake()
	{
		instance = this;
		_rect = transform as RectTransform;
		// Starts collapsed at zero scale; only `Show` grows it.
		_rect.localScale = Vector3.zero;
		ActiveButton (_video).click = ShowDestroyVideo;
	}

	void ShowDestroyVideo(MyButton btn)
	{
		Hide ();
		Debug.Log ("ShowDestroyVideo");
		Model_Grid.instance.RemoveWarning();
	}
	public static void ShowTip(SayType type,int num)
	{
		if (instance == null)
			return;
		instance.Show (type, num);
	}

	/// <summary>
	/// Must only be called after `Awake` has set `instance`, because the fields are read through it
	/// directly.
	/// </summary>
	public static void Hide()
	{
		instance._gold.gameObject.SetActive (false);
		instance._ball.gameObject.SetActive (false);
		instance._video.gameObject.SetActive (false);
		instance._num.gameObject.SetActive (false);
		if (instance._tweener != null) {
			instance._tweener.Kill ();
		}
		instance._tweener = instance._rect.DOScale (Vector3.zero, 0.2f).OnComplete (()=>{
			instance._startToHide = false;
			if (instance._tweener != null) {
				instance._tweener.Kill ();
			}
			instance._tweener = null;
		}).SetUpdate(true);
	}
	public void Show(SayType type,int num)
	{
		if (_tweener != null) {
			_tweener.Kill ();
		}
		_tweener = null;
		float _waitTime = 3;
		_type = type;
		_startToHide = false;
		_gold.gameObject.SetActive (_type == SayType.gold);
		_ball.gameObject.SetActive (_type == SayType.ball);
		_video.gameObject.SetActive (_type == SayType.video);
		// The count text appears for gold and ball; for video only the icon is shown.
		_num.gameObject.SetActive (_type != SayType.video);
		_num.text = "+" + num;
		if (_type == SayType.video) {
			_waitTime = 3;
		}
		// Grows over 0.5 s with overshoot, then shrinks over 0.2 s after `_waitTime` (3 s).
		// `_startToHide` is true from full size until the shrink finishes.
		_tweener = _rect.DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack).OnComplete (()=>{
			_startToHide = true;
			_tweener = _rect.DOScale(Vector3.zero,0.2f).OnComplete(()=>{
				_startToHide = false;
				if (_tweener != null) {
					_tweener.Kill ();
				}
				_tweener = null;
			}).SetUpdate(true).SetDelay(_waitTime);
		}).SetUpdate(true);
	}

	protected MyButton ActiveButton(Image image, AudioClip sound = null) {
		MyButton btn = image.GetComponent<MyButton> ();
		if (btn == null) {
			btn = image.gameObject.AddComponent<MyButton> ();
		}
		if (sound != null) {
			btn.mClickSound = sound;
		}
		return btn;
	}
}
