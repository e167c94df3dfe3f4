/*
 * Serializable and empty: it declares no fields, methods or base class.
 */
using System;

namespace Politics
{
	[Serializable]
	public class _Trait
	{
	}
}
