/*
 * Walks the main menu and its submenus with buttons and touch. It checks which row stays marked on
 * coming back and that a language choice changes the texts, is saved and is read on the next
 * start. It also checks how help and about pages turn and that the up, down, left, right sequence
 * on About sets cheat mode, which opens the play menu. Each key line is followed by an empty one,
 * so every key is a fresh press.
 */
using Xunit;

namespace WingWarriors.Tests
{
    public class MenuJobTests
    {
        /// <summary>
        /// Saves are not cleared here, so a second call sees whatever the first session saved.
        /// </summary>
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
            Device.Play("Circle", "");
            Assert.Equal(AppMain.ST_MENU_PLAYMENU, AppMain.ms_iState);
            Device.Play("Cross", "");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);
            Device.Play("Down", "", "Circle", "");
            // Down moves the mark from row 0, Play, to row 1, Options.
            Assert.Equal(AppMain.ST_MENU_OPTIONS, AppMain.ms_iState);
            Device.Play("Cross", "");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);
            Assert.Equal(0, Menu.ms_iMarkedOption);
            Device.Play("Down", "", "Down", "", "Circle", "");
            Assert.Equal(AppMain.ST_MENU_HELP, AppMain.ms_iState);
            Device.Play("Cross", "");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);
            Assert.Equal(2, Menu.ms_iMarkedOption);
            Device.Play("Down", "", "Circle", "");
            Assert.Equal(AppMain.ST_MENU_ABOUT, AppMain.ms_iState);
            // About is left with Start as well as Cross.
            Device.Play("Start", "");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);
            Assert.Equal(3, Menu.ms_iMarkedOption);
        }

        [Fact]
        public void TouchTapsRowsSwipesAHelpPageGoesBackAndEntersTheCheat()
        {
            Device.ClearSaves();
            ToMainMenu();
            // Physical (x, y) is logical (544 - y, x): the Help row is centred on logical y 558.
            Device.Play("touch 558 272", "", "");
            Assert.Equal(AppMain.ST_MENU_HELP, AppMain.ms_iState);
            // Two touch frames move logical x from 544 - 144 = 400 to 544 - 344 = 200, a leftward
            // drag that turns to page 1.
            Device.Play("touch 500 144", "touch 500 344", "");
            Assert.Equal(1, Device.Private<int>(typeof(ModeMenu), "ms_iHelpPage"));
            // Physical (920, 40) is logical (504, 920), near the bottom-right corner.
            Device.Play("touch 920 40", "", "");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);

            // About's cheat zones: up above the box, down below it, left and right beside it.
            Device.Play("touch 665 272", "", "");
            Assert.Equal(AppMain.ST_MENU_ABOUT, AppMain.ms_iState);
            // In logical terms the taps are (272, 120) up, (272, 840) down, (68, 480) left and
            // (476, 480) right, three rounds of the same order the keys use below.
            for (int i = 0; i < 3; i++) Device.Play("touch 120 272", "", "touch 840 272", "", "touch 480 476", "", "touch 480 68", "");
            Assert.True(ModeMenu.ms_bCheatMode);
        }

        [Fact]
        public void LanguageRowChangesTheTextsSavesThemAndTheNextStartReadsThemBack()
        {
            Device.ClearSaves();
            ToMainMenu();
            Assert.Equal("PLAY", TxtManager.ms_vText[TxtManager.TXT_PLAY]);
            // Down marks Options and Circle enters it, then Circle on its first row opens the
            // language list.
            Device.Play("Down", "", "Circle", "", "Circle", "");
            Assert.Equal(AppMain.ST_MENU_LANGUAGE, AppMain.ms_iState);
            Assert.Equal(4, Menu.ms_iNumOptions);
            Assert.Equal(0, Menu.ms_iMarkedOption);
            // Row 1 loads es.lng, and choosing returns to Options.
            Device.Play("Down", "", "Circle", "");
            Assert.Equal(AppMain.ST_MENU_OPTIONS, AppMain.ms_iState);
            Assert.Equal("/es.lng", TxtManager.ms_zLanguageTextFile[TxtManager.ms_iLanguage]);
            Assert.Equal("JUGAR", TxtManager.ms_vText[TxtManager.TXT_PLAY]);

            // A restart without clearing saves must come back in Spanish, index 1.
            ToMainMenu();
            Assert.Equal(1, TxtManager.ms_iLanguage);
            Assert.Equal("JUGAR", TxtManager.ms_vText[TxtManager.TXT_PLAY]);
        }

        [Fact]
        public void HelpAndAboutPagesTurnAndTheAboutSequenceUnlocksThePlayMenu()
        {
            Device.ClearSaves();
            ToMainMenu();
            // Right turns to page 1 and Square also turns a page, to 2.
            Device.Play("Down", "", "Down", "", "Circle", "", "Right", "", "Square", "");
            Assert.Equal(2, Device.Private<int>(typeof(ModeMenu), "ms_iHelpPage"));
            Device.Play("Left", "");
            Assert.Equal(1, Device.Private<int>(typeof(ModeMenu), "ms_iHelpPage"));
            // From page 1, Right reaches page 2 and the next Right goes past the last page to the
            // main menu.
            Device.Play("Right", "", "Right", "");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);

            // Down moves from the Help row to About, and Square turns to page 1.
            Device.Play("Down", "", "Circle", "", "Square", "");
            Assert.Equal(AppMain.ST_MENU_ABOUT, AppMain.ms_iState);
            Assert.Equal(1, Device.Private<int>(typeof(ModeMenu), "ms_iAboutPage"));
            for (int i = 0; i < 3; i++) Device.Play("Up", "", "Down", "", "Left", "", "Right", "");
            Assert.True(ModeMenu.ms_bCheatMode);
            // After About the mark is on row 3, so Down wraps to Play.
            Device.Play("Cross", "", "Down", "", "Circle", "");
            Assert.Equal(AppMain.ST_MENU_PLAYMENU, AppMain.ms_iState);
            Assert.Equal(4, Menu.ms_iNumOptions);
        }
    }
}
