// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Imaging): fonts measured with a plain
// metric from their size; nothing is rasterised.
using System;

namespace Sce.PlayStation.Core.Imaging
{
    public enum FontAlias { System }
    public enum FontStyle { Regular, Bold, Italic }

    public class Font : IDisposable
    {
        public int Size { get; private set; }
        public FontStyle Style { get; private set; }

        public Font(FontAlias alias, int size, FontStyle style) { Size = size; Style = style; }

        /// <summary>Each character is half the font size wide, a wide (CJK) character the whole size.</summary>
        public int GetTextWidth(string text) { return GetTextWidth(text, 0, text.Length); }

        public int GetTextWidth(string text, int offset, int length)
        {
            int width = 0;
            for (int i = offset; i < offset + length; i++)
                width += text[i] >= 0x2E80 ? Size : Size / 2;
            return width;
        }

        public void Dispose() { }
    }

    /// <summary>An SDK image; the game only names the type.</summary>
    public class Image : IDisposable
    {
        public void Dispose() { }
    }
}
