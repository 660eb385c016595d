using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// One playing sound of SoundManager, tagged with an id such as "Music".
    /// </summary>
    public class SoundShot : MonoBehaviour
    {
        public string id = string.Empty;
        public AudioSource source;
    }
}
