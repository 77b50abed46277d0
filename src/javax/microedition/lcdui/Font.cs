/*
 * Gives the MIDP-style Font API (face, style and size flags, and width and height queries) on top
 * of a platform Imaging font. Each instance builds a font at one of three pixel heights, a FontMap
 * of the characters in AsciiCharSet, and a four-vertex buffer filled from shared sprite vertex and
 * texcoord arrays. Width queries measure through the platform font's GetTextWidth.
 */
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace javax.microedition.lcdui
{
    public class Font
    {
        // Appearance Constants
        public const int STYLE_PLAIN        = 0;
        public const int STYLE_BOLD         = 1;
        public const int STYLE_ITALIC       = 1 << 1;//2;
        public const int STYLE_UNDERLINED   = 1 << 2;//4;

        public const int SIZE_SMALL     = 1 << 3;//8;
        public const int SIZE_MEDIUM    = 0;
        public const int SIZE_LARGE     = 1 << 4;//16;

        public const int FACE_SYSTEM        = 0;
        public const int FACE_MONOSPACE     = 1 << 5; // 32;
        public const int FACE_PROPORTIONAL  = 1 << 6; // 64;

        // Font type constants
        public const int FONT_STATIC_TEXT = 0;
        public const int FONT_INPUT_TEXT = 1;

        /// <summary>
        /// Heights by index: 0 (small or any unrecognized size) is 30, 1 (medium) is 40 and 2
        /// (large) is 20.
        /// </summary>
        public int[] FONT_SIZES = { 30, 40, 20 };

        public Sce.PlayStation.Core.Imaging.Font m_vFont;
        public FontMap m_vFontMap;
        public int m_iFontHeight;

        public VertexBuffer vertexBuffer = new VertexBuffer(4, new VertexFormat[] { VertexFormat.Float3, VertexFormat.Float2, VertexFormat.Float4 });

        /// <summary>
        /// Style and size are compared with ==, so combined flags such as STYLE_BOLD | STYLE_ITALIC
        /// (3) give a regular font. SIZE_SMALL (8) keeps index 0 and a height of 30.
        /// </summary>
        public Font(int _iFace, int _iStyle, int _iSize)
        {
            FontStyle vStyle = FontStyle.Regular;

            if (_iStyle == javax.microedition.lcdui.Font.STYLE_BOLD) vStyle = FontStyle.Bold;
            if (_iStyle == javax.microedition.lcdui.Font.STYLE_ITALIC) vStyle = FontStyle.Italic;

            int iSize = 0;

            if (_iSize == javax.microedition.lcdui.Font.SIZE_MEDIUM) iSize = 1;
            if (_iSize == javax.microedition.lcdui.Font.SIZE_LARGE) iSize = 2;

            m_iFontHeight = FONT_SIZES[iSize];

            m_vFont = new Sce.PlayStation.Core.Imaging.Font(FontAlias.System, m_iFontHeight, vStyle);

            // Builds a glyph map for only the characters in AsciiCharSet; characters outside that
            // set have no entry in the map.
            m_vFontMap = new FontMap(m_vFont, AsciiCharSet, 512);
            m_vFont = new Sce.PlayStation.Core.Imaging.Font(FontAlias.System, m_iFontHeight, vStyle);
            
            // Fills streams 0 and 1 of the four-vertex buffer (position and texcoord) from the
            // shared sprite arrays.
            vertexBuffer.SetVertices(0, Image.ms_fSpriteVertices);
            vertexBuffer.SetVertices(1, Graphics.ms_fSpriteTexcoords);
        }//create

        /// <summary>
        /// Builds a new font and glyph map on every call, with no caching.
        /// </summary>
        public static Font getFont(int _iFace, int _iStyle, int _iSize)
        {
            return new Font(_iFace, _iStyle, _iSize);
        }

        public int getHeight()
        {
            return m_iFontHeight;
        }//getHeight

        public int getBaselinePosition()
        {
            // Half the font height, e.g. 20 for the 40-pixel medium font.
            return m_iFontHeight >> 1;
        }//getBaseLinePosition

        public int charWidth(char ch)
        {
            string sChar = char.ToString(ch);
            return m_vFont.GetTextWidth(sChar);
        }//charWidth

        public int charsWidth(char[] _chArray, int _iOffset, int _iLenght)
        {
            string sText = "";

            // Joins the characters from _iOffset to _iOffset + _iLenght - 1 and measures them
            // together; a range past the array's end throws IndexOutOfRangeException.
            for (int i = _iOffset; i < _iOffset + _iLenght; i++) sText += char.ToString(_chArray[i]);

            return m_vFont.GetTextWidth(sText);
        }//charsWidth

        public int stringWidth(string _zStr) { return m_vFont.GetTextWidth(_zStr); }//stringWidth
        /// <summary>
        /// The second argument does not affect the result.
        /// </summary>
        public int stringWidth(string _zStr, string _zDebug) { return m_vFont.GetTextWidth(_zStr); }//stringWidth

        public int substringWidth(string _zStr, int _iOffset, int _iLen) { return m_vFont.GetTextWidth(_zStr, _iOffset, _iLen); }//substringWidth



        /// <summary>
        /// The character set the FontMap is built from.
        /// </summary>
        private static string AsciiCharSet = " !¡%',./0123456789:;¿?@ABCDEFGHIJKLMNÑOPQRSTUVWXYZ_abcdefghijklmnñopqrstuvwxyz日本語あいうえおー。、・さしすせそかきくけこまみむめもなにぬねのたちつてとらりるれろはひふへほん繝";
    }//class
}//namespace
