// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Input): the pad and the touch screen
// as SystemEvents.CheckEvents reads them for each frame.
using System;
using System.Collections.Generic;

namespace Sce.PlayStation.Core.Input
{
    [Flags]
    public enum GamePadButtons
    {
        Left = 1, Up = 2, Right = 4, Down = 8, Square = 16, Cross = 32, Circle = 64, Triangle = 128,
        L = 256, R = 512, Start = 1024, Select = 2048
    }

    public struct GamePadData
    {
        public GamePadButtons Buttons, ButtonsDown, ButtonsUp;
        /// <summary>The right stick's axes, -1..1: `stick X Y` on an input line, centred when the line names none.</summary>
        public float AnalogRightX, AnalogRightY;
    }

    public static class GamePad
    {
        static GamePadData ms_vData;

        internal static void SetFrame(GamePadButtons buttons, float stickX, float stickY)
        {
            ms_vData.AnalogRightX = stickX;
            ms_vData.AnalogRightY = stickY;
            GamePadButtons prev = ms_vData.Buttons;
            ms_vData.Buttons = buttons;
            ms_vData.ButtonsDown = buttons & ~prev;
            ms_vData.ButtonsUp = prev & ~buttons;
        }

        public static GamePadData GetData(int deviceIndex) { return ms_vData; }
    }

    public enum TouchStatus { None, Down, Up, Move, Canceled }

    /// <summary>X and Y run from -0.5 to 0.5 across the screen, as on the device.</summary>
    public struct TouchData
    {
        public int ID;
        public TouchStatus Status;
        public float X, Y;
    }

    public static class Touch
    {
        static List<TouchData> ms_vData = new List<TouchData>();
        static bool ms_bWasDown;
        static float ms_fLastX, ms_fLastY;

        internal static void SetFrame(bool down, float x, float y)
        {
            ms_vData = new List<TouchData>();
            if (down) ms_vData.Add(new TouchData { Status = ms_bWasDown ? TouchStatus.Move : TouchStatus.Down, X = x, Y = y });
            else if (ms_bWasDown) ms_vData.Add(new TouchData { Status = TouchStatus.Up, X = ms_fLastX, Y = ms_fLastY });
            ms_bWasDown = down;
            if (down) { ms_fLastX = x; ms_fLastY = y; }
        }

        public static List<TouchData> GetData(int deviceIndex) { return ms_vData; }
    }
}
