/*
 * Declares a callback taking a trend, and the two UI layout modes.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace Politics {
internal delegate void _TrendFunc(_Trend trend);

public enum _Mode {
	Mobile,
	Desktop
}
}
