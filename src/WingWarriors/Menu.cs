/*
 * Runs a vertical text menu as static state: it builds one label per option, handles touch, d-pad
 * and right-stick input to move the highlight, cycles an option's alternative texts and confirms a
 * choice, then draws the list sliding in with decorated bars. InitTextMenu must run first because
 * it allocates the per-option arrays that Run and Draw index. Run is meant to be called each
 * frame; its ms_bSelected, ms_bOptChanged and ms_bSubOptChanged flags are what callers read. Draw
 * advances the slide-in and lift animations, and InitTextMenu reads the lift left over from the
 * previous Draw.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using javax.microedition.lcdui;

namespace WingWarriors
{
	class Menu
	{
		static int ms_iPosX, ms_iPosY;
		/// <summary>
		/// Per-option horizontal slide offset: InitTextMenu sets 544 + i * 544, so option 0 starts
		/// at 544 and option 1 at 1088, and Draw shrinks each value toward zero.
		/// </summary>
		static int [] ms_iExtraX;

		/// <summary>
		/// Run and Draw counters; both are reset when the highlight or a sub-option changes, which
		/// restarts the lift animation.
		/// </summary>
		public static int ms_iMenuFrame = 0, ms_iMenudrawFrame = 0;

		static Label[] ms_vLabels;
		/// <summary>
		/// Parent of the option labels; InitTextMenu removes its old children before adding new
		/// ones.
		/// </summary>
		public static Node ms_vTextNode = new Node();

		public static short ms_iNumOptions, ms_iMarkedOption;
		/// <summary>
		/// Once true, Run skips all input handling; only InitTextMenu sets it back to false.
		/// </summary>
		public static bool ms_bSelected;
		static short ms_iTextPosFlag, ms_iFontID;

		/// <summary>
		/// When true, confirming an option that has more than one text cycles to its next text
		/// instead of selecting it.
		/// </summary>
		public static bool ms_bAllowFireChange;
		public static bool ms_bOptChanged, ms_bSubOptChanged;

		//textos con opciones
		static short[][] ms_iOptionTextID;
		//altura de cada opcion TXT
		public static short ms_iOptionHeight;
		/// <summary>
		/// Total height of the list, the option count times the option height.
		/// </summary>
		public static int ms_iMenuHeight;
		/// <summary>
		/// InitTextMenu sets this equal to the option count, so the scroll adjustments in Run apply
		/// only when it is smaller.
		/// </summary>
		static short ms_iMaxVisibleItems;
		static int ms_iFirstVisibleItem;

		static short ms_iTitleTxtID;
		static string[] ms_vText;

		static bool ms_bTouched;
		/// <summary>
		/// The touched option is where the press began, and the released option is the last one
		/// under the finger; the frame count measures how long the press has been held.
		/// </summary>
		static int ms_iTouchedOption, ms_iReleasedOption, ms_iTouchedFrame;
		/// <summary>
		/// Each counts the consecutive frames the right stick is pushed past 0.5. Actions fire only
		/// when a counter equals 1, so a held push moves one step.
		/// </summary>
		public static int ms_iAnalogLeft, ms_iAnalogRight, ms_iAnalogUp, ms_iAnalogDown;

		private static Texture2D [] ms_vMenuGfxs = new Texture2D [8];

		/// <summary>
		/// Upward lift of the marked option, set in Draw and capped at MARGIN_Y &gt;&gt; 1.
		/// </summary>
		static int ms_iSelectedY;
		/// <summary>
		/// Per option, the current index into that option's row of text IDs.
		/// </summary>
		public static short [] ms_iSubOption;

		public static int MARGIN_Y = 16;

		/// <summary>
		/// The option height falls back to the font height when _iOptionHeight is 0 or less. The
		/// list is centred on _iPosY: with 5 options of height 40 at 272, the height is 200, so 272
		/// - (100 - 20) = 192, and the centres run from 192 to 352 with 272 in the middle.
		/// </summary>
		public static void InitTextMenu(string[] _iTextArray,
									   short[][]_iOptionTextID,
									   short _iTitleTxtID,
									   short _iPosX, short _iPosY,
									   int _iMarkedItem, int _iNumItems,
									   int _iTextPosFlag,
									   int _iFontID,
									   int _iFontHighlightID,
									   int _iOptionHeight)
		{
			ms_vText = _iTextArray;
			ms_iOptionTextID = _iOptionTextID; ms_iTitleTxtID = _iTitleTxtID;
			ms_iPosX = _iPosX; ms_iPosY = _iPosY; ms_iOptionHeight = ( short ) ( _iOptionHeight > 0 ? _iOptionHeight : FntManager.FNT_HEIGHT[ _iFontID ] );
			ms_iNumOptions = ( short ) _iNumItems; ms_iMenuHeight = ms_iNumOptions * ms_iOptionHeight; ms_iMarkedOption = ( short ) _iMarkedItem;

			ms_iMaxVisibleItems = ms_iNumOptions;
			ms_iPosY -= ( ms_iMenuHeight >> 1 ) - ( ms_iOptionHeight >> 1 ); ms_iFirstVisibleItem = 0;

			ms_bSelected = false; ms_bOptChanged = false; ms_bSubOptChanged = false;
			ms_iTextPosFlag = ( short ) _iTextPosFlag; ms_iFontID = ( short ) _iFontID;
			ms_iSubOption = new short [ ms_iNumOptions ];
			for ( int i = 0; i < ms_iNumOptions; i++ )
			{
				if ( _iOptionTextID [ i ] != null )
					ms_iSubOption [ i ] = 0;
			}
			ms_iExtraX = new int [ ms_iNumOptions ];
			for ( int i = 0; i < ms_iNumOptions; i++ )
				ms_iExtraX [ i ] = 544 + i * 544;

			ms_vTextNode.RemoveAllChildren ( true );
			ms_vLabels = null; ms_vLabels = new Label [ ms_iNumOptions ];

			int iY = ms_iPosY;
			for ( int i = 0; i < ms_iNumOptions; i++ )
			{
				// Each row is indented 17 further right, and it starts 544 * (i + 1) to the left
				// of its resting place.
				int iDrawX = ms_iPosX - ms_iExtraX [ i ] + i * 17, iDrawY = iY - ( i == ms_iMarkedOption ? ms_iSelectedY : 0 );
				ms_vLabels[ i ] = new Label ( ms_vText [ ms_iOptionTextID [ i ] [ ms_iSubOption [ i ] ] ], null );
				ms_vLabels[ i ].Position = new Vector2 ( iDrawX, iDrawY );
				ms_vTextNode.AddChild ( ms_vLabels[ i ] );
				iY += ms_iOptionHeight;
			}
			ms_iAnalogLeft = 0; ms_iAnalogRight = 0; ms_iAnalogUp = 0; ms_iAnalogDown = 0;
		}

		public static void Run ()
		{
			// The change flags are cleared each call, so they are true only on the frame a change
			// happens.
			ms_bOptChanged = false; ms_bSubOptChanged = false;
			//soltar 
			if ( !ms_bSelected )
			{
				if ( ms_bTouched ) ms_iTouchedFrame ++;
				//revisar si hay toque
				for ( short i = 0; i < ms_iNumOptions; i++ )
				{
					// The hit band spans the full 544 width and one option height around each
					// centre. For example, height 40, first centre 192 and i = 1 give 212 to 252.
					if ( Game.GameScreenTouched ( 0, ms_iPosY + i * ms_iOptionHeight - ( ms_iOptionHeight >> 1 ), 544, ms_iPosY + i * ms_iOptionHeight + ( ms_iOptionHeight >> 1 ), false, true ) )
					{
						// The first contact fixes the starting option; dragging onto another row
						// moves the highlight and the released option with it.
						if ( !ms_bTouched ) { ms_iTouchedOption = i; ms_iReleasedOption = i; ms_bTouched = true; }
						if ( ms_iMarkedOption != i ) { ms_iMarkedOption = i; ms_iReleasedOption = i; ms_bOptChanged = true; }
						break;
					}
				}
				if ( !Game.GameScreenTouched ( false, true ) && ms_bTouched )
				{
					// A release counts as a tap only if it ends on the option where it started and
					// lasted less than one second of ticks.
					if ( ms_iTouchedOption == ms_iReleasedOption && ms_iTouchedFrame < AppMain.ms_iTicksPerSecond )
					{
						//seleccionar la opcion del menu
						if ( !ms_bAllowFireChange || ms_iOptionTextID [ ms_iMarkedOption ].Length == 1 )
						{
							ms_bSelected = true;
						}
						else
						{
							//seleccionar la siguiente opcion
							ms_iSubOption[ ms_iMarkedOption ] = ( short ) ( ( ms_iOptionTextID [ ms_iMarkedOption ].Length + ms_iSubOption[ ms_iMarkedOption ] + 1 ) % ms_iOptionTextID [ ms_iMarkedOption ].Length );
							ms_vLabels [ ms_iMarkedOption ].Text = ms_vText [ ms_iOptionTextID [ ms_iMarkedOption ] [ ms_iSubOption [ ms_iMarkedOption ] ] ];
							ms_bSubOptChanged = true;
						}
					}
					ms_bTouched = false;
					ms_iTouchedFrame = 0;
				}
				//analogico
				//arriba abajo
				if ( AppMain.ms_vPadData.AnalogRightX < -0.5f )
				{
					++ms_iAnalogUp;
				}
				else
				{
					ms_iAnalogUp = 0;
				}
				if ( AppMain.ms_vPadData.AnalogRightX > 0.5f )
				{
					++ms_iAnalogDown;
				}
				else
				{
					ms_iAnalogDown = 0;
				}
				//izquierda derecha
				if ( AppMain.ms_vPadData.AnalogRightY < -0.5f )
				{
					++ms_iAnalogRight;
				}
				else
				{
					ms_iAnalogRight = 0;
				}
				if ( AppMain.ms_vPadData.AnalogRightY > 0.5f )
				{
					++ms_iAnalogLeft;
				}
				else
				{
					ms_iAnalogLeft = 0;
				}
				if ( Game.GameKeyPressed ( ( int ) Game.KEYINT_UP, true ) || ms_iAnalogUp == 1 )
				{
					// The highlight wraps: with 5 options, marked 0 gives (5 + 0 - 1) % 5 = 4.
					ms_iMarkedOption = ( short ) ( ( ms_iNumOptions + ms_iMarkedOption - 1 ) % ms_iNumOptions );
					if ( ms_iMaxVisibleItems < ms_iNumOptions )
					{
						// Wrapping to the last option jumps the window to the final page;
						// otherwise the window scrolls up when the mark reaches its top.
						if ( ms_iMarkedOption == ms_iNumOptions - 1 )
							ms_iFirstVisibleItem = ms_iNumOptions - ms_iMaxVisibleItems;
						else if ( ms_iMarkedOption - ms_iFirstVisibleItem <= 0 && ms_iFirstVisibleItem > 0 )
							ms_iFirstVisibleItem--;
					}
					ms_bOptChanged = true;
				}
				else if ( Game.GameKeyPressed ( ( int ) Game.KEYINT_DOWN, true ) || ms_iAnalogDown == 1 )
				{
					ms_iMarkedOption = ( short ) ( ( ms_iNumOptions + ms_iMarkedOption + 1 ) % ms_iNumOptions );
					if ( ms_iMaxVisibleItems < ms_iNumOptions )
					{
						// Wrapping to option 0 resets the window; otherwise it scrolls down once
						// the mark reaches the window's last slot.
						if ( ms_iMarkedOption == 0 )
							ms_iFirstVisibleItem = 0;
						else if ( ms_iMarkedOption - ms_iFirstVisibleItem >= ms_iMaxVisibleItems - 1 && ms_iFirstVisibleItem < ms_iNumOptions - ms_iMaxVisibleItems )
							ms_iFirstVisibleItem++;
					}
					ms_bOptChanged = true;
				}
				else if ( ms_iOptionTextID [ ms_iMarkedOption ].Length > 1 )
				{
					//cambiar subopciones
					if ( Game.GameKeyPressed ( ( int ) Game.KEYINT_LEFT, true ) || ms_iAnalogLeft == 1 )
					{
						// The left side reads the old value before the assignment stores the new
						// one, so the label and flag are updated only when the two differ.
						if ( ms_iSubOption [ ms_iMarkedOption ] != ( ms_iSubOption[ ms_iMarkedOption ] = ( short ) ( ( ms_iOptionTextID [ ms_iMarkedOption ].Length + ms_iSubOption[ ms_iMarkedOption ] - 1 ) % ms_iOptionTextID [ ms_iMarkedOption ].Length ) ) )
						{
							ms_vLabels [ ms_iMarkedOption ].Text = ms_vText [ ms_iOptionTextID [ ms_iMarkedOption ] [ ms_iSubOption [ ms_iMarkedOption ] ] ];
							ms_bSubOptChanged = true;
						}
					}
					else if ( Game.GameKeyPressed ( ( int ) Game.KEYINT_RIGHT, true ) || ms_iAnalogRight == 1 )
					{
						ms_iSubOption [ ms_iMarkedOption ] = ( short ) ( ( ms_iOptionTextID [ ms_iMarkedOption ].Length + ms_iSubOption [ ms_iMarkedOption ] + 1 ) % ms_iOptionTextID [ ms_iMarkedOption ].Length );
						ms_vLabels [ ms_iMarkedOption ].Text = ms_vText [ ms_iOptionTextID [ ms_iMarkedOption ] [ ms_iSubOption [ ms_iMarkedOption ] ] ];
						ms_bSubOptChanged = true;
					}
				}

				// Select, circle and the first softkey follow the same rule as a tap: either
				// confirm the option or cycle its text.
				if ( Game.GameKeyPressed ( ( int ) Game.BUTTON_SELECT, true ) || Game.GameKeyPressed ( ( int ) Game.BUTTON_CIRCLE, true ) || Game.GameScreenSoftkey ( 0 ) )
				{
					if ( !ms_bAllowFireChange || ms_iOptionTextID [ ms_iMarkedOption ].Length == 1 )
					{
						ms_bSelected = true;
					}
					else
					{
						//seleccionar la siguiente opcion
						ms_iSubOption [ ms_iMarkedOption ] = ( short ) ( ( ms_iOptionTextID [ ms_iMarkedOption ].Length + ms_iSubOption [ ms_iMarkedOption ] + 1 ) % ms_iOptionTextID [ ms_iMarkedOption ].Length );
						ms_vLabels [ ms_iMarkedOption ].Text = ms_vText [ ms_iOptionTextID [ ms_iMarkedOption ] [ ms_iSubOption [ ms_iMarkedOption ] ] ];
						ms_bSubOptChanged = true;
					}
				}
			}

			if ( ms_bSelected ) SndManager.PlayFX ( SndManager.FX_MENU_ACCEPT, false );
			if ( ms_bOptChanged || ms_bSubOptChanged )
			{
				SndManager.PlayFX ( SndManager.FX_MENU_SELECT, false );
				// Resetting the draw counter drops ms_iSelectedY back to 0 on the next Draw, so
				// the new mark rises again.
				ms_iMenuFrame = 0; ms_iMenudrawFrame = 0;
			}
			ms_iMenuFrame++;
		}

		//dibujar el menu
		public static void Draw ( Graphics _g )
		{
			//mostrar el titulo del menu
			if ( ms_iTitleTxtID != -1 )
			{
				_g.setColor ( 0xffffffff );
				// The title sits one option height plus the margin above the first option centre,
				// 17 to the left.
				FntManager.DrawFont ( _g, ms_iFontID, TxtManager.ms_vText[ ms_iTitleTxtID ], ms_iPosX - 17, ms_iPosY - ms_iOptionHeight - MARGIN_Y, 64, -1 );
			}
			ms_iMenudrawFrame ++;
			// The lift is half the draw count, capped at 8 with the default margin: frame 5 gives
			// 2, and frame 16 onward gives 8.
			ms_iSelectedY = System.Math.Min ( MARGIN_Y >> 1, ms_iMenudrawFrame * 30 / 30 >> 1 );
			int iY = ms_iPosY;
			for ( int i = 0; i < ms_iNumOptions; i++ )
			{
				//desplazar el extra del texto
				if ( ms_iExtraX [ i ] > 0 )
				{
					// The step is min(136, extra / 3 + 1), so 544 becomes 408, then 272, then 181,
					// and so on. The step never exceeds the remaining offset, so the value lands
					// exactly on 0.
					ms_iExtraX [ i ] -= System.Math.Min ( 136, ( ms_iExtraX [ i ] / 3 + 1 ) );
				}
				int iDrawX1, iDrawX = ms_iPosX - ms_iExtraX [ i ] + i * 17, iDrawY = iY - ( i == ms_iMarkedOption ? ms_iSelectedY : 0 );
				ms_vLabels[ i ].Position = new Vector2 ( iDrawX, iDrawY );
				//decoracion del texto
				DrawDecoration ( _g, iDrawX - ms_iPosX - i * 17, iY, 272 + i * 17, i == ms_iMarkedOption );
				_g.setColor ( 0xffffffff );
				FntManager.DrawFont ( _g, ms_iFontID, ms_vText [ ms_iOptionTextID [ i ][ ms_iSubOption[ i ] ] ], iDrawX, iDrawY, ms_iTextPosFlag, -1 );
				iDrawX1 = FntManager.StringWidth ( ms_iFontID,  ms_vText [ ms_iOptionTextID [ i ][ ms_iSubOption[ i ] ] ]);
				if ( ms_iOptionTextID [ i ].Length > 1 )
				{
					if ( i == ms_iMarkedOption )
					{
						// The left and right arrows show only on the marked multi-text option, and
						// they are drawn on three of every four frames to make them blink.
						if ( ( AppMain.ms_iFrame & 0x3 ) >= 1 )
						{
							GfxManager.DrawSprite ( _g, 15, iDrawX - 17, iDrawY, 0, 0, 0xffffffff );
							GfxManager.DrawSprite ( _g, 16, iDrawX + iDrawX1 + 17, iDrawY, 0, 0, 0xffffffff );
						}
					}
				}
				iY += ms_iOptionHeight;
			}
		}

		static void DrawDecoration ( Graphics _g, int _iX, int _iY, int _iW, bool _bMarked )
		{
			// Bar thickness is the option height minus 17, minus one more when the height is even:
			// height 40 gives 22 with halves of 11, and height 41 gives 24.
			int iY = ms_iOptionHeight - ( MARGIN_Y + 1 ) - ( 1 - ms_iOptionHeight % 2 ), iYH = iY >> 1, iYM = iY % 2, iOY = 0;
			if ( _bMarked )
			{
				// The coloured band moves down by the lift while the dark halves move up by it, so
				// the colour shows beneath them as the option rises.
				iOY = ms_iSelectedY;
				ModeMenu.SetInterfaceColor ();
				_g.setColor ( ModeMenu.ms_iRed, ModeMenu.ms_iRevGreen, ModeMenu.ms_iRevBlue );
				_g.fillRect ( _iX, _iY - iYH + iOY, _iW, iY );
				_g.fillTriangle ( _iX + _iW, _iY - iYH + iOY, _iX + _iW + iY, _iY + iOY, _iX + _iW, _iY + iYH + iOY );
			}
			_g.setColor ( 60, 60, 60 );
			_g.fillRect ( _iX, _iY - iYH - iOY, _iW, iYH );
			_g.fillTriangle ( _iX + _iW, _iY - iYH - iOY, _iX + _iW + iY, _iY - iOY, _iX + _iW, _iY - iOY );
			_g.setColor ( 0, 0, 0 );
			_g.fillRect ( _iX, _iY - iOY, _iW, iYH );
			_g.fillTriangle ( _iX + _iW, _iY + iYH - iOY, _iX + _iW, _iY - iOY, _iX + _iW + iY, _iY - iOY );
			if ( iYM == 1 )
			{
				_g.setColor ( 10, 10, 10 );
				_g.fillRect ( _iX, _iY - iOY, _iW, 1 );
			}
		}

		/// <summary>
		/// Only the stored index changes. Draw's font text picks it up, but the label's Text keeps
		/// its old value.
		/// </summary>
		public static void SetSubOpcion ( int _iOpcion, int _iSubOpcion )
		{
			ms_iSubOption [ _iOpcion ] = ( short ) _iSubOpcion;
		}
	}
}
