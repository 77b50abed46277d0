// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Environment): the locale from the
// machine, and the device's event pump fed from standard input.
using System;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.Core.Environment
{
    public static class SystemParameters
    {
        /// <summary>The machine's locale as ll-CC, from LC_ALL or LANG; en-US when neither names one.</summary>
        public static string Language
        {
            get
            {
                string zLocale = System.Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(zLocale)) zLocale = System.Environment.GetEnvironmentVariable("LANG");
                if (string.IsNullOrEmpty(zLocale) || zLocale == "C" || zLocale == "POSIX" || zLocale.StartsWith("C.")) return "en-US";
                return zLocale.Split('.', '@')[0].Replace('_', '-');
            }
        }
    }

    public static class SystemEvents
    {
        static int ms_iHoldFrames;
        static string[] ms_zHeld = new string[0];

        /// <summary>
        /// One call is one frame. A line of standard input is an optional frame count, then the
        /// buttons held, optionally "touch X Y" (physical pixels) and "stick X Y" (the right stick's
        /// axes, -1..1); the line holds for that many frames. At the end of input the process ends,
        /// as the device's quit does.
        /// </summary>
        public static void CheckEvents()
        {
            if (ms_iHoldFrames <= 0)
            {
                string zLine = Console.In.ReadLine();
                if (zLine == null) System.Environment.Exit(0);
                ms_zHeld = zLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                ms_iHoldFrames = 1;
                int iCount;
                if (ms_zHeld.Length > 0 && int.TryParse(ms_zHeld[0], out iCount))
                {
                    ms_iHoldFrames = iCount;
                    ms_zHeld = ms_zHeld[1..];
                }
            }
            ms_iHoldFrames--;

            GamePadButtons vButtons = 0;
            bool bTouch = false;
            float fX = 0, fY = 0, fStickX = 0, fStickY = 0;
            for (int i = 0; i < ms_zHeld.Length; i++)
            {
                if (ms_zHeld[i] == "touch" && i + 2 < ms_zHeld.Length)
                {
                    bTouch = true;
                    fX = float.Parse(ms_zHeld[++i]) / 960f - 0.5f;
                    fY = float.Parse(ms_zHeld[++i]) / 544f - 0.5f;
                }
                else if (ms_zHeld[i] == "stick" && i + 2 < ms_zHeld.Length)
                {
                    fStickX = float.Parse(ms_zHeld[++i], System.Globalization.CultureInfo.InvariantCulture);
                    fStickY = float.Parse(ms_zHeld[++i], System.Globalization.CultureInfo.InvariantCulture);
                }
                else vButtons |= Enum.Parse<GamePadButtons>(ms_zHeld[i]);
            }
            GamePad.SetFrame(vButtons, fStickX, fStickY);
            Touch.SetFrame(bTouch, fX, fY);
        }
    }
}
