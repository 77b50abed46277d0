using System;
using System.Reflection;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Xunit;

namespace WingWarriors.Tests
{
    /// <summary>Issue 8, jobs 7 (pause menu) and 9 (ending).</summary>
    public class PauseEndingJobTests
    {
        static FieldInfo F(Type _vClass, string _zName) => _vClass.GetField(_zName, BindingFlags.NonPublic | BindingFlags.Static);
        static T G<T>(string _zName) => (T)F(typeof(ModeGame), _zName).GetValue(null);
        static T M<T>(string _zName) => (T)F(typeof(ModeMenu), _zName).GetValue(null);
        static string Listed() => string.Join(",", Menu.ms_vTextNode.Children.ConvertAll(n => ((Label)n).Text));

        /// <summary>From a fresh start: play, new game, the first pilot, until the ship is under control.</summary>
        static void StartArcade()
        {
            Device.ClearSaves();
            Device.Start();
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_MAIN, "Start");
            Device.Play("5", "Circle", "5", "Circle", "15", "Square");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_GAME_PLAYING && G<bool>("ms_bCharControl"));
        }

        /// <summary>Presses the key every other frame until the condition holds.</summary>
        static void Press(Func<bool> _fDone, string _zKey)
        {
            for (int i = 0; !_fDone(); i++)
            {
                Assert.True(i < 3000, "state " + AppMain.ms_iState);
                Device.Play(i % 2 == 0 ? "" : _zKey);
            }
        }

        /// <summary>Frames (at most 40) until an enemy bullet meets the ship on its way from _iX to _iTo.</summary>
        static int Danger(int _iX, int _iTo, int _iY)
        {
            int[,] iBullet = G<int[,]>("ms_EBullet");
            bool[] bActive = G<bool[]>("ms_bEBulletActive"), bDestroyed = G<bool[]>("ms_bEBulletDestroyed");
            int iMin = 40, iSpeed = ModeGame.CHAR_INC[1][ModeMenu.ms_iCharIndex] >> 8;
            for (int i = 0; i < bActive.Length; i++)
                for (int t = 1; t < iMin && bActive[i] && !bDestroyed[i]; t++)
                    if (Math.Abs((iBullet[i, 1] + iBullet[i, 3] * t >> 8) - _iX - Math.Clamp(_iTo - _iX, -iSpeed * t, iSpeed * t)) < 6 && Math.Abs((iBullet[i, 2] + iBullet[i, 4] * t >> 8) - _iY) < 6) iMin = t;
            return iMin;
        }

        /// <summary>
        /// Plays until the stage ends, fire held. The arrows do not move the ship in a stage (the right
        /// stick and a finger do), so a finger drags it along the bottom, each frame to the spot (8 px
        /// apart) that enemy bullets reach latest on its way, nearest to the boss (the middle before it).
        /// The boss talk is turned with Cross.
        /// </summary>
        static void PlayToStageEnd()
        {
            bool bHeld = false;
            for (int i = 0; AppMain.ms_iState < AppMain.ST_GAME_STGCLEAR; i++)
            {
                Assert.True(i < 20000, "state " + AppMain.ms_iState);
                int iX = G<int>("ms_iCharX") >> 8, iY = G<int>("ms_iCharY") >> 8;
                string zLine = i % 2 == 0 ? "" : "Cross";
                if (AppMain.ms_iState == AppMain.ST_GAME_BOSSINTRO || !G<bool>("ms_bCharControl")) bHeld = false;
                else if (!bHeld)
                {
                    bHeld = !G<bool>("ms_bTouchScreenPressed");
                    zLine = bHeld ? "Cross touch 480 " + (544 - iX * 544 / 240) : "Cross";
                }
                else
                {
                    int iBossX = AppMain.ms_iState != AppMain.ST_GAME_BOSSFIGHT ? 120 : G<int[,]>("ms_iEnemy")[G<int>("ms_iBossIndex"), ModeGame.E_iX] >> 8;
                    int iTo = iX, iSafe = -1;
                    for (int iTx = 8; iTx < 232; iTx += 8)
                    {
                        int iT = Danger(iX, iTx, iY);
                        if (iT > iSafe || iT == iSafe && Math.Abs(iTx - iBossX) < Math.Abs(iTo - iBossX)) { iTo = iTx; iSafe = iT; }
                    }
                    zLine = "Cross touch " + ((G<int>("ms_iTouchScreenHook_Y") >> 8) + 400 - iY) * 960 / 420 + " " + (544 - ((G<int>("ms_iTouchScreenHook_X") >> 8) + iTo - iX) * 544 / 240);
                }
                Device.Play(zLine);
            }
        }

        [Fact]
        public void PauseResumesThenQuitRecordsTheScoreAndReturnsToTheMenu()
        {
            StartArcade();
            Device.Play("Start", "");
            Assert.Equal(ModeGame.MENUST_MENU, G<int>("ms_iMenuState"));
            Assert.Equal("RESUME,QUIT GAME", Listed());
            int iScrollY = G<int>("ms_iScrollY");
            Device.Play("30");
            Assert.Equal(iScrollY, G<int>("ms_iScrollY"));
            Device.Play("Circle", "2");
            Assert.Equal(ModeGame.MENUST_NOMENU, G<int>("ms_iMenuState"));
            Assert.True(G<int>("ms_iScrollY") > iScrollY);

            F(typeof(ModeGame), "ms_iCharScore").SetValue(null, 4321);
            Device.Play("Start", "", "Down", "", "Circle", "");
            Assert.Equal(ModeGame.MENUST_QUIT, G<int>("ms_iMenuState"));
            Assert.Equal("NO,YES", Listed());
            Device.Play("Down", "", "Circle");
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_RANKINGS);
            Assert.Equal(new[] { 5000, 4321, 4000 }, new[] { ModeMenu.ms_iScores[0, 0], ModeMenu.ms_iScores[0, 1], ModeMenu.ms_iScores[0, 2] });
            Assert.True(ModeGame.ms_bNewRecord);
            Assert.Equal(1, ModeGame.ms_iNewRecordIndex);
            Device.Play("5", "Cross", "5", "Cross", "5");
            Assert.Equal(AppMain.ST_MENU_MAIN, AppMain.ms_iState);

            Device.Start();
            Assert.Equal(4321, ModeMenu.ms_iScores[0, 1]);
        }

        [Fact]
        public void QuitConfirmationNoReturnsToThePauseMenuAndStartResumes()
        {
            StartArcade();
            Device.Play("Start", "", "Down", "", "Circle", "", "Circle", "");
            Assert.Equal(ModeGame.MENUST_MENU, G<int>("ms_iMenuState"));
            Device.Play("Start", "");
            Assert.Equal(ModeGame.MENUST_NOMENU, G<int>("ms_iMenuState"));
            Assert.Equal(AppMain.ST_GAME_PLAYING, AppMain.ms_iState);
        }

        [Fact]
        public void LastArcadeStageLeadsToThePilotsEndingCreditsAndRecords()
        {
            StartArcade();
            // As the end of stage 2's clear does: stage index 1, then the next stage's loading.
            F(typeof(ModeGame), "ms_iGameStage").SetValue(null, (short)1);
            AppMain.RequestStateChange(AppMain.ST_GAME_LOADING);
            Device.Play("");
            Assert.Equal(2, G<short>("ms_iGameStage"));

            PlayToStageEnd();
            Assert.Equal(AppMain.ST_GAME_STGCLEAR, AppMain.ms_iState);
            Assert.Equal(AppMain.ST_GAME_BOSSDEFEAT, AppMain.ms_iPrevState);
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_ENDING);
            int iScore = G<int>("ms_iCharScore");
            Assert.Equal(3, ModeMenu.ms_iHiStage);

            int iPages = 0, iCredits = 0;
            Press(() => (iPages = Math.Max(iPages, M<int>("ms_iEndingIndex") + 1)) > 0 && M<int>("ms_iEndingState") == 1, "Square");
            Assert.Equal(3, iPages);
            Press(() => AppMain.ms_iState == AppMain.ST_MENU_ENDING ? (iCredits = M<int>("ms_iAboutPage") + 1) < 0 : true, "Square");
            Assert.Equal(3, iCredits);
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_RANKINGS);
            Assert.Equal(0, M<int>("ms_iScoresTable"));
            Assert.Equal(0, ModeGame.ms_iNewRecordIndex);
            Assert.Equal(iScore, ModeMenu.ms_iScores[0, 0]);
            Assert.Equal("KAI   ", ModeMenu.ms_zScores[0, 0]);
            Device.Play("5", "Cross", "5");
            Assert.Equal(AppMain.ST_MENU_PLAYMENU, AppMain.ms_iState);

            Device.Start();
            Assert.Equal(iScore, ModeMenu.ms_iScores[0, 0]);
            Assert.Equal(3, ModeMenu.ms_iHiStage);
        }
    }
}
