/*
 * Shows a pop-up "remove rows" button. A click on it lowers the `removeWarning` counter in
 * `LogicGame` and asks `Model_Grid` to clear its warning rows. The first use is free, and later
 * uses run only from a video-ad callback. `Show` grows the button, starts a 5-second countdown on
 * the tip text and schedules a shrink. `Update` ticks the countdown in real time while the button
 * is clickable.
 */
using TalroDor.BallX;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Model_RemoveRowBtn:MonoBehaviour {
	public static Model_RemoveRowBtn instance;
	[SerializeField]
	Image _btn;
	[SerializeField]
	Image _watch;
	[SerializeField]
	Text _countTime;
	[SerializeField]
	Text _tip;
	const string FIRST_RUN = "FIRST_RUN_REMOVE";

	Tweener _tweener;
	/// <summary>
	/// Set by `Show` and cleared by a click or by `Hide`; it gates both clicks and the countdown in
	/// `Update`.
	/// </summary>
	bool _clickabled;
	float _lastRealTime;
	/// <summary>
	/// Seconds left on the countdown. It is -1 during the grow animation so that `Update` does not
	/// tick yet.
	/// </summary>
	int _lastTime;
	void Awake () {
		instance = this;
		ActiveButton (_btn).click = ClickRemove;
	}

	void Start () {
		transform.gameObject.SetActive(false);
	}

	void ClickRemove(MyButton btn)
	{
		if (!_clickabled)
			return;
		// Cleared first so that repeated taps during the hide animation or the ad cannot trigger a
		// second removal.
		_clickabled = false;
		Hide ();
		// A stored "0", or no key at all, means the free use is still available. The key is saved
		// as "1" at once, so every later click goes through the ad.
		if(PlayerPrefs.GetString(FIRST_RUN,"0") == "0"){
			PlayerPrefs.SetString (FIRST_RUN, "1");
			PlayerPrefs.Save ();
			RemoveBlock ();

		}else{
			// `RemoveBlock` runs in the ad callback whatever value `finish` has.
			AndroidManager.ShowVideoAds (finish=>{
				RemoveBlock();
			});
		}
	}

	private void RemoveBlock() {
		LogicGame.GetInstance().removeWarning--;
		Umeng.Analytics.Event("break_click");
		Model_Grid.instance.RemoveWarning();
	}

	public void Hide()
	{
		_clickabled = false;
		if (_tweener != null) {
			_tweener.Kill ();
		}
		_tweener = transform.DOScale (Vector3.zero, 0.2f).OnComplete (()=>{
			if (_tweener != null) {
				_tweener.Kill ();
			}
			_tweener = null;
			transform.gameObject.SetActive(false);
		}).SetUpdate (true);
	}

	public void Show()
	{
		if (LogicGame.GetInstance ().removeWarning <= 0)
			return;
		_clickabled = true;
		// The watch icon appears only when the next use will need a video.
		_watch.gameObject.SetActive (PlayerPrefs.GetString (FIRST_RUN, "0") != "0");
		if (_tweener != null) {
			_tweener.Kill ();
		}
		transform.localScale = Vector3.zero;
		transform.gameObject.SetActive (true);
		_countTime.text = string.Empty;
		_tip.text = "Killing 3 Rows(5s)";
		_lastTime = -1;
		_tweener = transform.DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack).OnComplete (()=>{
			_lastTime = 5;
			_lastRealTime = Time.realtimeSinceStartup;
			_tip.text = "Killing 3 Rows(" + _lastTime+ "s)";
			_tweener = transform.DOScale(Vector3.zero,0.2f).OnComplete(()=>{
				if (_tweener != null) {
					_tweener.Kill ();
				}
				_tweener = null;
			}).SetUpdate(true).SetDelay(5);
		}).SetUpdate(true);
		Umeng.Analytics.Event("break_open");
	}

	/// <summary>
	/// Reuses an existing `MyButton` on the image or adds one; the click sound is replaced only
	/// when one is passed.
	/// </summary>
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

	void Update()
	{
		if (!_clickabled)
			return;
		if (_lastTime <= 0)
			return;
		// Counts whole seconds only. For example, after 2.3 s it subtracts 2 and resets the
		// reference time to now, so the extra 0.3 s is dropped.
		int t = Mathf.FloorToInt (Time.realtimeSinceStartup - _lastRealTime);
		if (t >= 1) {
			_lastTime -= t;
			_lastRealTime = Time.realtimeSinceStartup;
			_tip.text = "Killing 3 Rows(" + _lastTime+ "s)";
		}
	}
}
