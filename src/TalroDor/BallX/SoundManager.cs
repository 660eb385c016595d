using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// Plays clips on pooled shots; the mute choice is kept in PlayerPrefs "isMute".
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager _instance;
        private readonly List<SoundShot> _shots = new List<SoundShot>();
        private bool _mute;

        public static SoundManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new GameObject("SoundManager").AddComponent<SoundManager>();
            }
            return _instance;
        }

        public bool mute
        {
            get { return _mute; }
            set
            {
                _mute = value;
                foreach (SoundShot shot in _shots)
                {
                    shot.source.mute = value;
                }
                PlayerPrefs.SetInt("isMute", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public SoundShot Play(AudioClip clip, bool loop = false)
        {
            SoundShot shot = _shots.Find(s => !s.source.isPlaying);
            if (shot == null)
            {
                GameObject go = new GameObject("SoundShot");
                go.transform.SetParent(transform);
                shot = go.AddComponent<SoundShot>();
                shot.source = go.AddComponent<AudioSource>();
                _shots.Add(shot);
            }
            shot.id = string.Empty;
            shot.source.clip = clip;
            shot.source.loop = loop;
            shot.source.mute = _mute;
            shot.source.Play();
            return shot;
        }

        public SoundShot PlayLimit(AudioClip clip)
        {
            if (_shots.Exists(s => s.source.clip == clip && s.source.isPlaying))
            {
                return null;
            }
            return Play(clip);
        }

        public bool FindSound(string id)
        {
            return _shots.Exists(s => s.id == id && s.source.isPlaying);
        }
    }
}
