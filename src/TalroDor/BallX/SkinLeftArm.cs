/*
 * Left-arm skin cell; Awake stores the last awakened copy in the static instance field.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalroDor.BallX
{
    /// <summary>
    /// 皮肤左手臂
    /// </summary>
    public class SkinLeftArm : SkinCell
    {
        public static SkinLeftArm instance;

        private void Awake()
        {
            instance = this;
        }

    }
}
