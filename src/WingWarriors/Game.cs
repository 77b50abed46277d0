/*
 * Static helpers shared across the game: input queries, screen-fade flags, arc vertex generation,
 * screen clearing, vibration settings and random numbers. Touch state lives in static fields: a
 * phase code in ms_iScreenTouched_Map, plus touch and origin coordinates. Key state is a bitmask
 * in ms_iKeyInt_Map. The query methods read these fields, and they can consume a hit by clearing
 * the phase or the key bit. After that, later polls of the same input return false until the state
 * is set again.
 */
using System;
using Sce.PlayStation.Core;

namespace WingWarriors {
	public class Game {
		public const float	PI = (float)Math.PI;
		
		public const int	FADING_FRAMES = 8;
		
		public static bool ms_bFadingIn				= false;
		public static bool ms_bFadingOut			= false;
		public static bool ms_bFadingOutFinished 	= false;
		
		public static int ms_iFadeFrames;
		
		public static Game ms_Game;

		public static bool	ms_bRun 							= true;
		public static bool	ms_bPause							= false;
		/// <summary>
		/// Holds one of the ACTION_UP, ACTION_DOWN or ACTION_MOVE codes for the current touch
		/// phase.
		/// </summary>
		public static int	ms_iScreenTouched_Map 				= ACTION_UP;
		
		/// <summary>
		/// Bit n is set while the button with index n (KEYINT_* or BUTTON_*) counts as pressed.
		/// </summary>
		public static int 	ms_iKeyInt_Map;
		
		public static int	ms_iScreenOrigin_X,ms_iScreenOrigin_Y,ms_iScreenTouched_X,ms_iScreenTouched_Y,ms_iScreenMoved_Frames;
		
		public static bool	ms_bResetScreenTouch;

		public static int	ms_iKeyboardType,ms_iScreenTouchType,ms_iNavigationPadType;
		
		// Keyboard Integer Binary Map
		public const short 	KEYINT_UP					= 0;
		public const short 	KEYINT_DOWN					= 1;
		public const short 	KEYINT_LEFT					= 2;
		public const short 	KEYINT_RIGHT				= 3;
		public const short 	BUTTON_CROSS				= 4;
		public const short 	BUTTON_CIRCLE				= 5;
		public const short 	BUTTON_SQUARE				= 6;
		public const short 	BUTTON_TRIANGLE				= 7;
		public const short 	BUTTON_L					= 8;
		public const short 	BUTTON_R					= 9;
		public const short 	BUTTON_SELECT				= 10;
		public const short 	BUTTON_START				= 11;
		
		// Keyboard Integer Binary Map masks
		public const int 	KEY_UP						= 1 << KEYINT_UP;
		/// <summary>
		/// Each mask is 1 shifted by its button index. For example, KEY_FIRE1 = 1 &lt;&lt; 4 = 16
		/// and KEY_START = 1 &lt;&lt; 11 = 2048.
		/// </summary>
		public const int 	KEY_DOWN					= 1 << KEYINT_DOWN;
		public const int 	KEY_LEFT					= 1 << KEYINT_LEFT;
		public const int 	KEY_RIGHT					= 1 << KEYINT_RIGHT;
		public const int 	KEY_FIRE1					= 1 << BUTTON_CROSS;
		public const int 	KEY_FIRE2					= 1 << BUTTON_CIRCLE;
		public const int 	KEY_FIRE3					= 1 << BUTTON_TRIANGLE;
		public const int 	KEY_FIRE4					= 1 << BUTTON_SQUARE;
		public const int 	KEY_BOMB1					= 1 << BUTTON_R;
		public const int 	KEY_BOMB2					= 1 << BUTTON_L;
		public const int 	KEY_SEL						= 1 << BUTTON_SELECT;
		public const int 	KEY_START					= 1 << BUTTON_START;
		
		public const int ACTION_UP						= 0;
		public const int ACTION_DOWN					= 1;
		public const int ACTION_MOVE					= 2;
		
		public const int TOUCH_L_SOFTK				= 0;
		public const int TOUCH_R_SOFTK				= 1;
		
		public static bool ms_bSoftLeft, ms_bSoftRight;
		
		/// <summary>
		/// A touch counts when the phase is DOWN, or when it is MOVE and _bGetMove is set. A hit is
		/// only consumed for a non-move query. Consuming it forces the phase back to ACTION_UP and
		/// raises ms_bResetScreenTouch.
		/// </summary>
		public static bool GameScreenTouched(bool _bResetTouch,bool _bGetMove) {
			bool bResult = ms_iScreenTouched_Map == ACTION_DOWN || (ms_iScreenTouched_Map == ACTION_MOVE && _bGetMove);
			
			if ((bResult && _bResetTouch) && _bGetMove == false) {
				ms_bResetScreenTouch	= true;
				ms_iScreenTouched_Map	= ACTION_UP;
			}
			
			return bResult;
		}
		
		/// <summary>
		/// Same test as the plain overload, with the touch also inside the rectangle. The bounds
		/// are strict: for a rectangle 0,0 to 100,50, a touch at (100,20) fails.
		/// </summary>
		public static bool GameScreenTouched(float _fX0,float _fY0,float _fX1,float _fY1,bool _bResetTouch,bool _bGetMove) {
			bool bResult = ((ms_iScreenTouched_Map == ACTION_DOWN || (ms_iScreenTouched_Map == ACTION_MOVE && _bGetMove))	&&
											(ms_iScreenTouched_X > _fX0 && ms_iScreenTouched_X < _fX1 && ms_iScreenTouched_Y > _fY0 && ms_iScreenTouched_Y < _fY1));
			
			if ((bResult && _bResetTouch) && _bGetMove == false) {
				ms_bResetScreenTouch	= true;
				ms_iScreenTouched_Map	= ACTION_UP;
			}
			
			return bResult;
		}
		
		/// <summary>
		/// Integer-bounds twin of the float overload, with identical logic and consumption.
		/// </summary>
		public static bool GameScreenTouched(int _iX0,int _iY0,int _iX1,int _iY1,bool _bResetTouch,bool _bGetMove) {
			bool bResult = ((ms_iScreenTouched_Map == ACTION_DOWN || (ms_iScreenTouched_Map == ACTION_MOVE && _bGetMove))	&&
											(ms_iScreenTouched_X > _iX0 && ms_iScreenTouched_X < _iX1 && ms_iScreenTouched_Y > _iY0 && ms_iScreenTouched_Y < _iY1));
			
			if ((bResult && _bResetTouch ) && _bGetMove == false) {
				ms_bResetScreenTouch	= true;
				ms_iScreenTouched_Map	= ACTION_UP;
			}
				
			return bResult;
		}
		
		/// <summary>
		/// Fires on release rather than on press. While the finger is down, it only records whether
		/// the touch lies in the bottom-left or bottom-right icon-sized corner. Once the map
		/// returns to ACTION_UP, a recorded flag is consumed and returns true once.
		/// </summary>
		public static bool GameScreenSoftkey(int _iSoftKey) {
			bool _bResult = false;
			
			if (ms_iScreenTouched_Map == ACTION_DOWN || ms_iScreenTouched_Map == ACTION_MOVE) {
				// Only the flag for the queried key is refreshed on each call. The other corner's
				// flag keeps its earlier value.
				if (_iSoftKey == TOUCH_L_SOFTK)
					ms_bSoftLeft = (ms_iScreenTouched_X < GfxManager.ICON_SIZE_X && ms_iScreenTouched_Y > (Define.SIZEY - GfxManager.ICON_SIZE_Y));
					else if (_iSoftKey == TOUCH_R_SOFTK)
						ms_bSoftRight = (ms_iScreenTouched_X > (Define.SIZEX - GfxManager.ICON_SIZE_X) && ms_iScreenTouched_Y > (Define.SIZEY - GfxManager.ICON_SIZE_Y));
			} else if(ms_iScreenTouched_Map == ACTION_UP) {
				// Clearing the flag here makes a single release report true exactly once.
				if (_iSoftKey == TOUCH_L_SOFTK && ms_bSoftLeft) {
					ms_bSoftLeft	= false;
					_bResult		= true;
				}								
				else
					if(_iSoftKey == TOUCH_R_SOFTK && ms_bSoftRight) {
						ms_bSoftRight	= false;
						_bResult		= true;
				}
			}
			
			return _bResult;
		}
		
		/// <summary>
		/// A right-softkey check that also needs the touch origin inside the bottom-right corner. A
		/// drag that starts elsewhere and ends in the corner therefore does not fire. During the
		/// press the flag is set whatever _iSoftKey is; the key is only tested on release.
		/// </summary>
		public static bool GameScreenSoftkeyOrigin(int _iSoftKey) {
			bool _bResult = false;
			
			if (ms_iScreenTouched_Map == ACTION_DOWN || ms_iScreenTouched_Map == ACTION_MOVE) {
						ms_bSoftRight = (ms_iScreenTouched_X > (Define.SIZEX - GfxManager.ICON_SIZE_X) && ms_iScreenTouched_Y > (Define.SIZEY - GfxManager.ICON_SIZE_Y) &&
						(ms_iScreenOrigin_X > (Define.SIZEX - GfxManager.ICON_SIZE_X) && ms_iScreenOrigin_Y > (Define.SIZEY - GfxManager.ICON_SIZE_Y)));
			} else if(ms_iScreenTouched_Map == ACTION_UP) {
					if (_iSoftKey == TOUCH_R_SOFTK && ms_bSoftRight) {
						_bResult 		= true;
						ms_bSoftRight	= false;
					}
			}
			
			return _bResult;
		}
		
		public static bool GameKeyPressed(short _iGameKeyCode,bool _bResetGameKey = true) {
			// For BUTTON_START (index 11), this tests bit 2048.
			bool bResult = ((ms_iKeyInt_Map &(1 << _iGameKeyCode)) != 0);
			
			if ((bResult != false) && (_bResetGameKey)) {
				// The bit is known to be set here, so XOR clears it and consumes the press.
				ms_iKeyInt_Map ^= (1 << _iGameKeyCode);
			}
				
			return bResult;
		}
		
		public static void ResetKeys() {
			ms_iKeyInt_Map = 0;
		}
		
		public static void ResetTouch() {
			// Only the X origin is copied from the current touch.
			ms_iScreenOrigin_X 	= ms_iScreenTouched_X;
			ms_bResetScreenTouch	= true;
		}

		private const int	ARC_SIDES			= 60;
		private const float 	fARC_SIDES			= 60.0f;
		private const float 	ARC_MAX				= 2.0f*PI;
		/// <summary>
		/// 2π divided by 60 gives about 0.1047 radians, that is 6 degrees per side.
		/// </summary>
		private const float 	ARC_STEP			= ARC_MAX/ARC_SIDES;

		private static Vector2[]	ms_iVerticeOut		= new Vector2[ARC_SIDES + 1];
		private static Vector2[]	ms_iVerticeIn		= new Vector2[ARC_SIDES + 1];

		/// <summary>
		/// Fills the static outer and inner vertex buffers for an elliptical ring, overwriting
		/// earlier results. The outer radii are half the sizes, using an integer shift, so 101
		/// gives 50. The inner radii are smaller by the stroke size. A 90-degree sweep gives
		/// 60*90/360 = 15 vertices, 6 degrees apart, offset by the start angle converted to
		/// radians.
		/// </summary>
		public static void fillArc(Vector2 _Where,int iSizeX,int iSizeY,int _iStrokeSize,float _fStartAngle,float _fSweepAngle,int _cColor) {
			double iStartAngle = _fStartAngle*((2*Math.PI)/360);
			int iSides		= (int)((fARC_SIDES*_fSweepAngle)/360.0f);

			float fAngle	= 0;
			for(int i = 0; i < iSides; i++) {
				ms_iVerticeOut[i].X = (iSizeX >> 1)*(float)System.Math.Cos((double)fAngle - iStartAngle);
				ms_iVerticeOut[i].Y = (iSizeY >> 1)*(float)System.Math.Sin((double)fAngle - iStartAngle);
				
				ms_iVerticeIn[i].X = ((iSizeX >> 1) - _iStrokeSize)*(float)System.Math.Cos((double)fAngle - iStartAngle);
				ms_iVerticeIn[i].Y = ((iSizeY >> 1) - _iStrokeSize)*(float)System.Math.Sin((double)fAngle - iStartAngle);

				fAngle += ARC_STEP;
			}
		}
		
		public static void FillScreen(int _iR,int _iG,int _iB) {
			// Alpha is fixed at 255, so the clear is always opaque.
			AppMain.ms_vGraphics.getContext().SetClearColor(_iR, _iG, _iB, 255);
			AppMain.ms_vGraphics.getContext().Clear();
		}
		
		public static bool VIBRATION_SUPPORTED	= false;
		public static bool ms_bVibration		= true;
		
		const int TC_NUM_C 	= 10;
		const int TC_INC 	= 25;
		
		public static System.Random ms_Random = new System.Random();
		
		public static void VibrationCheck() {
			try {
				VIBRATION_SUPPORTED = false;
			} catch (Exception) {
				VIBRATION_SUPPORTED = false;
			}
		}
		
		public static void VibrationStart(int _iDuration) {
			try {
				if (VIBRATION_SUPPORTED && ms_bVibration) {
				}
			} catch (Exception) {}
		}
		
		/// <summary>
		/// Returns a value from the smaller bound up to but not including the larger one, in either
		/// argument order. For example, Rand(10,3) gives 3 + Next(7), which lies in 3..9. With
		/// equal bounds, Next(0) yields 0, so the shared value comes back.
		/// </summary>
		public static int Rand(int _iValue1,int _iValue2) {
			int _iResult = 0;
		
			if (_iValue1 < _iValue2)
				_iResult = (_iValue1 + (ms_Random.Next(_iValue2-_iValue1)));
			else
				_iResult = (_iValue2 + (ms_Random.Next(_iValue1-_iValue2)));
				
			return _iResult;
		}
		
		/// <summary>
		/// Returns 0 up to _iValue - 1.
		/// </summary>
		public static int Rand(int _iValue) {
			return ms_Random.Next(_iValue);
		}
	}
}
