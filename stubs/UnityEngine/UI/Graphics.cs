// Stand-in for Unity's uGUI graphics (Graphic, Image, RawImage, Text, TextGenerator): plain holders of what would be drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] [TextArea] string m_Text = "";
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            // Only the font size and extents are set; Unity's settings also carry the Text's font,
            // style, alignment, line spacing and more.
            return new TextGenerationSettings { fontSize = m_FontSize, generationExtents = extents };
        }
    }
}

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public int fontSize;
        public Vector2 generationExtents;
    }

    // Lays text out in lines with a fixed glyph width of half the font size; a zero width does not wrap.
    public sealed class TextGenerator
    {
        int m_LineCount;

        public int lineCount { get { return m_LineCount; } }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            float glyph = settings.fontSize * 0.5f, width = settings.generationExtents.x;
            m_LineCount = 0;
            foreach (string paragraph in str.Split('\n'))
            {
                m_LineCount++;
                float x = 0f;
                foreach (string word in paragraph.Split(' '))
                {
                    float w = (word.Length + 1) * glyph;
                    if (width > 0f && x > 0f && x + word.Length * glyph > width)
                    {
                        m_LineCount++;
                        x = 0f;
                    }
                    x += w;
                }
            }
            return true;
        }
    }
}
