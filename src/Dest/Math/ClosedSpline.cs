/*
 * Enums that pick a spline's coordinate plane and whether the spline is open or closed.
 */
using System;
using UnityEngine;

namespace Dest.Math
{
    public enum SplinePlaneTypes
    {
        XZ,
        XY,
        YZ,
    }

    public enum SplineTypes
    {
        Open,
        Closed,
    }
}
