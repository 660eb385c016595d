using UnityEngine;

namespace TalroDor.BallX
{
    /// <summary>
    /// The gold packs of the diamond shop, set in the scene.
    /// </summary>
    public class DataShop : MonoBehaviour
    {
        public static DataShop instance;
        public diamondDetail[] diamondDetailList;

        void Awake()
        {
            instance = this;
        }
    }
}
