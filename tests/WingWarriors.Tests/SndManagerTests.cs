/*
 * Checks SndManager's music and effect players through the Sce audio BgmPlayer and SoundPlayer
 * status, loop flag and identity. The music player sits in a private static field, read by
 * reflection. Since SndManager's state is static, tests reset what they depend on and restore the
 * sound flag afterwards.
 */
using System.Reflection;
using Sce.PlayStation.Core.Audio;
using Xunit;

namespace WingWarriors.Tests
{
    public class SndManagerTests
    {
        static BgmPlayer MusicPlayer()
        {
            // Reads the private static music player; it is null before any music has played.
            return (BgmPlayer)typeof(SndManager).GetField("ms_vMusicPlayer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void ClipKeepsPlayingOnRepeatAndRestartsAfterStop()
        {
            SndManager.PlayMusic(SndManager.CLIP_STAGE_1);
            BgmPlayer vFirst = MusicPlayer();
            Assert.Equal(BgmStatus.Playing, vFirst.Status);
            Assert.True(vFirst.Loop);
            // Asking for the clip that is already playing keeps the same player running.
            SndManager.PlayMusic(SndManager.CLIP_STAGE_1);
            Assert.Same(vFirst, MusicPlayer());
            Assert.Equal(BgmStatus.Playing, vFirst.Status);
            SndManager.StopMusic();
            Assert.Equal(BgmStatus.Stopped, vFirst.Status);
            // After StopMusic, playing the same clip makes a new player.
            SndManager.PlayMusic(SndManager.CLIP_STAGE_1);
            Assert.NotSame(vFirst, MusicPlayer());
            Assert.Equal(BgmStatus.Playing, MusicPlayer().Status);
            SndManager.StopMusic();
        }

        [Fact]
        public void NothingPlaysWithSoundOff()
        {
            // Stops music and the wind effect and resets the current clip, so the checks below see
            // only what the calls made with sound off produce.
            SndManager.InitSoundFX();
            SndManager.StopMusic();
            SndManager.ms_iCurrentMusicClip = SndManager.CLIP_NOSOUND;
            SndManager.StopFX(SndManager.FX_GAME_WIND);
            SndManager.ms_bSound = false;
            try
            {
                SndManager.PlayMusic(SndManager.CLIP_STAGE_2);
                SndManager.PlayFX(SndManager.FX_GAME_WIND, true);
                Assert.NotEqual(SndManager.CLIP_STAGE_2, SndManager.ms_iCurrentMusicClip);
                Assert.True(MusicPlayer() == null || MusicPlayer().Status == BgmStatus.Stopped);
                SoundPlayer vFX = SndManager.ms_vSoundPlayer[SndManager.FX_GAME_WIND];
                Assert.True(vFX == null || vFX.Status == SoundStatus.Stopped);
            }
            finally { SndManager.ms_bSound = true; }
        }

        [Fact]
        public void PlayingAnEffectAgainStopsTheOneBefore()
        {
            SndManager.InitSoundFX();
            SndManager.PlayFX(SndManager.FX_GAME_SHOOT, true);
            SoundPlayer vFirst = SndManager.ms_vSoundPlayer[SndManager.FX_GAME_SHOOT];
            Assert.Equal(SoundStatus.Playing, vFirst.Status);
            // Replaying an effect stops the earlier player and makes a new one; its Loop follows
            // the new argument, false here.
            SndManager.PlayFX(SndManager.FX_GAME_SHOOT, false);
            SoundPlayer vSecond = SndManager.ms_vSoundPlayer[SndManager.FX_GAME_SHOOT];
            Assert.Equal(SoundStatus.Stopped, vFirst.Status);
            Assert.Equal(SoundStatus.Playing, vSecond.Status);
            Assert.False(vSecond.Loop);
            SndManager.StopFX(SndManager.FX_GAME_SHOOT);
        }
    }
}
