/*
 * Runs the game: Main sets up graphics, fonts, sound and the first state, then loops forever. Each
 * pass processes system events, calls Update and Render, and paces the frame to a fixed tick
 * length. Update turns gamepad edge events and touch events into shared fields on Game, applies
 * any pending state change through InitState, and hands control to ModeMenu or ModeGame depending
 * on whether the state number is below ST_GAME_LOADING. Render draws the active mode into an
 * offscreen texture, overlays the fade wipe, then copies that texture to the screen and swaps. A
 * state requested with RequestStateChange takes effect only at the start of the next unpaused
 * Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;

using Sce.PlayStation.HighLevel.GameEngine2D;

using System.Diagnostics;

using midp = javax.microedition;


namespace WingWarriors
{
    /// <summary>
    /// Every member is static, so the loop, timing, input and state fields act as one global
    /// instance shared with the mode classes.
    /// </summary>
    public class AppMain
    {
        public const int V_IXRENEX = 0;
        public const int V_KIT = 1;
    	public const int VENDOR = V_KIT;

        /// <summary>
        /// Wrapper around the platform graphics context; Initialize creates it first because
        /// Director and the offscreen buffers need its context.
        /// </summary>
        public static midp.lcdui.Graphics ms_vGraphics;
        /// <summary>
        /// Offscreen target that every frame is drawn into: its colour is ms_vRenderTexture and its
        /// depth is ms_vDepthBuffer, both SIZEX by SIZEY.
        /// </summary>
        public static FrameBuffer ms_vFrameBuffer;
        public static midp.lcdui.Image ms_vRenderTexture;
        public static Sce.PlayStation.Core.Imaging.Image ms_iImage;
        public static DepthBuffer ms_vDepthBuffer;


    	/// <summary>
    	/// Number of fixed ticks the last loop pass covered, from 1 to 5; it is recomputed at the
    	/// end of each pass in Main.
    	/// </summary>
    	public static int ms_iFrameTicks;
    	
    	/// <summary>
    	/// At 30 ticks per second, 1000/30 gives 33 ms per tick by integer division; change both
    	/// values through SetFramesPerSecond so they stay in step.
    	/// </summary>
    	public static int ms_iTicksPerSecond = 30;
    	public static int ms_iMillisPerTick = 1000/ms_iTicksPerSecond;
	
		/// <summary>
		/// Time of the last consumed tick boundary. It advances in whole ticks rather than jumping
		/// to the current time, so leftover milliseconds carry into the next frame.
		/// </summary>
		private static long ms_lLastFrameTime;
		public static long ms_lCurrentTime;
		public static long ms_lDeltaTime;
		public static long ms_lTickTime;

    	public static int ms_iSeconds;
    	
    	
    	// Profile/Input vars ////////////////////////////////////////
    	public static GamePadData ms_vPadData;            // store key pressure
    	

    	// State Vars ////////////////////////////////////////////////
    	public const int ST_INIT_SPLASH 		= 1;

    	public const int ST_MENU_MAIN 			= 4;
    	public const int ST_MENU_OPTIONS 		= 5;
    	public const int ST_MENU_LOADING 		= 7;
    	public const int ST_MENU_ABOUT 			= 8;
    	public const int ST_MENU_HELP 			= 9;
    	public const int ST_MENU_LANGUAGE 		= 10;
    	public const int ST_MENU_SELECTCHARA 	= 11;
    	public const int ST_MENU_PLAYMENU 		= 12;
    	public const int ST_MENU_PRACTICE 		= 13;
    	public const int ST_MENU_RANKINGS 		= 14;
    	public const int ST_MENU_ENDING 		= 15;
    	
    	public const int ST_GAME_LOADING 		= 20;
    	public const int ST_GAME_PLAYING 		= 21;
    	public const int ST_GAME_BOSSCOMING 	= 22;
    	public const int ST_GAME_BOSSINTRO 		= 23;
    	public const int ST_GAME_BOSSFIGHT 		= 24;
    	public const int ST_GAME_BOSSDEFEAT 	= 25;
    	public const int ST_GAME_STGCLEAR 		= 26;
    	

    	public const int ST_GAME_OVER 			= 27;
    	public const int ST_DEMO_OVER 			= 28;
    	public const int ST_ENDING 				= 29;


    	/// <summary>
    	/// ms_iState is the running state, ms_iNewState the requested one, and ms_iPrevState the
    	/// state that was running before the last InitState.
    	/// </summary>
    	public static int ms_iState;
    	public static int ms_iNewState;
    	public static int ms_iPrevState;
    	public static int ms_iStateTicks;
    	public static int ms_iStateFrames;
	    /// <summary>
	    /// ms_iFrame counts unpaused updates since start and ms_iStateFrames counts them since the
	    /// current state was entered; both stop while paused.
	    /// </summary>
	    public static int ms_iFrame;
	    public static bool ms_bNewState;
         

    	// Debug
    	public static String VERSION = "v0.9.7.1";
    	

    	/// <summary>
    	/// Starts true so Render presents nothing before the first state is initialized; InitState
    	/// also sets it while a state is being set up.
    	/// </summary>
    	public static bool ms_bNoDraw = true;
    	


    	/// <summary>
    	/// The tick length uses integer division, so 60 gives 16 ms and about 62 ticks per second;
    	/// 0 throws DivideByZeroException.
    	/// </summary>
    	public static void SetFramesPerSecond(int _iFPS)
    	{
    		ms_iTicksPerSecond = _iFPS;
    		ms_iMillisPerTick = 1000 / ms_iTicksPerSecond;
    	}//

		public static void Main(string[] args)
		{
			Initialize();
			
			while( true )
			{
				// Delta is taken before this pass's work, against the time stored at the end of
				// the previous pass.
				ms_lDeltaTime = java.lang.System.currentTimeMillis() - ms_lCurrentTime;
                
                // process system events
                Sce.PlayStation.Core.Environment.SystemEvents.CheckEvents();

				Update();
				Render();
				
				ms_lCurrentTime = System.Environment.TickCount;
				
				// Whole ticks elapsed since the last boundary, capped at 5: with 33 ms ticks, 70
				// ms gives 2 and 400 ms gives 12, clamped to 5.
				ms_iFrameTicks = (int)(( ms_lCurrentTime - ms_lLastFrameTime)/ms_iMillisPerTick);
				if (ms_iFrameTicks > 5) ms_iFrameTicks = 5;

                // When less than one tick has passed, the frame still counts as one tick and the
                // thread yields until 33 ms have elapsed since ms_lLastFrameTime, which caps the
                // loop at ms_iTicksPerSecond.
                if( ms_iFrameTicks == 0 )
                {
                    ms_iFrameTicks = 1;
                    while( ( ms_lTickTime = (System.Environment.TickCount - ms_lLastFrameTime)) < ms_iMillisPerTick) 
                    {
                            System.Threading.Thread.Yield();
                    }//while
                }

				// Adding whole ticks keeps the remainder: after 70 ms, 66 ms is consumed and 4 ms
				// carries over. After a 500 ms stall only 165 ms is consumed, so the next frames
				// also report 5 ticks until the timeline catches up.
				ms_lLastFrameTime += ms_iFrameTicks*ms_iMillisPerTick;
			}//while
		
		}//Main()
		


        /// <summary>
        /// Order matters: the graphics context exists before Director and the offscreen buffers,
        /// and the state request comes last so the first Update enters the splash state.
        /// </summary>
        public static void Initialize()
        {
            ms_vGraphics = new midp.lcdui.Graphics();
            Director.Initialize(128, 128, ms_vGraphics.getContext());
            
            // Initialize GameProfile /////////////////////////////////////////////////////////
			VERSION = "v1.0.0";

            ms_vFrameBuffer = new FrameBuffer();
            ms_vRenderTexture = new midp.lcdui.Image(midp.lcdui.Graphics.SIZEX, midp.lcdui.Graphics.SIZEY);
            ms_vDepthBuffer = new DepthBuffer(midp.lcdui.Graphics.SIZEX, midp.lcdui.Graphics.SIZEY, Sce.PlayStation.Core.Graphics.PixelFormat.Depth16);

            // Render draws into this texture and later copies it to the screen as one image
            // through drawBuffer.
            ms_vFrameBuffer.SetColorTarget(ms_vRenderTexture.getTexture2D(), 0); 
            ms_vFrameBuffer.SetDepthTarget(ms_vDepthBuffer);

			
			// Initialize AppState ////////////////////////////////////////////////////////////
			ms_iFrameTicks = 1;
			// Seeding the frame clock here stops the first loop pass from computing a huge tick
			// count.
			ms_lLastFrameTime =  System.Environment.TickCount;
			
			// Initialize FontManager /////////////////////////////////////////////////////////
			FntManager.InitFontManager();

			// Initialize SoundManager ////////////////////////////////////////////////////////
			SndManager.InitSoundFX();
			
			// Game Start! Transition to first game state
			RequestStateChange(ST_INIT_SPLASH);
		}//initialize()
		
		
		/// <summary>
		/// Reads input into Game's shared fields, then advances the state machine unless the game
		/// is paused.
		/// </summary>
		public static void Update()
		{
		    // get buttons
            ms_vPadData = GamePad.GetData(0);

            // ButtonsDown and ButtonsUp report only the edges of this read, so setting a bit on
            // press and clearing it on release keeps Game.ms_iKeyInt_Map as a bitmask of held keys
            // across frames.
            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.Left) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_LEFT;
            }

            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.Down) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_DOWN;
            }

            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.Right) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_RIGHT;
            }

            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.Up) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_UP;
            }

            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.Select) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_SEL;
            }

            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.Cross) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_FIRE1;
            }
            
            // Triangle maps to KEY_FIRE3 and Circle to KEY_FIRE2; the release checks below use the
            // same pairing.
            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.Triangle) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_FIRE3;
            }
            
            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.Circle) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_FIRE2;
            }

            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.Square) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_FIRE4;
            }

            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.R) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_BOMB1;
            }

            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.L) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_BOMB2;
            }

            if ((ms_vPadData.ButtonsDown & Sce.PlayStation.Core.Input.GamePadButtons.Start) != 0)
            {
                Game.ms_iKeyInt_Map |= Game.KEY_START;
            }
            
            
            // Releases clear the same bits; a button pressed and released within one read is set
            // and then cleared in the same call.
            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.Left) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_LEFT;
            }

            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.Down) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_DOWN;
            }

            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.Right) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_RIGHT;
            }

            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.Up) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_UP;
            }

            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.Select) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_SEL;
            }

            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.Cross) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_FIRE1;
            }
            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.Triangle) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_FIRE3;
            }
            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.Circle) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_FIRE2;
            }

            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.Square) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_FIRE4;
            }

            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.R) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_BOMB1;
            }

            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.L) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_BOMB2;
            }

            if ((ms_vPadData.ButtonsUp & Sce.PlayStation.Core.Input.GamePadButtons.Start) != 0)
            {
                Game.ms_iKeyInt_Map &= ~Game.KEY_START;
            }


            // get touches
            List<TouchData> touches = Touch.GetData(0);

            // Touch coordinates are normalized about the centre, from -0.5 to 0.5, and are turned
            // into a 544-wide, 960-tall space: X comes from the touch's Y, inverted, and Y from
            // the touch's X. A touch at (0, 0) maps to (272, 480).
            foreach (TouchData data in touches)
            {
                if (data.Status == TouchStatus.Down)
                {
                    // While ms_bResetScreenTouch is set, presses and drags are ignored; only a
                    // release clears it, so input stays suppressed until the finger lifts.
                    if (!Game.ms_bResetScreenTouch)
                    {
                        // Map value 1 marks a fresh press and records its origin; value 2 marks a
                        // drag, whose position updates while the origin stays put.
                        Game.ms_iScreenTouched_Map = 1;
                        Game.ms_iScreenOrigin_X = 544 - (int)((data.Y + 0.5f) * 544f);
                        Game.ms_iScreenOrigin_Y = (int)((data.X + 0.5f) * 960f);
                        Game.ms_iScreenTouched_X = Game.ms_iScreenOrigin_X;
                        Game.ms_iScreenTouched_Y = Game.ms_iScreenOrigin_Y;
                        Game.ms_iScreenMoved_Frames = 0;
                    }
                }//if
                else if (data.Status == TouchStatus.Move)
                {
                    if (!Game.ms_bResetScreenTouch)
                    {
                        Game.ms_iScreenTouched_Map = 2;
                        Game.ms_iScreenTouched_X = 544 - (int)((data.Y + 0.5f) * 544f);
                        Game.ms_iScreenTouched_Y = (int)((data.X + 0.5f) * 960f); 
                        // Counts Move events since the press; it resets to 0 on press and release.
                        Game.ms_iScreenMoved_Frames += 1;
                    }
                }//if
                else if (data.Status == TouchStatus.Up)
                {
                    // On release every touch field returns to the -1 "no touch" value, with the
                    // map at 0.
                    Game.ms_bResetScreenTouch = false;
                    Game.ms_iScreenTouched_Map = 0;
                    Game.ms_iScreenOrigin_X = -1;
                    Game.ms_iScreenOrigin_Y = -1;
                    Game.ms_iScreenTouched_Y = -1;
                    Game.ms_iScreenTouched_X = -1;
                    Game.ms_iScreenTouched_Y = -1;
                    Game.ms_iScreenMoved_Frames = 0;
                }//if
            }//foreach

			// Update Game State //////////////////////////////////////////////////////////
			if (!Game.ms_bPause) 
			{
			    ms_iFrame ++;
			    ms_iStateFrames ++;
			
				// ms_bNewState lets a request for the state already running re-initialize it; the
				// comparison also catches ms_iNewState being set directly.
				if ( ms_bNewState || ms_iState != ms_iNewState )
		    	{
		    		InitState( ms_iNewState );
		    	}

				// States below 20 are menus handled by ModeMenu, and 20 and above go to ModeGame;
				// InitState and Render split on the same boundary, so new state numbers must fall
				// on the correct side.
				if( ms_iState < ST_GAME_LOADING ) ModeMenu.RunMenuState();
				else ModeGame.RunGameState();
            }//if
			else 
			{
				// While paused, no counters advance and no state runs; delta is zeroed for this
				// frame, though Main measures it again on the next pass.
				ms_lDeltaTime = 0;
			}//else

		    
		}//Update()
		
		
		/// <summary>
		/// Draws into the offscreen buffer, applies any fade wipe, then copies the result to the
		/// screen and swaps.
		/// </summary>
		public static void Render()
		{
            ms_vGraphics.getContext().SetFrameBuffer(ms_vFrameBuffer);

            // Set the viewport, and enable the scissor test used for clipping.
            ms_vGraphics.getContext().SetViewport(0, 0, midp.lcdui.Graphics.SIZEX, midp.lcdui.Graphics.SIZEY);
            ms_vGraphics.getContext().Enable(EnableMode.ScissorTest, true);

            // Returning here skips the copy and SwapBuffers, so no new frame is presented while
            // ms_bNoDraw is set.
            if (ms_bNoDraw) return;

            // Draw Game State/////////////////////////////////////////////////////////////////
            if (ms_iState < ST_GAME_LOADING) ModeMenu.Draw(ms_vGraphics);
            else ModeGame.Draw(ms_vGraphics);

            ms_vGraphics.setBlendMode(0);

            // FADE IN/OUT    
            if (Game.ms_bFadingIn)
            {
                // The wipe moves in eight steps of 544/8 = 68 pixels: frame 0 gives offset 0,
                // frame 4 gives 272 and frame 8 or more gives 544.
                int iFadeXSlice = Math.Min(8, Game.ms_iFadeFrames);
                int iScrOffset = 544 * iFadeXSlice / 8;
                ms_vGraphics.setColor(0xFF000000);
                // At offset 0 the right rectangle (272 to 544) and the left one (0 to 272) cover
                // the whole 544 by 960 area, and the triangles give each half a pointed edge; as
                // the offset grows the halves slide apart and off screen.
                ms_vGraphics.fillRect(
                    272 + iScrOffset,
                    0,
                    272,
                    960);
                ms_vGraphics.fillTriangle(
                    iScrOffset,
                    0,
                    iScrOffset + 272,
                    0,
                    iScrOffset + 272,
                    480);
                ms_vGraphics.fillTriangle(
                    iScrOffset + 272,
                    480,
                    iScrOffset + 272,
                    960,
                    iScrOffset,
                    960);
                ms_vGraphics.fillRect(-iScrOffset, 0, 272, 960);
                ms_vGraphics.fillTriangle(
                    272 - iScrOffset,
                    480,
                    272 - iScrOffset,
                    0,
                    544 - iScrOffset,
                    0);
                ms_vGraphics.fillTriangle(
                    272 - iScrOffset,
                    480,
                    544 - iScrOffset,
                    960,
                    272 - iScrOffset,
                    960);
                // The fade counter advances once per rendered frame, not per tick; after nine
                // frames (0 to 8) the fade-in ends and the counter resets.
                Game.ms_iFadeFrames++;
                if (Game.ms_iFadeFrames > 8)
                {
                    Game.ms_bFadingIn = false;
                    Game.ms_iFadeFrames = 0;
                }
            }
            else if (Game.ms_bFadingOut)
            {
                int iFadeXSlice = Math.Min(8, Game.ms_iFadeFrames);
                int iScrOffset = 544 * iFadeXSlice / 8;
                ms_vGraphics.setColor(0xFF000000);
                // The fade-out starts with both halves off screen and closes inward: at offset 544
                // the rectangles cover 0 to 272 and 272 to 544, and the triangles sit outside
                // them.
                ms_vGraphics.fillRect(-544 + iScrOffset, 0, 272, 960);
                ms_vGraphics.fillTriangle(
                    -272 + iScrOffset,
                    0,
                    iScrOffset,
                    480,
                    -272 + iScrOffset,
                    960);
                ms_vGraphics.fillRect(816 - iScrOffset, 0, 272, 960);
                ms_vGraphics.fillTriangle(
                    816 - iScrOffset,
                    0,
                    816 - iScrOffset,
                    960,
                    544 - iScrOffset,
                    480);
                Game.ms_iFadeFrames++;
                // The fade-out flag is not cleared here, so the screen stays covered and
                // ms_bFadingOutFinished stays true until InitState resets the flags.
                if (Game.ms_iFadeFrames > 8) Game.ms_bFadingOutFinished = true;
            }

            ms_vGraphics.setColor(0xFFFFFFFF);
            // Widens the clip to 1920 by 1920 so the next frame does not start inside a clip left
            // by this one.
            ms_vGraphics.setClip(0, 0, 1920, 1920);

            // Flip buffer to screen
            ms_vGraphics.getContext().Enable(EnableMode.ScissorTest, false);
            // Switches from the offscreen buffer to the real screen at its full size, draws the
            // render texture and presents it.
            ms_vGraphics.getContext().SetFrameBuffer(ms_vGraphics.getContext().Screen);
            ms_vGraphics.getContext().SetViewport(0, 0, midp.lcdui.Graphics.REAL_SIZEX, midp.lcdui.Graphics.REAL_SIZEY);
            ms_vGraphics.drawBuffer(ms_vRenderTexture);
            ms_vGraphics.getContext().SwapBuffers();
		}//Render()
		
		/// <summary>
		/// Only records the request; Update applies it before running the next unpaused frame, so
		/// the current state finishes its frame first.
		/// </summary>
		public static void RequestStateChange(int _iNewState)
		{
			ms_iNewState = _iNewState;
			ms_bNewState = true;
		}//RequestStateChange()
		
		public static void InitState(int _iNewState)
		{
            // Fade-out flags are cleared so a finished fade-out does not carry into the new state;
            // ms_bFadingIn is left as it is.
            Game.ms_iFadeFrames = 0;
            Game.ms_bFadingOut = false;
            Game.ms_bFadingOutFinished = false;

		    Debug.DebugPostmortemMsg("===================================");
		    Debug.DebugPostmortemMsg("** Initializing State " + _iNewState);

			// Blocks drawing while the mode sets up the new state, so Render never draws a
			// half-initialized state.
			ms_bNoDraw = true;
			ms_iPrevState = ms_iState;
		    // Setting both fields makes Update's pending check false until another request
		    // arrives.
		    ms_iState = ms_iNewState = _iNewState;
		    ms_iStateTicks = ms_iStateFrames = 0;
			ms_bNewState = false;
			if( _iNewState < ST_GAME_LOADING ) ModeMenu.InitMenuState( _iNewState );
			else ModeGame.InitGameState( _iNewState );
		    
		    Debug.DebugPostmortemMsg("** State " + _iNewState + " initialized");
		    Debug.DebugPostmortemMsg("===================================");
			ms_bNoDraw = false;
            // Held keys are cleared on every entry except the three boss states, so buttons held
            // during play stay held through the boss sequence.
            if ((_iNewState != ST_GAME_BOSSCOMING)
                && (_iNewState != ST_GAME_BOSSINTRO)
                && (_iNewState != ST_GAME_BOSSFIGHT))
            {
                Game.ResetKeys();
            }

		}//InitState()
		
    }//class AppMain
}//namespace
