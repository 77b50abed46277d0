using System.IO;
using Xunit;

namespace WingWarriors.Tests
{
    public class GfxManagerTests
    {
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
        public void MissingImageFileReachesTheCaller()
        {
            Assert.Throws<FileNotFoundException>(() => GfxManager.LoadGraphics(new int[] { 3, 16 }));
        }
    }
}
