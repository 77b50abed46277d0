/*
 * Drives the whole program through Device to check four things. Saved records must survive a
 * restart, even one in another locale. A script file, replayed line by line from a clean start,
 * must reach a stage and end back at the main menu. An unsupported locale must fall back to the
 * first language, and the right stick must work in menus and stages. The font's unit-space matrix
 * must also agree with the pixel projection.
 */
using System.IO;
using Sce.PlayStation.Core;
using javax.microedition.lcdui;
using Xunit;

namespace WingWarriors.Tests
{
    public class GameFlowTests
    {
        [Fact]
        public void ReadmeScriptStartsWithSavedDataThenPlaysAStageAndQuits()
        {
            Device.ClearSaves();
            Device.Start();
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_MAIN, "Start");
            // Writes all three records: WWRECDAT after the scores, WWPLYDAT after the highest
            // stage, and WWSYSDAT after sound and language. A language of -1 is saved, so the next
            // start must choose it from the locale.
            ModeMenu.ms_iScores[0, 0] = 77777;
            ModeMenu.ms_zScores[0, 0] = "SAVED";
            RmsManager.RmsSaveData("WWRECDAT");
            ModeMenu.ms_iHiStage = 1;
            RmsManager.RmsSaveData("WWPLYDAT");
            SndManager.ms_bSound = false;
            TxtManager.ms_iLanguage = -1;
            RmsManager.RmsSaveData("WWSYSDAT");

            // Start resets the highest stage to 0 and sound to on, so the stage and sound checks
            // below pass only if the saves were read back.
            Device.Start("es-ES");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_MAIN, "Start");
            Assert.Equal(77777, ModeMenu.ms_iScores[0, 0]);
            Assert.Equal("SAVED", ModeMenu.ms_zScores[0, 0]);
            Assert.Equal(1, ModeMenu.ms_iHiStage);
            Assert.False(SndManager.ms_bSound);
            Assert.Equal("/es.lng", TxtManager.ms_zLanguageTextFile[TxtManager.ms_iLanguage]);
            Assert.Equal("JUGAR", TxtManager.ms_vText[TxtManager.TXT_PLAY]);

            Device.ClearSaves();
            // Walks up from the test binary's folder until a parent holds script.txt.
            string zDir = System.AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(zDir, "script.txt"))) zDir = Path.GetDirectoryName(zDir);
            bool bPlayed = false;
            Device.Start();
            foreach (string zLine in File.ReadAllLines(Path.Combine(zDir, "script.txt")))
            {
                // Each script line is its own Play call, so a leading count repeats that line.
                // bPlayed keeps whether any line left the game playing, because the script
                // finishes back at the main menu.
                Device.Play(zLine);
                bPlayed |= AppMain.ms_iState == AppMain.ST_GAME_PLAYING;
            }
            Assert.True(bPlayed);
            Assert.Equal(1, ModeMenu.ms_iCharIndex);
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);
        }

        [Fact]
        public void UnknownLocaleStartsInTheFirstListedLanguage()
        {
            Device.ClearSaves();
            // No language file matches fr-FR, so the start falls back to index 0, English.
            Device.Start("fr-FR");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_MAIN, "Start");
            Assert.Equal(0, TxtManager.ms_iLanguage);
            Assert.Equal("PLAY", TxtManager.ms_vText[TxtManager.TXT_PLAY]);
        }

        [Fact]
        public void RightStickPushPicksAMenuRowAndFliesTheShip()
        {
            Device.ClearSaves();
            Device.Start();
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_MAIN, "Start");
            // Frames run 5 + 1 + 1 + 1 = 8. As with touch, the stick's axes turn with the screen,
            // so stick x 1 is logical down and marks the Options row.
            Device.Play("5 stick 1 0", "", "Circle", "");
            Assert.Equal(AppMain.ST_MENU_OPTIONS, AppMain.ms_iState);

            Device.NewGame();
            int iX = Device.Private<int>(typeof(ModeGame), "ms_iCharX"), iY = Device.Private<int>(typeof(ModeGame), "ms_iCharY");
            // Stick (0.2, -1) raises logical y by the x part and logical x by minus the y part.
            // Both coordinates grow, and stick (0, 1) then moves x back.
            Device.Play("10 stick 0.2 -1");
            Assert.True(Device.Private<int>(typeof(ModeGame), "ms_iCharX") > iX);
            Assert.True(Device.Private<int>(typeof(ModeGame), "ms_iCharY") > iY);
            iX = Device.Private<int>(typeof(ModeGame), "ms_iCharX");
            Device.Play("10 stick 0 1");
            Assert.True(Device.Private<int>(typeof(ModeGame), "ms_iCharX") < iX);
        }

        [Fact]
        public void DrawFontsMatrixTakesUnitCoordinatesWhereTheProjectionTakesPixels()
        {
            Device.Start();
            // A matrix times a translation to a point holds where it takes that point in M41, M42.
            Matrix4 vUnit = FntManager.ms_vUnitScreenMatrix * Matrix4.Translation(0.5f, 0.5f, 0), vPixel = Graphics.projectionMatrix * Matrix4.Translation(272, 480, 0);
            // Unit (0.5, 0.5) must land where pixel (272, 480) does, the centre of the 544 by 960
            // screen. Equality is checked to 4 decimal places.
            Assert.Equal(vPixel.M41, vUnit.M41, 4);
            Assert.Equal(vPixel.M42, vUnit.M42, 4);
            vUnit = FntManager.ms_vUnitScreenMatrix * Matrix4.Translation(1, 1, 0);
            vPixel = Graphics.projectionMatrix * Matrix4.Translation(544, 960, 0);
            Assert.Equal(vPixel.M41, vUnit.M41, 4);
            Assert.Equal(vPixel.M42, vUnit.M42, 4);
        }
    }
}
