using System;
using javax.microedition.lcdui;
using Xunit;

namespace WingWarriors.Tests
{
    public class FntManagerTests
    {
        private Graphics m_vGraphics = new Graphics();

        public FntManagerTests()
        {
            FntManager.InitFontManager();
            TxtManager.ms_zLanguage = "en";
        }

        // Where the last glyph quad that DrawFont sent starts, in logical pixels.
        private static int LastGlyphX() { return (int)Math.Round(FntManager.m_fVertices[0] * Graphics.fSIZEX); }
        private static int LastGlyphY() { return (int)Math.Round(FntManager.m_fVertices[1] * Graphics.fSIZEY); }

        [Fact]
        public void StringWidthSumsAdvancesAndSpacingAsDrawFontStepsThePen()
        {
            Assert.Equal(2 * FntManager.StringWidth(0, "a") + FntManager.StringWidth(0, "W"), FntManager.StringWidth(0, "aWa"));
            FntManager.DrawFont(m_vGraphics, 0, "aW", 0, 0, 0, -1);
            Assert.Equal(FntManager.StringWidth(0, "a"), LastGlyphX());
            // An accented letter is its base letter plus an accent glyph that does not widen it.
            Assert.Equal(FntManager.StringWidth(0, "E"), FntManager.StringWidth(0, "É"));
        }

        [Fact]
        public void SplitStringWrapsAtSpacesWithinTheWidthAndCountsLines()
        {
            string zText = "aaaa bbbb cccc dddd";
            int iWidth = FntManager.StringWidth(FntManager.SPLIT_COUNTLINES, "aaaa bbbb ") + 1;
            Assert.Equal(3, FntManager.SplitString(new string[] { zText, "ee" }, iWidth, FntManager.SPLIT_COUNTLINES));
            Assert.Equal(zText.Length + 2, FntManager.ms_iDrawRectFontLetters);
        }

        [Fact]
        public void JapaneseSplitsAfterParticlesMeasuredWithTheJapaneseFont()
        {
            TxtManager.ms_zLanguage = "ja";
            int iWidth = FntManager.StringWidth(FntManager.SPLIT_COUNTLINES + 3, "あああは") + 1;
            Assert.Equal(3, FntManager.SplitString(new string[] { "あああはいはううう" }, iWidth, FntManager.SPLIT_COUNTLINES));
        }

        [Fact]
        public void DrawFontInRectangleStopsTheRevealPartWay()
        {
            // Each line counts its length minus one: "abc" 2, "defg" 3, so 4 characters stop after "de".
            FntManager.DrawFontInRectangle(m_vGraphics, 0, new string[] { "abc", "defg" }, 0, 0, 500, 30, 0, 0, 4, true);
            Assert.Equal(FntManager.StringWidth(0, "d"), LastGlyphX());
            Assert.Equal(30, LastGlyphY());
        }

        [Fact]
        public void ALetterWiderThanItsBoxLeavesAnEmptyLineThatIsNotDrawn()
        {
            // The wrap cuts before the letter, so the first line is empty; the ending draws through this overload.
            FntManager.DrawFontInRectangle(m_vGraphics, 0, new string[] { "a" }, new short[] { 0 }, 0, 0, 1, 30, 0, 0, -1, true);
            Assert.Equal("", Device.Private<string[]>(typeof(FntManager), "ms_zDrawRectFontStr")[0]);
            Assert.Equal(30, LastGlyphY());
        }

        [Fact]
        public void SystemFontTextShorterThanTenCharactersIsDrawn()
        {
            Assert.Equal(0, FntManager.DrawTextCCJK(m_vGraphics, "GO", 100, FntManager.ms_vMainFont, 0xFFFFFFFF, 0xFF000000));
        }
    }
}
