using System.Reflection;
using Xunit;

namespace WingWarriors.Tests
{
    public class MenuJobTests
    {
        /// <summary>A private ModeMenu field, as the page-turning screens keep their page there.</summary>
        static int Field(string _zName)
        {
            return (int)typeof(ModeMenu).GetField(_zName, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>Presses each key on a frame of its own, then a blank frame, in which a requested state starts.</summary>
        static void Press(params string[] _zKeys)
        {
            foreach (string zKey in _zKeys) Device.Play(zKey, "");
        }

        static void ToMainMenu(string _zLocale = "en-US")
        {
            Device.Start(_zLocale);
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_MAIN, "Start");
        }

        [Fact]
        public void MainMenuLeadsToPlayOptionsHelpAboutAndBack()
        {
            Device.ClearSaves();
            ToMainMenu();
            Assert.Equal(4, Menu.ms_iNumOptions);
            Press("Circle");
            Assert.Equal(AppMain.ST_MENU_PLAYMENU, AppMain.ms_iState);
            Press("Cross");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);
            Press("Down", "Circle");
            Assert.Equal(AppMain.ST_MENU_OPTIONS, AppMain.ms_iState);
            Press("Cross");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);
            Assert.Equal(0, Menu.ms_iMarkedOption);
            Press("Down", "Down", "Circle");
            Assert.Equal(AppMain.ST_MENU_HELP, AppMain.ms_iState);
            Press("Cross");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);
            Assert.Equal(2, Menu.ms_iMarkedOption);
            Press("Down", "Circle");
            Assert.Equal(AppMain.ST_MENU_ABOUT, AppMain.ms_iState);
            Press("Start");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);
            Assert.Equal(3, Menu.ms_iMarkedOption);
        }

        [Fact]
        public void TouchTapsRowsSwipesAHelpPageGoesBackAndEntersTheCheat()
        {
            Device.ClearSaves();
            Game.ms_bResetScreenTouch = false; // as a new process has it: a page turned by key leaves touches off until a finger lifts
            ToMainMenu();
            // Physical (x, y) is logical (544 - y, x): the Help row is centred on logical y 558.
            Device.Play("touch 558 272", "", "");
            Assert.Equal(AppMain.ST_MENU_HELP, AppMain.ms_iState);
            Device.Play("touch 500 144", "touch 500 344", "");
            Assert.Equal(1, Field("ms_iHelpPage"));
            Device.Play("touch 920 40", "", "");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);

            // About's cheat zones: up above the box, down below it, left and right beside it.
            ModeMenu.ms_bCheatMode = false;
            try
            {
                Device.Play("touch 665 272", "", "");
                Assert.Equal(AppMain.ST_MENU_ABOUT, AppMain.ms_iState);
                for (int i = 0; i < 3; i++) Press("touch 120 272", "touch 840 272", "touch 480 476", "touch 480 68");
                Assert.True(ModeMenu.ms_bCheatMode);
            }
            finally
            {
                ModeMenu.ms_bCheatMode = false;
            }
        }

        [Fact]
        public void LanguageRowChangesTheTextsSavesThemAndTheNextStartReadsThemBack()
        {
            Device.ClearSaves();
            ToMainMenu();
            Assert.Equal("PLAY", TxtManager.ms_vText[TxtManager.TXT_PLAY]);
            Press("Down", "Circle", "Circle");
            Assert.Equal(AppMain.ST_MENU_LANGUAGE, AppMain.ms_iState);
            Assert.Equal(4, Menu.ms_iNumOptions);
            Assert.Equal(0, Menu.ms_iMarkedOption);
            Press("Down", "Circle");
            Assert.Equal(AppMain.ST_MENU_OPTIONS, AppMain.ms_iState);
            Assert.Equal("/es.lng", TxtManager.ms_zLanguageTextFile[TxtManager.ms_iLanguage]);
            Assert.Equal("JUGAR", TxtManager.ms_vText[TxtManager.TXT_PLAY]);

            ToMainMenu();
            Assert.Equal(1, TxtManager.ms_iLanguage);
            Assert.Equal("JUGAR", TxtManager.ms_vText[TxtManager.TXT_PLAY]);
        }

        [Fact]
        public void HelpAndAboutPagesTurnAndTheAboutSequenceUnlocksThePlayMenu()
        {
            Device.ClearSaves();
            ModeMenu.ms_iHiStage = 0; // as a new process has them, with no saved progress
            ModeMenu.ms_bCheatMode = false;
            try
            {
                ToMainMenu();
                Press("Down", "Down", "Circle", "Right", "Square");
                Assert.Equal(2, Field("ms_iHelpPage"));
                Press("Left");
                Assert.Equal(1, Field("ms_iHelpPage"));
                Press("Right", "Right");
                Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);

                Press("Down", "Circle", "Square");
                Assert.Equal(AppMain.ST_MENU_ABOUT, AppMain.ms_iState);
                Assert.Equal(1, Field("ms_iAboutPage"));
                for (int i = 0; i < 3; i++) Press("Up", "Down", "Left", "Right");
                Assert.True(ModeMenu.ms_bCheatMode);
                Press("Cross", "Down", "Circle");
                Assert.Equal(AppMain.ST_MENU_PLAYMENU, AppMain.ms_iState);
                Assert.Equal(4, Menu.ms_iNumOptions);
            }
            finally
            {
                ModeMenu.ms_bCheatMode = false;
            }
        }
    }
}
