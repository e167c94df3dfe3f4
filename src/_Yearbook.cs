/*
 * An alert tied to one year; Release flags it as released and raises it through _Alert.Add, which
 * stamps the current turn.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.Serialization;
namespace Politics
{
	[Serializable] public class _Yearbook : _Alert
	{
		internal _Year Year;
		internal bool released;

		internal _Yearbook(_Year year)
		{
			Year = year;
		}
		internal void Release()
		{
			released = true;
			Add(this);
		}
		[OnDeserializing] void SetCountryRegionDefault(StreamingContext sc) {}
	}
}
