using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// The dimming background behind an open panel.
    /// </summary>
    public class Panel_BG : MonoBehaviour
    {
        private static Panel_BG _instance;

        void Awake()
        {
            _instance = this;
            gameObject.SetActive(false);
        }

        public static void Show()
        {
            _instance.gameObject.SetActive(true);
            _instance.transform.SetAsLastSibling();
        }

        public static void Hide()
        {
            _instance.gameObject.SetActive(false);
        }
    }
}
