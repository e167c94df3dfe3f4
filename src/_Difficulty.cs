/*
 * Difficulty level as an enum with a one-based number: M1 gives Value 1, M7 gives 7.
 */
using System;

using UnityEngine;
using UnityEngine.Serialization;
namespace Politics
{
	[Serializable] public class _Difficulty
	{
		public enum _Main { M1, M2, M3, M4, M5, M6, M7 }

		internal _Main Main;
		internal int Value
		{
			get { return (int)Main + 1; }
		}
		public _Difficulty(_Main m)
		{
			Main = m;
		}
	}
}
