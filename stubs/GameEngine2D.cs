// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.HighLevel.GameEngine2D): a scene graph that
// keeps its nodes and draws nothing.
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
    /// <summary>
    /// A scene graph that only holds data: Director keeps the context, a Node keeps its position
    /// and children, and FontMap lays out glyph cells and UVs on a texture that stays blank, so
    /// nothing is rasterised or drawn, unlike the SDK.
    /// </summary>
    public static class Director
    {
        public static GraphicsContext Context;
        public static void Initialize(uint spritesCapacity, uint drawHelpersCapacity, GraphicsContext context) { Context = context; }
    }

    public class Node
    {
        public Vector2 Position;
        public List<Node> Children = new List<Node>();

        public void AddChild(Node child) { Children.Add(child); }

        /// <summary>
        /// doCleanup is ignored here, whereas the SDK also cleans up the removed nodes when it is
        /// true.
        /// </summary>
        public void RemoveAllChildren(bool doCleanup) { Children.Clear(); }
    }

    public class Label : Node
    {
        public string Text;
        public FontMap FontMap;
        public Label(string text, FontMap fontMap) { Text = text; FontMap = fontMap; }
    }
}

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
    public struct TRS
    {
        public Vector2 Point00, Point01, Point10, Point11;
    }

    /// <summary>Lays the characters of a set out in rows on a texture, each cell as wide as the font measures it.</summary>
    public class FontMap
    {
        public struct CharData
        {
            public TRS UV;
            public Vector2 PixelSize;
        }

        public Texture2D Texture;
        Dictionary<char, CharData> m_vChars = new Dictionary<char, CharData>();

        public FontMap(Sce.PlayStation.Core.Imaging.Font font, string charset, int fontmapWidth)
        {
            int x = 0, y = 0, height = font.Size;
            List<KeyValuePair<char, Vector2>> cells = new List<KeyValuePair<char, Vector2>>();
            foreach (char c in charset)
            {
                if (m_vChars.ContainsKey(c)) continue;
                int w = font.GetTextWidth(c.ToString());
                if (x + w > fontmapWidth) { x = 0; y += height; }
                cells.Add(new KeyValuePair<char, Vector2>(c, new Vector2(x, y)));
                m_vChars[c] = new CharData { PixelSize = new Vector2(w, height) };
                x += w;
            }
            int textureHeight = y + height;
            Texture = new Texture2D(fontmapWidth, textureHeight, false, PixelFormat.Rgba);
            foreach (KeyValuePair<char, Vector2> cell in cells)
            {
                CharData cd = m_vChars[cell.Key];
                float u0 = cell.Value.X / fontmapWidth, v0 = cell.Value.Y / textureHeight;
                float u1 = (cell.Value.X + cd.PixelSize.X) / fontmapWidth, v1 = (cell.Value.Y + height) / (float)textureHeight;
                cd.UV = new TRS { Point00 = new Vector2(u0, v0), Point01 = new Vector2(u0, v1), Point10 = new Vector2(u1, v0), Point11 = new Vector2(u1, v1) };
                m_vChars[cell.Key] = cd;
            }
        }

        public bool TryGetCharData(char c, out CharData data) { return m_vChars.TryGetValue(c, out data); }
    }
}
