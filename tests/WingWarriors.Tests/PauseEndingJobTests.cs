/*
 * Starts a new game and drives the pause menu, the quit confirmation and the end of the last
 * arcade stage through Device. Private ModeGame and ModeMenu fields are read and set by
 * reflection. Each path finishes on the rankings, and a fresh Start then shows that the recorded
 * score, and for the ending the highest stage, were saved.
 */
using System;
using Xunit;

namespace WingWarriors.Tests
{
    /// <summary>Issue 8, jobs 7 (pause menu) and 9 (ending).</summary>
    public class PauseEndingJobTests
    {
        [Fact]
        public void PauseResumesThenQuitRecordsTheScoreAndReturnsToTheMenu()
        {
            Device.NewGame();
            Device.Play("Start", "");
            Assert.Equal(ModeGame.MENUST_MENU, Device.Private<int>(typeof(ModeGame), "ms_iMenuState"));
            Assert.Equal(new[] { "RESUME", "QUIT GAME" }, Device.Listed());
            int iScrollY = Device.Private<int>(typeof(ModeGame), "ms_iScrollY");
            // A bare count is 30 frames with no key. The scroll must not move while paused.
            Device.Play("30");
            Assert.Equal(iScrollY, Device.Private<int>(typeof(ModeGame), "ms_iScrollY"));
            // Circle on RESUME closes the menu, and two frames later the scroll has advanced.
            Device.Play("Circle", "2");
            Assert.Equal(ModeGame.MENUST_NOMENU, Device.Private<int>(typeof(ModeGame), "ms_iMenuState"));
            Assert.True(Device.Private<int>(typeof(ModeGame), "ms_iScrollY") > iScrollY);

            // Sets the score before quitting so its rank is known: it falls between the table's
            // 5000 and 4000.
            Device.PrivateField(typeof(ModeGame), "ms_iCharScore").SetValue(null, 4321);
            // Down marks QUIT GAME and Circle opens the confirmation, where NO comes first.
            Device.Play("Start", "", "Down", "", "Circle", "");
            Assert.Equal(ModeGame.MENUST_QUIT, Device.Private<int>(typeof(ModeGame), "ms_iMenuState"));
            Assert.Equal(new[] { "NO", "YES" }, Device.Listed());
            // Down marks YES before Circle, and then frames run until the rankings appear.
            Device.Play("Down", "", "Circle");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_RANKINGS);
            // 4321 takes row 1, pushing 4000 down, so the new record index is 1.
            Assert.Equal(new[] { 5000, 4321, 4000 }, new[] { ModeMenu.ms_iScores[0, 0], ModeMenu.ms_iScores[0, 1], ModeMenu.ms_iScores[0, 2] });
            Assert.True(ModeGame.ms_bNewRecord);
            Assert.Equal(1, ModeGame.ms_iNewRecordIndex);
            // Idle frames separate the two Cross presses that leave the rankings.
            Device.Play("5", "Cross", "5", "Cross", "5");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);

            Device.Start();
            Assert.Equal(4321, ModeMenu.ms_iScores[0, 1]);
        }

        [Fact]
        public void QuitConfirmationNoReturnsToThePauseMenuAndStartResumes()
        {
            Device.NewGame();
            // Circle on NO, the first row, goes back to the pause menu instead of quitting.
            Device.Play("Start", "", "Down", "", "Circle", "", "Circle", "");
            Assert.Equal(ModeGame.MENUST_MENU, Device.Private<int>(typeof(ModeGame), "ms_iMenuState"));
            Device.Play("Start", "");
            Assert.Equal(ModeGame.MENUST_NOMENU, Device.Private<int>(typeof(ModeGame), "ms_iMenuState"));
            Assert.Equal(AppMain.ST_GAME_PLAYING, AppMain.ms_iState);
        }

        [Fact]
        public void LastArcadeStageLeadsToThePilotsEndingCreditsAndRecords()
        {
            Device.NewGame();
            // As the end of stage 2's clear does: stage index 1, then the next stage's loading.
            Device.PrivateField(typeof(ModeGame), "ms_iGameStage").SetValue(null, (short)1);
            AppMain.RequestStateChange(AppMain.ST_GAME_LOADING);
            Device.Play("");
            // Loading steps the stage index from 1 to 2, the last arcade stage.
            Assert.Equal(2, Device.Private<short>(typeof(ModeGame), "ms_iGameStage"));

            // Stops at the first state at or past STGCLEAR within 20000 frames, which must be the
            // clear reached from the boss's defeat.
            Device.PlayDodging(() => AppMain.ms_iState >= AppMain.ST_GAME_STGCLEAR, 20000);
            Assert.Equal(AppMain.ST_GAME_STGCLEAR, AppMain.ms_iState);
            Assert.Equal(AppMain.ST_GAME_BOSSDEFEAT, AppMain.ms_iPrevState);
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_ENDING);
            int iScore = Device.Private<int>(typeof(ModeGame), "ms_iCharScore");
            // Clearing stage index 2 raises the highest stage to 3.
            Assert.Equal(3, ModeMenu.ms_iHiStage);

            int iPages = 0, iCredits = 0;
            // The first clause only records the highest page seen as index + 1 and is always true,
            // so pressing stops when the ending state becomes 1.
            Device.Press("Square", () => (iPages = Math.Max(iPages, Device.Private<int>(typeof(ModeMenu), "ms_iEndingIndex") + 1)) > 0 && Device.Private<int>(typeof(ModeMenu), "ms_iEndingState") == 1, 3000);
            Assert.Equal(3, iPages);
            // While the ending shows, this records the credits page as index + 1 and yields false.
            // It yields true once the state leaves the ending.
            Device.Press("Square", () => AppMain.ms_iState == AppMain.ST_MENU_ENDING ? (iCredits = Device.Private<int>(typeof(ModeMenu), "ms_iAboutPage") + 1) < 0 : true, 3000);
            Assert.Equal(3, iCredits);
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_RANKINGS);
            Assert.Equal(0, Device.Private<int>(typeof(ModeMenu), "ms_iScoresTable"));
            Assert.Equal(0, ModeGame.ms_iNewRecordIndex);
            Assert.Equal(iScore, ModeMenu.ms_iScores[0, 0]);
            // The name is stored padded with spaces to six characters.
            Assert.Equal("KAI   ", ModeMenu.ms_zScores[0, 0]);
            // After the ending, leaving the rankings goes to the play menu, not the main menu.
            Device.Play("5", "Cross", "5");
            Assert.Equal(AppMain.ST_MENU_PLAYMENU, AppMain.ms_iState);

            // Start resets the highest stage to 0, so 3 here must come from the save.
            Device.Start();
            Assert.Equal(iScore, ModeMenu.ms_iScores[0, 0]);
            Assert.Equal(3, ModeMenu.ms_iHiStage);
        }
    }
}
