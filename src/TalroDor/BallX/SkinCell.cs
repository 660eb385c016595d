/*
 * Shows one skin piece by activating only the child whose index equals tryClothID when that is
 * above zero, or else currentBallType. For example, tryClothID 2 activates _list[2].
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalroDor.BallX
{
    /// <summary>
    /// 皮肤cell
    /// </summary>
    public class SkinCell : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] _list;

        public void UpdateSkin()
        {
            ObscuredInt currentID = Utils.currentBallType;
            if (Utils.tryClothID > 0)
            {
                currentID = Utils.tryClothID;
            }
            for (int i = 0; i < _list.Length; i++)
            {
                _list[i].SetActive(currentID == i);
            }
        }
    }
}
