/*
 * Start menu panel. OnAwake restores mute from PlayerPrefs key "isMute", where 1 means muted, and
 * wires the mute, start, continue, shop and more-games buttons. It starts looping music unless
 * SoundManager already finds a sound with id "Music", and it shows the app version. Start and
 * continue both enter game mode but load from different save keys.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalroDor.BallX
{
    /// <summary>
    /// 开始面板
    /// </summary>
    public class Panel_Open : PanelCore
    {
        [SerializeField]
        private Image _confirmButtonImg;
        [SerializeField]
        private Image _moreButtonImg;
        [SerializeField]
        private Image _muteButtonImg;
        [SerializeField]
        private Image _shopButtonImg;
        [SerializeField]
        private Image _LoadButtonImg;

        [SerializeField]
        private GameObject _muteGo;
        [SerializeField]
        private GameObject _soundGo;

        [SerializeField]
        private Text _version;

        private bool _mute;

        protected override void OnAwake()
        {
            trans.SetAsLastSibling();
            rectTrans.anchoredPosition = Vector2.zero;
            string MUTE_ID = "isMute";
            _mute = PlayerPrefs.GetInt(MUTE_ID) == 1;
            _muteGo.SetActive(_mute);
            _soundGo.SetActive(!_mute);
            ActiveButton(_muteButtonImg).click = CheckMute;
            SoundManager.GetInstance().mute = _mute;
            ActiveButton(_confirmButtonImg).click = StartGame;
            ActiveButton(_moreButtonImg).click = MoreGame;
            ActiveButton(_shopButtonImg).click = OpenShop;
            ActiveButton(_LoadButtonImg).click = ContinueClearGame;
            string MUSIC_ID = "Music";
            // The id check keeps a second copy of the music track from starting when this panel
            // wakes again.
            if (!SoundManager.GetInstance().FindSound(MUSIC_ID))
            {
                SoundShot shot = SoundManager.GetInstance().Play(Resources.Load<AudioClip>("ballXSounds/music"), true);
                shot.id = MUSIC_ID;
            }
            _version.text = "v " + Application.version;
        }

        void OpenShop(MyButton myButton)
        {
            Panel_Shop shop = GameManager.GetInstance().mPanelShop;
            // Clearing StartClose drops any close callback left by the fail panel, so closing the
            // shop from here does not reorder panels.
            shop.StartClose = null;
            shop.gameObject.SetActive(true);
            shop.Open(true, true);
        }

        void CheckMute(MyButton myButton)
        {
            // The icons and SoundManager follow the toggled flag, and a tip appears only when
            // switching to muted.
            _mute = !_mute;
            _muteGo.SetActive(_mute);
            _soundGo.SetActive(!_mute);
            SoundManager.GetInstance().mute = _mute;
            if (_mute)
            {
                Panel_Tip.Tip("MUTE");
            }
        }

        void StartGame(MyButton myButton)
        {
            GameManager.GetInstance().InGame(true);
            GameManager.GetInstance().StartGame("SaveTurnData_ID");
            Umeng.Analytics.Event("open_game");
        }

        void MoreGame(MyButton myButton)
        {
            AndroidManager.ShowMoreGamesAds();
        }

        /// <summary>
        /// Works like StartGame but loads from the "SaveClearData_ID" key instead of
        /// "SaveTurnData_ID".
        /// </summary>
        private void ContinueClearGame(MyButton my)
        {
            GameManager.GetInstance().InGame(true);
            GameManager.GetInstance().StartGame("SaveClearData_ID");
            Umeng.Analytics.Event("open_game");
        }
    }
}
