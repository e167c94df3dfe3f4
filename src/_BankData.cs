using System.Collections.Generic;

namespace Politics
{
	/// <summary>
	/// A loan offer: Money is paid out, Total is the debt taken on, and Cost is paid off each week.
	/// </summary>
	public class _BankData : _DataOld
	{
		public enum _Type
		{
			Nation,
			Party
		}

		public _Type Type;
		public _ResearchData Research;
		public List<_CountryData> Countries;
		public int Cost;
		public int Money;
		public int Total;
	}
}
