/*
 * Handles how a ball looks. Extra balls are tinted translucent white. A landed ball grows to
 * double size while fading from half alpha, then deactivates. OnEnable restores scale and the
 * theme ball color when the object is shown again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.BallX
{
	public class Model_BallController : MonoBehaviour
	{
		private float _scale;
		private Model_Ball _ballLogic;
		private CircleCollider2D _ballCollider;
		private Rigidbody2D _rigidbody;
		private bool _isGravityMode;

		[SerializeField] private Image _image;

		public void ExtraBall()
		{
			Color color = Color.white;
			color.a = 0.3f;

			_image.color = color;
		}

		public void ChangeToRigidbodyMode(Vector3 direction)
		{
			//球变大小,不下掉
			transform.DOScale(2f,0.5f).SetEase(Ease.OutBack);

			Color start = _image.color;
			start.a = 0.5f;
			_image.color = start;

			// Deactivation waits for the fade; OnEnable undoes the scale and color when the ball
			// is next enabled.
			_image.DOFade (0, 0.5f).OnComplete (()=>{
				gameObject.SetActive(false);
			});
		}

		private void InitData()
		{
		}

		private void Start ()
		{
			_scale = Screen.height / 1280f * 2;
		}

		void OnEnable ()
		{
			if (_image != null) {
				transform.localScale = Vector3.one;
				_image.color = ColorManager.instance.ballColor;
			}
		}
	}

}
