using System;
using System.IO;
using Sce.PlayStation.Core.Environment;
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

        public static void Frame()
        {
            SystemEvents.CheckEvents();
            AppMain.Update();
            AppMain.Render();
        }
    }
}
