using System;
using System.Linq;
using Xunit;

namespace WingWarriors.Tests
{
    /// <summary>Job 6: stage 1 of the arcade game with the first pilot, its boss, and the way to stage 2.</summary>
    public class StageJobTests
    {
        /// <summary>A finger on a game point (x 0..240, y 0..420, 24.8 fixed) of the rotated screen.</summary>
        static string TouchAt(int _iX, int _iY) { return "touch " + (_iY * 960 / 420 >> 8) + " " + (544 - (_iX * 544 / 240 >> 8)); }

        [Fact]
        public void ShipFiresMovesByTouchShootsTheStageEnemiesTakesAPowerUpAndLosesALife()
        {
            Device.NewGame();
            int[,] iEnemy = Device.Private<int[,]>(typeof(ModeGame), "ms_iEnemy");
            bool[] bEnemy = Device.Private<bool[]>(typeof(ModeGame), "ms_bEnemyActive");
            Assert.Equal(new[] { 6, 3, 1, 0 }, new[] { Device.Private<int[][]>(typeof(ModeGame), "ENEMY_SPAWN").Length, Device.Private<int>(typeof(ModeGame), "ms_iCharLives"), Device.Private<int>(typeof(ModeGame), "ms_iCharPowUps"), Device.Private<int>(typeof(ModeGame), "ms_iCharScore") });

            // Cross fires: the file's first grunt (type 0 at x 80, the ship's x) comes and is shot for score.
            Device.Until(() => bEnemy.Contains(true), "Cross");
            int e = Array.IndexOf(bEnemy, true);
            Assert.Equal(new[] { 0, 80 << 8 }, new[] { iEnemy[e, 0], iEnemy[e, 1] });
            Device.Until(() => !bEnemy[e], "Cross", 60);
            Assert.True(Device.Private<int>(typeof(ModeGame), "ms_iCharScore") >= 100);
            // The item grunt's power-up is taken.
            Device.Until(() => Device.Private<int>(typeof(ModeGame), "ms_iCharPowUps") == 2, "Cross", 400);

            // A finger on the ship drags it to x 120; it fires with no key held.
            Device.Play(TouchAt(Device.Private<int>(typeof(ModeGame), "ms_iCharX"), Device.Private<int>(typeof(ModeGame), "ms_iCharY")), "20 " + TouchAt(120 << 8, Device.Private<int>(typeof(ModeGame), "ms_iCharY")));
            Assert.Equal(120, Device.Private<int>(typeof(ModeGame), "ms_iCharX") + 128 >> 8);
            int[,] iShot = Device.Private<int[,]>(typeof(ModeGame), "ms_Bullet");
            Assert.Contains(Enumerable.Range(0, 50), i => Device.Private<bool[]>(typeof(ModeGame), "ms_bBulletActive")[i] && Math.Abs(iShot[i, 1] - (120 << 8)) <= 16 << 8);

            // Standing in the next grunt's aimed shots costs a life; the power is dropped as a pickup.
            Device.Until(() => Device.Private<int>(typeof(ModeGame), "ms_iCharLives") == 2, "", 200);
            Assert.Equal(new[] { 4, 0 }, new[] { Device.Private<int>(typeof(ModeGame), "ms_iCharState"), Device.Private<int>(typeof(ModeGame), "ms_iCharPowUps") });
            int[,] iPowerUp = Device.Private<int[,]>(typeof(ModeGame), "ms_PowerUp");
            Assert.Contains(Enumerable.Range(0, 3), i => Device.Private<bool[]>(typeof(ModeGame), "ms_bPowerUpActive")[i] && iPowerUp[i, 4] == 3 && iPowerUp[i, 5] == 2);
            // The ship flies in again, and the stage's perfect bonus is one step down.
            Device.Until(() => Device.Private<bool>(typeof(ModeGame), "ms_bCharControl"), "", 200);
            Assert.Equal(new[] { 80 << 8, 2000 }, new[] { Device.Private<int>(typeof(ModeGame), "ms_iCharX"), Device.Private<int>(typeof(ModeGame), "ms_iPerfectScore") });
        }

        [Fact]
        public void BossComesTalksIsBeatenAndTheClearSavesProgressAndLoadsStageTwo()
        {
            Device.NewGame();
            int[,] iEnemy = Device.Private<int[,]>(typeof(ModeGame), "ms_iEnemy");
            bool[] bEnemy = Device.Private<bool[]>(typeof(ModeGame), "ms_bEnemyActive");
            // The grunts fall to held fire; the boss comes from the file's last entry (type 5 at x 120).
            Device.Until(() => AppMain.ms_iState == AppMain.ST_GAME_BOSSCOMING, "Cross", 1000);
            int b = Device.Private<int>(typeof(ModeGame), "ms_iBossIndex");
            Assert.Equal(new[] { 5, 120 << 8 }, new[] { iEnemy[b, 0], iEnemy[b, 1] });
            // The talk: a press shows a line whole, the next goes on; the boss waits, then fights.
            Device.Until(() => AppMain.ms_iState == AppMain.ST_GAME_BOSSINTRO, "Cross", 400);
            int iBossY = iEnemy[b, 2];
            Device.Press("Cross", () => AppMain.ms_iState == AppMain.ST_GAME_BOSSFIGHT);
            Assert.Equal(new[] { ModeGame.BOSS_SPEECH_INDEX[0][0].Length, iBossY, 1 }, new[] { Device.Private<int>(typeof(ModeGame), "ms_iSpeechIndex"), iEnemy[b, 2], iEnemy[b, 5] });

            // The fight: a finger steers the firing ship toward the boss, out of its bullets' way.
            int iScore = Device.Private<int>(typeof(ModeGame), "ms_iCharScore");
            Device.PlayDodging(() => AppMain.ms_iState != AppMain.ST_GAME_BOSSFIGHT, 3000);
            Assert.Equal(AppMain.ST_GAME_BOSSDEFEAT, AppMain.ms_iState);
            Assert.False(bEnemy[b]);
            Assert.True(Device.Private<int>(typeof(ModeGame), "ms_iCharScore") >= iScore + 3 * 500);

            // Stage clear saves the progress, adds the chain and perfect bonuses and loads stage 2's own file.
            Device.Until(() => AppMain.ms_iState == AppMain.ST_GAME_STGCLEAR, "", 200);
            ModeMenu.ms_iHiStage = 0;
            RmsManager.RmsLoadData("WWPLYDAT");
            Assert.Equal(1, ModeMenu.ms_iHiStage);
            int iLives = Device.Private<int>(typeof(ModeGame), "ms_iCharLives");
            iScore = Device.Private<int>(typeof(ModeGame), "ms_iCharScore") + Device.Private<int>(typeof(ModeGame), "ms_iMaxChainScore") + Device.Private<int>(typeof(ModeGame), "ms_iPerfectScore");
            Device.Press("Cross", () => AppMain.ms_iState == AppMain.ST_GAME_PLAYING);
            Assert.Equal(new[] { 1, iScore, iLives }, new[] { Device.Private<short>(typeof(ModeGame), "ms_iGameStage"), Device.Private<int>(typeof(ModeGame), "ms_iCharScore"), Device.Private<int>(typeof(ModeGame), "ms_iCharLives") });
            Assert.Equal(new[] { 9, 9, 9, 9, 9, 11 }, Device.Private<int[][]>(typeof(ModeGame), "ENEMY_SPAWN").Select(r => r[5]));
            Device.Until(() => bEnemy.Contains(true), "", 300);
            Assert.Equal(9, iEnemy[Array.IndexOf(bEnemy, true), 0]);
        }

        [Fact]
        public void PowerUpTakenAtFullPowerTurnsIntoAThousandPoints()
        {
            Device.NewGame();
            // The one direct change: full power, which stage 1's single item grunt cannot give.
            Device.PrivateField(typeof(ModeGame), "ms_iCharPowUps").SetValue(null, 4);
            int[,] iPowerUp = Device.Private<int[,]>(typeof(ModeGame), "ms_PowerUp");
            Device.Until(() => Device.Private<bool[]>(typeof(ModeGame), "ms_bPowerUpActive")[0] && iPowerUp[0, 6] == 1, "Cross", 400);
            int iScore = Device.Private<int>(typeof(ModeGame), "ms_iCharScore");
            Device.Until(() => iPowerUp[0, 6] == 2, "Cross", 10);
            Assert.Equal(new[] { 4, 4, iScore + 1000 }, new[] { Device.Private<int>(typeof(ModeGame), "ms_iCharPowUps"), iPowerUp[0, 4], Device.Private<int>(typeof(ModeGame), "ms_iCharScore") });
            // Its label is drawn until it has drifted off.
            Device.Until(() => !Device.Private<bool[]>(typeof(ModeGame), "ms_bPowerUpActive")[0], "Cross", 130);
        }
    }
}
