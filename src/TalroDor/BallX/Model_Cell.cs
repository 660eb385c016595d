/*
 * Defines one grid cell: a brick with a life count, an add-ball pickup or a coin. Balls hit it
 * through IsHittedCanRemove. A brick loses one life per hit and scores on every hit; it shakes
 * while alive and is removed from the grid at zero. Pickups grant their reward and are removed on
 * the first hit. A brick's color band follows its remaining life.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TalroDor.BallX{
public class Model_Cell : MonoBehaviour
{
	[Tooltip("碰撞类别")] public HitType type;
	[HideInInspector]
	public int column;
	[HideInInspector]
	public int life = 1;

	[SerializeField] private Image[] _ballList;
	[SerializeField] private Image _ring;
	[SerializeField] private Image _block;

	public Image image;

	public Text leftText;

	public void SetLife (int value)
	{
		life = value;
		if (leftText != null) {
			leftText.text = life + "";
		}

		ChangeColor ();
	}

	public int currentLife {
		get {
			return life;
		}
	}

	/// <summary>
	/// Life 1–5 uses color 0, 6–10 color 1, up to 26–30 color 5; e.g. life 12 picks index 2. Higher
	/// lives, or lists shorter than the band, use the last color.
	/// </summary>
	private void ChangeColor()
	{
		Color[] list = ColorManager.instance.brickList;
		int index = list.Length;

		if (life <= 5) {
			index = 0;
		} else if (life <= 10) {
			index = 1;
		} else if (life <= 15) {
			index = 2;
		} else if (life <= 20) {
			index = 3;
		} else if (life <= 25) {
			index = 4;
		} else if (life <= 30) {
			index = 5;
		}

		if (index >= list.Length) {
			index = list.Length - 1;
		}

		image.color = list [index];
	}

	private void AddBall()
	{
		GameManager.GetInstance ().mLogic.AddExtraShootBall(1);
		GameManager.GetInstance ().ModelGrid.RemoveCell (this);
	}

	private void AddCoin()
	{
		Utils.AddCoins (1);
		GameManager.GetInstance ().mGoldNum.text = Utils.currentGold + "";
		GameManager.GetInstance ().ModelGrid.RemoveCell(this);
	}

	private void RemoveBrick()
	{
		GameManager.GetInstance ().ModelGrid.RemoveCell(this);
	}

	private void Shake()
	{
		_block.transform.localScale = Vector3.one * 0.8f;
		_block.transform.DOScale (Vector3.one, 0.1f).SetEase (Ease.OutBack).SetUpdate (true);
	}

	private void AddScore()
	{
		GameManager.GetInstance ().mLogic.AddScore ();
	}

	/// <summary>
	/// Only the _ballList image whose index matches the current ball type is shown, tinted with the
	/// ball color.
	/// </summary>
	public void InitBallType()
	{
		int type = Utils.currentBallType;
		Color color = ColorManager.instance.ballColor;
		for (int i = 0; i < _ballList.Length; i++) {
			if (i == type) {
				_ballList [i].gameObject.SetActive (true);
				_ballList [i].color = color;
			} else {
				_ballList [i].gameObject.SetActive (false);
			}

		}

		_ring.color = color;
	}

	/// <summary>
	/// Returns true when the cell was removed by this hit. A brick's life never goes below 0, and
	/// it still scores on the final hit.
	/// </summary>
	public bool IsHittedCanRemove()
	{
		bool canRemove = false;
		switch(type)
		{
			case HitType.brick:
				life--;
				if (life < 0) {
					life = 0;
				}

				SetLife (life);
                
				if (life > 0)
				{
					//图标的动画
					Shake();

					canRemove = false;
				}
				else
				{
					//0的时候消失
					RemoveBrick();

					canRemove = true;
				}

				//击中方块，分数+
				AddScore();

				break;
			case HitType.addBall:
				canRemove = true;
				AddBall();
				break;
			case HitType.coin:
				canRemove = true;
				AddCoin();
				break;
		}
            
		return canRemove;
	}
}
}
