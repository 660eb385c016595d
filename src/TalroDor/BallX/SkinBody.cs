/*
 * Body skin cell; Awake publishes the last awakened copy through the static instance field.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TalroDor.BallX
{
    /// <summary>
    /// 皮肤身体
    /// </summary>
    public class SkinBody : SkinCell
    {
        public static SkinBody instance;

        private void Awake()
        {
            instance = this;
        }
        
    }
}
