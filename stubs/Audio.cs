// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Audio): players keep Loop and whether
// they play; nothing is heard.
using System;
using System.IO;

namespace Sce.PlayStation.Core.Audio
{
    public enum BgmStatus { Stopped, Playing, Paused }
    public enum SoundStatus { Stopped, Playing }

    public class Bgm : IDisposable
    {
        public Bgm(string fileName)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException(fileName);
        }
        public BgmPlayer CreatePlayer() { return new BgmPlayer(); }
        public void Dispose() { }
    }

    public class BgmPlayer : IDisposable
    {
        public bool Loop;
        public BgmStatus Status { get; private set; }
        public void Play() { Status = BgmStatus.Playing; }
        public void Stop() { Status = BgmStatus.Stopped; }
        public void Dispose() { Status = BgmStatus.Stopped; }
    }

    public class Sound : IDisposable
    {
        public Sound(string fileName)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException(fileName);
        }
        public SoundPlayer CreatePlayer() { return new SoundPlayer(); }
        public void Dispose() { }
    }

    public class SoundPlayer : IDisposable
    {
        public bool Loop;
        public SoundStatus Status { get; private set; }
        public void Play() { Status = SoundStatus.Playing; }
        public void Stop() { Status = SoundStatus.Stopped; }
        public void Dispose() { Status = SoundStatus.Stopped; }
    }
}
