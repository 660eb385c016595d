/*
 * Right-arm skin cell; Awake stores the last awakened copy in the static instance field.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalroDor.BallX
{
    /// <summary>
    /// 皮肤右手臂
    /// </summary>
    public class SkinRightArm : SkinCell
    {
        public static SkinRightArm instance;

        private void Awake()
        {
            instance = this;
        }
    }
}
