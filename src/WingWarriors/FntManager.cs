/*
 * Draws text one character at a time at a fixed 9-unit pitch, with an optional one-pixel shadow.
 * Short strings are centred around the given offset. A string with a space at index 1 to 10 is
 * split at the last such space and the two parts are drawn by recursive calls. Also estimates a
 * text length from half of each character's width.
 */
using System;

using midp = javax.microedition;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace WingWarriors
{
    public partial class FntManager
    {
        public static midp.lcdui.Font ms_vMainFont;


        /// <summary>
        /// Shorthand that always draws the shadow.
        /// </summary>
        public static int DrawTextCCJK(midp.lcdui.Graphics _vGraphics, String _sStrText, int _iOffset, midp.lcdui.Font _vFont, uint _uMainColor, uint _uShadowColor)
        {
            return DrawTextCCJK(_vGraphics, _sStrText, _iOffset, _vFont, _uMainColor, _uShadowColor, true);
        }

        public static int DrawTextCCJK(midp.lcdui.Graphics _vGraphics, String _sStrText, int _iOffset, midp.lcdui.Font _vFont, uint _uMainColor, uint _uShadowColor, bool _iDrawShadow)
        {
            int iTextLength = _vFont.stringWidth(_sStrText, _sStrText);
            int iSpacePos = 0;

            // Finds the last space at an index from 1 to 10 that lies within the string.
            for (int i = 1; i < 11; i++)
            {
                if (i < _sStrText.Length)
                {
                    if (_sStrText.Substring(i, 1).Equals(" ")) iSpacePos = i;
                }//if
            }//for
            // Example: "HELLO WORLD" has its last space at index 5, so "HELLO" is drawn with
            // offset -45 and "WORLD" with offset 54. Each part is searched for spaces again and
            // always drawn with a shadow.
            if (iSpacePos != 0)
            {
                DrawTextCCJK(_vGraphics, _sStrText.Substring(0, iSpacePos), -iSpacePos * 9, _vFont, _uMainColor, _uShadowColor);
                DrawTextCCJK(_vGraphics, _sStrText.Substring(iSpacePos + 1, _sStrText.Length - (iSpacePos + 1)), (iSpacePos + 1) * 9, _vFont, _uMainColor, _uShadowColor);
                return _sStrText.Length - (iSpacePos + 1) * 9;
            }//if

            // Strings under ten characters are centred by half their measured width; lengths 10,
            // 11, 13 and 14 use fixed shifts, and any other length is drawn from the offset
            // unchanged.
            switch( _sStrText.Length )
            {
            case 0: case 1: case 2: case 3: case 4: case 5: case 6: case 7: case 8: case 9:
                _iOffset -= iTextLength / 2;
                break;
            case 10:
                _iOffset -= 46;
                break;
            case 11:
                _iOffset -= 49;
                break;

            case 13:
                _iOffset -= 50;
                break;

            case 14:
                _iOffset -= 55;
                break;
            }//switch

            // Each character is drawn at y 0 and its shadow at (+1, 1), and the x position
            // advances 9 units whatever the glyph's real width.
            for (int i = 0; i < _sStrText.Length; i++)
            {
                _vGraphics.setColor(0);
                if (_iDrawShadow)
                {
                    _vGraphics.setColor(_uShadowColor);
                    _vGraphics.drawString(_sStrText.Substring(i, 1), _iOffset + 1, 1, 0);
                }
                _vGraphics.setColor(_uMainColor);
                _vGraphics.drawString(_sStrText.Substring(i, 1), _iOffset, 0, 0);
                
                _iOffset += 9;
            }//for

            return 0;
        }//DrawTextCCJK
        
        public static int GetRollingLength(String _sStrText, midp.lcdui.Font _vFont)
        {
            int iLength = 0;
            for (int i = 0; i < _sStrText.Length; i++)
            {
                // Each character adds half its measured width, rounded down, so a 25-wide glyph
                // adds 12.
                iLength += _vFont.charWidth(_sStrText.Substring(i, 1)[0]) / 2;
            }//for
            return iLength;
        }//GetRollingLength
    }//class
}//namespace
