using System;
using System.Linq;

namespace Politics
{
	/// <summary>
	/// A loan of a party or a country: Debt left to pay, Data the bank it came from.
	/// </summary>
	[Serializable]
	public class _Bank : _Data
	{
		internal int Debt;

		public _Bank(_BankData data)
		{
			ID = data.ID;
		}

		internal _BankData Data => Lib.Banks.First(x => x.ID == ID);
	}
}
