using System;
using System.Linq;
using System.Reflection;
using Xunit;

namespace WingWarriors.Tests
{
    /// <summary>Job 6: stage 1 of the arcade game with the first pilot, its boss, and the way to stage 2.</summary>
    public class StageJobTests
    {
        static FieldInfo F(string _zField) { return typeof(ModeGame).GetField(_zField, BindingFlags.NonPublic | BindingFlags.Static); }
        static T G<T>(string _zField) { return (T)F(_zField).GetValue(null); }

        /// <summary>Presses the button every other frame (a key held into a new state is cleared) until the state comes.</summary>
        static void Press(string _zButton, int _iState)
        {
            for (int i = 0; AppMain.ms_iState != _iState; i++) { Assert.True(i < 600); Device.Play(i % 2 == 0 ? _zButton : ""); }
        }

        /// <summary>A first start (no stage cleared), play, new game, the first pilot; then firing until the ship has flown in.</summary>
        static void NewGame()
        {
            Device.ClearSaves();
            ModeMenu.ms_iHiStage = 0;
            Device.Start();
            Device.Until(() => AppMain.ms_iState == AppMain.ST_MENU_MAIN, "Start");
            Press("Circle", AppMain.ST_MENU_PLAYMENU);
            Press("Circle", AppMain.ST_MENU_SELECTCHARA);
            Press("Square", AppMain.ST_GAME_PLAYING);
            Device.Until(() => G<bool>("ms_bCharControl"), "Cross");
        }

        /// <summary>A finger on a game point (x 0..240, y 0..420, 24.8 fixed) of the rotated screen.</summary>
        static string TouchAt(int _iX, int _iY) { return "touch " + (_iY * 960 / 420 >> 8) + " " + (544 - (_iX * 544 / 240 >> 8)); }

        /// <summary>The x within 8 px of the ship nearest the boss's that no falling enemy bullet will cross at the ship's height.</summary>
        static int Dodge(int _iBossX)
        {
            int[,] iShot = G<int[,]>("ms_EBullet");
            bool[] bOn = G<bool[]>("ms_bEBulletActive"), bGone = G<bool[]>("ms_bEBulletDestroyed");
            int iX = G<int>("ms_iCharX"), iY = G<int>("ms_iCharY");
            Func<int, int> fFrames = i => (iY - iShot[i, 2]) / iShot[i, 4];
            return Enumerable.Range(-4, 9).Select(i => iX + (i << 9)).OrderBy(x => Math.Abs(x - _iBossX) + Enumerable.Range(0, bOn.Length)
                .Where(i => bOn[i] && !bGone[i] && iShot[i, 4] > 0 && iShot[i, 2] < iY + (6 << 8) && Math.Abs(iShot[i, 1] + iShot[i, 3] * fFrames(i) - x) < 9 << 8)
                .Sum(i => (1 << 24) >> Math.Min(fFrames(i) / 2, 20))).First();
        }

        [Fact]
        public void ShipFiresMovesByTouchShootsTheStageEnemiesTakesAPowerUpAndLosesALife()
        {
            NewGame();
            int[,] iEnemy = G<int[,]>("ms_iEnemy");
            bool[] bEnemy = G<bool[]>("ms_bEnemyActive");
            Assert.Equal(new[] { 6, 3, 1, 0 }, new[] { G<int[][]>("ENEMY_SPAWN").Length, G<int>("ms_iCharLives"), G<int>("ms_iCharPowUps"), G<int>("ms_iCharScore") });

            // Cross fires: the file's first grunt (type 0 at x 80, the ship's x) comes and is shot for score.
            Device.Until(() => bEnemy.Contains(true), "Cross");
            int e = Array.IndexOf(bEnemy, true);
            Assert.Equal(new[] { 0, 80 << 8 }, new[] { iEnemy[e, 0], iEnemy[e, 1] });
            Device.Until(() => !bEnemy[e], "Cross", 60);
            Assert.True(G<int>("ms_iCharScore") >= 100);
            // The item grunt's power-up is taken.
            Device.Until(() => G<int>("ms_iCharPowUps") == 2, "Cross", 400);

            // A finger on the ship drags it to x 120; it fires with no key held.
            Device.Play(TouchAt(G<int>("ms_iCharX"), G<int>("ms_iCharY")), "20 " + TouchAt(120 << 8, G<int>("ms_iCharY")));
            Assert.Equal(120, G<int>("ms_iCharX") + 128 >> 8);
            int[,] iShot = G<int[,]>("ms_Bullet");
            Assert.Contains(Enumerable.Range(0, 50), i => G<bool[]>("ms_bBulletActive")[i] && Math.Abs(iShot[i, 1] - (120 << 8)) <= 16 << 8);

            // Standing in the next grunt's aimed shots costs a life; the power is dropped as a pickup.
            Device.Until(() => G<int>("ms_iCharLives") == 2, "", 200);
            Assert.Equal(new[] { 4, 0 }, new[] { G<int>("ms_iCharState"), G<int>("ms_iCharPowUps") });
            int[,] iPowerUp = G<int[,]>("ms_PowerUp");
            Assert.Contains(Enumerable.Range(0, 3), i => G<bool[]>("ms_bPowerUpActive")[i] && iPowerUp[i, 4] == 3 && iPowerUp[i, 5] == 2);
            // The ship flies in again, and the stage's perfect bonus is one step down.
            Device.Until(() => G<bool>("ms_bCharControl"), "", 200);
            Assert.Equal(new[] { 80 << 8, 2000 }, new[] { G<int>("ms_iCharX"), G<int>("ms_iPerfectScore") });
        }

        [Fact]
        public void BossComesTalksIsBeatenAndTheClearSavesProgressAndLoadsStageTwo()
        {
            NewGame();
            int[,] iEnemy = G<int[,]>("ms_iEnemy");
            bool[] bEnemy = G<bool[]>("ms_bEnemyActive");
            // The grunts fall to held fire; the boss comes from the file's last entry (type 5 at x 120).
            Device.Until(() => AppMain.ms_iState == AppMain.ST_GAME_BOSSCOMING, "Cross", 1000);
            int b = G<int>("ms_iBossIndex");
            Assert.Equal(new[] { 5, 120 << 8 }, new[] { iEnemy[b, 0], iEnemy[b, 1] });
            // The talk: a press shows a line whole, the next goes on; the boss waits, then fights.
            Device.Until(() => AppMain.ms_iState == AppMain.ST_GAME_BOSSINTRO, "Cross", 400);
            int iBossY = iEnemy[b, 2];
            Press("Cross", AppMain.ST_GAME_BOSSFIGHT);
            Assert.Equal(new[] { ModeGame.BOSS_SPEECH_INDEX[0][0].Length, iBossY, 1 }, new[] { G<int>("ms_iSpeechIndex"), iEnemy[b, 2], iEnemy[b, 5] });

            // The fight: a finger steers the firing ship under the boss, out of its bullets' way.
            int iScore = G<int>("ms_iCharScore"), iTouch = 0;
            for (int f = 0; AppMain.ms_iState == AppMain.ST_GAME_BOSSFIGHT; f++)
            {
                Assert.True(f < 3000);
                bool bControl = G<bool>("ms_bCharControl");
                Device.Play("Cross " + (!bControl || iTouch == 0 ? "" : iTouch == 1 ? TouchAt(G<int>("ms_iCharX"), G<int>("ms_iCharY")) : TouchAt(Dodge(iEnemy[b, 1]), 380 << 8)));
                iTouch = bControl ? iTouch + 1 : 0;
            }
            Assert.Equal(AppMain.ST_GAME_BOSSDEFEAT, AppMain.ms_iState);
            Assert.False(bEnemy[b]);
            Assert.True(G<int>("ms_iCharScore") >= iScore + 3 * 500);

            // Stage clear saves the progress, adds the chain and perfect bonuses and loads stage 2's own file.
            Device.Until(() => AppMain.ms_iState == AppMain.ST_GAME_STGCLEAR, "", 200);
            ModeMenu.ms_iHiStage = 0;
            RmsManager.RmsLoadData("WWPLYDAT");
            Assert.Equal(1, ModeMenu.ms_iHiStage);
            int iLives = G<int>("ms_iCharLives");
            iScore = G<int>("ms_iCharScore") + G<int>("ms_iMaxChainScore") + G<int>("ms_iPerfectScore");
            Press("Cross", AppMain.ST_GAME_PLAYING);
            Assert.Equal(new[] { 1, iScore, iLives }, new[] { G<short>("ms_iGameStage"), G<int>("ms_iCharScore"), G<int>("ms_iCharLives") });
            Assert.Equal(new[] { 9, 9, 9, 9, 9, 11 }, G<int[][]>("ENEMY_SPAWN").Select(r => r[5]));
            Device.Until(() => bEnemy.Contains(true), "", 300);
            Assert.Equal(9, iEnemy[Array.IndexOf(bEnemy, true), 0]);
        }

        [Fact]
        public void PowerUpTakenAtFullPowerTurnsIntoAThousandPoints()
        {
            NewGame();
            // The one direct change: full power, which stage 1's single item grunt cannot give.
            F("ms_iCharPowUps").SetValue(null, 4);
            int[,] iPowerUp = G<int[,]>("ms_PowerUp");
            Device.Until(() => G<bool[]>("ms_bPowerUpActive")[0] && iPowerUp[0, 6] == 1, "Cross", 400);
            int iScore = G<int>("ms_iCharScore");
            Device.Until(() => iPowerUp[0, 6] == 2, "Cross", 10);
            Assert.Equal(new[] { 4, 4, iScore + 1000 }, new[] { G<int>("ms_iCharPowUps"), iPowerUp[0, 4], G<int>("ms_iCharScore") });
            // Its label is drawn until it has drifted off.
            Device.Until(() => !G<bool[]>("ms_bPowerUpActive")[0], "Cross", 130);
        }
    }
}
