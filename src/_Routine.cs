using UnityEngine;

namespace Politics
{
	/// <summary>
	/// Shared waits for coroutines; the digits after the 0 are the tenths and hundredths of a
	/// second, e.g. Wait002 is 0.02 s and Wait3 is 3 s.
	/// </summary>
	public static class _Routine
	{
		internal static readonly WaitForSeconds Wait002 = new WaitForSeconds(0.02f);
		internal static readonly WaitForSeconds Wait005 = new WaitForSeconds(0.05f);
		internal static readonly WaitForSeconds Wait01 = new WaitForSeconds(0.1f);
		internal static readonly WaitForSeconds Wait02 = new WaitForSeconds(0.2f);
		internal static readonly WaitForSeconds Wait05 = new WaitForSeconds(0.5f);
		internal static readonly WaitForSeconds Wait3 = new WaitForSeconds(3f);
	}
}
