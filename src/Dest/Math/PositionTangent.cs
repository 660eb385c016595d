using System;
using UnityEngine;

namespace Dest.Math
{
    //两个字段，记录点和点在曲线上的切线 
    public struct PositionTangent
    {    
        /// <summary>
        ///     在曲线上的点
        /// </summary>
        public Vector3 Position;

        /// <summary>
        ///     在曲线上点的切线
        /// </summary>
        public Vector3 Tangent;
    }
}
