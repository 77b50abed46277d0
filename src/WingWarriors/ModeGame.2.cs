/*
 * Runs one frame of the in-game mode. A pending pause-menu change is applied first. While a menu
 * is open, only that menu is driven. Otherwise play states 21–25 update the player's craft, shots,
 * enemies and effects, state 26 tallies the stage-clear bonuses, and state 27 waits out the end of
 * a run before recording the score. All data is kept in static fields shared with Menu, Game,
 * AppMain and the other ModeGame members. State changes are only requested here, through
 * AppMain.RequestStateChange and RequestMenuStateChange. After every non-menu frame, score-based
 * extra lives and the high score are updated.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace WingWarriors
{
    partial class ModeGame
    {
        /// <summary>
        /// Called once per frame. Positions and speeds are integers with 8 fractional bits: 80
        /// &lt;&lt; 8 is pixel 80, and &gt;&gt; 8 gives back whole pixels.
        /// </summary>
        public static void RunGameState()
        {
            int i, j;
            int r;
            int a;
            // dx, dy and ds are used only by the supershot light trail, to count how many lights
            // to place along the move.
            int dx, dy, ds;
            int bx, by; // increments

            // The flag is cleared before the menu is built, so each request rebuilds the menu only
            // once rather than on every frame.
            if (ms_bNewMenuState)
            {
                ms_bNewMenuState = false;

                ms_iMenuState = ms_iNewMenuState;
                // Menu state 1 builds the in-game menu from a varying list of entries. Menu state
                // 2 builds the fixed two-entry menu whose second entry ends the run.
                if (ms_iMenuState == 1)
                {
                    // The array is sized for every entry of GAMEMENU_TEXTID, but only the first j
                    // slots are filled, and j is passed as the option count. With vibration the
                    // menu uses entries 0, 2 and 3 (3 options). Without it, it uses entries 0 and
                    // 3 (2 options). Entry 1 is never used.
                    ms_iDinamicMenuTxt = new short[GAMEMENU_TEXTID.Length][];
                    j = 0;
                    ms_iDinamicMenuTxt[j] = GAMEMENU_TEXTID[0];
                    j++;
                    if (Game.VIBRATION_SUPPORTED)
                    {
                        ms_iDinamicMenuTxt[j] = GAMEMENU_TEXTID[2];
                        j++;
                    }
                    ms_iDinamicMenuTxt[j] = GAMEMENU_TEXTID[3];
                    j++;
                    Menu.InitTextMenu(TxtManager.ms_vText, ms_iDinamicMenuTxt, -1, 34, MENU_Y, 0, j, 6, 1, 1, 107);
                    // Sub-option changes are enabled for this menu and switched off again for menu
                    // state 2.
                    Menu.ms_bAllowFireChange = true;
                    // The vibration toggle, when present, is always option 1. Its sub-option is
                    // preset to 0 when vibration is on and 1 when it is off.
                    j = 1;
                    if (Game.VIBRATION_SUPPORTED)
                    {
                        Menu.SetSubOpcion(j, Game.ms_bVibration ? 0 : 1);
                        j++;
                    }
                }
                else if (ms_iMenuState == 2)
                {
                    Menu.InitTextMenu(TxtManager.ms_vText, MENUQUIT_TEXTID, 22, 34, MENU_Y, 0, MENUQUIT_TEXTID.Length, 6, 1, 1, 107);
                    Menu.ms_bAllowFireChange = false;
                }
            }

            // While any menu is open, none of the play update below runs, so the whole game is
            // frozen.
            if (ms_iMenuState != 0)
            {
                // AppMain.ms_iStateFrames is decremented on every menu frame. Timers that test it,
                // such as state 25's check for 120 frames and the bonus slide in state 26,
                // therefore see menu time.
                AppMain.ms_iStateFrames--;
                // The back key or softkey 1 closes the menu from either menu state and saves the
                // settings under "WWSYSDAT".
                if (Game.GameKeyPressed(ENEMYTYPE_BOSSSTG2, true) || (Game.GameScreenSoftkey(1)))
                {
                    RequestMenuStateChange(0);
                    RmsManager.RmsSaveData("WWSYSDAT");
                }
                else
                {
                    // Menu.Run handles navigation. Afterwards ms_bSelected or ms_bSubOptChanged
                    // tell which kind of input happened this frame.
                    Menu.Run();

                    if (Menu.ms_bSelected)
                    {
                        switch (ms_iMenuState)
                        {
                            case 1:
                                // Option 0 resumes play. The last option opens menu state 2, which
                                // is option 2 with vibration and option 1 without it. These are
                                // separate checks, so the option count decides which one matches.
                                if (Menu.ms_iMarkedOption == 0)
                                {
                                    RequestMenuStateChange(0);
                                    RmsManager.RmsSaveData("WWSYSDAT");
                                }
                                if (Menu.ms_iMarkedOption == Menu.ms_iNumOptions - 1)
                                {
                                    RequestMenuStateChange(2);
                                    RmsManager.RmsSaveData("WWSYSDAT");
                                }
                                break;
                            case 2:
                                if (Menu.ms_iMarkedOption == 0)
                                {
                                    // Option 0 of menu state 2 goes back to menu state 1, which is
                                    // rebuilt from scratch by the block at the top.
                                    RequestMenuStateChange(1);
                                }
                                if (Menu.ms_iMarkedOption == 1)
                                {
                                    // Option 1 ends the run. The player data is saved, and the
                                    // score is recorded in a slot chosen by game mode: mode 1 uses
                                    // the selected stage plus one, mode 2 uses 4, and any other
                                    // mode uses 0.
                                    AppMain.RequestStateChange(7);
                                    RmsManager.RmsSaveData("WWPLYDAT");

                                    if (ModeGame.ms_iGameMode == 1)
                                    {
                                        InsertRecord(ModeMenu.ms_iSelectStage + 1, ms_iCharScore);
                                    }
                                    else if (ModeGame.ms_iGameMode == 2)
                                    {
                                        InsertRecord(4, ms_iCharScore); // ARCADE
                                    }
                                    else // Original game, STORY mode
                                    {
                                        InsertRecord(0, ms_iCharScore);
                                    }

                                    AppMain.RequestStateChange(7);
                                }
                                break;
                        }
                    }
                    else if (Menu.ms_bSubOptChanged)
                    {
                        if (Game.VIBRATION_SUPPORTED)
                        {
                            if (Menu.ms_iMarkedOption == 1)
                            {
                                // With vibration supported there are 3 options, so index
                                // ms_iNumOptions - 2 is 1, the toggle's own sub-option. A value of
                                // 0 means vibration is on, and a 150 vibration is played at once
                                // as feedback.
                                Game.ms_bVibration = (Menu.ms_iSubOption[Menu.ms_iNumOptions - 2] == 0);
                                if (Game.ms_bVibration)
                                    Game.VibrationStart(150);
                            }
                        }
                    }
                }
            }
            else
            {
                // States 21 to 25 share the same play update. Only the parts gated by a state test
                // differ between them.
                switch (AppMain.ms_iState)
                {
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 25:
                        // GAME UPDATE
                        if (AppMain.ms_iState == 23)
                        {
                            // In state 23 the craft keeps flying while speech lines are shown. The
                            // back key skips straight to state 24.
                            if (Game.GameKeyPressed(ENEMYTYPE_BOSSSTG2, true))
                            {
                                AppMain.RequestStateChange(24);
                            }
                            else if (Game.GameKeyPressed(4, true) || Game.GameKeyPressed(4, true) || Game.GameScreenSoftkey(0))
                            {
                                // The first press while a line is being shown jumps
                                // ms_iSpeechFrame to half of ms_iDrawRectFontLetters. A press
                                // after that point resets the frame and moves to the next line.
                                if (ms_iSpeechFrame > (FntManager.ms_iDrawRectFontLetters >> 1))
                                {
                                    ms_iSpeechFrame = 0;
                                    ms_iSpeechIndex++;
                                    // When the index passes the last line listed for this stage
                                    // and this character, state 24 is requested.
                                    if (ms_iSpeechIndex == BOSS_SPEECH_INDEX[ms_iGameStage][ModeMenu.ms_iCharIndex].Length)
                                    {
                                        AppMain.RequestStateChange(24);
                                    }
                                }
                                else
                                {
                                    ms_iSpeechFrame = (FntManager.ms_iDrawRectFontLetters >> 1);
                                }
                            }
                        }
                        // ENEMYTYPE_BOSSSTG3 and ENEMYTYPE_LIGHTBALL3 are used here as state
                        // numbers. Only in these two states does the background scroll advance.
                        if (AppMain.ms_iState == ENEMYTYPE_BOSSSTG3 || AppMain.ms_iState == ENEMYTYPE_LIGHTBALL3)
                        {
                            ms_iScrollY += SCROLL_INCY;
                            
                            // In the ENEMYTYPE_LIGHTBALL3 state, while the craft is above pixel
                            // row 480, its vertical increment is forced to half of CHAR_INC[0]
                            // each frame.
                            if (AppMain.ms_iState == ENEMYTYPE_LIGHTBALL3 && (ms_iCharY >> 8) < 480)
                                ms_iCharIncY = CHAR_INC[0][ModeMenu.ms_iCharIndex] / 2;

                            // The scroll stops at (ms_iGameMaxScrollY - (960 - SCROLL_SLICE_SIZE))
                            // pixels. This test fires one slice earlier, and only while lives
                            // remain. For example, with a maximum of 5000 and a slice of 160,
                            // scrolling stops at 4200 and the switch happens past 4040.
                            if (AppMain.ms_iState == ENEMYTYPE_BOSSSTG3 && ms_iCharLives > 0 &&
                                ms_iScrollY > ((ms_iGameMaxScrollY - (960 - SCROLL_SLICE_SIZE)) - SCROLL_SLICE_SIZE) << 8)
                            {
                                AppMain.RequestStateChange(ENEMYTYPE_LIGHTBALL3);
                            }

                            // The scroll is clamped at its stop point. Reaching that point in the
                            // ENEMYTYPE_LIGHTBALL3 state hands over to the speech state 23.
                            if (ms_iScrollY > (ms_iGameMaxScrollY - (960 - SCROLL_SLICE_SIZE)) << 8)
                            {
                                ms_iScrollY = (ms_iGameMaxScrollY - (960 - SCROLL_SLICE_SIZE)) << 8;

                                if (AppMain.ms_iState == ENEMYTYPE_LIGHTBALL3)
                                {
                                    AppMain.RequestStateChange(23);
                                }
                            }
                        }
                        if (AppMain.ms_iState == 25)
                        {
                            // The test is for equality, so state 26 follows only if the counter
                            // lands exactly on 120 while in state 25.
                            if (AppMain.ms_iStateFrames == 120)
                            {
                                AppMain.RequestStateChange(26);
                            }
                        }

                        // The character animation frame counts up by 170 of 256 per game frame.
                        // Starting from 0, (ms_iCharFrame >> 8) reaches 20 after 31 frames,
                        // because 31 × 170 = 5270 ≥ 5120.
                        ms_iCharFrame += 170;

                        // Character state 5 rises from below the play area. Above pixel row 315 it
                        // hands over to free control and can be hit. Auto-shooting stays off in
                        // the ENEMYTYPE_LIGHTBALL3 state and state 23.
                        if (ms_iCharState == 5)
                        {
                            ms_iCharY -= CHAR_INTRO_INCY;
                            if ((ms_iCharY >> 8) < 315)
                            {
                                ms_iCharState = 0;
                                ms_bCharControl = true;
                                ms_bCharVulnerable = true;
                                if (AppMain.ms_iState != ENEMYTYPE_LIGHTBALL3 && AppMain.ms_iState != 23)
                                {
                                    ms_bCharShooting = true;
                                }
                            }
                        }
                        else if (ms_iCharState == 4)
                        {
                            // Character state 4 stops both looping shot sounds. The handles are
                            // zeroed so that the later checks start them again when needed.
                            if (ms_iSndSpShoot != 0)
                            {
                                SndManager.StopFX(ms_iSndSpShoot);
                                ms_iSndSpShoot = 0;
                            }
                            if (ms_iSndShoot != 0)
                            {
                                SndManager.StopFX(ms_iSndShoot);
                                ms_iSndShoot = 0;
                            }

                            // For the first STGCLEAR_TRANSITION_FRAMES whole frames, in the
                            // ENEMYTYPE_BOSSSTG3 state, every active enemy within a radius of
                            // ms_iCharFrame << 5 gets field 8 set to 0. For example, at
                            // ms_iCharFrame 2560 (frame 10) the radius is 81920.
                            if (AppMain.ms_iState == ENEMYTYPE_BOSSSTG3 && (ms_iCharFrame >> 8) < STGCLEAR_TRANSITION_FRAMES)
                            {
                                for (a = 0; a < MAX_ENEMIES; a++)
                                {
                                    if (ms_bEnemyActive[a])
                                    {
                                        if (get_dist(ms_iCharX, ms_iEnemy[a, 1], ms_iCharY, ms_iEnemy[a, 2]) < (ms_iCharFrame << 5))
                                        {
                                            ms_iEnemy[a, 8] = 0;
                                        }
                                    }
                                }
                            }

                            if (ms_iCharLives > 0)
                            {
                                // Respawning, once per life lost, takes the perfect bonus one step
                                // down, resets the multiplier and starts the intro rise from below
                                // the play area.
                                if ((ms_iCharFrame >> 8) >= 20)
                                {
                                    // The perfect bonus steps down PERFECT_SCORE → 2000 → 500 → 0
                                    // with each respawn, and then stays at 0.
                                    if (ms_iPerfectScore == PERFECT_SCORE)
                                    {
                                        ms_iPerfectScore = 2000;
                                    }
                                    else if (ms_iPerfectScore == 2000)
                                    {
                                        ms_iPerfectScore = 500;
                                    }
                                    else if (ms_iPerfectScore == 500)
                                    {
                                        ms_iPerfectScore = 0;
                                    }
                                    // The multiplier is reset to 100 and ms_iScoreFrame to 60, so
                                    // the decay check (> 60) below already runs on the next frame.
                                    // The craft restarts in state 5 at (80, 420) pixels.
                                    ms_fScoreMultiplier = 100;
                                    ms_iScoreFrame = 60;
                                    ms_iCharState = 5;
                                    ms_iCharX = 80 << 8;
                                    ms_iCharY = 420 << 8;
                                }
                            }
                            else
                            {
                                // With no lives left, the code waits twice the transition length
                                // in character frames, then goes to state 27.
                                if ((ms_iCharFrame >> 8) >= (STGCLEAR_TRANSITION_FRAMES << 1))
                                {
                                    AppMain.RequestStateChange(27);
                                }
                            }
                        }

                        if (ms_bCharControl)
                        {
                            // ms_iTouchScreenFrames detects a double tap. Each new touch adds 7,
                            // and the counter drops by 1 per frame. A second touch that starts
                            // within 7 frames pushes it above 7. For example, a touch 3 frames
                            // after the first gives 4 + 7 = 11, which arms the supershot and
                            // clears the counter.
                            if (ms_iTouchScreenFrames > 0)
                            {
                                ms_iTouchScreenFrames--;
                            }

                            if (!ms_bTouchScreenPressed)
                            {
                                // Without a finger down, normal fire carries on for 500 ms after
                                // the last release.
                                ms_bCharShootingPressed = (java.lang.System.currentTimeMillis() - ms_lTimeLastTouch < 500L);
                                if (Game.GameScreenTouched(false, false) || Game.GameScreenTouched(false, true))
                                {
                                    i = Game.ms_iScreenTouched_X;
                                    r = Game.ms_iScreenTouched_Y;
                                    // The touch point becomes a fixed-point "hook". X is scaled by
                                    // 240/CIRCLE_SMALL and Y by 420/960. Movement is then taken
                                    // from the finger's offset against this hook, not from its
                                    // absolute position.
                                    ms_iTouchScreenHook_X = (i << 8) * 240 / CIRCLE_SMALL;
                                    ms_iTouchScreenHook_Y = (r << 8) * 420 / 960;
                                    ms_iTouchScreenFrames += 7;
                                    ms_bTouchScreenPressed = true;
                                    if (ms_iTouchScreenFrames > 7)
                                    {
                                        ms_iTouchScreenFrames = 0;
                                        ms_bTouchSuperShot = true;
                                    }
                                }
                            }
                            else
                            {
                                // Holding a finger on the screen always counts as pressing normal
                                // fire.
                                ms_bCharShootingPressed = true;
                                if (Game.GameScreenTouched(false, true))
                                {
                                    i = Game.ms_iScreenTouched_X;
                                    ms_iMovedScreenHook_X = (i << 8) * 240 / CIRCLE_SMALL;
                                    // Together the two branches give clamp(moved − hook, −cap,
                                    // cap), where cap is CHAR_INC[1] for this character. For
                                    // example, with cap 512 and hook 10000, a moved value of 10300
                                    // gives +300, 11000 gives +512, and 9000 gives −512.
                                    if (ms_iMovedScreenHook_X < ms_iTouchScreenHook_X + CHAR_INC[1][ModeMenu.ms_iCharIndex])
                                        ms_iCharIncX = -System.Math.Min(CHAR_INC[1][ModeMenu.ms_iCharIndex], ms_iTouchScreenHook_X - ms_iMovedScreenHook_X);
                                    else if (ms_iMovedScreenHook_X > ms_iTouchScreenHook_X - CHAR_INC[1][ModeMenu.ms_iCharIndex])
                                        ms_iCharIncX = System.Math.Min(CHAR_INC[1][ModeMenu.ms_iCharIndex], ms_iMovedScreenHook_X - ms_iTouchScreenHook_X);
                                    r = Game.ms_iScreenTouched_Y;
                                    ms_iMovedScreenHook_Y = (r << 8) * 420 / 960;
                                    // The vertical increment is clamped the same way, using the
                                    // scaled Y offset against the hook.
                                    if (ms_iMovedScreenHook_Y < ms_iTouchScreenHook_Y + CHAR_INC[1][ModeMenu.ms_iCharIndex])
                                        ms_iCharIncY = -System.Math.Min(CHAR_INC[1][ModeMenu.ms_iCharIndex], ms_iTouchScreenHook_Y - ms_iMovedScreenHook_Y);
                                    else if (ms_iMovedScreenHook_Y > ms_iTouchScreenHook_Y - CHAR_INC[1][ModeMenu.ms_iCharIndex])
                                        ms_iCharIncY = System.Math.Min(CHAR_INC[1][ModeMenu.ms_iCharIndex], ms_iMovedScreenHook_Y - ms_iTouchScreenHook_Y);
                                }
                                else
                                {
                                    // On release, the time is stored for the 500 ms fire grace and
                                    // the touch supershot is dropped.
                                    ms_lTimeLastTouch = java.lang.System.currentTimeMillis();
                                    ms_bTouchScreenPressed = false;
                                    ms_bTouchSuperShot = false;
                                }
                            }

                            
                            // The analog stick is read only when no finger is down. AnalogRightY
                            // drives the X increment and AnalogRightX drives the Y increment.
                            // Beyond 0.6 gives full speed, beyond 0.3 half, beyond 0.1 a third,
                            // and anything else stops. For example, with CHAR_INC[0] of 900, a
                            // reading of −0.4 gives +450 in X.
                            if (!ms_bTouchScreenPressed)
                            {
                                if (AppMain.ms_vPadData.AnalogRightY < -0.6f)
                                {
                                    ms_iCharIncX = CHAR_INC[0][ModeMenu.ms_iCharIndex];
                                    ms_iCharState = 2;
                                }
                                else if (AppMain.ms_vPadData.AnalogRightY > 0.6f)
                                {
                                    ms_iCharIncX = -CHAR_INC[0][ModeMenu.ms_iCharIndex];
                                    ms_iCharState = 1;
                                }
                                else if (AppMain.ms_vPadData.AnalogRightY < -0.3f)
                                {
                                    ms_iCharIncX = CHAR_INC[0][ModeMenu.ms_iCharIndex] >> 1;
                                    ms_iCharState = 2;
                                }
                                else if (AppMain.ms_vPadData.AnalogRightY > 0.3f)
                                {
                                    ms_iCharIncX = -CHAR_INC[0][ModeMenu.ms_iCharIndex] >> 1;
                                    ms_iCharState = 1;
                                }
                                else if (AppMain.ms_vPadData.AnalogRightY < -0.1f)
                                {
                                    ms_iCharIncX = CHAR_INC[0][ModeMenu.ms_iCharIndex] / 3;
                                    ms_iCharState = 2;
                                }
                                else if (AppMain.ms_vPadData.AnalogRightY > 0.1f)
                                {
                                    ms_iCharIncX = -CHAR_INC[0][ModeMenu.ms_iCharIndex] / 3;
                                    ms_iCharState = 1;
                                }
                                else
                                {
                                    ms_iCharIncX = 0;
                                    ms_iCharState = 0;
                                }

                                if (AppMain.ms_vPadData.AnalogRightX < -0.6f)
                                {
                                    ms_iCharIncY = -CHAR_INC[0][ModeMenu.ms_iCharIndex];
                                }
                                else if (AppMain.ms_vPadData.AnalogRightX > 0.6f)
                                {
                                    ms_iCharIncY = CHAR_INC[0][ModeMenu.ms_iCharIndex];
                                }
                                else if (AppMain.ms_vPadData.AnalogRightX < -0.3f)
                                {
                                    ms_iCharIncY = -CHAR_INC[0][ModeMenu.ms_iCharIndex] >> 1;
                                }
                                else if (AppMain.ms_vPadData.AnalogRightX > 0.3f)
                                {
                                    ms_iCharIncY = CHAR_INC[0][ModeMenu.ms_iCharIndex] >> 1;
                                }
                                else if (AppMain.ms_vPadData.AnalogRightX < -0.1f)
                                {
                                    ms_iCharIncY = -CHAR_INC[0][ModeMenu.ms_iCharIndex] / 3;
                                }
                                else if (AppMain.ms_vPadData.AnalogRightX > 0.1f)
                                {
                                    ms_iCharIncY = CHAR_INC[0][ModeMenu.ms_iCharIndex] / 3;
                                }
                                else
                                {
                                    ms_iCharIncY = 0;
                                }
                            }

                            // The tilt state is set again from the final X increment, so touch
                            // movement tilts the craft the same way the stick does.
                            if (ms_iCharIncX > 0)
                            {
                                ms_iCharState = 2;
                            }
                            else if (ms_iCharIncX < 0)
                            {
                                ms_iCharState = 1;
                            }
                            else
                            {
                                ms_iCharState = 0;
                            }

                            // Whenever shooting is off, both looping shot sounds are stopped and
                            // their handles cleared.
                            if (!ms_bCharShooting)
                            {
                                if (ms_iSndSpShoot != 0)
                                {
                                    SndManager.StopFX(ms_iSndSpShoot);
                                    ms_iSndSpShoot = 0;
                                }
                                if (ms_iSndShoot != 0)
                                {
                                    SndManager.StopFX(ms_iSndShoot);
                                    ms_iSndShoot = 0;
                                }
                            }

                            if (ms_bCharShooting)
                            {
                                // The held shot needs key 6 held, or an armed touch supershot,
                                // together with a full-charged gauge. While held, the speed is
                                // halved and state 3 is shown. The gauge drains by 255 per frame.
                                if ((Game.GameKeyPressed(6, false) || ((ms_bTouchSuperShot))) && ms_bHeldAvailable)
                                {
                                    if (ms_iSndShoot != 0)
                                    {
                                        SndManager.StopFX(ms_iSndShoot);
                                        ms_iSndShoot = 0;
                                    }
                                    // Only fire type 1 has its own looping sound for the held
                                    // shot.
                                    if (ms_iCharFireType == 1 && ms_iSndSpShoot == 0)
                                        ms_iSndSpShoot = SndManager.PlayFX(9, true);
                                    ms_iCharState = 3;
                                    ms_iCharIncX >>= 1;
                                    ms_iCharIncY >>= 1;

                                    ms_iHeldFireFrame++;
                                    ms_iHeldFireGauge -= 255; // 3 seconds

                                    // Emptying the gauge ends the held shot and blocks it until
                                    // the gauge is full again.
                                    if (ms_iHeldFireGauge < 0)
                                    {
                                        ms_iHeldFireGauge = 0;
                                        ms_iHeldFireFrame = 0;
                                        ms_bHeldAvailable = false;
                                        ms_bTouchSuperShot = false;
                                    }

                                    // The type-1 bullet is created only on the first frame of a
                                    // hold. Holding longer does not spawn more.
                                    if (ms_iHeldFireFrame == 1)
                                    {
                                        InitBullet(1, ms_iCharFireType, ms_iCharPowUps, ms_iCharX, ms_iCharY, 0, 0);
                                    }
                                }
                                else
                                {
                                    ms_iHeldFireFrame = 0;
                                    // The gauge recharges by 340 per frame while available, and at
                                    // a quarter of that rate (85) after it was emptied. Only going
                                    // past MAX_HELDFIRE_GAUGE makes it available again.
                                    ms_iHeldFireGauge += (ms_bHeldAvailable ? 340 : 85);

                                    if (ms_iHeldFireGauge > MAX_HELDFIRE_GAUGE)
                                    {
                                        ms_iHeldFireGauge = MAX_HELDFIRE_GAUGE;
                                        ms_bHeldAvailable = true;
                                    }

                                    // Normal fire uses key 4 or the touch flag. It swaps the
                                    // held-shot loop for the normal shot loop.
                                    if (Game.GameKeyPressed(4, false) || ms_bCharShootingPressed)
                                    {
                                        if (ms_iSndSpShoot != 0)
                                        {
                                            SndManager.StopFX(ms_iSndSpShoot);
                                            ms_iSndSpShoot = 0;
                                        }
                                        if (ms_iSndShoot == 0)
                                            ms_iSndShoot = SndManager.PlayFX(7, true);
                                        // Bullets spawn on even frames only. All of them move up
                                        // at 3072, which is 12 pixels per frame.
                                        if ((AppMain.ms_iFrame & 1) == 0)
                                        {
                                            switch (ms_iCharFireType)
                                            {
                                                // Fire type 0 uses straight parallel shots: 2
                                                // bullets for levels 0–1, 3 for 2–3, and 4 for level
                                                // 4. The outer bullets use a lower power level than
                                                // the centre ones.
                                                case 0:
                                                    switch (ms_iCharPowUps)
                                                    {
                                                        case 0:
                                                        case 1:
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX - (10 << 8), ms_iCharY - (17 << 8), 0, -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX + (10 << 8), ms_iCharY - (17 << 8), 0, -3072);
                                                            break;
                                                        case 2:
                                                        case 3:
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps-1, ms_iCharX - (8 << 9), ms_iCharY - (17 << 8), 0, -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps-1, ms_iCharX + (8 << 9), ms_iCharY - (17 << 8), 0, -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX, ms_iCharY - (21 << 8), 0, -3072);
                                                            break;
                                                        case 4:
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps-2, ms_iCharX -  (13 << 9), ms_iCharY - (17 << 8), 0, -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps-2, ms_iCharX +  (13 << 9), ms_iCharY - (17 << 8), 0, -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX - (5 << 9), ms_iCharY - (21 << 8), 0, -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX + (5 << 9), ms_iCharY - (21 << 8), 0, -3072);
                                                            break;
                                                    }
                                                    break;
                                                // Fire type 1 fans outward from level 2. The side
                                                // bullets drift sideways by ±1 pixel per frame at
                                                // levels 2–3 and ±2 at level 4.
                                                case 1:
                                                    switch (ms_iCharPowUps)
                                                    {
                                                        case 0:
                                                        case 1:
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX - (15 << 8), ms_iCharY - (17 << 8), 0, -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX + (15 << 8), ms_iCharY - (17 << 8), 0, -3072);
                                                            break;
                                                        case 2:
                                                        case 3:
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX - (10 << 9), ms_iCharY - (17 << 8), -(1 << 8), -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX + (10 << 9), ms_iCharY - (17 << 8),  (1 << 8), -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX, ms_iCharY - (23 << 8), 0, -3072);
                                                            break;
                                                        case 4:
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps-1, ms_iCharX - (15 << 9), ms_iCharY - (17 << 8),  -(2 << 8), -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps-1, ms_iCharX + (15 << 9), ms_iCharY - (17 << 8),  (2 << 8), -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX - (15 << 8), ms_iCharY - (23 << 8), 0, -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX + (15 << 8), ms_iCharY - (23 << 8), 0, -3072);
                                                            break;
                                                    }
                                                    break;
                                                // Fire type 2 fires the same 2 bullets for levels
                                                // 0–3 and adds a third, forward-placed bullet at
                                                // level 4.
                                                case 2:
                                                    switch (ms_iCharPowUps)
                                                    {
                                                        case 0:
                                                        case 1:
                                                        case 2:
                                                        case 3:
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX - (8 << 8), ms_iCharY - (26 << 8), 0, -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX + (8 << 8), ms_iCharY - (26 << 8), 0, -3072);
                                                            break;
                                                        case 4:
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps-1, ms_iCharX - (13 << 8), ms_iCharY - (26 << 8), 0, -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps-1,  ms_iCharX + (13 << 8), ms_iCharY - (26 << 8), 0, -3072);
                                                            InitBullet(0, ms_iCharFireType, ms_iCharPowUps, ms_iCharX, ms_iCharY - (35 << 8), 0, -3072);
                                                            break;
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }

                            // The previous position is kept for the supershot light trail below.
                            ms_iPrevCharX = ms_iCharX;
                            ms_iPrevCharY = ms_iCharY;
                            ms_iCharX += ms_iCharIncX;
                            ms_iCharY += ms_iCharIncY;
                            // The hook moves together with the craft, so the drag offset shrinks
                            // as the craft follows the finger. The craft stops when it catches up.
                            if (ms_bTouchScreenPressed)
                            {
                                ms_iTouchScreenHook_X += ms_iCharIncX;
                                ms_iTouchScreenHook_Y += ms_iCharIncY;
                            }
                            // The left edge is 1 << 11, which is pixel 8. The other edges come
                            // from the SCREEN_ constants.
                            if (ms_iCharX < (1 << 11))
                            {
                                ms_iCharX = (1 << 11);
                            }
                            if (ms_iCharX > SCREEN_X1)
                            {
                                ms_iCharX = SCREEN_X1;
                            }
                            if (ms_iCharY < SCREEN_Y0)
                            {
                                ms_iCharY = SCREEN_Y0;
                            }
                            if (ms_iCharY > SCREEN_Y1)
                            {
                                ms_iCharY = SCREEN_Y1;
                            }

                            /*************************************************************************************
                             * SUPERSHOT - color light ball effect
                             */
                            if (ms_iHeldFireGauge == MAX_HELDFIRE_GAUGE)
                            {
                                // A full gauge leaves a trail of lights. ds is the move's
                                // Manhattan length in pixels divided by 8. For example, a move of
                                // (12, −5) gives ds = 17 >> 3 = 2, bx = 6 and by = −2.
                                dx = (ms_iCharX - ms_iPrevCharX) >> 8;
                                dy = (ms_iCharY - ms_iPrevCharY) >> 8;
                                ds = (System.Math.Abs(dx) + System.Math.Abs(dy)) >> 3;
                                if (ms_iCharState == 0 || ds == 0)
                                {
                                    // When the craft is not tilted, or has moved less than 8
                                    // pixels, one light is made every third frame, with a random
                                    // velocity around zero.
                                    if ((AppMain.ms_iFrame % 3) == 0)
                                        InitLight(ms_iCharX, ms_iCharY, 250 - Game.Rand(500), 250 - Game.Rand(500), SCROLL_TARGET_SIZE, BULLET_COLOR[ModeMenu.ms_iCharIndex][1]);
                                }
                                else
                                {
                                    bx = dx / ds;
                                    by = dy / ds;
                                    for (i = 0; i < ds; i++)
                                    {
                                        InitLight(ms_iPrevCharX + i * bx, ms_iPrevCharY + i * by, 250 - Game.Rand(500), 250 - Game.Rand(500), MAX_ESHOOTS, BULLET_COLOR[ModeMenu.ms_iCharIndex][1]);
                                    }
                                }
                            }
                            //*************************************************************************************
                            
                            //**********************************************
                            // CHEAT CODES
                            if (ModeMenu.ms_bCheatMode)
                            {
                                // Cheat keys 8 and 9 cycle the power level and the fire type.
                                // Clearing ms_iHeldFireFrame lets the next held shot create its
                                // bullet again. Key 10 starts state 26 directly.
                                if (Game.GameKeyPressed(8, true))
                                {
                                    ms_iCharPowUps = (ms_iCharPowUps + 1) % 5; // 0 - 4
                                    ms_iHeldFireFrame = 0;
                                }
                                if (Game.GameKeyPressed(9, true))
                                {
                                    ms_iCharFireType = (ms_iCharFireType + 1) % 3; // 0 - 2
                                    ms_iHeldFireFrame = 0;
                                }
                                if (Game.GameKeyPressed(10, true))
                                {
                                    AppMain.InitState(26);
                                }
                            }
                            //**********************************************
                        }

                        //*****************************************************
                        RunEnemies();
                        //*****************************************************
                        RunExpandingCircle();
                        // Enemies, effects, pickups and both kinds of bullets are updated before
                        // BulletsCollision, so collision tests this frame's positions.
                        RunExplosion();
                        RunLight();
                        RunScoreText();
                        RunPowerUps();
                        RunBullets();
                        RunEnemyBullets();
                        //*****************************************************
                        BulletsCollision();
                        //*****************************************************

                        ms_iScoreFrame++;
                        // After 60 frames since ms_iScoreFrame was reset, the multiplier falls by
                        // 1 per frame down to 100. For example, from 130 it takes 30 frames. The
                        // peak value is recorded only inside this block.
                        if (ms_iScoreFrame > 60)
                        {
                            if (ms_fScoreMultiplier > 100) ms_fScoreMultiplier--;
                            if (ms_fScoreMultiplier < 100) ms_fScoreMultiplier = 100;
                            if (ms_fScoreMultiplier > ms_fMaxMultiplier) ms_fMaxMultiplier = ms_fScoreMultiplier;
                        }

                        // In stage 0 the clouds scroll at twice the background speed. They wrap
                        // around by 960 plus the height of image 33 only in state 21. From state
                        // 22 on they simply move off.
                        if (ms_iGameStage == 0)
                        {
                            ms_iCloudY1 += SCROLL_INCY << 1;
                            ms_iCloudY2 += SCROLL_INCY << 1;
                            if (AppMain.ms_iState < 22)
                            {
                                if (ms_iCloudY1 > (960 + GfxManager.ms_vImages[33].getHeight()) << 8) ms_iCloudY1 -= (960 + GfxManager.ms_vImages[33].getHeight()) << 8;
                                if (ms_iCloudY2 > (960 + GfxManager.ms_vImages[33].getHeight()) << 8) ms_iCloudY2 -= (960 + GfxManager.ms_vImages[33].getHeight()) << 8;
                            }
                        }

                        //*****************************************************
                        if (Game.GameKeyPressed(ENEMYTYPE_BOSSSTG2, true) || Game.GameScreenSoftkeyOrigin(1))
                        {
                            // Pausing plays sound 2, stops both shot loops and opens menu state 1.
                            // The game freezes on the next frame.
                            SndManager.PlayFX(2, false);

                            if (ms_iSndSpShoot != 0)
                            {
                                SndManager.StopFX(ms_iSndSpShoot);
                                ms_iSndSpShoot = 0;
                            }
                            if (ms_iSndShoot != 0)
                            {
                                SndManager.StopFX(ms_iSndShoot);
                                ms_iSndShoot = 0;
                            }

                            RequestMenuStateChange(1);
                        }
                        //*****************************************************
                        break;

                    // State 26 is the stage-clear sequence. Substate 0 flies the craft off the
                    // top, 1 waits for the first bonus line to slide in, 2 and 3 count the bonuses
                    // into the score, and 4 waits and fades out.
                    case 26:
                        ms_iStgClearFrame++;
                        if (ms_iStgClearState == 0)
                        {
                            ms_iCharFrame = ms_iCharFrame + 170;
                            // The craft accelerates upward by 170 per frame, up to 100 pixels per
                            // frame, and its Y stops at −200 pixels.
                            ms_iCharIncY = ms_iCharIncY - 170;
                            if (ms_iCharIncY < -(100 << 8))
                                ms_iCharIncY = -(100 << 8);
                            ms_iCharY = ms_iCharY + ms_iCharIncY;
                            if (ms_iCharY < -(200 << 8))
                                ms_iCharY = -(200 << 8);
                            if (Game.GameKeyPressed(ENEMYTYPE_BOSSSTG2, true) || Game.GameKeyPressed(4, true) || Game.GameKeyPressed(6, true)
                                || Game.GameScreenSoftkey(0))
                            {
                                // Any key skips the fly-off by setting both counters to
                                // STGCLEAR_TRANSITION_FRAMES. This also makes the bonus lines
                                // start sliding at once.
                                AppMain.ms_iStateFrames = STGCLEAR_TRANSITION_FRAMES;
                                ms_iStgClearFrame = STGCLEAR_TRANSITION_FRAMES;
                            }
                            if (ms_iStgClearFrame > STGCLEAR_TRANSITION_FRAMES)
                            {
                                ms_iStgClearState = 1;
                                ms_iStgClearFrame = 0;
                            }
                        }
                        else if (ms_iStgClearState == 1)
                        {
                            // The tally waits until the first bonus line has finished sliding.
                            if (ms_iBonusX[0] <= 0)
                            {
                                ms_iStgClearState = 2;
                                ms_iStgClearFrame = 0;
                            }
                        }
                        else if (ms_iStgClearState == 2)
                        {
                            // The chain bonus moves into the score at 100 per frame, and the rest
                            // is added at once on a key or when less than 100 remains. The total
                            // is always kept. From 350, three frames add 100 each and then the
                            // last 50. From 40, the frame adds 100 and then −60.
                            ms_iCharScore += 100;

                            ms_iMaxChainScore -= 100;
                            if (Game.GameKeyPressed(ENEMYTYPE_BOSSSTG2, true) || Game.GameKeyPressed(4, true) || Game.GameKeyPressed(6, true)
                                || Game.GameScreenSoftkey(0) || ms_iMaxChainScore < 100)
                            {
                                ms_iCharScore += ms_iMaxChainScore;
                                ms_iMaxChainScore = 0;
                                ms_iStgClearFrame = 0;
                                ms_iStgClearState = 3;
                            }
                        }
                        else if (ms_iStgClearState == 3)
                        {
                            // The perfect bonus is moved into the score the same way. A bonus of 0
                            // adds 100 and then −100, so it nets 0.
                            ms_iCharScore += 100;

                            ms_iPerfectScore -= 100;
                            if (Game.GameKeyPressed(ENEMYTYPE_BOSSSTG2, true) || Game.GameKeyPressed(4, true) || Game.GameKeyPressed(6, true) 
                                || Game.GameScreenSoftkey(0) || ms_iPerfectScore < 100)
                            {
                                ms_iCharScore += ms_iPerfectScore;
                                ms_iPerfectScore = 0;
                                ms_iStgClearFrame = 0;
                                ms_iStgClearState = 4;
                            }
                        }
                        else if (ms_iStgClearState == 4)
                        {
                            // After the tally, the game waits for a key or 240 frames (counted at
                            // the top of this state), then fades out, and only routes onward once
                            // the fade has finished.
                            if (!Game.ms_bFadingOut)
                            {
                                if (Game.GameKeyPressed(ENEMYTYPE_BOSSSTG2, true) || Game.GameKeyPressed(4, true) || Game.GameKeyPressed(6, true)
                                        || Game.GameScreenSoftkey(0) || ms_iStgClearFrame > 240)
                                {
                                    // The fade counter is reset whenever a fade starts here.
                                    Game.ms_bFadingOut = true;
                                    Game.ms_iFadeFrames = 0;
                                }
                            }
                            else
                            {
                                if (Game.ms_bFadingOutFinished)
                                {
                                    // In mode 1 the score is recorded in the selected stage's slot
                                    // and the run ends.
                                    if (ms_iGameMode == 1) // ARCADE - SELECT PHASE
                                    {
                                        InsertRecord(ModeMenu.ms_iSelectStage + 1, ms_iCharScore);
                                        AppMain.RequestStateChange(7);
                                    }
                                    else
                                    {
                                        // In other modes, stage index 2 and higher records the
                                        // score in slot 4 (mode 2) or slot 0 and leaves the game.
                                        // Mode 0 goes to state ENEMYTYPE_3ITEMZAKO and any other
                                        // mode to state 7. Earlier stages go on to state 20.
                                        if (ms_iGameStage >= 2)
                                        {
                                            InsertRecord((ms_iGameMode == 2 ? 4 : 0), ms_iCharScore);
                                            AppMain.RequestStateChange(ms_iGameMode == 0 ? ENEMYTYPE_3ITEMZAKO : 7);
                                        }
                                        else
                                        {
                                            AppMain.RequestStateChange(20);
                                        }
                                    }
                                }
                            }
                        }

                        // Bonus line a starts sliding once the state frame count passes
                        // STGCLEAR_TRANSITION_FRAMES + 5a. Each frame it loses a tenth of its
                        // offset plus 1, so it never drops below 0. For example: 300 → 269 → 242.
                        if (ms_iStgClearState >= 1)
                        {
                            for (a = 0; a < ms_iBonusX.Length; a++)
                            {
                                if (AppMain.ms_iStateFrames - STGCLEAR_TRANSITION_FRAMES > (a * 5))
                                    if (ms_iBonusX[a] > 0) ms_iBonusX[a] -= (ms_iBonusX[a]/10) + 1;
                            }
                        }
                        break;
                        
                    // State 27 follows the loss of the last life. A key starts the fade, and once
                    // the fade finishes the score is recorded in the slot for the current mode and
                    // state 7 is requested.
                    case 27:
                        if (!Game.ms_bFadingOut)
                        {
                            if (Game.GameKeyPressed(11, true) || Game.GameKeyPressed(4, true) || Game.GameKeyPressed(6, true)
                                || Game.GameScreenSoftkey(0))
                            {
                                Game.ms_bFadingOut = true;
                            }
                        }
                        else
                        {
                            if (Game.ms_bFadingOutFinished)
                            {
                                if (ModeGame.ms_iGameMode == 1) // ARCADE - SELECT PHASE
                                {
                                    InsertRecord(ModeMenu.ms_iSelectStage + 1, ms_iCharScore);
                                }
                                else if (ModeGame.ms_iGameMode == 2)
                                {
                                    InsertRecord(4, ms_iCharScore); // ARCADE 2
                                }
                                else // Original game, STORY mode
                                {
                                    InsertRecord(0, ms_iCharScore);
                                }
                                AppMain.RequestStateChange(7);
                            }
                        }
                        break;
                }

                // LIFE_EXTENDS is used in order, with at most one threshold passed per frame. The
                // index advances even when lives are already at MAX_LIVES, so that threshold gives
                // nothing.
                if (ms_iLifeExtends < LIFE_EXTENDS.Length)
                {
                    if (ms_iCharScore > LIFE_EXTENDS[ms_iLifeExtends])
                    {
                        SndManager.PlayFX(11, false);
                        ms_iCharLives = System.Math.Min(MAX_LIVES, ms_iCharLives + 1);
                        ms_iLifeExtends++;
                        // ms_iLifeUpFrame counts down the 60 frames after an extra life.
                        ms_iLifeUpFrame = 60;
                    }
                }
                if (ms_iLifeUpFrame > 0) ms_iLifeUpFrame--;

                // The high score follows the current score live, even before the run ends.
                if (ms_iCharScore > ms_iHiScore) ms_iHiScore = ms_iCharScore;
            }
        }
    }
}
