/*
 * One ideology row: the sprite comes from Data, and the number is changed in steps of one by the
 * plus and minus buttons. Changes are written straight into the referenced _Ideology object and
 * kept within -3 to 3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Politics
{
	public class UIIdeology : MonoBehaviour
	{
		internal _IdeologyData Data;
		internal _Ideology Ideology;
		public Image Image;
		public Text Value;



		internal void Initialize()
		{
			Image.sprite = Data.Sprite;
		}

		internal void Insert()
		{
			Value.text = Ideology.Number.ToString();
		}

		public void Plus()
		{
			if (Ideology.Number < 3)
			{
				Ideology.Number += 1;
				Value.text = Ideology.Number.ToString();
			}
		}

		public void Minus()
		{
			if (Ideology.Number > -3)
			{
				Ideology.Number -= 1;
				Value.text = Ideology.Number.ToString();
			}
		}
	}
}
