/*
 * Draws text from bitmap fonts. LoadFont reads each font's glyph atlas and per-glyph metrics into
 * static tables. StringWidth and DrawFont look every character up through Font_GetArrayCode, and
 * DrawFont turns each glyph into a textured quad for the platform graphics API. Accented Latin
 * letters are drawn as a plain letter plus an accent glyph, passed from Font_GetArrayCode to
 * DrawFont through shared static fields. SplitString wraps strings into a shared 32-line buffer,
 * which DrawFontInRectangle then draws, optionally cut off at a character count. All state is
 * static, and InitFontManager sets the screen matrix and loads the six fonts, so it comes before
 * any measuring or drawing.
 */
using System;
using System.Linq;
using WingWarriors;
using javax.microedition.lcdui;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace WingWarriors
{
  public partial class FntManager
  {
    public const bool USE_DELTA = false;
    /// <summary>
    /// Base font IDs. SplitString for language "ja", and DrawFont for a string whose first
    /// character is above 255, add 3 to reach the matching entry 3 to 5.
    /// </summary>
    public const int FONT_SMALL = 0;
    public const int FONT_MEDIUM = 1;
    public const int FONT_LARGE = 2;
    /// <summary>
    /// Matches the six FONT_URL entries and the size of the per-font tables below. InitFontManager
    /// loops over the literal 6 rather than this constant.
    /// </summary>
    private const byte NUM_FONTS = 6;
    /// <summary>
    /// Slot numbers within a glyph's seven shorts in ms_iCharData, in the order LoadFont reads
    /// them. DrawFont indexes by number: [0] is the atlas X, [1] the width, [2] the atlas Y, [3]
    /// the height, [4] and [5] the Y and X offsets, and [6] the advance.
    /// </summary>
    private const byte FNTDATA_X = 0;
    private const byte FNTDATA_WIDTH = 1;
    private const byte FNTDATA_Y = 2;
    private const byte FNTDATA_HEIGHT = 3;
    private const byte FNTDATA_OFFSET_Y = 4;
    private const byte FNTDATA_OFFSET_X = 5;
    private const byte FNTDATA_ADVANCE = 6;
    private const int PAL0 = 0;
    private const int PAL1 = 256;
    private const int PAL2 = 512;
    /// <summary>
    /// Indexed by font ID. LoadFont builds both the image path and the .dat path from the entry.
    /// </summary>
    private static string[] FONT_URL = new string[6]
    {
      "fnt_small",
      "fnt_medium",
      "fnt_large",
      "fnt_small_j",
      "fnt_medium_j",
      "fnt_large_j"
    };
    /// <summary>
    /// Tables read by DrawSystemFont: the font object, the main colour at slot 2 of SYSTEM_FONTS,
    /// and optional shadow (colour, dx, dy) and stroke (colour) entries, where a null entry skips
    /// that pass.
    /// </summary>
    private static javax.microedition.lcdui.Font[] ms_SystemFont = new javax.microedition.lcdui.Font[6];
    private static int[][] SYSTEM_FONTS = new int[6][];
    private static int[][] SYSTEM_STROKE = new int[6][];
    private static int[][] SYSTEM_SHADOW = new int[6][];
    private static int[] FNTSYS_MASK_SIZE = new int[3]
    {
      8,
      0,
      16
    };
    private static int[] FNTSYS_MASK_STYLE = new int[3]{ 0, 1, 2 };
    private static byte[] FNTSYS_HEIGHT = new byte[6];
    private static byte[] FNTSYS_BASELI = new byte[6];
    private static byte[] FNTSYS_MAXHEIGHT = new byte[6];
    /// <summary>
    /// Per font and per glyph, the seven FNTDATA_ shorts. The glyph row is the character's position
    /// in ms_zCharSet.
    /// </summary>
    private static short[][][] ms_iCharData = new short[6][][];
    private static byte[][][] FNTGFX_LINE_DATA = new byte[6][][];
    private static short[][][] FNTGFX_CHARPOS_X = new short[6][][];
    /// <summary>
    /// Per font, the characters in file order. IndexOf on this string gives the row into
    /// ms_iCharData.
    /// </summary>
    private static string[] ms_zCharSet = new string[6];
    private static byte[][] FNTGFX_OFFSET_X = new byte[6][];
    private static byte[][] FNTGFX_ADVANCE_X = new byte[6][];
    private static byte[] FNTGFX_HEIGHT = new byte[6];
    private static byte[] FNTGFX_BASELI = new byte[6];
    private static byte[] FNTGFX_MAXHEIGHT = new byte[6];
    /// <summary>
    /// Per-font metrics from the .dat header. FNT_SPACINGX is added after every glyph's advance,
    /// GetHeight returns FNT_MAXHEIGHT, and GetBaseline returns FNT_BASELI.
    /// </summary>
    public static byte[] FNT_SPACINGX = new byte[6];
    public static byte[] FNT_HEIGHT = new byte[6];
    public static byte[] FNT_BASELI = new byte[6];
    public static byte[] FNT_MAXHEIGHT = new byte[6];
    /// <summary>
    /// Anchor bits for DrawFont and DrawFontInRectangle, combined with OR. Bits 8 and up of an
    /// anchor instead pick the column of ms_vFont.
    /// </summary>
    public const int HCENTER = 1;
    public const int RIGHT = 8;
    public const int LEFT = 4;
    public const int VCENTER = 2;
    public const int BASELINE = 64;
    public const int TOP = 16;
    public const int DELTAMOVE = 128;
    public const int FTYPE_SYSTEM = 0;
    public const int FTYPE_GRAPHIC = 1;
    /// <summary>
    /// Set by InitFontManager and loaded as shader uniform 0 on every DrawFont call.
    /// </summary>
    public static Sce.PlayStation.Core.Matrix4 ms_vUnitScreenMatrix;
    /// <summary>
    /// One quad reused for every glyph: stream 0 holds XYZ positions, stream 1 texture coordinates
    /// and stream 2 RGBA colours, all rewritten before each draw.
    /// </summary>
    private static Sce.PlayStation.Core.Graphics.VertexBuffer vertexBuffer = new Sce.PlayStation.Core.Graphics.VertexBuffer(4, new Sce.PlayStation.Core.Graphics.VertexFormat[3]{ Sce.PlayStation.Core.Graphics.VertexFormat.Float3, Sce.PlayStation.Core.Graphics.VertexFormat.Float2, Sce.PlayStation.Core.Graphics.VertexFormat.Float4 });
    /// <summary>
    /// Four vertices of RGBA. DrawFont writes Graphics.ms_vColor into all four, so each glyph is
    /// tinted evenly by the current colour.
    /// </summary>
    private static float[] ms_fFontColors = new float[]{1, 1, 1, 1,
                                                        1, 1, 1, 1,
                                                        1, 1, 1, 1,
                                                        1, 1, 1, 1};
    /// <summary>
    /// Glyph atlases per font and per column. LoadFont fills column 0, and DrawFont picks the
    /// column from the anchor's bits above 7.
    /// </summary>
    private static Image[,] ms_vFont = new Image[6, 5];
    /// <summary>
    /// Charset row of an accent still to be drawn over the current glyph, set by Font_GetArrayCode.
    /// 0 means none, so DrawFont resets it after drawing the accent and StringWidth resets it after
    /// measuring.
    /// </summary>
    private static int ms_iApostrophe = 0;
    private static int ms_iApostropheExtraY = 0;
    /// <summary>
    /// How far an accent over a capital is raised. Font_GetArrayCode copies it into
    /// ms_iApostropheExtraY for the upper-case ranges.
    /// </summary>
    private static int ms_iApostropheeCaseH = 0;
    /// <summary>
    /// DrawFont subtracts this for BASELINE anchors and half of it for VCENTER.
    /// </summary>
    private static int ms_iLetterHeight = 0;
    /// <summary>
    /// Four XYZ vertices in strip order top-left, bottom-left, top-right, bottom-right. DrawFont
    /// rewrites the X and Y of each and leaves Z at 0.
    /// </summary>
    public static float[] m_fVertices = new float[]{0, 0, 0, 0, 1, 0, 1, 0, 0, 1, 1, 0};
    /// <summary>
    /// UV pairs in the same vertex order as m_fVertices.
    /// </summary>
    public static float[] ms_fTexcoords = new float[]{0, 0, 0, 1, 1, 0, 1, 1};
    /// <summary>
    /// Evaluates to 2. DrawSystemFont offsets the stroke pass by it on both axes.
    /// </summary>
    public static int SHADOW_PIXELS = Math.Max(1, 2);
    /// <summary>
    /// The first list, with five accents, serves the five-code ranges for A, O, a and o. The
    /// second, with four, serves the four-code ranges for E, I, U, e, i and u. The code minus the
    /// range start picks the entry.
    /// </summary>
    private static char[][] APOSTROPHE_LATIN = {
      new char[] {
        '`',
        '´',
        'ˆ',
        '˜',
        '¨'
      },
      new char[] {
        '`',
        '´',
        'ˆ',
        '¨'
      }
    };
    /// <summary>
    /// Starts at 1, FTYPE_GRAPHIC, which IsGfxFontWritable tests.
    /// </summary>
    private static int ms_iFontType = 1;
    /// <summary>
    /// Up to 32 wrapped lines, written by SplitString and read by DrawFontInRectangle. A null entry
    /// ends the list.
    /// </summary>
    private static string[] ms_zDrawRectFontStr = new string[32];
    public static byte ms_iDrawRectFontLines;
    /// <summary>
    /// Total characters placed into lines by the last SplitString call.
    /// </summary>
    public static short ms_iDrawRectFontLetters;
    /// <summary>
    /// Running character total used for the typewriter cut-off in DrawFontInRectangle.
    /// </summary>
    private static int ms_iDrawRectChars;
    private static int ms_iDrawRectY;
    /// <summary>
    /// The font the help pages are split with: they are drawn afterwards, unsplit, with
    /// IndexFonts.INDEX_MENU, so the lines must be measured with that font.
    /// </summary>
    public const int SPLIT_COUNTLINES = IndexFonts.INDEX_MENU;

        public static void InitFontManager()
        {
            ms_vMainFont = Font.getFont(Font.FACE_SYSTEM, Font.STYLE_PLAIN, Font.SIZE_SMALL);
            // DrawFont lays glyphs out in fractions of the logical screen; this scales them back to
            // its pixels, which the projection takes to the screen.
            ms_vUnitScreenMatrix = Graphics.projectionMatrix * Matrix4.Scale(Graphics.fSIZEX, Graphics.fSIZEY, 1);
            // Font 5 is loaded last, so its accent lift and baseline are what the shared fields
            // keep.
            for (int iFontID = 0; iFontID < 6; ++iFontID)
            {
                FntManager.LoadFont(iFontID);
            }
        }

        /// <summary>
        /// Loads font _iIndex: its glyph atlas /gfx/FONT_URL.png and its metrics /gfx/FONT_URL.dat,
        /// a big-endian file of the height, X spacing, baseline, maximum height and the lift of an
        /// accent over a capital (a byte each), the glyph count (a short), then for each glyph its
        /// character and its seven FNTDATA_* values (shorts).
        /// </summary>
        public static void LoadFont(int _iIndex)
        {
            FntManager.ms_vFont[_iIndex, 0] = Image.createImage("/" + FntManager.FONT_URL[_iIndex] + ".png");
            java.io.DataInputStream input = new java.io.DataInputStream(javax.microedition.Settings.getResourceAsStream("/gfx/" + FntManager.FONT_URL[_iIndex] + ".dat"));
            FntManager.FNT_HEIGHT[_iIndex] = input.readByte();
            FntManager.FNT_SPACINGX[_iIndex] = input.readByte();
            FntManager.FNT_BASELI[_iIndex] = input.readByte();
            FntManager.FNT_MAXHEIGHT[_iIndex] = input.readByte();
            // Both are shared by all fonts, so the last font loaded sets them.
            FntManager.ms_iApostropheeCaseH = input.readByte();
            FntManager.ms_iLetterHeight = FntManager.FNT_BASELI[_iIndex];

            // The count is a signed short. Each glyph after it takes 16 bytes: its character plus
            // seven values.
            char[] zCharSet = new char[input.readShort()];
            FntManager.ms_iCharData[_iIndex] = new short[zCharSet.Length][];
            for (int i = 0; i < zCharSet.Length; ++i)
            {
                zCharSet[i] = (char)input.readShort();
                FntManager.ms_iCharData[_iIndex][i] = new short[7];
                for (int j = 0; j < 7; ++j)
                    FntManager.ms_iCharData[_iIndex][i][j] = input.readShort();
            }
            // The order of glyphs in this string is the row order of ms_iCharData, which
            // Font_GetArrayCode relies on.
            FntManager.ms_zCharSet[_iIndex] = new string(zCharSet);
            input.close();
        }

        /// <summary>
        /// Drops one font's atlas and character set and forces a collection. StringWidth and
        /// DrawFont read ms_zCharSet and the atlas, so LoadFont must run again before the font is
        /// used.
        /// </summary>
        public static void DeleteFont(int _iIndex)
        {
            Debug.DebugMsg("FntManager - deleteFont index: " + _iIndex);
            FntManager.ms_vFont[_iIndex, 0] = (Image)null;
            FntManager.ms_zCharSet[_iIndex] = (string)null;
            FntManager.FNTGFX_CHARPOS_X[_iIndex] = (short[][])null;
            FntManager.FNTGFX_LINE_DATA[_iIndex] = (byte[][])null;
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Sums advance plus FNT_SPACINGX over all characters, so spacing after the last one is
        /// included: three glyphs of advance 6 with spacing 1 give 21. Accents add no width, and an
        /// empty string gives 0.
        /// </summary>
        public static int StringWidth(int _iFontID, string _Frase)
        {
            int num1 = 0;
            int length = _Frase.Length;

            if (length == 0)
                return 0;

            for (int index = 0; index < length; ++index)
            {
                // Font_GetArrayCode returns an index into the character set, and a character that
                // is not in the set falls back to its last entry.
                int chrCode = (int)_Frase[index];
                num1 += (int)FntManager.ms_iCharData[_iFontID][(int)FntManager.Font_GetArrayCode(_iFontID, chrCode)][6] + (int)FntManager.FNT_SPACINGX[_iFontID];
            }

            // Font_GetArrayCode may have left an accent pending for the last accented character.
            // Clearing it stops DrawFont, which calls this first when anchoring, from drawing that
            // accent over its first glyph.
            FntManager.ms_iApostrophe = 0;
            FntManager.ms_iApostropheExtraY = 0;

            return num1;
        }

        public static int GetHeight(int _iFontID)
        {
            return (int)FntManager.FNT_MAXHEIGHT[_iFontID];
        }

        public static int GetBaseline(int _iFontID)
        {
            return (int)FntManager.FNT_BASELI[_iFontID];
        }

        /// <summary>
        /// Draws up to _iChars characters from the anchored pen position. Glyphs are placed in
        /// fractions of the logical size, and ms_vUnitScreenMatrix maps them back, so callers pass
        /// logical pixels.
        /// </summary>
        public static void DrawFont(Graphics _g, int _iFontID, string _Frase, int _iPosX, int _iPosY, int _iAnchor, int _iChars)
        {
            // A first character above 255 selects the font three IDs on, and the whole string is
            // then drawn with it.
            if (_Frase[0] > 255)
                _iFontID += 3;

            // Bits above 7 of the anchor pick the atlas column.
            int index1 = _iAnchor >> 8;
            int index2 = 0;
            int x1 = _iPosX;
            int y1 = _iPosY;

            // A negative _iChars draws everything, and a larger one is clamped to the length.
            int num1 = _iChars >= 0 ? Math.Min(_iChars, _Frase.Length) : _Frase.Length;
            // Centring and right alignment measure the whole string even when fewer characters are
            // drawn, so text typed out a character at a time stays in place.
            if ((_iAnchor & 1) != 0)
            {
                x1 -= FntManager.StringWidth(_iFontID, _Frase) >> 1;
            }
            else if ((_iAnchor & 8) != 0)
            {
                x1 -= FntManager.StringWidth(_iFontID, _Frase);
            }

            // BASELINE takes precedence over VCENTER when both are set.
            if ((_iAnchor & FntManager.BASELINE) != 0)
            {
                y1 -= FntManager.ms_iLetterHeight;
            }
            else if ((_iAnchor & 2) != 0)
            {
                y1 -= FntManager.ms_iLetterHeight >> 1;
            }

            // Blend, colour, shader, texture and matrix are set once per string. The loop then
            // rewrites only the position and UV streams.
            _g.SetBlendMode(_g.m_iBlendMode);
            ms_fFontColors[0] = ms_fFontColors[4] = ms_fFontColors[8] = ms_fFontColors[12] = Graphics.ms_vColor.R;
            ms_fFontColors[1] = ms_fFontColors[5] = ms_fFontColors[9] = ms_fFontColors[13] = Graphics.ms_vColor.G;
            ms_fFontColors[2] = ms_fFontColors[6] = ms_fFontColors[10] = ms_fFontColors[14] = Graphics.ms_vColor.B;
            ms_fFontColors[3] = ms_fFontColors[7] = ms_fFontColors[11] = ms_fFontColors[15] = Graphics.ms_vColor.A;

            vertexBuffer.SetVertices(2, ms_fFontColors);

            Graphics.ms_vGraphics.SetShaderProgram(Graphics.ms_vSpriteProgram);
            Graphics.ms_vGraphics.SetTexture(0, ms_vFont[_iFontID, index1].getTexture2D());
            Graphics.ms_vSpriteProgram.SetUniformValue(0, ref ms_vUnitScreenMatrix);

            while (index2 < num1)
            {
                char ch = _Frase[index2];
                int charIndex = Font_GetArrayCode(_iFontID, ch);

                // Spaces draw no quad, but they still advance the pen by their row's advance
                // below.
                if (_Frase[index2] != 32)//32 = space
                {
                    // Position is pen plus glyph offset over the logical size: pen 100 and offset
                    // 2 with fSIZEX 544 give 102 / 544.
                    float num2 = (float)(x1 + ms_iCharData[_iFontID][charIndex][5]) / Graphics.fSIZEX;
                    float num3 = (float)(y1 + ms_iCharData[_iFontID][charIndex][4]) / Graphics.fSIZEY;
                    float num4 = (float)ms_iCharData[_iFontID][charIndex][1] / Graphics.fSIZEX;
                    float num5 = (float)ms_iCharData[_iFontID][charIndex][3] / Graphics.fSIZEY;

                    m_fVertices[0] = m_fVertices[3] = num2; // x
                    m_fVertices[1] = m_fVertices[7] = num3; // y
                    m_fVertices[6] = m_fVertices[9] = num2 + num4; // x + width
                    m_fVertices[4] = m_fVertices[10] = num3 + num5; // y + height

                    // UVs are atlas pixels divided by the atlas size.
                    float num6 = (float)ms_iCharData[_iFontID][charIndex][0] / (float)ms_vFont[_iFontID, index1].getTexture2D().Width;
                    float num7 = (float)ms_iCharData[_iFontID][charIndex][2] / (float)ms_vFont[_iFontID, index1].getTexture2D().Height;
                    float num8 = (float)ms_iCharData[_iFontID][charIndex][1] / (float)ms_vFont[_iFontID, index1].getTexture2D().Width;
                    float num9 = (float)ms_iCharData[_iFontID][charIndex][3] / (float)ms_vFont[_iFontID, index1].getTexture2D().Height;
                    ms_fTexcoords[0] = ms_fTexcoords[2] = num6; // textureX
                    ms_fTexcoords[1] = ms_fTexcoords[5] = num7; // textureY
                    ms_fTexcoords[4] = ms_fTexcoords[6] = num6 + num8; // textureX + textureWidth
                    ms_fTexcoords[3] = ms_fTexcoords[7] = num7 + num9; // textureY + textureHeigth
                    
                    vertexBuffer.SetVertices(0, m_fVertices);
                    vertexBuffer.SetVertices(1, ms_fTexcoords);
                    Graphics.ms_vGraphics.SetVertexBuffer(0, vertexBuffer);
                    Graphics.ms_vGraphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
                }

                // The accent is centred on the base glyph and raised by the capital lift: base
                // width 10 and accent width 4 put it at pen + 5 - 2 = pen + 3.
                if (ms_iApostrophe != 0)
                {
                    int num2 = x1 + (ms_iCharData[_iFontID][charIndex][1] >> 1) - (ms_iCharData[_iFontID][ms_iApostrophe][1] >> 1);

                    float num3 = (float)num2 / (float)Graphics.SIZEX;
                    float num4 = (float)(y1 + ms_iCharData[_iFontID][ms_iApostrophe][4] - ms_iApostropheExtraY) / (float)Graphics.SIZEY;
                    float num5 = (float)ms_iCharData[_iFontID][ms_iApostrophe][1] / (float)Graphics.SIZEX;
                    float num6 = (float)ms_iCharData[_iFontID][ms_iApostrophe][3] / (float)Graphics.SIZEY;

                    m_fVertices[0] = m_fVertices[3] = num3; // x
                    m_fVertices[1] = m_fVertices[7] = num4; // y
                    m_fVertices[6] = m_fVertices[9] = num3 + num5; // x + width
                    m_fVertices[4] = m_fVertices[10] = num4 + num6; // y + height

                    float num7 = (float)ms_iCharData[_iFontID][ms_iApostrophe][0] / (float)ms_vFont[_iFontID, index1].getTexture2D().Width;
                    float num8 = (float)ms_iCharData[_iFontID][ms_iApostrophe][2] / (float)ms_vFont[_iFontID, index1].getTexture2D().Height;
                    float num9 = (float)ms_iCharData[_iFontID][ms_iApostrophe][1] / (float)ms_vFont[_iFontID, index1].getTexture2D().Width;
                    float num10 = (float)ms_iCharData[_iFontID][ms_iApostrophe][3] / (float)ms_vFont[_iFontID, index1].getTexture2D().Height;
                    ms_fTexcoords[0] = ms_fTexcoords[2] = num7; // textureX
                    ms_fTexcoords[1] = ms_fTexcoords[5] = num8; // textureY
                    ms_fTexcoords[4] = ms_fTexcoords[6] = num7 + num9; // textureX + textureWidth
                    ms_fTexcoords[3] = ms_fTexcoords[7] = num8 + num10; // textureY + textureHeigth

                    vertexBuffer.SetVertices(0, m_fVertices);
                    vertexBuffer.SetVertices(1, ms_fTexcoords);
                    Graphics.ms_vGraphics.SetVertexBuffer(0, vertexBuffer);
                    Graphics.ms_vGraphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
                    ms_iApostrophe = 0;
                    ms_iApostropheExtraY = 0;
                }
                // Advance plus FNT_SPACINGX, the same step StringWidth sums, so anchored text
                // lines up.
                x1 += (int)ms_iCharData[_iFontID][charIndex][6] + (int)FntManager.FNT_SPACINGX[_iFontID];
                ++index2;
            }
        }

        /// <summary>
        /// Draws with a device font in up to three passes: shadow at its own offset, stroke offset
        /// by SHADOW_PIXELS, then the main colour, each cut to _iChars characters. Unlike DrawFont,
        /// VCENTER and BASELINE both apply when set together, and the anchor's column bits are
        /// ignored.
        /// </summary>
        private static void DrawSystemFont(Graphics _g, int _iFontID, string _Frase, int _iPosX, int _iPosY, int _iAnchor, int _iChars)
        {
            int maxLimit = _iChars >= 0 ? Math.Min(_iChars, _Frase.Length) : _Frase.Length;

            if ((_iAnchor & 1) != 0)
            {
                _iPosX -= FntManager.ms_SystemFont[_iFontID].stringWidth(_Frase) >> 1;
            }
            else if ((_iAnchor & 8) != 0)
            {
                _iPosX -= FntManager.ms_SystemFont[_iFontID].stringWidth(_Frase);
            }

            if ((_iAnchor & 2) != 0)
            {
                _iPosY -= (int)FntManager.FNTSYS_HEIGHT[_iFontID] >> 1;
            }

            if ((_iAnchor & FntManager.BASELINE) != 0)
            {
                _iPosY -= (int)FntManager.FNTSYS_BASELI[_iFontID];
            }

            if (FntManager.SYSTEM_SHADOW[_iFontID] != null)
            {
                _g.setColor(FntManager.SYSTEM_SHADOW[_iFontID][0]);
                _g.drawString(_Frase.Substring(0, maxLimit), _iPosX + FntManager.SYSTEM_SHADOW[_iFontID][1], _iPosY + FntManager.SYSTEM_SHADOW[_iFontID][2], 0);
            }

            if (FntManager.SYSTEM_STROKE[_iFontID] != null)
            {
                _g.setColor(FntManager.SYSTEM_STROKE[_iFontID][0]);
                _g.drawString(_Frase.Substring(0, maxLimit), _iPosX + FntManager.SHADOW_PIXELS, _iPosY + FntManager.SHADOW_PIXELS, 0);
            }

            _g.setColor(FntManager.SYSTEM_FONTS[_iFontID][2]);
            _g.drawString(_Frase.Substring(0, maxLimit), _iPosX, _iPosY, 0);
        }

        /// <summary>
        /// Returns the charset row for a code, or the last row when the code is absent. For the
        /// accented Latin ranges it returns the row of the plain letter and, as a side effect,
        /// stores the accent row in ms_iApostrophe for DrawFont: code 201 gives the row of "E" with
        /// accent APOSTROPHE_LATIN[1][1].
        /// </summary>
        public static int Font_GetArrayCode(int _iFontID, int _iCharCode)
        {
            // This lookup is replaced below for the accented ranges, so those characters are built
            // from letter plus accent even if the set holds a ready-made glyph.
            int num = FntManager.ms_zCharSet[_iFontID].IndexOf((char)_iCharCode);

            if (_iCharCode >= 192 && _iCharCode <= 196)
            {
                num = FntManager.ms_zCharSet[_iFontID].IndexOf("A");
                FntManager.ms_iApostrophe = FntManager.ms_zCharSet[_iFontID].IndexOf(FntManager.APOSTROPHE_LATIN[0][_iCharCode - 192]);
                FntManager.ms_iApostropheExtraY = FntManager.ms_iApostropheeCaseH;
            }
            else if (_iCharCode >= 200 && _iCharCode <= 203)
            {
                num = FntManager.ms_zCharSet[_iFontID].IndexOf("E");
                FntManager.ms_iApostrophe = FntManager.ms_zCharSet[_iFontID].IndexOf(FntManager.APOSTROPHE_LATIN[1][_iCharCode - 200]);
                FntManager.ms_iApostropheExtraY = FntManager.ms_iApostropheeCaseH;
            }
            else if (_iCharCode >= 204 && _iCharCode <= 207)
            {
                num = FntManager.ms_zCharSet[_iFontID].IndexOf("I");
                FntManager.ms_iApostrophe = FntManager.ms_zCharSet[_iFontID].IndexOf(FntManager.APOSTROPHE_LATIN[1][_iCharCode - 204]);
                FntManager.ms_iApostropheExtraY = FntManager.ms_iApostropheeCaseH;
            }
            else if (_iCharCode >= 210 && _iCharCode <= 214)
            {
                num = FntManager.ms_zCharSet[_iFontID].IndexOf("O");
                FntManager.ms_iApostrophe = FntManager.ms_zCharSet[_iFontID].IndexOf(FntManager.APOSTROPHE_LATIN[0][_iCharCode - 210]);
                FntManager.ms_iApostropheExtraY = FntManager.ms_iApostropheeCaseH;
            }
            else if (_iCharCode >= 217 && _iCharCode <= 220)
            {
                num = FntManager.ms_zCharSet[_iFontID].IndexOf("U");
                FntManager.ms_iApostrophe = FntManager.ms_zCharSet[_iFontID].IndexOf(FntManager.APOSTROPHE_LATIN[1][_iCharCode - 217]);
                FntManager.ms_iApostropheExtraY = FntManager.ms_iApostropheeCaseH;
            }
            else if (_iCharCode >= 224 && _iCharCode <= 228)
            {
                // Lower-case ranges leave ms_iApostropheExtraY as it is, which is 0 after the
                // reset in DrawFont or StringWidth, so their accents sit at the glyph's own
                // offset.
                num = FntManager.ms_zCharSet[_iFontID].IndexOf("a");
                FntManager.ms_iApostrophe = FntManager.ms_zCharSet[_iFontID].IndexOf(FntManager.APOSTROPHE_LATIN[0][_iCharCode - 224]);
            }
            else if (_iCharCode >= 232 && _iCharCode <= 235)
            {
                num = FntManager.ms_zCharSet[_iFontID].IndexOf("e");
                FntManager.ms_iApostrophe = FntManager.ms_zCharSet[_iFontID].IndexOf(FntManager.APOSTROPHE_LATIN[1][_iCharCode - 232]);
            }
            else if (_iCharCode >= 236 && _iCharCode <= 239)
            {
                num = FntManager.ms_zCharSet[_iFontID].IndexOf("i");
                FntManager.ms_iApostrophe = FntManager.ms_zCharSet[_iFontID].IndexOf(FntManager.APOSTROPHE_LATIN[1][_iCharCode - 236]);
            }
            else if (_iCharCode >= 242 && _iCharCode <= 246)
            {
                num = FntManager.ms_zCharSet[_iFontID].IndexOf("o");
                FntManager.ms_iApostrophe = FntManager.ms_zCharSet[_iFontID].IndexOf(FntManager.APOSTROPHE_LATIN[0][_iCharCode - 242]);
            }
            else if (_iCharCode >= 249 && _iCharCode <= 252)
            {
                num = FntManager.ms_zCharSet[_iFontID].IndexOf("u");
                FntManager.ms_iApostrophe = FntManager.ms_zCharSet[_iFontID].IndexOf(FntManager.APOSTROPHE_LATIN[1][_iCharCode - 249]);
            }
            if (num == -1)
                num = FntManager.ms_zCharSet[_iFontID].Length - 1;

            return num;
        }

        public static void SetFontType(int _iType)
        {
            FntManager.ms_iFontType = _iType;
        }

        public static int GetFontType()
        {
            return FntManager.ms_iFontType;
        }

        private static bool IsGfxFontWritable(string _zString)
        {
            // True for the graphic font type with a first character below 256, the same test
            // DrawFont uses to stay on IDs 0 to 2.
            return FntManager.ms_iFontType == 1 && (int)_zString[0] < 256;
        }

        /// <summary>
        /// Draws the lines in ms_zDrawRectFontStr, one _iFontSpacingY apart. _iTextArray is split
        /// first only when _bCalculateStrings is set; otherwise the lines and line count of the
        /// last SplitString call are reused.
        /// </summary>
        public static void DrawFontInRectangle(Graphics _g, int _iFontID, string[] _iTextArray, int _iPosX, int _iPosY, int _iW, int _iFontSpacingY, int _iFontAnchor, int _iBoxAnchorY, int _iChars, bool _bCalculateStrings)
        {
            FntManager.ms_iDrawRectChars = 0;
            if (_iChars < 0)
                _iChars = 999;

            FntManager.ms_iDrawRectY = _iPosY;
            if (_bCalculateStrings)
                FntManager.ms_iDrawRectFontLines = FntManager.SplitString(_iTextArray, _iW, _iFontID);

            // BASELINE lifts the block by its full height and VCENTER by half. The shift binds
            // after the product, so spacing 20 with 3 lines gives 60 or 30.
            if ((_iBoxAnchorY & FntManager.BASELINE) != 0)
            {
                FntManager.ms_iDrawRectY -= _iFontSpacingY * (int)FntManager.ms_iDrawRectFontLines;
            }
            else if ((_iBoxAnchorY & 2) != 0)
            {
                FntManager.ms_iDrawRectY -= _iFontSpacingY * (int)FntManager.ms_iDrawRectFontLines >> 1;
            }

            if (FntManager.ms_zDrawRectFontStr == null || _iChars == 0)
                return;

            int num1 = FntManager.ms_iDrawRectY;
            for (int index = 0; index < FntManager.ms_zDrawRectFontStr.Length; ++index)
            {
                if (FntManager.ms_zDrawRectFontStr[index] == null)
                    break;

                // Each line counts one less than its length. With lines of 6 and 5 characters and
                // _iChars 7, the first reaches 5 and is drawn whole; the second reaches 9 and gets
                // 5 - 1 - (9 - 7) = 2 characters, then drawing stops.
                FntManager.ms_iDrawRectChars += FntManager.ms_zDrawRectFontStr[index].Length - 1;

                if (_iChars >= FntManager.ms_iDrawRectChars)
                {
                    // Empty lines are not drawn but still take their spacing.
                    if (!FntManager.ms_zDrawRectFontStr[index].Equals(""))
                        FntManager.DrawFont(_g, _iFontID, FntManager.ms_zDrawRectFontStr[index], _iPosX, num1, _iFontAnchor, -1);
                }
                else
                {
                    if (!FntManager.ms_zDrawRectFontStr[index].Equals(""))
                        FntManager.DrawFont(_g, _iFontID, FntManager.ms_zDrawRectFontStr[index], _iPosX, num1, _iFontAnchor, FntManager.ms_zDrawRectFontStr[index].Length - 1 - (FntManager.ms_iDrawRectChars - _iChars));
                    break;
                }
                num1 += _iFontSpacingY;
            }
        }

        /// <summary>
        /// Works like the first overload, but the strings to split are picked from _iTextArray
        /// through _iIndexArray. The negative-count check comes after anchoring, which does not
        /// read it.
        /// </summary>
        public static void DrawFontInRectangle(Graphics _g, int _iFontID, string[] _iTextArray, short[] _iIndexArray, int _iPosX, int _iPosY, int _iW, int _iFontSpacingY, int _iFontAnchor, int _iBoxAnchorY, int _iChars, bool _bCalculateStrings)
        {
            FntManager.ms_iDrawRectChars = 0;
            FntManager.ms_iDrawRectY = _iPosY;

            if (_bCalculateStrings)
            {
                string[] _zTextArray = new string[_iIndexArray.Length];
                for (int index = 0; index < _iIndexArray.Length; ++index)
                    _zTextArray[index] = _iTextArray[(int)_iIndexArray[index]];
                FntManager.ms_iDrawRectFontLines = FntManager.SplitString(_zTextArray, _iW, _iFontID);
            }

            if ((_iBoxAnchorY & FntManager.BASELINE) != 0)
            {
                FntManager.ms_iDrawRectY -= _iFontSpacingY * (int)FntManager.ms_iDrawRectFontLines;
            }
            else if ((_iBoxAnchorY & 2) != 0)
            {
                FntManager.ms_iDrawRectY -= _iFontSpacingY * (int)FntManager.ms_iDrawRectFontLines >> 1;
            }

            if (_iChars < 0)
                _iChars = 999;

            if (FntManager.ms_zDrawRectFontStr == null || _iChars == 0)
                return;

            int num1 = FntManager.ms_iDrawRectY;
            for (int index = 0; index < FntManager.ms_zDrawRectFontStr.Length; ++index)
            {
                if (FntManager.ms_zDrawRectFontStr[index] == null)
                    break;
                
                FntManager.ms_iDrawRectChars += FntManager.ms_zDrawRectFontStr[index].Length - 1;

                if (_iChars >= FntManager.ms_iDrawRectChars)
                {
                    if (!FntManager.ms_zDrawRectFontStr[index].Equals(""))
                        FntManager.DrawFont(_g, _iFontID, FntManager.ms_zDrawRectFontStr[index], _iPosX, num1, _iFontAnchor, -1);
                }
                else
                {
                    if (!FntManager.ms_zDrawRectFontStr[index].Equals(""))
                        FntManager.DrawFont(_g, _iFontID, FntManager.ms_zDrawRectFontStr[index], _iPosX, num1, _iFontAnchor, FntManager.ms_zDrawRectFontStr[index].Length - 1 - (FntManager.ms_iDrawRectChars - _iChars));
                    break;
                }
                num1 += _iFontSpacingY;
            }
        }

        /// <summary>
        /// Picks texts by index, then wraps them as the other overload does.
        /// </summary>
        public static byte SplitString(string[] _zTextArray, short[] _iTextIndex, int _iWidth, int _iFontID)
        {
            string[] _iTextArray = new string[_iTextIndex.Length];

            for (int index = 0; index < _iTextArray.Length; ++index)
                _iTextArray[index] = _zTextArray[(int)_iTextIndex[index]];

            return FntManager.SplitString(_iTextArray, _iWidth, _iFontID);
        }

        /// <summary>
        /// Greedy word wrap: each input string starts a new line, and a line may end after a break
        /// character while it is narrower than _iWidth. The lines go to ms_zDrawRectFontStr and
        /// their count is returned. For language "ja" the fonts three IDs on are measured and nine
        /// listed characters are breaks; otherwise codes 32 and 47 are.
        /// </summary>
        public static byte SplitString(string[] _iTextArray, int _iWidth, int _iFontID)
        {
            bool flag1 = TxtManager.ms_zLanguage.Equals("ja");
            
            if (flag1 && _iFontID < 3)
                _iFontID += 3;

            int num1 = 0;
            int index1 = 0;
            int num2 = 0;
            int index2 = 0;
            int num3 = 0;
            byte num4 = 0;
            FntManager.ms_iDrawRectFontLetters = (short)0;

            // Clearing all 32 slots makes the first null mark the end for DrawFontInRectangle.
            for (int index3 = 0; index3 < FntManager.ms_zDrawRectFontStr.Length; ++index3)
                FntManager.ms_zDrawRectFontStr[index3] = (string)null;

            while (index2 < _iTextArray.Length)
            {
                string str = _iTextArray[index2];

                // num1 walks the string, index1 is where the open line starts, num2 is the end
                // after the last break that still fit, and num3 is the width from index1 through
                // num1.
                while (str != null && num1 < str.Length)
                {
                    bool flag2;
                    if (flag1)
                    {
                        char ch = str[num1];
                        flag2 = ((int)ch == 12288 || (int)ch == 12399 || ((int)ch == 12395 || (int)ch == 12364) || ((int)ch == 12434 || (int)ch == 12398) || ((int)ch == 12420 || (int)ch == 12290)) || (int)str[num1] == 12289;
                    }
                    else
                        flag2 = (int)str[num1] == 32 || (int)str[num1] == 47;

                    // Width is measured only at break characters and at the last character.
                    if (flag2 || num1 + 1 == str.Length)
                        num3 = index1 < num1 + 1 ? FntManager.StringWidth(_iFontID, str.Substring(index1, num1 - index1 + 1)) : 0;

                    if ((flag2 || num1 + 1 == str.Length) && num3 < _iWidth)
                        num2 = num1 + 1;

                    // Trace with width 50, glyphs 10 wide and no spacing, on "ab cd". At the
                    // space, "ab " measures 30, so num2 = 3. At the last "d", "ab cd" measures 50,
                    // which is not under 50, so "ab " is emitted with index1 = 3, and the step
                    // below emits "cd".
                    if (flag2 && num3 >= _iWidth || num1 + 1 == str.Length)
                    {
                        // When no break fitted, the line is cut just before the current character.
                        if (index1 == num2)
                            num2 = num1;
                        if (index1 == num2)
                            num2 = num1;
                        FntManager.ms_zDrawRectFontStr[(int)num4] = str.Substring(index1, num2 - index1);
                        FntManager.ms_iDrawRectFontLetters += (short)(num2 - index1);
                        ++num4;
                        index1 = num2;
                        num2 = num1 + 1;
                    }
                    ++num1;

                    // Emits whatever remains once the string is consumed. If the last line was
                    // already emitted, index1 equals num1 and nothing is added.
                    if (num1 >= str.Length && index1 < num1)
                    {
                        FntManager.ms_zDrawRectFontStr[(int)num4] = str.Substring(index1, num1 - index1);
                        FntManager.ms_iDrawRectFontLetters += (short)(num1 - index1);
                        ++num4;
                    }
                }
                ++index2;
                num1 = 0;
                index1 = 0;
                num2 = 0;
                num3 = 0;
            }

            FntManager.ms_iDrawRectFontLines = num4;
            return num4;
        }
    }
}
