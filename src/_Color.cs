using System;
using UnityEngine;

namespace Politics
{
	public static class _Color
	{
		/// <summary>
		/// "RRGGBB" or "RRGGBBAA" hex to a colour; without the alpha pair the colour is opaque.
		/// </summary>
		internal static Color ToColor(string hex)
		{
			float r = Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
			float g = Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
			float b = Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
			float a = hex.Length >= 8 ? Convert.ToInt32(hex.Substring(6, 2), 16) / 255f : 1f;
			return new Color(r, g, b, a);
		}
	}
}
