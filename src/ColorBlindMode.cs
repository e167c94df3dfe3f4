/*
 * Lists colour vision modes: normal sight plus eight deficiency variants.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public enum ColorBlindMode {
	Normal,
	Protanopia,
	Protanomaly,
	Deuteranopia,
	Deuteranomaly,
	Tritanopia,
	Tritanomaly,
	Achromatopsia,
	Achromatomaly
}
