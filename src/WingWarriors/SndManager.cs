/*
 * Plays looping background music and one-shot or looping sound effects through the platform's Bgm
 * and Sound players. Music is indexed by CLIP_ constants into MUSIC_FILENAME and restarted only
 * when a different clip is requested. Effects are loaded once into a pool by InitSoundFX and
 * played through one player slot per effect id. ms_bSound gates starting music or effects, and
 * every platform exception is caught and dropped.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using javax.microedition.lcdui;
using javax.microedition.lcdui.game;

namespace WingWarriors
{
    class SndManager
    {
        /// <summary>
        /// Clearing this stops new music and effects from starting; it does not stop ones already
        /// playing.
        /// </summary>
        public static bool ms_bSound = true;

        public const bool SOUND_SUPPORTED = true;

        public const short CLIP_NOSOUND = -1;
        public const short CLIP_MAINMENU = 0;
        public const short CLIP_STAGE_1 = 1;
        public const short CLIP_STAGE_2 = 2;
        public const short CLIP_STAGE_3 = 3;
        public const short NUM_CLIPS = 4;

        public const short FX_NOSOUND = 0;
        public const short FX_MENU_ACCEPT = 1;
        public const short FX_MENU_SELECT = 2;
        public const short FX_GAME_DIE = 3;
        public const short FX_GAME_KILL1 = 4;
        public const short FX_GAME_KILL2 = 5;
        public const short FX_GAME_KILL3 = 6;
        public const short FX_GAME_SHOOT = 7;
        public const short FX_GAME_ELECTRIC = 8;
        public const short FX_GAME_WIND = 9;
        public const short FX_GAME_POWUP = 10;
        public const short FX_GAME_ONEUP = 11;

        /// <summary>
        /// Indexed by CLIP_ values; CLIP_STAGE_3 (3) plays the same intro file as CLIP_MAINMENU.
        /// </summary>
        private static string[] MUSIC_FILENAME = new string[] { "/Application/resources/snd/intro.mp3", "/Application/resources/snd/stg1.mp3", "/Application/resources/snd/stg2.mp3", "/Application/resources/snd/intro.mp3" };
        
        private static Bgm ms_vMusic;
        private static BgmPlayer ms_vMusicPlayer;
        /// <summary>
        /// Last clip requested, recorded even when loading failed; ms_iCurrentClip holds the clip
        /// that actually started.
        /// </summary>
        public static short ms_iCurrentMusicClip = -1;
        private static int ms_iCurrentClip;

        /// <summary>
        /// A request for the clip already playing returns early without restarting it. Passing
        /// CLIP_NOSOUND stops any current music, then the index -1 throws and the exception is
        /// caught, so no new music plays.
        /// </summary>
        public static void PlayMusic (short _iSoundID) 
        {
            if (ms_bSound)
            {
                try
                {
                    if (ms_vMusicPlayer != null) 
                    { 
                        // Keep playing if the same clip is requested.
                        if (ms_iCurrentClip == _iSoundID) return; 
                        StopMusic();
                    }

                    ms_vMusic = new Bgm(MUSIC_FILENAME[_iSoundID]);
                    ms_vMusicPlayer = ms_vMusic.CreatePlayer();
                    ms_vMusicPlayer.Loop = true;
                    ms_vMusicPlayer.Play();
                    ms_iCurrentClip = _iSoundID;
                }//try
                catch (Exception){}
                // Set outside the try, so this records the request whether or not playback
                // started.
                ms_iCurrentMusicClip = _iSoundID;
            }
        }//PlayMusic

        public static void StopMusic() 
        {
            try
            {
                if (ms_vMusicPlayer != null) {
                    ms_vMusicPlayer.Stop ();
                    ms_vMusicPlayer.Dispose ();
                    ms_vMusic.Dispose ();
                }//if	

                // Resetting to CLIP_NOSOUND makes a later request for the same clip start it again
                // instead of hitting the early return in PlayMusic.
                ms_iCurrentClip = CLIP_NOSOUND; 
            }//try
            catch (Exception){}
        }//StopMusic

        
        /// <summary>
        /// Both arrays are indexed by FX_ ids. Slot 0 (FX_NOSOUND) is never loaded, and a throw
        /// during loading leaves later slots null.
        /// </summary>
        public static Sound[] ms_vSFXPool = new Sound[12];
        public static SoundPlayer[] ms_vSoundPlayer = new SoundPlayer[12];

        /// <summary>
        /// Must run before PlayFX; AppMain.Initialize calls it at startup.
        /// </summary>
        public static void InitSoundFX() 
        {
            try
            {
                ms_vSFXPool[1] = new Sound ("/Application/resources/snd/fx_menu1.wav");
                ms_vSFXPool[2] = new Sound ("/Application/resources/snd/fx_menu2.wav");
                ms_vSFXPool[3] = new Sound ("/Application/resources/snd/fx_game_die.wav");
                ms_vSFXPool[4] = new Sound ("/Application/resources/snd/fx_game_dmg1.wav");
                ms_vSFXPool[5] = new Sound ("/Application/resources/snd/fx_game_dmg2.wav");
                ms_vSFXPool[6] = new Sound ("/Application/resources/snd/fx_game_dmg3.wav");
                ms_vSFXPool[7] = new Sound ("/Application/resources/snd/fx_game_shoot.wav");
                ms_vSFXPool[8] = new Sound ("/Application/resources/snd/fx_game_electric.wav");
                ms_vSFXPool[9] = new Sound ("/Application/resources/snd/fx_game_wind.wav");
                ms_vSFXPool[10] = new Sound ("/Application/resources/snd/fx_game_powup.wav");
                ms_vSFXPool[11] = new Sound ("/Application/resources/snd/fx_game_lifeup.wav");
            }//try
            catch (Exception){}
        }//InitSoundFX

        
        /// <summary>
        /// Any earlier player for the same effect is stopped and disposed first, so replaying an
        /// effect restarts it rather than overlapping. An unloaded slot throws inside the try and
        /// nothing plays; an id outside 0 to 11 throws out of the method. Returns the id passed in.
        /// </summary>
        public static int PlayFX (int _iFXID, bool _bLoop) 
        {
            if (ms_bSound)
            {
                if (ms_vSoundPlayer[_iFXID] != null) 
                {
                    try
                    {
                        ms_vSoundPlayer[_iFXID].Stop ();
                        ms_vSoundPlayer[_iFXID].Dispose ();
                    }//try
                    catch (Exception ex) { }
                }//if

                try
                {
                    ms_vSoundPlayer[_iFXID] = ms_vSFXPool[_iFXID].CreatePlayer ();
                    ms_vSoundPlayer[_iFXID].Loop = _bLoop;
                    ms_vSoundPlayer[_iFXID].Play ();
                }//try
                catch (Exception ex) { }
            }//if

            return _iFXID;
        }//PlayFX

        /// <summary>
        /// Stops and disposes the effect's player without checking ms_bSound, so effects can be
        /// silenced after sound is turned off.
        /// </summary>
        public static void StopFX (int _iFXID) 
        {
            if (ms_vSoundPlayer[_iFXID] != null) 
            {
                try
                {   
                    ms_vSoundPlayer[_iFXID].Stop ();
                    ms_vSoundPlayer[_iFXID].Dispose ();
                }//try
                catch (Exception) { }
            }//if
        }//StopFX
    }//SndManager
}//namespace
