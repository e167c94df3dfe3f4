// Stands in for Unity's UI graphics (Graphic, Text, Image, Outline) and their enums: they only keep what the game sets.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>
	/// Unity's FontStyle also has BoldAndItalic, which this stub lacks.
	/// </summary>
	public enum FontStyle { Normal, Bold, Italic }
	public enum TextAnchor { UpperLeft, MiddleCenter = 4 }
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize = 14;
		[SerializeField] FontStyle m_FontStyle;
		[SerializeField] TextAnchor m_Alignment;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
		// No font rendering here: an estimate of half the font size per character.
		public float preferredWidth => m_Text.Length * m_FontSize * 0.5f;
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public float alphaHitTestMinimumThreshold { get; set; }
	}

	public class Outline : UIBehaviour
	{
		[SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
	}
}
