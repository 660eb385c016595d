/*
 * Holds a single serialized button image for a try-on cell.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.BallX
{
    /// <summary>
    /// 试穿cell
    /// </summary>
    public class Model_TryOnCell:MonoBehaviour
    {
        [SerializeField]
        private Image btn;
    }
}
