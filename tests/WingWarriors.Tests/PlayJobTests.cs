/*
 * Drives the game through a simulated device to check the play menu, the records screen, pilot
 * select and the game-over path into the records. StartAtPlayMenu seeds saved progress and record
 * tables through RmsManager, restarts so the game reads them back, and walks to the play menu. The
 * tests then script presses with Device.Play and wait on AppMain.ms_iState with Device.Until,
 * reading the game's static fields directly or through Device.Private. Every test begins with
 * StartAtPlayMenu, so none depends on the state another leaves behind.
 */
using System.Linq;
using Xunit;

namespace WingWarriors.Tests
{
    /// <summary>Issue 8, jobs 4 (play menu, records), 5 (pilot select) and 8 (game over).</summary>
    public class PlayJobTests
    {
        /// <summary>
        /// A record row ordered highest first; its last three scores are low enough that a short
        /// game lands between 100 and 80000, at rank index 2.
        /// </summary>
        static readonly int[] LOW_ROW = { 90000, 80000, 100, 50, 10 };

        /// <summary>
        /// Starts as a new process with the given progress in WWPLYDAT and LOW_ROW in the given
        /// record tables of WWRECDAT, then takes Play from the main menu.
        /// </summary>
        static void StartAtPlayMenu(int _iHiStage, params int[] _iLowTables)
        {
            // The first Start gives the game its default state. Only after it are the progress and
            // the chosen tables overwritten and saved; unlisted tables keep their values from that
            // start.
            Device.ClearSaves();
            Device.Start();
            ModeMenu.ms_iHiStage = _iHiStage;
            RmsManager.RmsSaveData("WWPLYDAT");
            foreach (int iTable in _iLowTables)
                for (int i = 0; i < LOW_ROW.Length; i++) ModeMenu.ms_iScores[iTable, i] = LOW_ROW[i];
            RmsManager.RmsSaveData("WWRECDAT");
            // The second Start makes the game read WWPLYDAT and WWRECDAT back, as a new process
            // would.
            Device.Start();
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_MAIN, "Start");
            // Circle on the main menu's marked entry opens the play menu.
            Device.Play("", "Circle", "");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_PLAYMENU);
        }

        /// <summary>
        /// Maps text ids to the loaded strings, so menu entries are compared in whatever language
        /// is loaded.
        /// </summary>
        static string[] Texts(params int[] _iIds) => _iIds.Select(i => TxtManager.ms_vText[i]).ToArray();
        static int[] Row(int _iTable) => Enumerable.Range(0, 5).Select(i => ModeMenu.ms_iScores[_iTable, i]).ToArray();

        /// <summary>
        /// The presses that follow are made only after pilot select has finished fading in.
        /// </summary>
        static void UntilPilotSelect() =>
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_SELECTCHARA && !Game.ms_bFadingIn);

        /// <summary>Lets the ship be shot down (skipping the boss talk) and returns the score at game over.</summary>
        static int PlayToGameOver()
        {
            // The ship may be shot down before the boss arrives, so this waits for whichever state
            // comes first; at the boss intro, Start skips the talk.
            Device.Until(() => AppMain.ms_iState == AppMain.ST_GAME_BOSSINTRO || AppMain.ms_iState == AppMain.ST_GAME_OVER);
            if (AppMain.ms_iState == AppMain.ST_GAME_BOSSINTRO) Device.Play("Start", "");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_GAME_OVER);
            // The score is read at game over, before Start moves on to the rankings.
            int iScore = Device.Private<int>(typeof(ModeGame), "ms_iCharScore");
            Device.Play("Start", "");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_RANKINGS, "", 60);
            return iScore;
        }

        [Fact]
        public void PlayMenuUnlocksByProgressAndRecordsFlipThroughFiveTables()
        {
            // The expected entries for each progress value: stage 0 gives Arcade and Rankings,
            // stages 1 and 2 add Practice, and stage 3 adds Boss Mode.
            int[][] vListed = {
                new[] { TxtManager.TXT_ARCADEMODE, TxtManager.TXT_RANKINGS },
                new[] { TxtManager.TXT_ARCADEMODE, TxtManager.TXT_PRACTICEMODE, TxtManager.TXT_RANKINGS },
                new[] { TxtManager.TXT_ARCADEMODE, TxtManager.TXT_PRACTICEMODE, TxtManager.TXT_RANKINGS },
                new[] { TxtManager.TXT_ARCADEMODE, TxtManager.TXT_PRACTICEMODE, TxtManager.TXT_BOSSMODE, TxtManager.TXT_RANKINGS } };
            for (int iHiStage = 0; iHiStage <= 3; iHiStage++)
            {
                StartAtPlayMenu(iHiStage);
                Assert.Equal(Texts(vListed[iHiStage]), Device.Listed());
            }
            // The loop's last start was at progress 3. Two Downs from Arcade mark Boss Mode, and
            // Circle opens pilot select in boss mode.
            Device.Play("Down", "", "Down", "", "Circle", "");
            UntilPilotSelect();
            Assert.Equal(ModeMenu.GM_BOSSMD, ModeMenu.ms_iGameMode);

            Device.Play("Cross", "");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_PLAYMENU);
            // After Cross goes back, one Down from Boss Mode marks Rankings.
            Device.Play("Down", "", "Circle", "");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_RANKINGS);
            int[] iTables = new int[6];
            // Five Rights step the table through 1, 2, 3, 4 and then wrap to 0. A Left from 0
            // wraps back to 4, giving 1, 2, 3, 4, 0, 4.
            for (int i = 0; i < 6; i++)
            {
                Device.Play(i < 5 ? "Right" : "Left", "");
                iTables[i] = Device.Private<int>(typeof(ModeMenu), "ms_iScoresTable");
            }
            Assert.Equal(new[] { 1, 2, 3, 4, 0, 4 }, iTables);
            Device.Play("Cross", "");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_PLAYMENU);
            // Leaving the records returns with Rankings, index 3 of the four entries, still
            // marked.
            Assert.Equal(3, Menu.ms_iMarkedOption);
        }

        [Fact]
        public void PilotSelectTurnsThroughThreePilotsGoesBackAndStartsWithTheChosenOne()
        {
            StartAtPlayMenu(0);
            Device.Play("Circle", "");
            UntilPilotSelect();
            // With three pilots, Rights go 0→1→2 and wrap to 0; a Left from 0 wraps to 2.
            int[] iPilots = new int[4];
            for (int i = 0; i < 4; i++)
            {
                Device.Play(i < 3 ? "Right" : "Left", "");
                iPilots[i] = ModeMenu.ms_iCharIndex;
            }
            Assert.Equal(new[] { 1, 2, 0, 2 }, iPilots);

            Device.Play("Cross", "");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_PLAYMENU);
            Device.Play("Circle", "");
            UntilPilotSelect();
            // On coming back to pilot select, the choice starts again at pilot 0.
            Assert.Equal(0, ModeMenu.ms_iCharIndex);
            // Left wraps to pilot 2. Square starts the game in arcade mode, because Arcade is the
            // marked play-menu entry.
            Device.Play("Left", "", "Square", "");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_GAME_PLAYING, "", 60);
            Assert.Equal(2, ModeMenu.ms_iCharIndex);
            Assert.Equal(ModeMenu.GM_ARCADE, ModeMenu.ms_iGameMode);
            // the stage loads the chosen pilot's ship, not the others'
            Assert.NotNull(GfxManager.ms_vImages[9 + 2]);
            // Images 9 to 11 hold the three pilots' ships; only slot 9 plus the chosen index is
            // filled.
            Assert.Null(GfxManager.ms_vImages[9 + 0]);
            Assert.Null(GfxManager.ms_vImages[9 + 1]);
        }

        [Fact]
        public void GameOverEntersTheScoreAtItsRankSavesItAndShowsItInTheRecords()
        {
            // Only record table 0 holds LOW_ROW; Right then chooses pilot 1.
            StartAtPlayMenu(0, 0);
            Device.Play("Circle", "");
            UntilPilotSelect();
            Device.Play("Right", "", "Square", "");
            int iScore = PlayToGameOver();
            // The score must beat 100 and stay under 80000, which places it third, at index 2.
            Assert.InRange(iScore, LOW_ROW[2] + 1, LOW_ROW[1] - 1);
            Assert.True(ModeGame.ms_bNewRecord);
            Assert.Equal(0, Device.Private<int>(typeof(ModeMenu), "ms_iScoresTable"));
            Assert.Equal(2, ModeGame.ms_iNewRecordIndex);

            // Restarting reloads the saved records, so the checks below prove the entry was
            // written, not just held in memory.
            Device.Start();
            // The new score goes in at index 2, pushing 100 and 50 down by one; 10 falls off the
            // end.
            Assert.Equal(new[] { 90000, 80000, iScore, 100, 50 }, Row(0));
            // The entry records pilot 1 with the name "GAIA  ", padded to six characters. The row
            // pushed down to index 3 is expected to show pilot 2.
            Assert.Equal(1, ModeMenu.ms_iScoreChar[0, 2]);
            Assert.Equal("GAIA  ", ModeMenu.ms_zScores[0, 2]);
            Assert.Equal(2, ModeMenu.ms_iScoreChar[0, 3]);
        }

        [Fact]
        public void StageSelectRefusesALockedStageAndItsGameOverEntersThatStagesTable()
        {
            // Progress 2, with LOW_ROW seeded into tables 0 and 2. Down and Circle open the stage
            // select.
            StartAtPlayMenu(2, 0, 2);
            Device.Play("Down", "", "Circle", "");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_PRACTICE);
            // After one Up, the marked stage is locked, so Circle leaves the state on the stage
            // select.
            Device.Play("Up", "", "Circle", "", "");
            Assert.Equal(AppMain.ST_MENU_PRACTICE, AppMain.ms_iState);
            // A second Up marks stage index 1, which is unlocked, so Circle goes on to pilot
            // select in select mode.
            Device.Play("Up", "", "Circle", "");
            UntilPilotSelect();
            Assert.Equal(ModeMenu.GM_SELECT, ModeMenu.ms_iGameMode);
            Assert.Equal(1, ModeMenu.ms_iSelectStage);

            Device.Play("Square", "");
            int iScore = PlayToGameOver();
            // The game over from stage 1 in select mode enters its score in table 2.
            Assert.Equal(2, Device.Private<int>(typeof(ModeMenu), "ms_iScoresTable"));
            Device.Start();
            // Table 0 still holds exactly LOW_ROW, so arcade records are untouched.
            Assert.Equal(LOW_ROW, Row(0));
            Assert.Equal(new[] { 90000, 80000, iScore, 100, 50 }, Row(2));
        }
    }
}
