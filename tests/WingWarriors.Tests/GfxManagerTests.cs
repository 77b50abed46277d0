/*
 * Checks image loading and a few Graphics drawing paths. Loading a screen's image list keeps
 * images it shares with the last screen and drops the others. Sizes come from the PNG files, and a
 * missing file throws out to the caller. Round rectangles with full-size arcs give a circle, and
 * text drawn after a rotated image gets the plain unit-screen matrix back.
 */
using System.IO;
using javax.microedition.lcdui;
using Sce.PlayStation.Core;
using Xunit;

namespace WingWarriors.Tests
{
    public class GfxManagerTests
    {
        /// <summary>
        /// Reads a big-endian 32-bit value from a PNG. The IHDR chunk puts the width at byte 16 and
        /// the height at byte 20.
        /// </summary>
        static int PngHeader(int _iId, int _iOffset)
        {
            byte[] vData = File.ReadAllBytes("/Application/resources/gfx/" + _iId + ".png");
            return vData[_iOffset] << 24 | vData[_iOffset + 1] << 16 | vData[_iOffset + 2] << 8 | vData[_iOffset + 3];
        }

        [Fact]
        public void ScreenLoadsItsImagesAtTheirFilesSizesAndDropsTheOthers()
        {
            GfxManager.LoadGraphics(new int[] { 3, 1 });
            javax.microedition.lcdui.Image vCommon = GfxManager.ms_vImages[3];
            GfxManager.LoadGraphics(new int[] { 3, 0, 2 });
            // Image 3 is in both lists, so the same object is kept rather than reloaded, while
            // image 1 is absent from the second list and is released.
            Assert.Same(vCommon, GfxManager.ms_vImages[3]);
            Assert.Null(GfxManager.ms_vImages[1]);
            foreach (int iId in new int[] { 3, 0, 2 })
            {
                Assert.Equal(PngHeader(iId, 16), GfxManager.ms_vImages[iId].getWidth());
                Assert.Equal(PngHeader(iId, 20), GfxManager.ms_vImages[iId].getHeight());
                Assert.Equal(GfxManager.IMG_SIZEY[iId], GfxManager.ms_iGfxData[iId, 1]);
            }
        }

        [Fact]
        public void RoundRectWithArcsAsLargeAsItselfIsTheUnitCircleScaled()
        {
            Graphics vGraphics = new Graphics();
            // Each pair draws an ordinary round rectangle first. The second shape's arcs equal its
            // size, leaving no straight edge, and its first vertex coordinate must be 1 as on the
            // unit circle, for the outline and the fill alike.
            vGraphics.fillRoundRect(0, 0, 40, 40, 10, 10);
            vGraphics.drawRoundRect(10, 10, 20, 20, 20, 20);
            Assert.Equal(1f, Graphics.ms_vGraphics.VertexBuffers[0].Streams[0][0]);
            vGraphics.fillRoundRect(0, 0, 40, 40, 10, 10);
            vGraphics.fillRoundRect(10, 10, 20, 20, 20, 20);
            Assert.Equal(1f, Graphics.ms_vGraphics.VertexBuffers[0].Streams[0][0]);
        }

        [Fact]
        public void TextAfterARotatedImageKeepsNoneOfItsMatrix()
        {
            Graphics vGraphics = new Graphics();
            vGraphics.setImageAngle(90);
            vGraphics.drawImage(Image.createImage(8, 8), 100, 100, 0);
            vGraphics.drawString("A", 0, 0, 0);
            // Unit x maps as 2x - 1 and unit y as 1 - 2y, so 0.5 goes to 0, with no rotation or
            // translation left from the image.
            Assert.Equal(new Matrix4(2, 0, 0, 0, 0, -2, 0, 0, 0, 0, 1, 0, -1, 1, 0, 1), Graphics.ms_vUnitScreenMatrix);
        }

        [Fact]
        public void MissingImageFileReachesTheCaller()
        {
            // File 16 does not exist, and the FileNotFoundException passes through LoadGraphics.
            Assert.Throws<FileNotFoundException>(() => GfxManager.LoadGraphics(new int[] { 3, 16 }));
        }
    }
}
