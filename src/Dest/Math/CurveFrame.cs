/*
 * Plain data holder for a point on a curve: its position and three direction vectors.
 */
using System;
using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    ///     定义一个在曲线上可控制的实体，或者渲染一个编排好的数据
    /// </summary>
    public struct CurveFrame
    {
        public Vector3 Position;

        public Vector3 Tangent;

        public Vector3 Normal;

        public Vector3 Binormal;
    }
}
