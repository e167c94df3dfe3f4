/*
 * Inspector-set art and colors for one country's parliament, read by _Parliament.Create and
 * _Government.Create. A null HeaderSymbol or HeaderRepeat hides that element, and a clear
 * HeaderSymbolOutline means no outline.
 */
using UnityEngine;

namespace Politics
{
	public class _ParliamentData : MonoBehaviour
	{
		public Sprite Parliament;

		public Sprite Header;
		public Sprite HeaderSymbol;
		public float HeaderSymbolOffset;
		public Color HeaderSymbolOutline;
		public Sprite HeaderRepeat;

		public float CountryValuesOffset;
		public Color CountryValuesColor;
		public Color CountryPositive;
		public Color CountryNegative;
		
		public Sprite Front;
		public Sprite Back;
		public Sprite Right;
		public Sprite Left;
		public Sprite Up;

		public Sprite PresidentFront;
		public Sprite PresidentBack;

		public Sprite Seat;

		public Sprite Vote;
		public Sprite VoteDefault;
	}
}
