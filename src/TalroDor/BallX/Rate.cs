/*
 * Decides when to offer a rate-the-app prompt and shows it. CheckOut counts calls and arms the
 * prompt, and ShowBtn displays it only if the last CheckOut armed it. The button handler records
 * the rating in PlayerPrefs, opens the app's store page and shrinks the panel away. Once the flag
 * is saved, CheckOut no longer arms the prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace TalroDor.BallX
{
    public class Rate : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it points at the most recently awakened instance.
        /// </summary>
        public static Rate instance;

        private const string RATE_ID = "RATE_ID";

        public int rateTimesFirst = 2;
        public int rateTimes = 3;
        private int _currentRateTimes;
        [SerializeField]
        private Image _btn;
        private bool _isAlreadyRate;
        private bool _showBtn;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            _isAlreadyRate = PlayerPrefs.GetInt(RATE_ID, 0) != 0;
            ActiveButton(_btn).click = RateUs;
            gameObject.SetActive(false);
            _showBtn = false;
        }

        /// <summary>
        /// Each call hides the panel and disarms it first. With rateTimesFirst = 2 and rateTimes =
        /// 3, the second call arms it, then every third call after that does (fifth, eighth, ...).
        /// </summary>
        public bool CheckOut()
        {
            _showBtn = false;
            gameObject.SetActive(false);
            if (_isAlreadyRate) return false;

            rateTimesFirst--;
            if (rateTimesFirst == 0)
            {
                _showBtn = true;
                return true;
            }
            else if (rateTimesFirst < 0)
            {
                _currentRateTimes++;
                if (_currentRateTimes >= rateTimes)
                {
                    _currentRateTimes = 0;
                    _showBtn = true;
                    return true;
                }
            }
            return false;
        }

        public void ShowBtn()
        {
            if (!_showBtn) return;
            Umeng.Analytics.Event("open_rate");
            // Resets the scale because RateUs tweens it down to zero.
            transform.localScale = Vector3.one;
            gameObject.SetActive(true);
        }

        private void RateUs(MyButton button)
        {
            if (_isAlreadyRate) return;
            Umeng.Analytics.Event("click_rate");
            _isAlreadyRate = true;
            PlayerPrefs.SetInt(RATE_ID, 1);
            PlayerPrefs.Save();
            string url = string.Format("https://play.google.com/store/apps/details?id={0}", WWW.EscapeURL(Application.identifier));
            Application.OpenURL(url);
            transform.DOScale(0, 0.2f).SetEase( Ease.InBack);
        }

        protected MyButton ActiveButton(Image image, AudioClip sound = null)
        {
            MyButton button = image.GetComponent<MyButton>();
            if (button == null)
            {
                button = image.gameObject.AddComponent<MyButton>();
            }
            if (sound != null)
            {
                button.mClickSound = sound;
            }
            return button;
        }
    }
}
