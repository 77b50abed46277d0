/*
 * Runs the front-end screens: splash, main, play, options, language, help, about, practice stage
 * pick, character select, rankings and the ending with its credit pages. InitMenuState resets the
 * static fields of the screen that AppMain.ms_iState has just entered. For list screens, InitMenu
 * copies the visible rows of the constant tables into the ms_iDinamicMenu arrays that Menu shows.
 * RunMenuState reads pad, right-stick and touch input for the current screen, updates those fields
 * and calls AppMain.RequestStateChange, often only once a Game fade-out has finished. Draw renders
 * the same screen from the same fields. DrawMenuBackground and RunInterfaceColor keep a slowly
 * cycling palette, and SetInterfaceColor packs it into ms_iInterfaceColor and its reverse,
 * ms_iReverseColor, which the help and about boxes use.
 */
using System;
using System.Security.Cryptography;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base; 
using java.io;
using java.util;
using javax.microedition.lcdui;
	
namespace WingWarriors
{
	/// <summary>
	/// Keeps all menu state in static fields, many of them public, so choices made here stay
	/// readable after the menus are left. Examples are ms_iCharIndex, ms_iGameMode,
	/// ms_iSelectStage, ms_bCheatMode and the score tables.
	/// </summary>
	internal class ModeMenu
	{
		/// <summary>
		/// Passed as the last argument of every Menu.InitTextMenu call in InitMenu, so all list
		/// screens share one value for it.
		/// </summary>
		public const int MENU_Y_HEIGHT = 107;
	
		
		/// <summary>
		/// Height of the dark strip that holds the scrolling help text, drawn from
		/// HELPTXT_BARY_DOWN. The same value also serves as the blue component of the last BG_COLOR
		/// entry.
		/// </summary>
		public const int HELPTXT_BARSIZEY = 80;
		public const int HELPTXT_BARSIZEY2 = 40;
		
		/// <summary>
		/// Left x of every list menu. ABOUTBOX_X and HELPBOX_X carry the same 34.
		/// </summary>
		public const Int16 MENU_X = 34;
	
		/// <summary>
		/// Splash timing in frames. The logo fades in from frame 30 to 60, stays opaque until 120,
		/// fades out until 150, and the splash ends by itself at 160. These constants are also
		/// reused as sizes: 60 is the box header height, 120 the title y and 160 the light colour
		/// offset.
		/// </summary>
		private const int kitLogoTime0 = 30;
		private const int kitLogoTime1 = 60;
		private const int kitLogoTime2 = 120;
		private const int kitLogoTime3 = 150;
		private const int kitLogoTime4 = 160;
		
		// About,Help,Ending
		private const int ABOUT_CENTERY = 480;		
		/// <summary>
		/// The about and help boxes start at y 240 and are 480 high. ABOUT_CENTERY (480) is their
		/// middle, and the page text is centred on it.
		/// </summary>
		private const int ABOUTBOX_Y = 240;
		private const int ABOUTBOX_H = 480;
		private const int ABOUTBOX_W = 476;
		private const int ABOUTBOX_X = 34;
		private const int ABOUTBOX_TEXT_MARGIN = 68;
		/// <summary>
		/// The text column is inset by half the margin on each side: x = 34 + 34 = 68 and width =
		/// 476 - 68 = 408.
		/// </summary>
		private const int ABOUTBOX_TEXT_W = (ABOUTBOX_W - ABOUTBOX_TEXT_MARGIN);
		private const int ABOUTBOX_TEXT_X = (ABOUTBOX_X + (ABOUTBOX_TEXT_MARGIN>>1));
		/// <summary>
		/// Page-turn slide distance (68 px) and length (7 frames). At the start of a turn the box
		/// is offset by 68 and fully transparent, and it reaches its place at frame 0.
		/// </summary>
		private const int ABOUT_INIT_EXTRA_X = (ABOUTBOX_X + (ABOUTBOX_TEXT_MARGIN>>1));
		private const int ABOUT_INIT_EXTRA_FRAMES = 7;
		/// <summary>
		/// Stored in ms_iAboutDirection. LEFT gives a positive offset, so the page comes in from
		/// the right, and RIGHT a negative one.
		/// </summary>
		private const int ABOUT_DIR_LEFT  = 0;
		private const int ABOUT_DIR_RIGHT = 1;
	
		private const int HELPBOX_FONTID = 0;
		private const int HELPBOX_Y = 240;
		private const int HELPBOX_H = 480;
		private const int HELPBOX_W = 476;
		private const int HELPBOX_X = 34;
		private const int HELPBOX_TEXT_MARGIN = 68;
		private const int HELPBOX_TEXT_W = (HELPBOX_W-HELPBOX_TEXT_MARGIN);
		private const int HELPBOX_TEXT_X = (HELPBOX_X+(HELPBOX_TEXT_MARGIN>>1));
		private const int HELP_INIT_EXTRA_X = (HELPBOX_X + (HELPBOX_TEXT_MARGIN>>1));
		/// <summary>
		/// Used the same way as ABOUT_INIT_EXTRA_FRAMES, but for the help pages.
		/// </summary>
		private const int HELP_INIT_EXTRA_FRAMES = 7;
		
		private const int HELP_DIR_LEFT  = 0;
		private const int HELP_DIR_RIGHT = 1;
		
		
		public const int SOUNDCHANGE_DELAY = 2000;
		
		private const int CHEAT_NUMPRESSES = 10;
		
		/// <summary>
		/// NUM_CHARAS sets the modulus for wrapping ms_iCharIndex, the number of faces in the
		/// select row and the cycle of default record characters.
		/// </summary>
		public const int NUM_STAGES = 3;
		
		public const int NUM_CHARAS = 3;
				
		/// <summary>
		/// States of the character select screen, held in ms_iSelectState. SELECTING accepts input,
		/// SELECTED leads into the game, and BACK returns to the play menu once the fade-out
		/// finishes.
		/// </summary>
		public const int SELECTST_SELECTING = 0;
		public const int SELECTST_SELECTED = 1;
		public const int SELECTST_BACK = 2;
		
		/// <summary>
		/// Counted in ms_iSelectFrame after a character is confirmed. At frame 10 the fade-out
		/// starts, and from frame 20 the game state is requested once Game.ms_bFadingOutFinished is
		/// set. The rankings screen also uses 20 as the period of the new-record blink.
		/// </summary>
		public const int SELECTED_FRAMES_CLEARGFX = 10;
		public const int SELECTED_FRAMES_LOADGAME = 20;
		
		/// <summary>
		/// The first info bar starts at x 317. Each following bar is 45 px further left, and text
		/// sits 45 px inside its bar.
		/// </summary>
		private const int SEL_INFOBAR_X = 317;
		private const int SEL_INFOBAR_INCX = 45;

		/// <summary>
		/// The score tables are [table, rank]. Rankings names table 0 arcade, table 4 boss, and
		/// tables 1 to 3 practice. A practice stage s reads table s+1.
		/// </summary>
		public const int NUM_SCORES = 5;
		public const int NUM_SCORETABLES = 5;
		public const int NUM_SCORELETTERS = 5;
		
		private const int SCORES_TOTAL_HEIGHT = 576;
		/// <summary>
		/// 576 / 5 = 115 px between ranking rows, starting at SCORES_Y.
		/// </summary>
		private const int SCORES_OPTION_H = (SCORES_TOTAL_HEIGHT/NUM_SCORES);
		private const int SCORES_Y = 279;
		
		/// <summary>
		/// Values stored in ms_iGameMode. Practice sets GM_SELECT directly, while the play menu
		/// stores its marked row index.
		/// </summary>
		public const int GM_ARCADE = 0;
		public const int GM_SELECT = 1;
		public const int GM_BOSSMD = 2;
		
		/// <summary>
		/// ENDING_INIT_SIZEX is 68 &lt;&lt; 1 = 136. Besides the ending slide, it is the swipe
		/// distance for page turns, the width of the corner touch zones and the cap on info bar
		/// steps.
		/// </summary>
		private const int ENDING_X = (HELPBOX_X + (HELPBOX_TEXT_MARGIN>>1));
		private const int ENDING_INIT_SIZEX = (HELPBOX_TEXT_MARGIN<<1);
		
		
		/// <summary>
		/// Bit flags combined with | and passed to DrawMenuBackground. Each set bit draws one
		/// layer, in the order the method tests them.
		/// </summary>
		public const short BG_GRADIENT		= (1<<0);
		public const short BG_TITLEFRAME	= (1<<1);
		public const short BG_BGGRAPHIC		= (1<<2);
		public const short BG_SELECTBG		= (1<<3);
		public const short BG_ENDING		= (1<<4);
		
		private const short BG_COLORFRAMES = kitLogoTime1;
		private const short BG_FADEFRAMES = kitLogoTime1;
		
		public const int NUM_PIECES = 40;
		public const int COLOR_INC = (4);
		private const int UPDATE_TITLE_FRAMES = 10;

		//------------------------------------------------------------------------
		// TEXTS
		//------------------------------------------------------------------------
	
		private static Int16[] MENU_TITLE = {
			GfxManager.ICON_NONE, GfxManager.ICON_NONE, GfxManager.ICON_NONE,
			10,
			GfxManager.ICON_NONE, 
			25,
			7,
			GfxManager.ICON_NONE, GfxManager.ICON_NONE, GfxManager.ICON_NONE,
			26,
			GfxManager.ICON_NONE, 
			1,
			50,
			53,
			GfxManager.ICON_NONE};
		
		/// <summary>
		/// One row per language. The ids index TxtManager.ms_vTextLanguageMenu rather than
		/// ms_vText, and the row index is the value stored in TxtManager.ms_iLanguage.
		/// </summary>
		private static Int16 [][] LANGUAGE_TEXTID = {
			new Int16[] {0},//0
			new Int16[] {1},//1
			new Int16[] {2},//2
			new Int16[] {3}//3
		};
		
		/// <summary>
		/// -1 marks a row whose selection requests no state change. The play menu, options and
		/// practice handlers all test for it.
		/// </summary>
		private static Int16 [] LANGUAGE_NEXTST = {
			-1, -1, -1, -1
		};

		private static Int16 [] LANGUAGE_HELPTXT = {
			47, 47, 47, 47
		};
		
		/// <summary>
		/// MAINMENU_TEXTID, MAINMENU_NEXTST and MAINMENU_HELPTXT are parallel: entry n of each
		/// describes main menu row n, and InitMenu copies them together.
		/// </summary>
		private static Int16 [][] MAINMENU_TEXTID = {
			new Int16[] {1},//1
			new Int16[] {2},//2
			new Int16[] {4},//4
			new Int16[] {5}//5
		};
	
		private static Int16 [] MAINMENU_NEXTST = {
			12,
			5,
			9,
			8
		};

		private static Int16 [] MAINMENU_HELPTXT = {
			39, 40, 41, 42
		};

		/// <summary>
		/// The vibration row {16,17} is the only options row whose sub-option InitMenu sets.
		/// OPTIONS_NEXTST has four entries, but InitMenu reads only entries 1 and 2.
		/// </summary>
		private static Int16 [][] OPTIONS_TEXTID = {
			new Int16[] {12, 11},
			new Int16[] {16, 17},
			new Int16[] {18}
		};
	
		private static Int16 [] OPTIONS_NEXTST = {
			-1, -1,	10, 4
		};

		private static Int16 [] OPTIONS_HELPTXT = {
			38, 44, 47
		};
		
		//------------------------------------------------------------------------------
		private static Int16 [][] MENUQUIT_NO_YES_TEXTID = {
			new Int16[] {9},
			new Int16[] {8}
		};
	
		private static Int16[] MENUQUIT_HELPTXT = {43, 43};

		//------------------------------------------------------------------------------
		private static Int16 [][] PLAYMENU_TEXTID = {
			new Int16[] {48}, //new game
			new Int16[] {50}, //play stage
			new Int16[] {51}, //boss battle
			new Int16[] {53}  //records
		};

		/// <summary>
		/// Next states for new game, stage select, boss battle and records. New game and boss
		/// battle share one target and are told apart through ms_iGameMode.
		/// </summary>
		private static Int16 [] PLAYMENU_NEXTST = {
			11, 13, 11, 14
		};

		private static Int16 [] PLAYMENU_HELPTXT = {54, 56, 57, 58};
		
		//------------------------------------------------------------------------------
		private static Int16 [][] PRACTICE_NO_YES_TEXTID = {
			new Int16[] {61},
			new Int16[] {62},
			new Int16[] {63}
		};
		

		/// <summary>
		/// Rebuilt by InitMenu for each list screen and indexed by Menu.ms_iMarkedOption in
		/// RunMenuState and Draw. Because of that, row n here must be the row n that InitTextMenu
		/// was given.
		/// </summary>
		private static Int16 [][] ms_iDinamicMenuTxt = null;
		private static Int16 [] ms_iDinamicMenuNewSt = null;
		private static Int16 [] ms_iDinamicMenuHelpTxt = null;
		
		
		/// <summary>
		/// Top of the help strip: it sits 30 px above the navigation icons plus the strip's own 80
		/// px height.
		/// </summary>
		public static int HELPTXT_BARY_DOWN = (Define.SIZEY-HELPTXT_BARSIZEY-GfxManager.ICON_SIZE_Y-kitLogoTime0);
		/// <summary>
		/// Midpoint between y 240 and the top of the help strip, where every list menu is placed.
		/// </summary>
		public static short MENU_Y = (Int16)((240+ModeMenu.HELPTXT_BARY_DOWN)>>1);

		
		private static bool ms_bLanguageDetected = false;
		
		
		//------------------------------------------------------------------------------
		private static Int16 [][]ABOUT_TEXTID =
		{
			new Int16 [] {1,9,3,TxtManager.TXT_ABOUT_TXT,8},
			new Int16 [] {4,5,TxtManager.TXT_ABOUT_TXT,6,7},
			new Int16 [] {22,TxtManager.TXT_ABOUT_TXT,23,24,25,26,27,28}
		};
		
		

		/// <summary>
		/// One page per ABOUT_TEXTID row. Line spacing is the font 1 height plus a quarter of it.
		/// </summary>
		private static int ABOUT_PAGES = ABOUT_TEXTID.Length;
		private static int ABOUT_SPACINGY = (FntManager.FNT_HEIGHT[1] + (FntManager.FNT_HEIGHT[1]>>2));
		/// <summary>
		/// ms_iAboutPage is also reused by the ending's credit pages.
		/// </summary>
		private static int ms_iAboutPage = 0;
		/// <summary>
		/// Top y of the current page's lines, recomputed whenever ms_iAboutPage changes so that
		/// page is centred on ABOUT_CENTERY.
		/// </summary>
		private static int ms_iAboutHelp_Y;

		/// <summary>
		/// Counts down from 7 to 0 in RunMenuState. Draw turns the count into the slide offset and
		/// alpha of a page turn.
		/// </summary>
		private static int ms_iAboutInitMoveFrames = 0;
		
		private static int ms_iAboutDirection = 0;
		//------------------------------------------------------------------------------
		private static Int16 [][]HELP_TEXTID =
		{
			new Int16 [] {10,TxtManager.TXT_ABOUT_TXT,11,12,13,14},
			new Int16 [] {15,TxtManager.TXT_ABOUT_TXT,16,17},
			new Int16 [] {18,TxtManager.TXT_ABOUT_TXT,19,TxtManager.TXT_ABOUT_TXT,20,21}
		};

		private static int HELP_PAGES = HELP_TEXTID.Length;
		/// <summary>
		/// Help lines are spaced by one and a half font 0 heights, wider than the about spacing.
		/// </summary>
		private static int HELP_SPACINGY = (FntManager.FNT_HEIGHT[0] + (FntManager.FNT_HEIGHT[0]>>1));
		
		private static int ms_iHelpNumPages;
		/// <summary>
		/// ms_iHelpShowPage moves in step with ms_iHelpPage and is drawn as "page/total" with
		/// ms_iHelpNumPages.
		/// </summary>
		private static int ms_iHelpShowPage = 0;
		private static int ms_iHelpPage = 0;
		/// <summary>
		/// Top y of the help text, worked out from the number of wrapped lines that
		/// FntManager.SplitString counts for the page.
		/// </summary>
		private static int ms_iHelpPageY;

		/// <summary>
		/// Counts down from 7 to 0 in RunMenuState, as ms_iAboutInitMoveFrames does for the about
		/// pages.
		/// </summary>
		private static int ms_iHelpInitMoveFrames = 0;
		
		private static int ms_iHelpDirection = 0;
		//------------------------------------------------------------------------------
		

		private static int [] CHEAT_KEYSEQUENCE = { Game.KEYINT_UP, Game.KEYINT_DOWN, Game.KEYINT_LEFT, Game.KEYINT_RIGHT, Game.KEYINT_UP, Game.KEYINT_DOWN, Game.KEYINT_LEFT, Game.KEYINT_RIGHT, Game.KEYINT_UP, Game.KEYINT_DOWN, Game.KEYINT_LEFT, Game.KEYINT_RIGHT};
		/// <summary>
		/// Index of the next expected entry in CHEAT_KEYSEQUENCE. It is reset to 0 each time the
		/// about screen opens, and a wrong input does not reset it.
		/// </summary>
		private static int ms_iCheatCorrectPresses = 0;
		/// <summary>
		/// Once set, the stage select and boss battle rows always show, all practice stages unlock,
		/// and the about screen draws the extra instructions.
		/// </summary>
		public static bool ms_bCheatMode = false;

		
		//------------------------------------------------------------------------------
		
		public static int ms_iCharIndex;
		
		private static int ms_iSelectState = SELECTST_SELECTING;
		/// <summary>
		/// Frames since the last select event. Changing character, confirming or backing out resets
		/// it to 0, and that restarts the slide-in animations in Draw.
		/// </summary>
		private static int ms_iSelectFrame = 0;
		private static int ms_iSelectX;
		private static int ms_iSelectY;
		private static int ms_iSelectAlpha;

		private static int  SEL_INFOBAR_H = FntManager.FNT_HEIGHT[2];
		private static int SEL_INFOSPA_H = (SEL_INFOBAR_H + (FntManager.FNT_HEIGHT[1]>>1));
		/// <summary>
		/// Extra x of each info bar. 0 is the resting place, and larger values push the bar off to
		/// the right.
		/// </summary>
		private static int [] ms_iSelectInfoBarX = new int[3];
		public static string [] TXT_CHARA_NAMES = {"KAI", "GAIA", "RAIDEN"};

		/// <summary>
		/// Padded to six characters, unlike TXT_CHARA_NAMES. These are the names placed in the
		/// default records.
		/// </summary>
		public static string [] TXT_RECORD_NAMES = {"KAI   ", "GAIA  ", "RAIDEN"};


		public static string [] TXT_CHARA_AGES = {"21","32","64"};


		public static int [] TXT_CHARA_POWER = {
			TxtManager.TXT_THUNDER,
			TxtManager.TXT_WIND,
			TxtManager.TXT_FIRE
		};
		
		/// <summary>
		/// Face size taken from columns 3 and 5 of the FACE sprite data. The margin is a sixteenth
		/// of the size, and CHARA_FACEY is the top of the band behind the face row.
		/// </summary>
		public static int CHARA_FACESIZE = GfxManager.SPRITE_DATA[IndexSprites.FACE][3];
		public static int CHARA_FACESIZE2 = GfxManager.SPRITE_DATA[IndexSprites.FACE][5];
		public static int CHARA_FACEMARGIN = (CHARA_FACESIZE>>4);
		public static int CHARA_FACEY = (CHARA_FACESIZE2 + (CHARA_FACEMARGIN<<1) - FntManager.FNT_HEIGHT[2]);
		
		//------------------------------------------------------------------------------
		
		public static int ms_iHiStage = 0;
		
		private static int ms_iScoresTable = 0;
		private static int ms_iScoreExtraX;
		/// <summary>
		/// ms_iScoreChar holds the character index drawn beside each record. ms_iScores[t,0] is
		/// read as table t's hi score, and rank 0 is drawn first.
		/// </summary>
		public static byte [,]ms_iScoreChar = new byte[NUM_SCORETABLES, NUM_SCORES];
		public static int [,]ms_iScores = new int[NUM_SCORETABLES, NUM_SCORES];
		public static String [,]ms_zScores = new String[NUM_SCORETABLES, NUM_SCORES];
		
		
		//------------------------------------------------------------------------------
		public static int ms_iGameMode = GM_ARCADE;
		/// <summary>
		/// Practice stage picked in ST_MENU_PRACTICE. The select screen shows the hi score of table
		/// ms_iSelectStage+1.
		/// </summary>
		public static int ms_iSelectStage = 0;
		
		
		/// <summary>
		/// Shared by main and play menu. The play menu writes its marked row every frame, so
		/// returning from records or practice lands on the same row. Backing out to main sets it to
		/// 0.
		/// </summary>
		private static short ms_iLastMainMenuOption = 0;
		//------------------------------------------------------------------------------
		
		
		private static bool ms_bOptionItem = false;

		
		
		
		
		//------------------------------------------------------------------------------

		private static int ms_iEndingX;
		/// <summary>
		/// ms_iEndingIndex is the text page of the current character's ending. ms_iEndingFrame
		/// drives the letter-by-letter reveal. ms_iEndingState is 0 for the story text and 1 for
		/// the credit pages.
		/// </summary>
		private static int ms_iEndingIndex = 0;
		private static int ms_iEndingFrame = 0;
		private static int ms_iEndingState = 0;

		/// <summary>
		/// Indexed [ms_iCharIndex][ms_iEndingIndex]. Each page is a single ms_vText id.
		/// </summary>
		private static Int16[][][] ENDING_TEXTID = {
			new Int16 [][]{
				new Int16 [] {89},
				new Int16 [] {90},
				new Int16 [] {91}
			},
			new Int16 [][]{
				new Int16 [] {92},
				new Int16 [] {93},
				new Int16 [] {94}
			},
			new Int16 [][]{
				new Int16 [] {95},
				new Int16 [] {96},
				new Int16 [] {97}
			}
		};
		
		/// <summary>
		/// Starts at 60, so the first RunInterfaceColor(1) call reaches 61, loads the first colour
		/// pair and restarts the count at 0.
		/// </summary>
		private static int ms_iBgFrame = kitLogoTime1;
		
		
		/// <summary>
		/// Palette the interface colour steps through, one entry every 60 frames, wrapping from the
		/// last entry to the first. No component exceeds 95, so adding 160 for the light colour
		/// stays within 255.
		/// </summary>
		private static Int16 [][]BG_COLOR = new Int16[][]	{
			new Int16[]{0,50,95},
			new Int16[]{25,25,95},
			new Int16[]{50,0,95},
			new Int16[]{95,0,50},
			new Int16[]{95,25,25},
			new Int16[]{95,50,0},
			new Int16[]{50,95,0},
			new Int16[]{25,95,25},
			new Int16[]{0, kitLogoTime1, HELPTXT_BARSIZEY}
			};		
				
		/// <summary>
		/// Each counter counts consecutive frames that the right stick has been pushed past 0.5 one
		/// way, and drops to 0 when released. Handlers test for == 1, so holding the stick acts
		/// once, like a key press.
		/// </summary>
		public static int ms_iAnalogLeft = 0;
		public static int ms_iAnalogRight= 0;
		public static int ms_iAnalogUp= 0;
		public static int ms_iAnalogDown= 0;

		private static int ms_iBgColorIndex = 0;
		
		/// <summary>
		/// Current interpolated colour. The dark shade equals it, and the light shade adds 160 to
		/// each component.
		/// </summary>
		public static int ms_iRed;
		public static int ms_iGreen;
		public static int ms_iBlue;
		public static int ms_iLightRed;
		public static int ms_iLightGreen;
		public static int ms_iLightBlue;
		public static int ms_iDarkRed;
		public static int ms_iDarkGreen;
		public static int ms_iDarkBlue;

		/// <summary>
		/// Filled by SetInterfaceColor as 205 minus each component.
		/// </summary>
		public static int ms_iRevRed;
		public static int ms_iRevGreen;
		public static int ms_iRevBlue;
		
		/// <summary>
		/// Start and end colours of the current 60-frame blend.
		/// </summary>
		public static int ms_iOldRed;
		public static int ms_iOldGreen;
		public static int ms_iOldBlue;
		public static int ms_iNewRed;
		public static int ms_iNewGreen;
		public static int ms_iNewBlue;
		
		public static uint ms_iInterfaceColor = 0;
		public static uint ms_iReverseColor = 0;
		
		/// <summary>
		/// ms_bTitleVisible remembers whether the last DrawMenuBackground call asked for the title.
		/// A change in the request starts a 10-frame slide, counted by ms_iTitleFrame while
		/// ms_bUpdateTitle is set.
		/// </summary>
		private static bool ms_bTitleVisible = false;
		private static bool ms_bUpdateTitle = false;
		private static int ms_iTitleFrame = 0;
		
		
		//------------------------------------------------------------------------------
		public static void InitMenuState(int _iNewState){
			
			Int32 i, j, g;
			
			// Cleared first so no fade carries over from the previous screen. The cases below turn
			// fade-in back on only where they want it.
			Game.ms_bFadingIn = false;
			Game.ms_bFadingOut = false;
			Game.ms_bFadingOutFinished = false;
			
			// AppMain.ms_iState already holds the state being entered, and AppMain.ms_iPrevState
			// the one just left.
			switch(AppMain.ms_iState){
			
			case AppMain.ST_INIT_SPLASH:
				// The splash thresholds in RunMenuState and Draw are frame counts, so they run at
				// this rate.
				AppMain.SetFramesPerSecond(kitLogoTime0);
				
				GfxManager.LoadGraphics(new int[]{3,0,2});
				
				Game.VibrationCheck();
				
				// Makes InitMenu include the second main menu row.
				ms_bOptionItem = true;
				
				// Default records for all five tables. Rank j gets 5000 - 1000*j points and
				// character (j+3)%3, so the ranks run 5000 KAI, 4000 GAIA, 3000 RAIDEN, 2000 KAI,
				// 1000 GAIA.
				for(i=0;i!=5;i++){
					for(j=0;j!=5;j++){
						ms_iScoreChar[i,j] = (byte)((j+3)%NUM_CHARAS);
						ms_iScores[i,j] = (5000-(j*1000));
						ms_zScores[i,j] = TXT_RECORD_NAMES[(j+3)%NUM_CHARAS];
					}
				}
				
					// Loaded after the defaults, so any records the loads store replace them.
					RmsManager.RmsLoadData("WWSYSDAT");
					RmsManager.RmsLoadData("WWPLYDAT");
					RmsManager.RmsLoadData("WWRECDAT");
				
				TxtManager.LanguageLoadConfiguration();
				// ms_iLanguage must be a valid index before the splash exits, because RunMenuState
				// uses it to pick the text file.
				ms_bLanguageDetected = TxtManager.LanguageDetection();
				// A locale that no language file matches starts in the first listed language.
				if(!ms_bLanguageDetected) TxtManager.ms_iLanguage = 0;
				break;				
			
			
			case AppMain.ST_MENU_LOADING:
				
				GfxManager.LoadGraphics(new int[]{3,1,2,5,8,6,7,4,36});

				// Each entry through loading starts main and play menu on their first row.
				ms_iLastMainMenuOption = 0;
				
				SndManager.StopMusic();
				SndManager.PlayMusic(0);
				
				
				// Any previous state numbered at or above ST_MENU_ENDING leads to the rankings
				// instead of the main menu.
				if(AppMain.ms_iPrevState < AppMain.ST_MENU_ENDING){
					AppMain.RequestStateChange(AppMain.ST_MENU_MAIN);
				}
				else{
					AppMain.RequestStateChange(AppMain.ST_MENU_RANKINGS);
				}
				
				break;
				
			case AppMain.ST_MENU_MAIN:
				
				// The fade-in is only used when arriving from loading. Moving between menus draws
				// at once.
				if(AppMain.ms_iPrevState == AppMain.ST_MENU_LOADING){
					Game.ms_bFadingIn = true;
				}
				
				InitMenu(MAINMENU_TEXTID, MAINMENU_HELPTXT);
				
				// Set after InitMenu so it overrides whatever row InitTextMenu marked.
				Menu.ms_iMarkedOption = ms_iLastMainMenuOption;
				break;
			
			case AppMain.ST_MENU_OPTIONS:
				InitMenu(OPTIONS_TEXTID, OPTIONS_HELPTXT);
				break;
				
			
			case AppMain.ST_MENU_LANGUAGE:
				InitMenu(LANGUAGE_TEXTID, LANGUAGE_HELPTXT);
				break;
			
			case AppMain.ST_MENU_HELP:
				
				// Starts on page 1 with the page sliding in from the right.
				ms_iHelpNumPages = HELP_TEXTID.Length;
				ms_iHelpPage = 0;
				ms_iHelpShowPage = 0;
				ms_iHelpInitMoveFrames = HELP_INIT_EXTRA_FRAMES;
				ms_iHelpDirection = HELP_DIR_LEFT;

				g = FntManager.SplitString(TxtManager.ms_vTextAboutHelp, HELP_TEXTID[ms_iHelpPage], HELPBOX_TEXT_W, FntManager.SPLIT_COUNTLINES);
				// (g * HELP_SPACINGY) >> 1 is half the text height, since * binds tighter than >>.
				// With 6 lines and a spacing of 30, the top is at 480 - 90 = 390.
				ms_iHelpPageY = ABOUT_CENTERY-(g*HELP_SPACINGY>>1);
				break;
			
			case AppMain.ST_MENU_ABOUT:
				ms_iCheatCorrectPresses = 0;
				ms_iAboutPage = 0;
				// The first page has 5 entries, so the top lies 2.5 line spacings above
				// ABOUT_CENTERY.
				ms_iAboutHelp_Y = (ABOUT_CENTERY-(ABOUT_TEXTID[ms_iAboutPage].Length*ABOUT_SPACINGY>>1));
				ms_iAboutInitMoveFrames = ABOUT_INIT_EXTRA_FRAMES;
				ms_iAboutDirection = ABOUT_DIR_LEFT;
		
				// The IndexOf check appends AppMain.VERSION to the version line only once, however
				// often the screen opens. The text is rebuilt when a language section is reloaded.
				if(TxtManager.ms_vTextAboutHelp[IndexTexts.ABOUT_VERSION].IndexOf(AppMain.VERSION) == -1){
					TxtManager.ms_vTextAboutHelp[IndexTexts.ABOUT_VERSION] += AppMain.VERSION;
				}
				
				break;
				
			
			case AppMain.ST_MENU_SELECTCHARA:
				
				Game.ms_bFadingIn = true;
				
				ms_iCharIndex = 0;
				ms_iSelectState = SELECTST_SELECTING;
				ms_iSelectFrame = 0;

				for(i=0;i!=ms_iSelectInfoBarX.Length;i++){
					// The bars start at one, two and three screen widths off the right edge. They
					// slide in with the same decay but over different distances, so they arrive
					// one after another.
					ms_iSelectInfoBarX[i] = Define.SIZEX+(i*Define.SIZEX);
				}
				
				break;
			
			case AppMain.ST_MENU_PRACTICE:
				
				// Practice has no help texts. Its Draw case builds the strip text itself.
				InitMenu(PRACTICE_NO_YES_TEXTID, null);
				break;			
				
			case AppMain.ST_MENU_PLAYMENU:
				if(AppMain.ms_iPrevState == AppMain.ST_MENU_SELECTCHARA){
					Game.ms_bFadingIn = true;
				}
				
				InitMenu(PLAYMENU_TEXTID, PLAYMENU_HELPTXT);
				
				// Coming from main, the row InitTextMenu marked is kept. From records, practice or
				// character select, the last play menu row is restored.
				if(AppMain.ms_iPrevState != AppMain.ST_MENU_MAIN){
					Menu.ms_iMarkedOption = ms_iLastMainMenuOption;
				}
				break;
			
			case AppMain.ST_MENU_RANKINGS:
			
				ms_iScoresTable = 0;
				ms_iScoreExtraX = Define.SIZEX;
				
				if(AppMain.ms_iPrevState == AppMain.ST_MENU_LOADING){
					Game.ms_bFadingIn = true;
				}

				
				if(ModeGame.ms_bNewRecord){
					// After a game that set a record, the screen opens on that record's table, and
					// Draw blinks the row.
					ms_iScoresTable = ModeGame.ms_iNewRecordMode;
				}
				
				break;		
			case AppMain.ST_MENU_ENDING:
				
				ms_iEndingIndex = 0;
				ms_iEndingFrame = 0;
				ms_iEndingState = 0;
				
				ms_iAboutPage = 0;
				// Centres the credits text by the entry count of the first about page, which the
				// credits show first.
				ms_iAboutHelp_Y = (ABOUT_CENTERY-(ABOUT_TEXTID[ms_iAboutPage].Length*ABOUT_SPACINGY>>1));				
				// The credit text starts 136 px to the left and fully transparent. RunMenuState
				// slides it to 0 in ending state 1.
				ms_iEndingX = -ENDING_INIT_SIZEX;
				
				// Loads the per-character ending image that DrawMenuBackground draws for
				// BG_ENDING.
				GfxManager.LoadGraphics(new int[]{3,25+ms_iCharIndex});
				SndManager.StopMusic();
				break;
			}
		}
		
		//------------------------------------------------------------------------------
		private static void InitMenu(Int16 [][] _iTextID, Int16 [] _iHelpTxtID){
			
			// i starts as the row count. Most cases rebuild it while copying only the rows that
			// should show.
			int i = (int)_iTextID.Length;
			int j;
			
			switch(AppMain.ms_iState){

			case AppMain.ST_MENU_MAIN:
				
				// The arrays are sized for all rows, but only the first i are filled and passed to
				// InitTextMenu. Hidden rows never reach Menu.
				ms_iDinamicMenuTxt = new Int16 [_iTextID.Length][];
				ms_iDinamicMenuNewSt = new Int16 [MAINMENU_NEXTST.Length];
				ms_iDinamicMenuHelpTxt = new Int16 [_iHelpTxtID.Length];
				
				i = 0;
				
				ms_iDinamicMenuTxt[i] = _iTextID[0];
				ms_iDinamicMenuNewSt[i] = MAINMENU_NEXTST[0];
				ms_iDinamicMenuHelpTxt[i] = _iHelpTxtID[0];
				
				// The second row, with next state MAINMENU_NEXTST[1], shows only when
				// ms_bOptionItem is set, which the splash does.
				if(ms_bOptionItem){
					i++;
					ms_iDinamicMenuTxt[i] = _iTextID[1];
					ms_iDinamicMenuNewSt[i] = MAINMENU_NEXTST[1];
					ms_iDinamicMenuHelpTxt[i] = _iHelpTxtID[1];
				}
				
				i++;
				
				ms_iDinamicMenuTxt[i] = _iTextID[2];
				ms_iDinamicMenuNewSt[i] = MAINMENU_NEXTST[2];
				ms_iDinamicMenuHelpTxt[i] = _iHelpTxtID[2];
				
				i++;
				
				ms_iDinamicMenuTxt[i] = _iTextID[3];
				ms_iDinamicMenuNewSt[i] = MAINMENU_NEXTST[3];
				ms_iDinamicMenuHelpTxt[i] = _iHelpTxtID[3];
				
				i++;
		
				Menu.InitTextMenu(TxtManager.ms_vText, ms_iDinamicMenuTxt, MENU_TITLE[AppMain.ms_iState], ModeMenu.MENU_X, ModeMenu.MENU_Y, 0, i, 6, 1, 1, MENU_Y_HEIGHT);
				Menu.ms_bAllowFireChange = true;
				
				break;			
			
			
			case AppMain.ST_MENU_OPTIONS:
				
				ms_iDinamicMenuTxt = new Int16 [_iTextID.Length][];
				ms_iDinamicMenuNewSt = new Int16 [OPTIONS_NEXTST.Length];
				ms_iDinamicMenuHelpTxt = new Int16 [_iHelpTxtID.Length];
				
				i = 0;
				
				// Without vibration support the vibration row is left out, so the next row becomes
				// row 0.
				if(Game.VIBRATION_SUPPORTED){
					ms_iDinamicMenuTxt[i] = _iTextID[1];
					ms_iDinamicMenuNewSt[i] = OPTIONS_NEXTST[1];
					ms_iDinamicMenuHelpTxt[i] = _iHelpTxtID[1];
					i++;
				}

				
				ms_iDinamicMenuTxt[i] = _iTextID[2];
				ms_iDinamicMenuNewSt[i] = OPTIONS_NEXTST[2];
				ms_iDinamicMenuHelpTxt[i] = _iHelpTxtID[2];
				i++;

		
				Menu.InitTextMenu(TxtManager.ms_vText, ms_iDinamicMenuTxt, MENU_TITLE[AppMain.ms_iState], ModeMenu.MENU_X, ModeMenu.MENU_Y, 0, i, 6, 1, 1, MENU_Y_HEIGHT);
				Menu.ms_bAllowFireChange = true;
				
				j = 0;
				// Sub-option 0 means vibration on and 1 off. RunMenuState reads it back with the
				// same meaning.
				if(Game.VIBRATION_SUPPORTED){
					Menu.SetSubOpcion(j, (Game.ms_bVibration)?(0):(1));
					j++;
				}
				
				break;			
			
			case AppMain.ST_MENU_LANGUAGE:
				ms_iDinamicMenuTxt = new Int16 [_iTextID.Length][];
				ms_iDinamicMenuHelpTxt = new Int16 [_iHelpTxtID.Length];
				
				for(int k = 0;k<i;k++){
					ms_iDinamicMenuTxt[k] = _iTextID[k];
					ms_iDinamicMenuHelpTxt[k] = _iHelpTxtID[k];
				}
	
				// Unlike the other screens, the language names come from
				// TxtManager.ms_vTextLanguageMenu.
				Menu.InitTextMenu(TxtManager.ms_vTextLanguageMenu, ms_iDinamicMenuTxt, MENU_TITLE[AppMain.ms_iState], ModeMenu.MENU_X, ModeMenu.MENU_Y, 0, i, 6, 1, 1, MENU_Y_HEIGHT);
				Menu.ms_bAllowFireChange = false;
				// Opens on the language in use. Since LANGUAGE_TEXTID row k is language k, the row
				// index doubles as the language index.
				Menu.ms_iMarkedOption = (short)TxtManager.ms_iLanguage;
				break;					
			
			case AppMain.ST_MENU_PLAYMENU:
				
				ms_iDinamicMenuTxt = new Int16 [_iTextID.Length][];
				ms_iDinamicMenuNewSt = new Int16 [PLAYMENU_NEXTST.Length];
				ms_iDinamicMenuHelpTxt = new Int16 [_iHelpTxtID.Length];
				

				i = 0;
				
				//PLAYMENU_TEXTID[0] = NEW GAME
				ms_iDinamicMenuTxt[i] = _iTextID[0];
				ms_iDinamicMenuNewSt[i] = PLAYMENU_NEXTST[0];
				ms_iDinamicMenuHelpTxt[i] = _iHelpTxtID[0];
				i++;
				
				// Stage select appears once ms_iHiStage is above 0, and boss battle once it is
				// above 2. Cheat mode shows both. The records row always comes last.
				if(ms_iHiStage > 0 || ms_bCheatMode){
					//PLAYMENU_TEXTID[1] = STAGE SELECT
					ms_iDinamicMenuTxt[i] = _iTextID[1];
					ms_iDinamicMenuNewSt[i] = PLAYMENU_NEXTST[1];
					ms_iDinamicMenuHelpTxt[i] = _iHelpTxtID[1];
					i++;
				}
				
				if(ms_iHiStage > 2 || ms_bCheatMode){
					//PLAYMENU_TEXTID[2] = BOSS BATTLE
					ms_iDinamicMenuTxt[i] = _iTextID[2];
					ms_iDinamicMenuNewSt[i] = PLAYMENU_NEXTST[2];
					ms_iDinamicMenuHelpTxt[i] = _iHelpTxtID[2];
					i++;
				}
				
				//PLAYMENU_TEXTID[3] = RECORDS
				ms_iDinamicMenuTxt[i] = _iTextID[3];
				ms_iDinamicMenuNewSt[i] = PLAYMENU_NEXTST[3];
				ms_iDinamicMenuHelpTxt[i] = _iHelpTxtID[3];
				i++;
				
				Menu.InitTextMenu(TxtManager.ms_vText, ms_iDinamicMenuTxt, MENU_TITLE[AppMain.ms_iState], ModeMenu.MENU_X, ModeMenu.MENU_Y, 0, i, 6, 1, 1, MENU_Y_HEIGHT);
				Menu.ms_bAllowFireChange = true;
				break;
				
			case AppMain.ST_MENU_PRACTICE:
				
				// Every stage row leads to character select. The stage itself is taken from the
				// marked row when it is chosen.
				ms_iDinamicMenuTxt = new Int16 [3][];
				ms_iDinamicMenuNewSt = new Int16 [3];
				
				for(int k = 0;k<i;k++){
					ms_iDinamicMenuTxt[k] = _iTextID[k];
					ms_iDinamicMenuNewSt[k] = AppMain.ST_MENU_SELECTCHARA;
				}
	
				Menu.InitTextMenu(TxtManager.ms_vText, ms_iDinamicMenuTxt, MENU_TITLE[AppMain.ms_iState], ModeMenu.MENU_X, ModeMenu.MENU_Y, 0, i, 6, 1, 1, MENU_Y_HEIGHT);
				Menu.ms_bAllowFireChange = true;
				break;				
			
			default:
				// For any other state all rows are copied unchanged.
				ms_iDinamicMenuTxt = new Int16 [_iTextID.Length][];
				ms_iDinamicMenuHelpTxt = new Int16 [_iHelpTxtID.Length];
				
				for(int k = 0;k<i;k++){
					ms_iDinamicMenuTxt[k] = _iTextID[k];
					ms_iDinamicMenuHelpTxt[k] = _iHelpTxtID[k];
				}
				
				Menu.InitTextMenu(TxtManager.ms_vText, ms_iDinamicMenuTxt, MENU_TITLE[AppMain.ms_iState], ModeMenu.MENU_X, ModeMenu.MENU_Y, 0, i, 6, 1, 1, MENU_Y_HEIGHT);
				Menu.ms_bAllowFireChange = false;
				break;
			
			}
		}
		//------------------------------------------------------------------------------
		public static void RunMenuState(){
			
	
			// Pushing the right stick's X axis counts into ms_iAnalogUp and ms_iAnalogDown, and
			// its Y axis into ms_iAnalogRight and ms_iAnalogLeft.
			if(AppMain.ms_vPadData.AnalogRightX < -0.5f){
				ms_iAnalogUp++;
			}
			else{
				ms_iAnalogUp = 0;
			}
			
			if(AppMain.ms_vPadData.AnalogRightX > 0.5f){
				ms_iAnalogDown++;
			}
			else{
				ms_iAnalogDown = 0;
			}
			
			if(AppMain.ms_vPadData.AnalogRightY < -0.5f){
				ms_iAnalogRight++;
			}
			else{
				ms_iAnalogRight = 0;
			}
		
			if(AppMain.ms_vPadData.AnalogRightY > 0.5f){
				ms_iAnalogLeft++;
			}
			else{
				ms_iAnalogLeft = 0;
			}
			
			
			int i, j, k, g;
			String zLanguage;
			
		
			switch(AppMain.ms_iState){
	
			case AppMain.ST_INIT_SPLASH:
				
				// The splash ends at frame 160 or on Start or the left softkey. The system data is
				// saved and both text sections of the chosen language are loaded before loading is
				// entered.
				if(AppMain.ms_iStateFrames >= kitLogoTime4 || Game.GameKeyPressed(Game.BUTTON_START) || Game.GameScreenSoftkey(Game.TOUCH_L_SOFTK)){
					RmsManager.RmsSaveData("WWSYSDAT");
					TxtManager.LanguageSectionLoad(TxtManager.ms_zLanguageTextFile[TxtManager.ms_iLanguage], IndexTexts.TEXT,  TxtManager.ms_vText);
					TxtManager.LanguageSectionLoad(TxtManager.ms_zLanguageTextFile[TxtManager.ms_iLanguage], IndexTexts.TEXT_ABOUT_HELP,  TxtManager.ms_vTextAboutHelp);
					AppMain.RequestStateChange(AppMain.ST_MENU_LOADING);
				}
				
				break;
			
			case AppMain.ST_MENU_MAIN:
			
				// Input is ignored while a fade-out runs. Once it has finished, the stored target
				// of the marked row is requested.
				if(!Game.ms_bFadingOut){
					Menu.Run();
					
					if(Menu.ms_bSelected){
						ms_iLastMainMenuOption = Menu.ms_iMarkedOption;
						
						// Only the move to character select waits for a fade-out. Every other
						// target is requested at once.
						if(ms_iDinamicMenuNewSt[Menu.ms_iMarkedOption] == AppMain.ST_MENU_SELECTCHARA)
						{
							Game.ms_bFadingOut = true;
							Game.ms_iFadeFrames = 0;
						}
						else{
							AppMain.RequestStateChange(ms_iDinamicMenuNewSt[Menu.ms_iMarkedOption]);
						}
					}
				}
				else{
					if(Game.ms_bFadingOutFinished)
					AppMain.RequestStateChange(ms_iDinamicMenuNewSt[Menu.ms_iMarkedOption]);
				}
				break;
			
			case AppMain.ST_MENU_PLAYMENU:
			
			
				// Cross or the right softkey returns to main and resets the remembered row to 0.
				if(Game.GameKeyPressed(Game.BUTTON_CROSS) || Game.GameScreenSoftkey(Game.TOUCH_R_SOFTK)){
					SndManager.PlayFX(SndManager.FX_MENU_ACCEPT, false);
					ms_iLastMainMenuOption = 0;
					AppMain.RequestStateChange(AppMain.ST_MENU_MAIN);
				}
				else{
					Menu.Run();
					
					ms_iLastMainMenuOption = Menu.ms_iMarkedOption;
					
					if(Menu.ms_bSelected){
						if(ms_iDinamicMenuNewSt[Menu.ms_iMarkedOption] != -1){
							AppMain.RequestStateChange(ms_iDinamicMenuNewSt[Menu.ms_iMarkedOption]);
							// ms_iGameMode takes the marked row index, so row 0 gives GM_ARCADE.
							ms_iGameMode = Menu.ms_iMarkedOption;
						}
					}
				}
				break;
				
			case AppMain.ST_MENU_OPTIONS:
			
				// Cross or the right softkey leaves options for main.
				if(Game.GameKeyPressed(Game.BUTTON_CROSS) || Game.GameScreenSoftkey(Game.TOUCH_R_SOFTK)){
					SndManager.PlayFX(SndManager.FX_MENU_ACCEPT, false);
					ms_iLastMainMenuOption = 0;
					AppMain.RequestStateChange(AppMain.ST_MENU_MAIN);
				}
				else{
					Menu.Run();
					
					
					if(AppMain.ms_iState == AppMain.ST_MENU_PLAYMENU)
						ms_iLastMainMenuOption = Menu.ms_iMarkedOption;
					else
					{
						if(Menu.ms_bSelected){
							if(ms_iDinamicMenuNewSt[Menu.ms_iMarkedOption] != -1){
								AppMain.RequestStateChange(ms_iDinamicMenuNewSt[Menu.ms_iMarkedOption]);
								if(AppMain.ms_iState == AppMain.ST_MENU_PLAYMENU)
									ms_iGameMode = Menu.ms_iMarkedOption;
							}
						}
						else if(Menu.ms_bSubOptChanged){
							
							// Rows count as the menu lists them. The sound entry is not listed,
							// so it stands before row 0 and vibration, where listed, is row 0.
							i = -1;
							bool bSubOptChanged = false;
							// A non-zero sound sub-option means sound is on, and music restarts
							// so the change takes effect at once.
							if(Menu.ms_iMarkedOption == i){
								SndManager.ms_bSound = (Menu.ms_iSubOption[Menu.ms_iMarkedOption] != 0);
								SndManager.StopMusic();
								SndManager.PlayMusic(0);
							}
							i++;
							
							// Vibration is on when its sub-option is 0. Turning it on gives a
							// VibrationStart(300) pulse at once.
							if(Game.VIBRATION_SUPPORTED){
								if(Menu.ms_iMarkedOption == i){
									Game.ms_bVibration = (Menu.ms_iSubOption[i] == 0);
									if(Game.ms_bVibration) Game.VibrationStart(300);
								}
								i++;
							}
						}
					}
				}
				break;
				
			
			case AppMain.ST_MENU_LANGUAGE:
				if(Game.GameKeyPressed(Game.BUTTON_CROSS) || Game.GameScreenSoftkey(Game.TOUCH_R_SOFTK)){
					SndManager.PlayFX(SndManager.FX_MENU_ACCEPT, false);
					AppMain.RequestStateChange(AppMain.ST_MENU_OPTIONS);
				}
				else{
					Menu.Run();
					
					if(Menu.ms_bSelected){
						// The marked row is the language index. Both text sections are reloaded
						// and the choice is saved before returning to options.
						TxtManager.ms_iLanguage = Menu.ms_iMarkedOption;
						zLanguage = TxtManager.ms_zLanguageTextFile[TxtManager.ms_iLanguage];
						
						TxtManager.LanguageSectionLoad(zLanguage, IndexTexts.TEXT,  TxtManager.ms_vText);
						TxtManager.LanguageSectionLoad(zLanguage, IndexTexts.TEXT_ABOUT_HELP,  TxtManager.ms_vTextAboutHelp);
						RmsManager.RmsSaveData("WWSYSDAT");
						AppMain.RequestStateChange(AppMain.ST_MENU_OPTIONS);
					}
				}
				break;					
						
			
			case AppMain.ST_MENU_HELP:
				
				// Counts the page-turn slide down whether or not a page changes this frame.
				if(ms_iHelpInitMoveFrames > 0){
					ms_iHelpInitMoveFrames--;
				}
				
				if(Game.GameKeyPressed(Game.BUTTON_START) || Game.GameKeyPressed(Game.BUTTON_CROSS) || Game.GameScreenSoftkey(Game.TOUCH_R_SOFTK)){
					SndManager.PlayFX(SndManager.FX_MENU_ACCEPT, false);
					AppMain.RequestStateChange(AppMain.ST_MENU_MAIN);
				}
				else if(ms_iAnalogLeft == 1 || Game.GameKeyPressed(Game.KEYINT_LEFT) || Game.ms_iScreenTouched_X - Game.ms_iScreenOrigin_X > ENDING_INIT_SIZEX ){
					Game.ResetTouch();
					if(ms_iHelpPage > 0){
						ms_iHelpPage--;
						ms_iHelpShowPage--;
						g = FntManager.SplitString(TxtManager.ms_vTextAboutHelp, HELP_TEXTID[ms_iHelpPage], HELPBOX_TEXT_W, FntManager.SPLIT_COUNTLINES);
						ms_iHelpPageY = ABOUT_CENTERY-(g*HELP_SPACINGY>>1);
						ms_iHelpInitMoveFrames = HELP_INIT_EXTRA_FRAMES;
						ms_iHelpDirection = HELP_DIR_RIGHT;
						SndManager.PlayFX(SndManager.FX_MENU_SELECT, false);
					}
				}
				else if(ms_iAnalogRight == 1 || Game.GameKeyPressed(Game.KEYINT_RIGHT) || Game.GameKeyPressed(Game.BUTTON_SQUARE) || Game.ms_iScreenOrigin_X - Game.ms_iScreenTouched_X > ENDING_INIT_SIZEX ){
					Game.ResetTouch();
					if(ms_iHelpPage < ms_iHelpNumPages-1){
						ms_iHelpPage++;
						ms_iHelpShowPage++;
						g = FntManager.SplitString(TxtManager.ms_vTextAboutHelp, HELP_TEXTID[ms_iHelpPage], HELPBOX_TEXT_W, FntManager.SPLIT_COUNTLINES);
						ms_iHelpPageY = ABOUT_CENTERY-(g*HELP_SPACINGY>>1);
						ms_iHelpInitMoveFrames = HELP_INIT_EXTRA_FRAMES;
						ms_iHelpDirection = HELP_DIR_LEFT;
						SndManager.PlayFX(SndManager.FX_MENU_SELECT, false);
					}
					else{
						if(Game.ms_iScreenTouched_Map==0)
						{
							SndManager.PlayFX(SndManager.FX_MENU_ACCEPT, false);
							AppMain.RequestStateChange(AppMain.ST_MENU_MAIN);
						}
					}
				}
					
				break;
			
			
			case AppMain.ST_MENU_ABOUT:
				
				// Stops testing once cheat mode is on, which also keeps ms_iCheatCorrectPresses
				// from indexing past the 12-entry sequence.
				if(!ms_bCheatMode){
					// A press counts only if it matches the next expected direction. Taps on the
					// top band, bottom band, left edge or right edge of the screen stand for up,
					// down, left and right.
					if((
						Game.GameKeyPressed(Game.KEYINT_UP) || 
						Game.GameScreenTouched(ENDING_INIT_SIZEX,0,Define.SIZEX-ENDING_INIT_SIZEX,ABOUTBOX_Y,true,false)) && 
						CHEAT_KEYSEQUENCE[ms_iCheatCorrectPresses] == Game.KEYINT_UP){
						ms_iCheatCorrectPresses++;
					}
					else if((
							Game.GameKeyPressed(Game.KEYINT_DOWN) ||
							Game.GameScreenTouched(ENDING_INIT_SIZEX,ABOUT_CENTERY+ABOUTBOX_Y,Define.SIZEX-ENDING_INIT_SIZEX,Define.SIZEY,true,false)) && 
							CHEAT_KEYSEQUENCE[ms_iCheatCorrectPresses] == Game.KEYINT_DOWN){
						ms_iCheatCorrectPresses++;
					}
					else if((
							Game.GameKeyPressed(Game.KEYINT_LEFT) ||
							Game.GameScreenTouched(0, ABOUTBOX_Y, ENDING_INIT_SIZEX, ABOUT_CENTERY+ABOUTBOX_Y,true,false)) && 
							CHEAT_KEYSEQUENCE[ms_iCheatCorrectPresses] == Game.KEYINT_LEFT){
						ms_iCheatCorrectPresses++;
					}
					else if((
							Game.GameKeyPressed(Game.KEYINT_RIGHT) ||
							Game.GameScreenTouched(Define.SIZEX-ENDING_INIT_SIZEX,ABOUTBOX_Y,Define.SIZEX,ABOUT_CENTERY+ABOUTBOX_Y,true,false)) && 
							CHEAT_KEYSEQUENCE[ms_iCheatCorrectPresses] == Game.KEYINT_RIGHT){
						ms_iCheatCorrectPresses++;
					}
					else{
						Debug.DebugMsg("ms_iCheatCorrectPresses:"+ms_iCheatCorrectPresses);
					}
					
					// Twelve matching inputs in a row complete the sequence.
					if(ms_iCheatCorrectPresses == CHEAT_KEYSEQUENCE.Length){
						CheatON();
					}
				}
				
				if(ms_iAboutInitMoveFrames > 0){
					ms_iAboutInitMoveFrames--;
				}
				
				// Start, cross or the right softkey leaves the about screen for main.
				if(Game.GameKeyPressed(Game.BUTTON_START) || Game.GameKeyPressed(Game.BUTTON_CROSS) || Game.GameScreenSoftkey(Game.TOUCH_R_SOFTK)){
					SndManager.PlayFX(SndManager.FX_MENU_ACCEPT, false);
					AppMain.RequestStateChange(AppMain.ST_MENU_MAIN);
				}
				else if(ms_iAnalogLeft == 1 || Game.GameKeyPressed(Game.KEYINT_LEFT) || Game.ms_iScreenTouched_X - Game.ms_iScreenOrigin_X > ENDING_INIT_SIZEX ){
					Game.ResetTouch();
					if(ms_iAboutPage > 0){
						ms_iAboutPage--;
						ms_iAboutHelp_Y = (ABOUT_CENTERY-(ABOUT_TEXTID[ms_iAboutPage].Length*ABOUT_SPACINGY>>1));
						ms_iAboutInitMoveFrames = ABOUT_INIT_EXTRA_FRAMES;
						ms_iAboutDirection = ABOUT_DIR_RIGHT;
						SndManager.PlayFX(SndManager.FX_MENU_SELECT, false);
					}
				}
				else if(ms_iAnalogRight == 1 || Game.GameKeyPressed(Game.KEYINT_RIGHT) || Game.GameKeyPressed(Game.BUTTON_SQUARE) || Game.GameScreenSoftkey(Game.TOUCH_L_SOFTK) || Game.ms_iScreenOrigin_X - Game.ms_iScreenTouched_X > ENDING_INIT_SIZEX ){
					Game.ResetTouch();
					if(ms_iAboutPage+1 < ABOUT_PAGES){
						ms_iAboutPage++;
						ms_iAboutHelp_Y = (ABOUT_CENTERY-(ABOUT_TEXTID[ms_iAboutPage].Length*ABOUT_SPACINGY>>1));
						ms_iAboutInitMoveFrames = ABOUT_INIT_EXTRA_FRAMES;
						ms_iAboutDirection = ABOUT_DIR_LEFT;
						SndManager.PlayFX(SndManager.FX_MENU_SELECT, false);
					}
					else{
						if(Game.ms_iScreenTouched_Map==0)
						{
							SndManager.PlayFX(SndManager.FX_MENU_ACCEPT, false);
							AppMain.RequestStateChange(AppMain.ST_MENU_MAIN);
						}
					}
				}
				break;
				
			
			case AppMain.ST_MENU_SELECTCHARA:
				
				// Counts every frame, and the slide-in and slide-out timing in Draw depends on it.
				ms_iSelectFrame++;
				
				if(ms_iSelectState == SELECTST_SELECTED){
					for(i=0;i!=ms_iSelectInfoBarX.Length;i++){
						// After confirming, bar i starts leaving only after 5*i frames. Its step
						// grows as x/2+1, capped at 136, so it accelerates to the right: 0, 1, 2,
						// 4, 7...
						if(ms_iSelectFrame > i*5){
							ms_iSelectInfoBarX[i] += System.Math.Min(ENDING_INIT_SIZEX, (ms_iSelectInfoBarX[i]>>1)+1);
						}
					}
				}
				else{
					for(i=0;i!=ms_iSelectInfoBarX.Length;i++){
						// x/3+1 never exceeds x for x of 1 or more, so an arriving bar stops
						// exactly at 0 and never overshoots.
						if(ms_iSelectInfoBarX[i] > 0){
							ms_iSelectInfoBarX[i] -= System.Math.Min(ENDING_INIT_SIZEX, (ms_iSelectInfoBarX[i]/3)+1);
						}
					}
				} 

				bool bLeft = false;
				bool bRight = false;
				
				// Y of the face row centre. The face tap boxes below are built around it.
				int iChangeDirY = CHARA_FACESIZE2+(CHARA_FACEMARGIN<<1);
				// A drag that started between the face row and the bottom icons is counted as a
				// swipe only if it covers more than half the screen width.
				if(Game.GameScreenTouched(0, (CHARA_FACEMARGIN<<1)+CHARA_FACESIZE,Define.SIZEX,Define.SIZEY-(CHARA_FACEMARGIN<<1)-CHARA_FACESIZE-GfxManager.ICON_SIZE_Y, false, true))
				{					
					if(Game.ms_iScreenOrigin_X - Game.ms_iScreenTouched_X < -Define.SIZEX/2)
					{
						bRight = true;
						Game.ResetTouch();
					}
					if(Game.ms_iScreenOrigin_X - Game.ms_iScreenTouched_X > Define.SIZEX/2 )
					{
						bLeft = true;
						Game.ResetTouch();
					}
				}
				
				
				// Input is read only after the fade-in ends and while still selecting, so a
				// confirm or back cannot be repeated.
				if(!Game.ms_bFadingIn && ms_iSelectState == SELECTST_SELECTING){
					
					// Cross or the right softkey starts the fade-out and marks the screen
					// SELECTST_BACK.
					if(Game.GameKeyPressed(Game.BUTTON_CROSS) || Game.GameScreenSoftkey(Game.TOUCH_R_SOFTK)){
						SndManager.PlayFX(SndManager.FX_MENU_ACCEPT, false);
						Game.ms_bFadingOut = true;
						Game.ms_iFadeFrames = 0;
						Game.ms_bFadingOutFinished = false;
						ms_iSelectState = SELECTST_BACK;
						ms_iSelectFrame = 0;
					}
					else if( Game.GameKeyPressed(Game.BUTTON_START) || Game.GameKeyPressed(Game.BUTTON_SQUARE) || Game.GameScreenSoftkey(Game.TOUCH_L_SOFTK)){
						SndManager.PlayFX(SndManager.FX_MENU_ACCEPT, false);
						ms_iSelectState = SELECTST_SELECTED;
						ms_iSelectFrame = 0;
					}
						
						
					else if(Game.GameKeyPressed(Game.KEYINT_RIGHT) ||  ms_iAnalogRight == 1 || bRight)
					{
						SndManager.PlayFX(SndManager.FX_MENU_SELECT, false);
						// Adding NUM_CHARAS keeps the sum positive before the modulo, so left from
						// 0 gives (0+3-1)%3 = 2 and right from 2 gives 0.
						ms_iCharIndex = (ms_iCharIndex+NUM_CHARAS+1)%NUM_CHARAS;
						ms_iSelectFrame = 0;
					}
					else if(Game.GameKeyPressed(Game.KEYINT_LEFT) ||  ms_iAnalogLeft == 1 || bLeft)
					{
						SndManager.PlayFX(SndManager.FX_MENU_SELECT, false);
						ms_iCharIndex = (ms_iCharIndex+NUM_CHARAS-1)%NUM_CHARAS;
						ms_iSelectFrame = 0;
					}
					
					for(i=0;i!=NUM_CHARAS;i++){
						// Same position formula as the face drawing in Draw, so each tap box lies
						// over its face. Change both together.
						k = Define.SIZEX+(CHARA_FACESIZE2)-CHARA_FACEMARGIN-((CHARA_FACESIZE+CHARA_FACEMARGIN)*(NUM_CHARAS-i));
						if(Game.GameScreenTouched(k-(CHARA_FACESIZE2),iChangeDirY-(CHARA_FACESIZE2),k+(CHARA_FACESIZE2),iChangeDirY+(CHARA_FACESIZE2), true, true))
						{
							
							// Tapping the current face does nothing, and the loop stops at the
							// first face hit.
							if(ms_iCharIndex != i){
								SndManager.PlayFX(SndManager.FX_MENU_SELECT, false);
								ms_iCharIndex = i;
								ms_iSelectFrame = 0;
							}
							break;
						}
					}
			
				}
				
				
				if(ms_iSelectState == SELECTST_BACK){
					if(Game.ms_bFadingOutFinished){
						AppMain.RequestStateChange(AppMain.ST_MENU_PLAYMENU);
					}
				}
				if(ms_iSelectState == SELECTST_SELECTED){
					if(ms_iSelectFrame == SELECTED_FRAMES_CLEARGFX){
						Game.ms_bFadingOut = true;
						Game.ms_iFadeFrames = 0;
					}
					if(ms_iSelectFrame >= SELECTED_FRAMES_LOADGAME){
						
						// Game state 20 is requested only after the fade-out that started at frame
						// 10 has finished.
						if(Game.ms_bFadingOutFinished){
							AppMain.RequestStateChange(20);
						}
					}
				}
				break;
			
			case AppMain.ST_MENU_PRACTICE:
				
				if(Game.GameKeyPressed(Game.BUTTON_CROSS) || Game.GameScreenSoftkey(Game.TOUCH_R_SOFTK)){
					AppMain.RequestStateChange(AppMain.ST_MENU_PLAYMENU);
					SndManager.PlayFX(SndManager.FX_MENU_ACCEPT, false);
				}
				else{
					Menu.Run();
					
					// Stages at or beyond ms_iHiStage cannot be chosen without cheat mode: the
					// selection is cancelled before it is read.
					if(Menu.ms_iMarkedOption >= ms_iHiStage && !ms_bCheatMode)
						Menu.ms_bSelected = false;
					
					if(Menu.ms_bSelected){
						if(ms_iDinamicMenuNewSt[Menu.ms_iMarkedOption] != -1){
							AppMain.RequestStateChange(ms_iDinamicMenuNewSt[Menu.ms_iMarkedOption]);
							// The stage is the marked row, and character select reads the hi score
							// of table stage+1.
							ms_iGameMode = GM_SELECT;
							ms_iSelectStage = Menu.ms_iMarkedOption;
						}
					}
				}
				break;				
			
			case AppMain.ST_MENU_RANKINGS:
				
				ms_iSelectFrame++;
				
				if(Game.GameKeyPressed(Game.BUTTON_CROSS) || Game.GameScreenSoftkey(Game.TOUCH_R_SOFTK)){
					// Leaving clears the new-record flag, so the next visit neither blinks nor
					// jumps to that table.
					ModeGame.ms_bNewRecord = false;
					AppMain.RequestStateChange(AppMain.ST_MENU_PLAYMENU);
					SndManager.PlayFX(SndManager.FX_MENU_ACCEPT, false);
				}
				else if(ms_iAnalogRight == 1 || Game.GameKeyPressed(Game.KEYINT_RIGHT) || Game.GameScreenTouched(Define.SIZEX/2,0,Define.SIZEX,Define.SIZEY/4, true, false)){
					SndManager.PlayFX(SndManager.FX_MENU_SELECT, false);
					// Tables wrap like characters: right from 4 gives 0, and left from 0 gives 4.
					// Each change restarts the row slide from the screen width.
					ms_iScoresTable = (ms_iScoresTable+NUM_SCORETABLES+1)%NUM_SCORETABLES;
					ms_iScoreExtraX = Define.SIZEX;
					ms_iSelectFrame = 0;
				
				}
				else if(ms_iAnalogLeft == 1 || Game.GameKeyPressed(Game.KEYINT_LEFT) || Game.GameScreenTouched(0,0,Define.SIZEX/2,Define.SIZEY/4, true, false)){
					SndManager.PlayFX(SndManager.FX_MENU_SELECT, false);
					ms_iScoresTable = (ms_iScoresTable+NUM_SCORETABLES-1)%NUM_SCORETABLES;
					ms_iScoreExtraX = Define.SIZEX;
					ms_iSelectFrame = 0;
				}
				
				if(ms_iScoreExtraX > 0){
					// The slide slows as it closes. From 100 it goes 89, 80, 71, and x/10+1 never
					// exceeds x, so it ends exactly at 0.
					ms_iScoreExtraX -= (ms_iScoreExtraX/10)+1;
				}
				
				break;
			
			case AppMain.ST_MENU_ENDING:
				
				ms_iEndingFrame++;
				
				// State 0 shows the character's ending text. Start jumps straight to the credits.
				if(ms_iEndingState == 0){
					if(Game.GameKeyPressed(Game.BUTTON_START))
					{
						ms_iEndingFrame=0;
						ms_iEndingIndex = 0;
						ms_iEndingState = 1;
					}
					else if(Game.GameKeyPressed(Game.BUTTON_SQUARE) || Game.GameScreenSoftkey(Game.TOUCH_L_SOFTK)){
						// A first press completes the letter-by-letter reveal. A second press
						// moves to the next text page, or to the credits after the last one.
						if(ms_iEndingFrame < FntManager.ms_iDrawRectFontLetters){
							ms_iEndingFrame = FntManager.ms_iDrawRectFontLetters;
						}
						else{
							if(ms_iEndingIndex+1 < ENDING_TEXTID[ms_iCharIndex].Length){
								ms_iEndingFrame = 0; 
								ms_iEndingIndex++;
								ms_iEndingState = 0;
							}
							else{
								ms_iEndingFrame = 0; 
								ms_iEndingIndex = 0;
								ms_iEndingState = 1;
							}
						}
					}
				}
				else if(ms_iEndingState == 1){
					
					if(ms_iEndingX < 0){
						// Moves by |x|/8+1, capped at 136: from -136 the steps are 18, 15, 13...
						// and it stops exactly at 0.
						ms_iEndingX += System.Math.Min(ENDING_INIT_SIZEX,(System.Math.Abs(ms_iEndingX)/8)+1);
					}
					
					if(Game.GameKeyPressed(Game.BUTTON_START))
					{
						AppMain.RequestStateChange(AppMain.ST_MENU_LOADING);
					}
					else if(Game.GameKeyPressed(Game.BUTTON_SQUARE) || Game.GameScreenSoftkey(Game.TOUCH_L_SOFTK)){
						// Each press shows the next credit page sliding in again from -136. After
						// the last page, or on Start, the menus reload.
						if(ms_iAboutPage+1 < ABOUT_PAGES){
							ms_iAboutPage++;
							ms_iAboutHelp_Y = (ABOUT_CENTERY-(ABOUT_TEXTID[ms_iAboutPage].Length*ABOUT_SPACINGY>>1));
							ms_iEndingX = -ENDING_INIT_SIZEX;
						}
						else{
							AppMain.RequestStateChange(AppMain.ST_MENU_LOADING);
						}
					}
				}	
				
				
				break;
			}
		}
		
		//------------------------------------------------------------------------------
		public static void RunInterfaceColor(int _iFrameInc)
		{
			// Called once per frame by DrawMenuBackground when the gradient is drawn, so the
			// palette advances only on screens that use the gradient.
			ms_iBgFrame += _iFrameInc;
			
			// Past 60 frames the previous target becomes the new start and the next palette entry
			// the new target. At exactly 60 neither branch runs, and the colour stays as it was.
			if(ms_iBgFrame > kitLogoTime1)
			{
				ms_iOldRed = BG_COLOR[ms_iBgColorIndex][0];
				ms_iOldGreen = BG_COLOR[ms_iBgColorIndex][1];
				ms_iOldBlue = BG_COLOR[ms_iBgColorIndex][2];
				ms_iBgColorIndex++;
				if(ms_iBgColorIndex >= BG_COLOR.Length)
					ms_iBgColorIndex = 0;
				ms_iNewRed = BG_COLOR[ms_iBgColorIndex][0];
				ms_iNewGreen = BG_COLOR[ms_iBgColorIndex][1];
				ms_iNewBlue = BG_COLOR[ms_iBgColorIndex][2];
				
				ms_iBgFrame = 0;
			}
			else if(ms_iBgFrame < kitLogoTime1)
			{
				// Linear blend with integer division truncating toward zero. From {0,50,95} to
				// {25,25,95} at frame 30, red = 0 + 750/60 = 12 and green = 50 + (-750/60) = 38.
				ms_iRed = ms_iOldRed + ((ms_iNewRed - ms_iOldRed) * ms_iBgFrame / kitLogoTime1);
				ms_iGreen = ms_iOldGreen + ((ms_iNewGreen - ms_iOldGreen) * ms_iBgFrame / kitLogoTime1);
				ms_iBlue = ms_iOldBlue + ((ms_iNewBlue - ms_iOldBlue) * ms_iBgFrame / kitLogoTime1);
			
				// The light shade is 160 brighter. At red 12 it is 172.
				ms_iLightRed = ms_iRed+kitLogoTime4;
				ms_iLightGreen = ms_iGreen+kitLogoTime4;
				ms_iLightBlue = ms_iBlue+kitLogoTime4;
				
				ms_iDarkRed = ms_iRed;
				ms_iDarkGreen = ms_iGreen;
				ms_iDarkBlue = ms_iBlue;
			}
		}
		//------------------------------------------------------------------------------
		public static void SetInterfaceColor(){
			
			// 205 minus each component. Since the components stay within 0..95, the reverse colour
			// stays within 110..205.
			ms_iRevRed = 0x00CD - ms_iRed;
			ms_iRevGreen = 0x00CD - ms_iGreen;
			ms_iRevBlue = 0x00CD - ms_iBlue;
			
			// Opaque ARGB: alpha 0xFF, then red, green and blue in 8 bits each.
			ms_iInterfaceColor = (uint)(0xFF000000 | (ms_iRed <<16 | ms_iGreen <<8 | ms_iBlue));
			ms_iReverseColor = (uint)(0xFF000000 | (ms_iRevRed <<16 | ms_iRevGreen <<8 | ms_iRevBlue));
		}
		//------------------------------------------------------------------------------
		public static void DrawMenuBackground(javax.microedition.lcdui.Graphics _g, int _iElements){

			// Layers are drawn in this order, so later flags paint over earlier ones.
			if( (_iElements & BG_GRADIENT) != 0){
				RunInterfaceColor(1);
				// Two vertical shaded halves that run dark to light and back to dark, meeting at
				// mid-screen.
				_g.fillShadedRect(0, 0, Define.SIZEX, Define.SIZEY>>1, (uint)(0xFF000000 | (ms_iDarkRed<<16 |ms_iDarkGreen <<8 | ms_iDarkBlue)), (uint)(0xFF000000 | ms_iLightRed<<16 |ms_iLightGreen <<8 | ms_iLightBlue));
				_g.fillShadedRect(0, Define.SIZEY>>1, Define.SIZEX, Define.SIZEY>>1, (uint)(0xFF000000 | ms_iLightRed <<16 | ms_iLightGreen <<8 | ms_iLightBlue), (uint)(0xFF000000 | ((ms_iDarkRed)<<16 | (ms_iDarkGreen)<<8 | (ms_iDarkBlue))));
				GfxManager.fillStar(_g, 68,  68, 68, 34, 320/64, AppMain.ms_iFrame<<1, (uint)(0xFF000000 | ms_iLightRed <<16 | ms_iLightGreen <<8 | ms_iLightBlue));
				GfxManager.fillStar(_g, (Define.SIZEX-68),  (Define.SIZEY-68), 68, 34, 320/64, (512-(AppMain.ms_iFrame%512))<<1, (uint)(0xFF000000 | ms_iDarkRed <<16 | ms_iDarkGreen <<8 | ms_iDarkBlue));
			}
			
			if( (_iElements & BG_BGGRAPHIC) != 0)	{
				// Triangle wave over 512 frames. Positions below 256 give the weight directly, and
				// higher ones give 256-(pos-255): 300 gives 211 and 511 gives 0. The second weight
				// runs 255 frames behind the first.
				uint _iPos = (uint)(AppMain.ms_iFrame%512);
				uint _iPos2 = (uint)((AppMain.ms_iFrame+255)%512);
				
				uint _iBlendColor1 = 0;
				uint _iBlendColor2 = 0;
				
				if(_iPos < 256)
					_iBlendColor1 = _iPos;
				if(_iPos2 < 256)
					_iBlendColor2 = _iPos2;
				
				if(_iPos > 255)
					_iBlendColor1 = 256-(_iPos-255);
				if(_iPos2 > 255)
					_iBlendColor2 = 256-(_iPos2-255);

				uint _iColor1 = (uint)(0xFF000000 | (ms_iDarkRed <<16 | ms_iDarkGreen <<8 | ms_iDarkBlue));
				uint _iColor2 = (uint)(0xFF000000 | (ms_iLightRed <<16 | ms_iLightGreen <<8 | ms_iLightBlue));
					
				
				_g.setImageColor(javax.microedition.lcdui.Graphics.GetBlendedColor(_iColor1,_iColor2,_iBlendColor1),javax.microedition.lcdui.Graphics.GetBlendedColor(_iColor1,_iColor2,_iBlendColor2));
				_g.drawImage(GfxManager.ms_vImages[IndexSprites.BACKGROUND], Define.SIZEX, Define.SIZEY, 40);
				_g.setColor(255,255,255);
			}
			
			// Same blend as the background graphic, but it draws the per-pilot ending image, slot
			// 25+ms_iCharIndex. That image is loaded in InitMenuState for ST_MENU_ENDING.
			if( (_iElements & BG_ENDING) != 0)	{
				uint _iPos = (uint)(AppMain.ms_iFrame%512);
				uint _iPos2 = (uint)((AppMain.ms_iFrame+255)%512);
				
				uint _iBlendColor1 = 0;
				uint _iBlendColor2 = 0;
				
				if(_iPos < 256)
					_iBlendColor1 = _iPos;
				if(_iPos2 < 256)
					_iBlendColor2 = _iPos2;
				
				if(_iPos > 255)
					_iBlendColor1 = 256-(_iPos-255);
				if(_iPos2 > 255)
					_iBlendColor2 = 256-(_iPos2-255);

				uint _iColor1 = (uint)(0xFF000000 | (ms_iDarkRed <<16 | ms_iDarkGreen <<8 | ms_iDarkBlue));
				uint _iColor2 = (uint)(0xFF000000 | (ms_iLightRed <<16 | ms_iLightGreen <<8 | ms_iLightBlue));
					
				
				_g.setImageColor(javax.microedition.lcdui.Graphics.GetBlendedColor(_iColor1,_iColor2,_iBlendColor1),javax.microedition.lcdui.Graphics.GetBlendedColor(_iColor1,_iColor2,_iBlendColor2));
				_g.drawImage(GfxManager.ms_vImages[25+ms_iCharIndex], Define.SIZEX, Define.SIZEY, 40);
				_g.setColor(255,255,255);
			}
			
			if( (_iElements & BG_TITLEFRAME) != 0){
				
				// A change from hidden to shown starts the slide-in. While shown, the title
				// settles after 10 frames.
				if(!ms_bTitleVisible){
					ms_bTitleVisible = true;
					ms_iTitleFrame = 0;
					ms_bUpdateTitle = true;
				}
				
				int x = 0;
				int al = 255;
				if(ms_bUpdateTitle){
					if(ms_iTitleFrame < UPDATE_TITLE_FRAMES){
						// The title drops from one image height above its place: at frame 5 of 10,
						// x is -h/2 and alpha is 127.
						x = -GfxManager.ms_iGfxData[IndexSprites.TITLE,1] + ((GfxManager.ms_iGfxData[IndexSprites.TITLE,1]*ms_iTitleFrame)/UPDATE_TITLE_FRAMES);
						al = (255*ms_iTitleFrame)/UPDATE_TITLE_FRAMES;
						ms_iTitleFrame++;
					}
					else{
						ms_bUpdateTitle = false;
					}
				}

				_g.setColor(0xFF000000);
				// The dark band behind the title uses half the title's alpha.
				_g.setAlpha(al>>1);
				_g.fillRect(0, x, Define.SIZEX, ABOUTBOX_Y);
				_g.setImageColor(0xFFFFFFFF);	
				_g.setAlpha(al);
				_g.drawImage(GfxManager.ms_vImages[IndexSprites.TITLE], Define.SIZEX-GfxManager.ms_iGfxData[IndexSprites.TITLE,0]>>1, x + kitLogoTime2 - (GfxManager.ms_iGfxData[IndexSprites.TITLE,1]>>1), 0);
				_g.setAlpha(255);				
			}
			else{
				// When a screen stops asking for the title, it slides up and fades out over 10
				// frames, drawn only if the title image is still loaded.
				if(ms_bTitleVisible){
					ms_bTitleVisible = false;
					ms_iTitleFrame = 0;
					ms_bUpdateTitle = true;
				}
				
				if(ms_bUpdateTitle){
					if(ms_iTitleFrame < UPDATE_TITLE_FRAMES){
						int x = -(GfxManager.ms_iGfxData[IndexSprites.TITLE,1]*ms_iTitleFrame/UPDATE_TITLE_FRAMES);
						int al = 255-((255*ms_iTitleFrame)/UPDATE_TITLE_FRAMES);
						ms_iTitleFrame++;
						if(GfxManager.ms_vImages[IndexSprites.TITLE] != null){
							_g.setColor(0xFF000000);
							_g.setAlpha(al>>1);
							_g.fillRect(0, x, Define.SIZEX, ABOUTBOX_Y);
							_g.setColor(0xFFFFFFFF);
							_g.setAlpha(al);
							_g.drawImage(GfxManager.ms_vImages[IndexSprites.TITLE], Define.SIZEX-GfxManager.ms_iGfxData[IndexSprites.TITLE,0]>>1, x + kitLogoTime2 - (GfxManager.ms_iGfxData[IndexSprites.TITLE,1]>>1), 0);
							_g.setAlpha(255);
						}
					}
					else{
						ms_bUpdateTitle = false;
					}
				}
			}
		}
		//------------------------------------------------------------------------------
		public static void Draw(javax.microedition.lcdui.Graphics _g){

			int i, j, k;
			float _iInc, _iInc2;
			int _iAlpha;
			int _iStars;
			
			switch(AppMain.ms_iState){
			
			case AppMain.ST_INIT_SPLASH:
				
				// The logo's half-size values from its sprite data are read but not used further
				// in this case.
				_iInc = GfxManager.SPRITE_DATA[IndexSprites.LOGOS][5]>>1;
				_iInc2 = GfxManager.SPRITE_DATA[IndexSprites.LOGOS][6]>>1;
				
								
				_g.fillShadedRect(0, 0, Define.SIZEX, Define.SIZEY>>1, 0xFF666666, 0xFFFFFFFF);
				_g.fillShadedRect(0, Define.SIZEY>>1, Define.SIZEX, Define.SIZEY>>1, 0xFFFFFFFF, 0xFF666666);
				
				
				_iAlpha = 255;
				
				k = (int)AppMain.ms_iStateFrames;
				
				// Fade-in from frame 30 to 60: at frame 45 the alpha is 255*15/30 = 127.
				if(k > kitLogoTime0 && k < kitLogoTime1){
					_iAlpha = (int)(255f*(k-kitLogoTime0)/kitLogoTime0);
				}

				// Fade-out from frame 120 to 150: at frame 135 the alpha is 255 - 127.5, truncated
				// to 127.
				if(k > kitLogoTime2 && k < kitLogoTime3){
					_iAlpha = (int)(255f-(255f*(k-kitLogoTime2)/kitLogoTime0));
				}
				
				// Outside frames 30 to 150 only the grey gradient shows.
				if(k > kitLogoTime0 && k < kitLogoTime3){
					uint color = (uint)(_iAlpha<<24 | 0xFFFFFF);
					GfxManager.DrawSprite(_g, IndexSprites.LOGOS, Define.SIZEX>>1, Define.SIZEY>>1, 0, 0, color);
				}
				
				break;
			case AppMain.ST_MENU_ABOUT:
				
				int _iAboutDir = 255;
				int _bgExtra = 0;
				// Turns the remaining slide frames into fade and offset: with 3 of 7 left, the
				// alpha is 255 - 109 = 146 and the offset is 68*3/7 = 29 px.
				if(ms_iAboutInitMoveFrames > 0){
					_iAboutDir -= (255*ms_iAboutInitMoveFrames/ABOUT_INIT_EXTRA_FRAMES);
					if(ms_iAboutDirection == ABOUT_DIR_RIGHT){
						_bgExtra = -(ABOUT_INIT_EXTRA_X*ms_iAboutInitMoveFrames/ABOUT_INIT_EXTRA_FRAMES);
					}
					else{
						_bgExtra = (ABOUT_INIT_EXTRA_X*ms_iAboutInitMoveFrames/ABOUT_INIT_EXTRA_FRAMES);
					}
				}
				
				ModeMenu.DrawMenuBackground(_g, BG_BGGRAPHIC | BG_GRADIENT);
				
				
				// The box is black with at most 170 alpha, scaled by the slide fade. It has a 60
				// px header tab with a sloped end and a body below it.
				_g.setColor(170*_iAboutDir/255,0,0,0);
				_g.fillRect(ABOUTBOX_X+_bgExtra, ABOUTBOX_Y, ABOUTBOX_W- kitLogoTime1, kitLogoTime1);
				_g.fillTriangle(ABOUTBOX_X+_bgExtra+ABOUTBOX_W-kitLogoTime1-2, ABOUTBOX_Y, ABOUTBOX_X+_bgExtra+ABOUTBOX_W-2, ABOUTBOX_Y+kitLogoTime1, ABOUTBOX_X+_bgExtra+ABOUTBOX_W-kitLogoTime1-2, ABOUTBOX_Y+kitLogoTime1);
				_g.fillRect(ABOUTBOX_X+_bgExtra, ABOUTBOX_Y+kitLogoTime1, ABOUTBOX_W, ABOUTBOX_H-kitLogoTime1);
			
				_g.setColor(ModeMenu.ms_iReverseColor);
				_g.setAlpha(_iAboutDir);
				_g.fillRect(ABOUTBOX_X+_bgExtra+kitLogoTime1, ABOUTBOX_Y+kitLogoTime1, ABOUTBOX_W-(kitLogoTime1<<1), 2);
				
				
				_g.setColor(_iAboutDir,255,255,255);
				
				// One about entry per line, each a whole string, with no wrapping.
				for(i=0; i<ABOUT_TEXTID[ms_iAboutPage].Length; i++){
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, TxtManager.ms_vTextAboutHelp[ABOUT_TEXTID[ms_iAboutPage][i]], ABOUTBOX_TEXT_X+_bgExtra, ms_iAboutHelp_Y+(i*ABOUT_SPACINGY), 0, -1);
				}
				// Page counter "n/total" near the bottom right of the box, moving with the slide.
				FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, (ms_iAboutPage+1)+"/"+ABOUT_TEXTID.Length, ABOUTBOX_W+_bgExtra, ABOUT_CENTERY+(ABOUTBOX_H>>1)-ABOUTBOX_X, 72, -1);
				GfxManager.DrawNavigationIcons(_g, GfxManager.ICON_NONE, GfxManager.ICON_CROSS, 255);
				
				// Instructions shown only once the sequence is complete.
				if(ms_bCheatMode){
					int fh = FntManager.FNT_HEIGHT[2];
					int ch_y = 1;
					
					_g.setColor(0xFFFFFFFF);
					FntManager.DrawFont(_g, 2, "CHEAT OK!!!", 1, ch_y+=fh, 0, -1);
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, "-Press 0 to powerup", 1, ch_y+=fh, 0, -1);
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, "-Press LSK to switch fire", 1, ch_y+=fh, 0, -1);
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, "-Press STAR to clear stg", 1, ch_y+=fh, 0, -1);


					FntManager.DrawFont(_g, 2, "TOUCH SCREEN", 1, ch_y+=fh, 0, -1);
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, "-Push UP/RIGHT corner to powerup", 1, ch_y+=fh, 0, -1);
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, "-Push DONW/LEFT corner to switch fire", 1, ch_y+=fh, 0, -1);
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, "-Push UP/LEFT corner to clear stg", 1, ch_y+=fh, 0, -1);
				}
				break;
			
			case AppMain.ST_MENU_HELP:
				
				// Same slide and fade as the about box, driven by the help counters.
				int _bgDir = 255;
				int _bgExtra2 = 0;
				if(ms_iHelpInitMoveFrames > 0){
					_bgDir -= (255*ms_iHelpInitMoveFrames/HELP_INIT_EXTRA_FRAMES);
					if(ms_iHelpDirection == HELP_DIR_RIGHT){
						_bgExtra2 = -(HELP_INIT_EXTRA_X*ms_iHelpInitMoveFrames/HELP_INIT_EXTRA_FRAMES);
					}
					else{
						_bgExtra2 = (HELP_INIT_EXTRA_X*ms_iHelpInitMoveFrames/HELP_INIT_EXTRA_FRAMES);
					}
				}
				
				ModeMenu.DrawMenuBackground(_g, BG_BGGRAPHIC | BG_GRADIENT);
				
				
				_g.setColor(170*_bgDir/255,0,0,0);
				
				_g.fillRect(ABOUTBOX_X+_bgExtra2, ABOUTBOX_Y, ABOUTBOX_W-kitLogoTime1, kitLogoTime1);
				_g.fillTriangle(ABOUTBOX_X+_bgExtra2+ABOUTBOX_W-kitLogoTime1-2, ABOUTBOX_Y, ABOUTBOX_X+_bgExtra2+ABOUTBOX_W-2, ABOUTBOX_Y+kitLogoTime1, ABOUTBOX_X+_bgExtra2+ABOUTBOX_W-kitLogoTime1-2, ABOUTBOX_Y+kitLogoTime1);
				_g.fillRect(ABOUTBOX_X+_bgExtra2, ABOUTBOX_Y+kitLogoTime1, ABOUTBOX_W, ABOUTBOX_H-kitLogoTime1);
				

				_g.setColor(ModeMenu.ms_iReverseColor);
				_g.setAlpha(_bgDir);
				_g.fillRect(ABOUTBOX_X+_bgExtra2+kitLogoTime1, ABOUTBOX_Y+kitLogoTime1, ABOUTBOX_W-(kitLogoTime1<<1), 2);
				
				
				_g.setColor(_bgDir,255,255,255);
				// Help text is wrapped to the 408 px column, unlike the about lines.
				FntManager.DrawFontInRectangle(_g, IndexFonts.INDEX_MENU, TxtManager.ms_vTextAboutHelp, HELP_TEXTID[ms_iHelpPage], HELPBOX_TEXT_X+_bgExtra2, ms_iHelpPageY, HELPBOX_TEXT_W, HELP_SPACINGY, 0, 0, -1, false);
				FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, (ms_iHelpShowPage+1)+"/"+ms_iHelpNumPages, ABOUTBOX_W+_bgExtra2, ABOUT_CENTERY+(ABOUTBOX_H>>1)-ABOUTBOX_X, 72, -1);
				
				// Page 1 also draws the control icons at fixed positions, moving with the slide.
				if(ms_iHelpPage == 0){
					GfxManager.DrawSprite(_g, IndexSprites.HELP_LEFT, 99+_bgExtra2, 493, 0,0,(uint)(_bgDir<<24 | 0xFFFFFF));
						GfxManager.DrawSprite(_g, IndexSprites.HELP_RIGHT, 99+_bgExtra2, 530, 0,0,(uint)(_bgDir<<24 | 0xFFFFFF));
						GfxManager.DrawSprite(_g, IndexSprites.WEAPON_ICON, 110+_bgExtra2, 606, 0,0,(uint)(_bgDir<<24 | 0xFFFFFF));
				}
				GfxManager.DrawNavigationIcons(_g, GfxManager.ICON_NONE, GfxManager.ICON_CROSS, 255);	
				break;
				
			case AppMain.ST_MENU_MAIN:
			case AppMain.ST_MENU_OPTIONS:
			case AppMain.ST_MENU_LANGUAGE:
			case AppMain.ST_MENU_PLAYMENU:
				
				// All four list screens share one layout: background with title, Menu, and the
				// scrolling help strip.
				ModeMenu.DrawMenuBackground(_g, BG_BGGRAPHIC | BG_GRADIENT | BG_TITLEFRAME);
				
				Menu.Draw(_g);
		
				
				_g.setColor(0xAA000000);
				_g.fillRect(0, HELPTXT_BARY_DOWN, Define.SIZEX, HELPTXT_BARSIZEY);
		  		
				_g.setAlpha(255);

				// Width of one repeat of the marked row's help text plus a 48 px gap. Japanese
				// measures it with the INDEX_MENU_LS font.
				int textWidth = (int)(FntManager.StringWidth(TxtManager.ms_zLanguage.Equals(TxtManager.LANG_JP)?IndexFonts.INDEX_MENU_LS:IndexFonts.INDEX_MENU, TxtManager.ms_vText[ms_iDinamicMenuHelpTxt[Menu.ms_iMarkedOption]]))+48;
				 
				// Enough copies to cover the screen width plus one for the part scrolled off to
				// the left.
				int numTexts = (int)(Define.SIZEX/textWidth)+2;
				
				// The first copy moves one pixel left per frame and wraps after one repeat width,
				// so the strip scrolls without a jump.
				int movement = (-(AppMain.ms_iFrame%textWidth));
				
				_g.setColor(0xFFFFFFFF);
				 
				for(i= 0; i<numTexts; i++){
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, TxtManager.ms_vText[ms_iDinamicMenuHelpTxt[Menu.ms_iMarkedOption]], movement, HELPTXT_BARY_DOWN+40, 2, -1);
					movement += textWidth;
				}
				
				// Main has no back button, so no cross icon is drawn.
				if(AppMain.ms_iState == AppMain.ST_MENU_MAIN)
					GfxManager.DrawNavigationIcons(_g, GfxManager.ICON_CIRCLE, GfxManager.ICON_NONE, 255);
				else
					GfxManager.DrawNavigationIcons(_g, GfxManager.ICON_CIRCLE, GfxManager.ICON_CROSS, 255);
				break;
			
			
			case AppMain.ST_MENU_PRACTICE:
			
				ModeMenu.DrawMenuBackground(_g, BG_BGGRAPHIC | BG_GRADIENT | BG_TITLEFRAME);
				
				Menu.Draw(_g);
		
				
				_g.setColor(200,0,0,0);
				_g.fillRect(0, HELPTXT_BARY_DOWN, Define.SIZEX, HELPTXT_BARSIZEY);
		  	
				// Locked stages show the locked text. Open ones show the hi score of table
				// stage+1.
				string zPlayText = (Menu.ms_iMarkedOption >= ms_iHiStage && !ms_bCheatMode)?(TxtManager.ms_vText[TxtManager.TXT_LOCKED]+"  "):(TxtManager.ms_vText[TxtManager.TXT_HI_SCORE]+ms_iScores[1+Menu.ms_iMarkedOption,0])+";  "; 
				
				textWidth = (int)(FntManager.StringWidth(1, zPlayText));
				 
				numTexts = (int)(Define.SIZEX/textWidth)+2;
				
				movement = (-(AppMain.ms_iFrame%textWidth));
				
				_g.setColor(0xFFFFFFFF);
				
				for(i= 0; i<numTexts; i++){
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, zPlayText, movement, HELPTXT_BARY_DOWN+40, 2, -1);
					movement += textWidth;
				}				
				
  				GfxManager.DrawNavigationIcons(_g, GfxManager.ICON_CIRCLE, GfxManager.ICON_CROSS, 255);
				break;
				
			case AppMain.ST_MENU_SELECTCHARA:
				
				ModeMenu.DrawMenuBackground(_g, BG_GRADIENT);
				
				if(ms_iSelectState == SELECTST_SELECTING){
					// Uses AppMain.ms_iStateFrames, so the top and bottom panels slide in only
					// when the screen first opens, not on a character change.
					if(AppMain.ms_iStateFrames < 10){
						ms_iSelectY = 240-(24*ms_iSelectFrame);
					}
					else{
						ms_iSelectY = 0;
					}
					
					// ms_iSelectFrame returns to 0 on each character change, so at frame 1 the
					// info bars restart off-screen and slide in for the new character.
					if(ms_iSelectFrame == 1){
						for(i=0;i!=ms_iSelectInfoBarX.Length;i++){
							ms_iSelectInfoBarX[i] = Define.SIZEX+(i*Define.SIZEX);
						}
					}
					
					// The character slides 68 px and fades in over 10 frames: alpha 25 per frame,
					// 250 at frame 9, then 255.
					if(ms_iSelectFrame < 10){
						ms_iSelectX = (68*ms_iSelectFrame)/10;
						ms_iSelectAlpha = 25*ms_iSelectFrame;
					}
					else{
						ms_iSelectX = 68;
						ms_iSelectAlpha = 255;
					}
				}
				else{
					// After confirming or backing out, the pose holds for 10 frames. Then the
					// panels slide away by 24 px, and the character by 6 px and 25 alpha, per
					// frame.
					if(ms_iSelectFrame < 10){
						ms_iSelectX = 68;
						ms_iSelectAlpha = 255;
						ms_iSelectY = 0;
					}
					else{
						ms_iSelectY += 24;
						ms_iSelectX -= 6;
						ms_iSelectAlpha -= 25;
						if(ms_iSelectAlpha < 0){
							ms_iSelectAlpha = 0;
						}
					}
				}
				
				uint _iSelectColor = (uint)(ms_iSelectAlpha<<24 | 0xFFFFFF);
				// Shadow: the same sprite, black at half alpha, 60 px lower, moving opposite to
				// the character.
				GfxManager.DrawSprite(_g, 24+ms_iCharIndex, (Define.SIZEX>>1)+68-ms_iSelectX, Define.SIZEY-60, 0, 0, (uint)((ms_iSelectAlpha>>1)<<24));
				GfxManager.DrawSprite(_g, 24+ms_iCharIndex, (Define.SIZEX>>1)+ms_iSelectX, Define.SIZEY-120, 0, 0, _iSelectColor);
				// Character 0 draws an extra sprite over its image.
				if(ms_iCharIndex == 0){
					GfxManager.DrawSprite(_g, 27, (Define.SIZEX>>1)+ms_iSelectX, Define.SIZEY-120, 0, 2, _iSelectColor);
				}
				// Flashes on every other frame for the first 10 frames after confirming.
				if(ms_iSelectState == SELECTST_SELECTED && ms_iSelectFrame < 10 && AppMain.ms_iFrame%2 == 0){
					GfxManager.DrawSpriteFlash(_g, 24+ms_iCharIndex, (Define.SIZEX>>1)+ms_iSelectX, Define.SIZEY-120, 0, 0f, new Sce.PlayStation.Core.Vector2(1f, 1f), 0, 0xFFFFFFFF, 0xFFFFFFFF);
				}
				
				int _iBarX = SEL_INFOBAR_X;
				// The bars stack upward from the icon area. Each following bar is one spacing
				// lower and 45 px further left.
				int _iBarY = Define.SIZEY-GfxManager.ICON_SIZE_Y-(SEL_INFOSPA_H<<2);
				string [] _zCharaInfo = {
					TXT_CHARA_NAMES[ms_iCharIndex],
					TxtManager.ms_vText[31]+TXT_CHARA_AGES[ms_iCharIndex],
					TxtManager.ms_vText[32]+TxtManager.ms_vText[TXT_CHARA_POWER[ms_iCharIndex]]
				};
				
				for(i=0;i!=_zCharaInfo.Length;i++){
					_g.setColor(0xBB000000);
					_g.fillRect(_iBarX+ms_iSelectInfoBarX[i], _iBarY, Define.SIZEX-_iBarX+ms_iSelectInfoBarX[i], SEL_INFOBAR_H);
					_g.fillTriangle(_iBarX+ms_iSelectInfoBarX[i], _iBarY, _iBarX+ms_iSelectInfoBarX[i], _iBarY+SEL_INFOBAR_H, _iBarX+ms_iSelectInfoBarX[i]-SEL_INFOBAR_INCX, _iBarY+(SEL_INFOBAR_H>>1));
					_g.setColor(0xFFFFFFFF);
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, _zCharaInfo[i], _iBarX+SEL_INFOBAR_INCX+ms_iSelectInfoBarX[i], _iBarY+(SEL_INFOBAR_H>>1), 6, -1);
					_iBarY += SEL_INFOSPA_H;
					_iBarX -= SEL_INFOBAR_INCX;
				}
				
				_g.setColor(0xBB000000);
				_g.fillRect(0, CHARA_FACEY-ms_iSelectY, Define.SIZEX, FntManager.FNT_HEIGHT[2]<<1);
				_g.setColor(0xFFFFFFFF);
				FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, TxtManager.ms_vText[24], SEL_INFOBAR_INCX, CHARA_FACESIZE2+(CHARA_FACEMARGIN<<1)+1-ms_iSelectY, 6, -1);
				
				j = CHARA_FACESIZE2+(CHARA_FACEMARGIN<<1)-ms_iSelectY;
				for(i=0;i!=NUM_CHARAS;i++){
					// Faces are packed against the right edge. The ring animation over the chosen
					// face steps every 2 frames through 3 sprites.
					k = Define.SIZEX+(CHARA_FACESIZE2)-CHARA_FACEMARGIN-((CHARA_FACESIZE+CHARA_FACEMARGIN)*(NUM_CHARAS-i));
					GfxManager.DrawSprite(_g, IndexSprites.FACE+i, k, j, 0, 0, 0xFFFFFFFF);
					if(i == ms_iCharIndex)
						GfxManager.DrawSprite(_g, 20+((AppMain.ms_iFrame/2)%3), k, j, 0, 0, 0xFFFFFFFF);
				}
				
				_g.setColor(0xBB000000);
				_g.fillRect(0, Define.SIZEY-GfxManager.ICON_SIZE_Y-kitLogoTime0+ms_iSelectY+4, Define.SIZEX, GfxManager.ICON_SIZE_Y+kitLogoTime0+4);
				
				// Arcade shows table 0 and practice shows table stage+1. Boss mode shows no hi
				// score.
				int _iRecordTable = 0;
				if(ms_iGameMode == GM_SELECT){
					_iRecordTable = ms_iSelectStage+1;
				}
				if(ms_iGameMode == GM_ARCADE || ms_iGameMode == GM_SELECT){
					_g.setColor(0xFFFFFFFF);
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, TxtManager.ms_vText[TxtManager.TXT_HI_SCORE]+ms_iScores[_iRecordTable,0], Define.SIZEX>>1, Define.SIZEY-(GfxManager.ICON_SIZE_Y>>1)+ms_iSelectY, 3, -1);
				}
				
				GfxManager.DrawNavigationIcons(_g, GfxManager.ICON_SQUARE, GfxManager.ICON_CROSS, 255);
				break;
			
			case AppMain.ST_MENU_RANKINGS:
				
				ModeMenu.DrawMenuBackground(_g, BG_BGGRAPHIC | BG_GRADIENT);
				
				// Rows start at y 279 and are spaced 115 px apart.
				int _iScoreY = SCORES_Y;
				
				_g.setColor(0xAA000000);
				_g.fillRect((Define.SIZEX>>2)-1, 0, (Define.SIZEX>>1)+2, kitLogoTime1);
				_g.fillTriangle(ENDING_INIT_SIZEX-kitLogoTime1, 0, ENDING_INIT_SIZEX, 0, ENDING_INIT_SIZEX, kitLogoTime1);
				_g.fillTriangle(Define.SIZEX-ENDING_INIT_SIZEX+kitLogoTime1, 0, Define.SIZEX-ENDING_INIT_SIZEX, 0, Define.SIZEX-ENDING_INIT_SIZEX, kitLogoTime1);
				
				_g.setColor(0xFFFFFFFF);
				FntManager.DrawFont(_g, 1, TxtManager.ms_vText[TxtManager.TXT_RANKINGS], Define.SIZEX>>1, kitLogoTime0, 3, -1);
				
				string _zScoresTable = "";
				
				// Table 0 is named arcade, table 4 boss, and tables 1 to 3 practice with their
				// number.
				if(ms_iScoresTable == 0){
					_zScoresTable = TxtManager.ms_vText[TxtManager.TXT_ARCADEMODE];
				}else if(ms_iScoresTable == NUM_SCORETABLES-1){
					_zScoresTable = TxtManager.ms_vText[TxtManager.TXT_BOSSMODE];
				}
				else{
					_zScoresTable = TxtManager.ms_vText[TxtManager.TXT_PRACTICEMODE]+" "+ms_iScoresTable;
				}
				
				int iCharWidth = FntManager.StringWidth(2, _zScoresTable);
				FntManager.DrawFont(_g, 2, _zScoresTable, Define.SIZEX>>1, 139, 3, -1);
				
				// The arrow sprites are hidden one frame in every four.
				if((AppMain.ms_iFrame&3) >= 1){					
					GfxManager.DrawSprite(_g, IndexSprites.MENU_OPTIONS, (Define.SIZEX>>1) - (iCharWidth>>1)-22, 139, 0, 0, 0xFFFFFFFF);
					GfxManager.DrawSprite(_g, IndexSprites.MENU_OPTIONS+1, (Define.SIZEX>>1) + (iCharWidth>>1)+22, 139, 0, 0, 0xFFFFFFFF);
				}
	
				// The sign flips on each row, so alternate rows slide in from opposite sides.
				int _iScoreExtraX = ms_iScoreExtraX;
				
				for(i=0;i!=NUM_SCORES;i++){
					
					_g.setColor(0xAA000000);
					_g.fillRect(0, _iScoreY-kitLogoTime0, Define.SIZEX, kitLogoTime1);
					
					_g.setAlpha(255);
					GfxManager.DrawSprite(_g, IndexSprites.FACE+ms_iScoreChar[ms_iScoresTable,i], 68+_iScoreExtraX, _iScoreY, 0, 0, 0xFFFFFFFF);
					
					
					uint _iScoreColor = 0xFFFFFFFF;
					
					// The new record's row is yellow for the first 10 of every 20 frames.
					if(ModeGame.ms_bNewRecord && (ModeGame.ms_iNewRecordMode == ms_iScoresTable && ModeGame.ms_iNewRecordIndex == i) && (AppMain.ms_iStateFrames%ModeMenu.SELECTED_FRAMES_LOADGAME < 10))
						_iScoreColor = 0xFFFFFF00;					
					
					_g.setColor(_iScoreColor);
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, ms_zScores[ms_iScoresTable,i], 68+CHARA_FACESIZE+17+_iScoreExtraX, _iScoreY, 6, -1);
					FntManager.DrawFont(_g, IndexFonts.INDEX_MENU, ms_iScores[ms_iScoresTable,i].ToString(), Define.SIZEX-68+_iScoreExtraX, _iScoreY, 10, -1);
	
					_iScoreY += SCORES_OPTION_H;
					_iScoreExtraX = -_iScoreExtraX;
				}
				
				GfxManager.DrawNavigationIcons(_g, GfxManager.ICON_NONE, GfxManager.ICON_CROSS, 255);
				
				break;
				
			case AppMain.ST_MENU_ENDING:
	
				ModeMenu.DrawMenuBackground(_g, BG_GRADIENT | BG_ENDING);
				
				if(ms_iEndingState == 0){
					_g.setColor(ModeMenu.ms_iReverseColor);
					// Drawn twice: first in the reverse colour, 1 px down and right as a shadow,
					// then in white. ms_iEndingFrame limits how many letters show.
					FntManager.DrawFontInRectangle(_g, 1, TxtManager.ms_vText, ENDING_TEXTID[ms_iCharIndex][ms_iEndingIndex], (Define.SIZEX>>1)+1, ABOUTBOX_Y+1, ABOUTBOX_TEXT_W, HELP_SPACINGY, 17, 0, ms_iEndingFrame, ms_iEndingFrame == 1);
					_g.setColor(0xFFFFFFFF);
					FntManager.DrawFontInRectangle(_g, 1, TxtManager.ms_vText, ENDING_TEXTID[ms_iCharIndex][ms_iEndingIndex], Define.SIZEX>>1, ABOUTBOX_Y, ABOUTBOX_TEXT_W, HELP_SPACINGY, 17, 0, ms_iEndingFrame, ms_iEndingFrame == 1);
				}
				else{
					_g.setColor(0xFFFFFFFF);
					// Alpha follows the slide: 0 at -136 and 255 at 0.
					_g.setAlpha(255+((ms_iEndingX*255)/ENDING_INIT_SIZEX));
					
					for(i=0; i<ABOUT_TEXTID[ms_iAboutPage].Length; i++){
						FntManager.DrawFont(_g, 1, TxtManager.ms_vTextAboutHelp[ABOUT_TEXTID[ms_iAboutPage][i]], ABOUTBOX_TEXT_X+ms_iEndingX, ms_iAboutHelp_Y+(i*ABOUT_SPACINGY), 0, -1);
					}
				}
				GfxManager.DrawNavigationIcons(_g, GfxManager.ICON_SQUARE, GfxManager.ICON_NONE, 255);
				break;
			}

		}
	
		/// <summary>
		/// Called once the About screen sees the full 12-input sequence.
		/// </summary>
		private static void CheatON(){
			ms_bCheatMode = true;
		}
	}
}
