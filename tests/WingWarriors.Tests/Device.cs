using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Xunit;

namespace WingWarriors.Tests
{
    /// <summary>Drives the program as AppMain.Main does: input lines on standard input, one frame each.</summary>
    static class Device
    {
        /// <summary>
        /// Starts the program as a new process would, in the given locale, with the save files the
        /// test left, and runs the splash's first frame.
        /// </summary>
        public static void Start(string _zLocale = "en-US")
        {
            Environment.SetEnvironmentVariable("LC_ALL", _zLocale);
            TxtManager.ms_iLanguage = -1;
            ModeMenu.ms_iHiStage = 0;
            ModeMenu.ms_bCheatMode = false;
            ModeGame.ms_bNewRecord = false;
            Game.ms_bResetScreenTouch = false;
            SndManager.ms_bSound = true;
            AppMain.Initialize();
            Play("");
        }

        public static void ClearSaves()
        {
            foreach (string zFile in Directory.GetFiles("/Documents", "WW*")) File.Delete(zFile);
        }

        /// <summary>Runs the frames the lines describe: each line once, or as often as its leading count says.</summary>
        public static void Play(params string[] _zLines)
        {
            int iFrames = 0;
            foreach (string zLine in _zLines)
                iFrames += int.TryParse(zLine.Split(' ')[0], out int iCount) ? iCount : 1;
            Console.SetIn(new StringReader(string.Join("\n", _zLines) + "\n"));
            for (int i = 0; i < iFrames; i++) Frame();
        }

        /// <summary>Feeds the same line each frame until the condition holds.</summary>
        public static void Until(Func<bool> _fDone, string _zLine = "", int _iMaxFrames = 6000)
        {
            for (int i = 0; !_fDone(); i++)
            {
                Assert.True(i < _iMaxFrames, "state " + AppMain.ms_iState + " after " + i + " frames");
                Console.SetIn(new StringReader(_zLine + "\n"));
                Frame();
            }
        }

        /// <summary>Presses the key every other frame (a key held into a new state is cleared) until the condition holds.</summary>
        public static void Press(string _zKey, Func<bool> _fDone, int _iMaxFrames = 600)
        {
            for (int i = 0; !_fDone(); i++)
            {
                Assert.True(i < _iMaxFrames, "state " + AppMain.ms_iState + " after " + i + " frames");
                Play(i % 2 == 0 ? _zKey : "");
            }
        }

        /// <summary>A first start (no saves): play, new game, the first pilot; then firing until the ship has flown in.</summary>
        public static void NewGame()
        {
            ClearSaves();
            Start();
            Until(() => AppMain.ms_iState == AppMain.ST_MENU_MAIN, "Start");
            Press("Circle", () => AppMain.ms_iState == AppMain.ST_MENU_PLAYMENU);
            Press("Circle", () => AppMain.ms_iState == AppMain.ST_MENU_SELECTCHARA);
            Press("Square", () => AppMain.ms_iState == AppMain.ST_GAME_PLAYING);
            Until(() => Private<bool>(typeof(ModeGame), "ms_bCharControl"), "Cross");
        }

        /// <summary>
        /// Plays, fire held, until the condition holds. The arrows do not move the ship in a stage (the
        /// right stick and a finger do), so a finger drags it along the bottom, each frame to the spot
        /// (8 px apart) that enemy bullets reach latest on its way, nearest to the boss (the middle
        /// before it). The boss talk is turned with Cross.
        /// </summary>
        public static void PlayDodging(Func<bool> _fDone, int _iMaxFrames)
        {
            bool bHeld = false;
            for (int i = 0; !_fDone(); i++)
            {
                Assert.True(i < _iMaxFrames, "state " + AppMain.ms_iState);
                int iX = Private<int>(typeof(ModeGame), "ms_iCharX") >> 8, iY = Private<int>(typeof(ModeGame), "ms_iCharY") >> 8;
                string zLine = i % 2 == 0 ? "" : "Cross";
                if (AppMain.ms_iState == AppMain.ST_GAME_BOSSINTRO || !Private<bool>(typeof(ModeGame), "ms_bCharControl")) bHeld = false;
                else if (!bHeld)
                {
                    bHeld = !Private<bool>(typeof(ModeGame), "ms_bTouchScreenPressed");
                    zLine = bHeld ? "Cross touch 480 " + (544 - iX * 544 / 240) : "Cross";
                }
                else
                {
                    int iBossX = AppMain.ms_iState != AppMain.ST_GAME_BOSSFIGHT ? 120 : Private<int[,]>(typeof(ModeGame), "ms_iEnemy")[Private<int>(typeof(ModeGame), "ms_iBossIndex"), ModeGame.E_iX] >> 8;
                    int iTo = iX, iSafe = -1;
                    for (int iTx = 8; iTx < 232; iTx += 8)
                    {
                        int iT = Danger(iX, iTx, iY);
                        if (iT > iSafe || iT == iSafe && Math.Abs(iTx - iBossX) < Math.Abs(iTo - iBossX)) { iTo = iTx; iSafe = iT; }
                    }
                    zLine = "Cross touch " + ((Private<int>(typeof(ModeGame), "ms_iTouchScreenHook_Y") >> 8) + 400 - iY) * 960 / 420 + " " + (544 - ((Private<int>(typeof(ModeGame), "ms_iTouchScreenHook_X") >> 8) + iTo - iX) * 544 / 240);
                }
                Play(zLine);
            }
        }

        /// <summary>Frames (at most 40) until an enemy bullet meets the ship on its way from _iX to _iTo.</summary>
        static int Danger(int _iX, int _iTo, int _iY)
        {
            int[,] iBullet = Private<int[,]>(typeof(ModeGame), "ms_EBullet");
            bool[] bActive = Private<bool[]>(typeof(ModeGame), "ms_bEBulletActive"), bDestroyed = Private<bool[]>(typeof(ModeGame), "ms_bEBulletDestroyed");
            int iMin = 40, iSpeed = ModeGame.CHAR_INC[1][ModeMenu.ms_iCharIndex] >> 8;
            for (int i = 0; i < bActive.Length; i++)
                for (int t = 1; t < iMin && bActive[i] && !bDestroyed[i]; t++)
                    if (Math.Abs((iBullet[i, 1] + iBullet[i, 3] * t >> 8) - _iX - Math.Clamp(_iTo - _iX, -iSpeed * t, iSpeed * t)) < 6 && Math.Abs((iBullet[i, 2] + iBullet[i, 4] * t >> 8) - _iY) < 6) iMin = t;
            return iMin;
        }

        /// <summary>A private static field of one of the program's classes.</summary>
        public static FieldInfo PrivateField(Type _vClass, string _zField)
        {
            return _vClass.GetField(_zField, BindingFlags.NonPublic | BindingFlags.Static);
        }

        public static T Private<T>(Type _vClass, string _zField)
        {
            return (T)PrivateField(_vClass, _zField).GetValue(null);
        }

        /// <summary>The labels of the menu on screen.</summary>
        public static string[] Listed()
        {
            return Menu.ms_vTextNode.Children.Select(n => ((Label)n).Text).ToArray();
        }

        public static void Frame()
        {
            SystemEvents.CheckEvents();
            AppMain.Update();
            AppMain.Render();
        }
    }
}
