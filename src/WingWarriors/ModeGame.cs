/*
 * Holds the constants, lookup tables and static state of a vertically scrolling shooting game,
 * plus InitGameState, which prepares that state each time the app enters a game state. Every field
 * here is static or const, so all game code shares one set of values for the character, score,
 * stage and object pools. Each pool pairs an int row array, indexed by column constants such as
 * E_iX or B_TYPE, with a bool array of active flags. InitGameState branches on AppMain.ms_iState:
 * loading picks the stage, loads graphics, stage data and music, then requests playing. Playing
 * clears the pools and places the character, boss states spawn and measure the boss, and stage
 * clear saves progress.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace WingWarriors
{
	partial class ModeGame
	{
		// Internal STG constants
		public const int FP_BITS = 8;
		
		// STG core
		public const int GM_ARCADE = 0;
		/// <summary>
		/// These mode values also choose the row of ModeMenu.ms_iScores that gives the high score:
		/// arcade reads row 0, select reads the chosen stage plus 1, and boss mode reads
		/// GM_BOSSMD+2, which is row 4.
		/// </summary>
		public const int GM_SELECT = 1;
		public const int GM_BOSSMD = 2;
		
		/// <summary>
		/// ms_iMenuState holds one of these; changes are queued through RequestMenuStateChange and
		/// both current and pending states return to MENUST_NOMENU on each entry to
		/// ST_GAME_PLAYING.
		/// </summary>
		public const int MENUST_NOMENU = 0;
		public const int MENUST_MENU = 1;
		public const int MENUST_QUIT = 2;
		
		/// <summary>
		/// Spawn rows build their first column from this, e.g. SCROLL_TARGET_SIZE-10 is 182 and
		/// SCROLL_TARGET_SIZE+350 is 542.
		/// </summary>
		public const int SCROLL_TARGET_SIZE = 192;
		/// <summary>
		/// Scaled by FP_BITS into SCROLL_INCY, giving 170 &lt;&lt; 8 = 43520.
		/// </summary>
		public const int SCROLL_INC = 170;
		
		/// <summary>
		/// Bounds in FP_BITS units: 2048 is 8, 59392 is 232, 4096 is 16 and 103424 is 404 whole
		/// units.
		/// </summary>
		public const int SCREEN_X0 = 2048;
		public const int SCREEN_X1 = 59392;
		public const int SCREEN_Y0 = 4096;
		public const int SCREEN_Y1 = 103424;
		
		/// <summary>
		/// The order of these values matters: the boss-coming setup treats any state below
		/// CHARST_DEAD as live and resets it to normal, so new live states must stay below 4 and
		/// others at 4 or above.
		/// </summary>
		public const int CHARST_NORMAL = 0;
		public const int CHARST_DLEFT = 1;
		public const int CHARST_DRIGHT = 2;
		public const int CHARST_SHOOTING = 3;
		public const int CHARST_DEAD = 4;
		public const int CHARST_INIT = 5;
		public const int CHARST_STGCLEAR = 6;
		/// <summary>
		/// Base for CHAR_INC, whose entries multiply before dividing.
		/// </summary>
		private const int CHAR_FRAMEINC = 170;
		private const int CHAR_INTRO_INCY = 256;
		private const int NOTOUCH_SHOT_MILLIS = 500;
		private const int LIFEUP_FRAMES = 60;
		/// <summary>
		/// PERFECT_SCORE is copied into ms_iPerfectScore and INITIAL_LIVES into ms_iCharLives only
		/// when a new game starts, not between stages.
		/// </summary>
		private const int PERFECT_SCORE = 5000;
		private const int INITIAL_LIVES = 3;
		private const int MAX_LIVES = 99;
		public const int MAX_SCORE_MULTIPLIER = 500;
		public const int SCORE_MULTIPLIER_PLUS = 1;
		public const int SCORE_MULTIPLIER_MINUS = 1;
		public const int SCORE_MULTIPLIER_FRAMES = 60;
		
		public const int CHAR_DIE_FRAME = 10;
		public const int CHAR_DIE_FRAME2 = 5;
		
		/// <summary>
		/// In FP_BITS units these are 48, 8 and 4 whole units.
		/// </summary>
		public const int COLISION_SUCKITEM_X = 12288;
		public const int COLISION_SUCKITEM_Y = 12288;
		public const int COLISION_ITEM_X = 2048;
		public const int COLISION_ITEM_Y = 2048;
		public const int COLISION_BULLET_X = 1024;
		public const int COLISION_BULLET_Y = 1024;

		private const int GAMEOVER_STEPS = 180;
		
		public const int INTRO_FRAMES = 90;
		public const int INTRO_TXT1_X = 136;
		public const int INTRO_TXT2_X = 363;
		
		public const int PROGRESSBAR_SIZEX = 8;
		public const int PROGRESSBAR_SIZEY = 320;
		public const int PROGRESSBAR_X = 527;
		public const int PROGRESSBAR_Y = 360;
		public const int PROGRESSINT_SIZEY = 40;
		
		public const int PROGRESSINT_DISTY = 280;
		
		public const int CLEAR_TXT_MARGIN = 80;
		public const int NUM_BLOCKS = 8;
		public const int BLOCKS_SIZEY = 121;

		
		/// <summary>
		/// ms_iStgClearState starts at CLEARST_INIT_TRANSITION whenever ST_GAME_STGCLEAR is
		/// entered.
		/// </summary>
		public const int CLEARST_INIT_TRANSITION = 0;
		public const int CLEARST_POINTBARS_COMING = 1;
		public const int CLEARST_GIVE_POINTS1 = 2;
		public const int CLEARST_GIVE_POINTS2 = 3;
		public const int CLEARST_EXIT_TRANSITION = 4;
		public const int STGCLEAR_TRANSITION_FRAMES = 30;
		
		
		public const int BLOCK_DIV = 14;
		
		/// <summary>
		/// Size of the enemy pool; ST_GAME_PLAYING clears the first MAX_ENEMIES flags of
		/// ms_bEnemyActive.
		/// </summary>
		public const int MAX_ENEMIES = 25;

		/// <summary>
		/// In InitGameState this is set only on a new game, from ModeMenu, and then kept through
		/// every later stage.
		/// </summary>
		static private int ms_iGameMode;
		/// <summary>
		/// Zero-based stage index into the three-entry per-stage tables such as STG_SCROLL_SIZE and
		/// BOSS_SCROLL_SIZE, so it must stay 0 to 2; it also builds the stage data file name and
		/// the music id.
		/// </summary>
		static private short ms_iGameStage;
		static private int ms_iMenuState;
		/// <summary>
		/// Pending menu state written by RequestMenuStateChange; ms_bNewMenuState marks that it has
		/// not yet been applied.
		/// </summary>
		static private int ms_iNewMenuState;
		static private bool ms_bNewMenuState;

		static private int MENU_FACEH = 195;
		static private int MENU_NAMEH = 30;
		static private int MENU_FACEY = 190;
		static private int MENU_NAMEY = 135;
		static private int MENU_BOX_Y = 360;
		static private int MENU_BOX_H = 350;
		static private short MENU_Y = 272;
		
		/// <summary>
		/// Static field initializers run in textual order, so BOSSTALK_HEIGHT must stay above the
		/// fields that read it or they would see 0; the second panel's values mirror the first from
		/// the far edge, e.g. the face sits BOSSTALK_HEIGHT/2 - 8 from one edge and
		/// BOSSTALK_HEIGHT/2 - 8 from the other.
		/// </summary>
		private static int BOSSTALK_HEIGHT = Define.SIZEY / 3;
		private static int BOSSTALK_FACEY_P1 = BOSSTALK_HEIGHT/2 - 8;
		private static int BOSSTALK_FACEY_P2 = Define.SIZEY - BOSSTALK_HEIGHT/2 + 8;
		private static int BOSSTALK_NAMEY_H = 16;
		private static int BOSSTALK_NAMEY_P1 = BOSSTALK_HEIGHT - 42;
		private static int BOSSTALK_NAMEY_P2 = Define.SIZEY - BOSSTALK_HEIGHT + 42 + BOSSTALK_NAMEY_H;
		
		/// <summary>
		/// Two bars 48 units apart, centred on Define.SIZEY2.
		/// </summary>
		private static int WARNING_BARY_UP = Define.SIZEY2 - 24;
		private static int WARNING_BARY_DOWN = Define.SIZEY2 + 24;
		
		/// <summary>
		/// Rows of three text indices; the first entry is -1 in every row of both menu tables.
		/// </summary>
		static private short[][] GAMEMENU_TEXTID = new short[][] { 
		    new short[] { -1, 2, 3 },
		    new short[] { -1, 4, 5 },
		    new short[] { -1, 0, -1 },
		    new short[] { -1, 47, -1 },
		};
		
		static private short[][] MENUQUIT_TEXTID = new short[][] { 
		    new short[] { -1, 20, 21 },
		    new short[] { -1, 0, -1 },
		};
		
		static private short[][] ms_iDinamicMenuTxt;
		
		
		/// <summary>
		/// Reset to 0 on each entry to ST_GAME_PLAYING.
		/// </summary>
		static private int ms_iScrollY;
		/// <summary>
		/// Already scaled: 96 &lt;&lt; 8 = 24576, which the boss spawn Y shifts again.
		/// </summary>
		public static int SCROLL_SLICE_SIZE = 96 << 8;
		public static int SCROLL_INCY = SCROLL_INC << 8;
		
		
		
		/// <summary>
		/// Each row holds an index from 25 to 32 followed by Define.SIZEX/2 and Define.SIZEY.
		/// </summary>
		public static int[][] SCROLL_SPRITES = new int[][] {
			new int[]{25,Define.SIZEX/2,Define.SIZEY}, /* sea */
			new int[]{ 26,Define.SIZEX/2,Define.SIZEY }, /* clouds */
			new int[]{ 27,Define.SIZEX/2,Define.SIZEY }, /* comets */
			new int[]{ 28,Define.SIZEX/2,Define.SIZEY }, /* orange road */
			new int[]{ 29,Define.SIZEX/2,Define.SIZEY }, /* sea */
			new int[]{ 30,Define.SIZEX/2,Define.SIZEY }, /* planet cloud */
			new int[]{ 31,Define.SIZEX/2,Define.SIZEY }, /* purple bridges */
			new int[]{ 32,Define.SIZEX/2,Define.SIZEY }, /* metallic boxes */
		};
		
		/// <summary>
		/// Chosen on each stage load from BOSS_SCROLL_SIZE in boss mode and from STG_SCROLL_SIZE
		/// otherwise.
		/// </summary>
		private static int ms_iGameMaxScrollY;
		
		/// <summary>
		/// One entry per stage: the heights of images 25, 29 and 32 shifted into FP_BITS units.
		/// </summary>
		public static int[] STG_SCROLL_SIZE = new int[] { GfxManager.IMG_SIZEY[25] << 8,
														  GfxManager.IMG_SIZEY[29] << 8,
														  GfxManager.IMG_SIZEY[32] << 8
														  };
		
		/// <summary>
		/// In boss mode every stage gets one screen height, Define.SIZEY &lt;&lt; 8.
		/// </summary>
		public static int[] BOSS_SCROLL_SIZE = new int[] { 
		                                                   Define.SIZEY << 8,
														   Define.SIZEY << 8,
														   Define.SIZEY << 8 };
		
		/// <summary>
		/// ms_iCloudY1 and ms_iCloudY2 are set only when stage 0 loads, from the heights of images
		/// 33 and 34.
		/// </summary>
		private static int ms_iCloudY1;
		private static int ms_iCloudY2;
		private static int ms_iCloudY3;
		private static int ms_iCloudX3;
		
		public static int[] SPRITE_CHAR = new int[] {
			3, 4, 3, 6
		};
		/// <summary>
		/// Integer math multiplies first, so CHAR_FRAMEINC*5/3 is 850/3 = 283 and CHAR_FRAMEINC*8/4
		/// is 340; writing 5/3 first would give 170.
		/// </summary>
		public static int[][] CHAR_INC = new int[][] {
			new int[] { CHAR_FRAMEINC*5/3, CHAR_FRAMEINC*4/3 },
			new int[] { CHAR_FRAMEINC*8/4, CHAR_FRAMEINC*6/4 },
			new int[] { CHAR_FRAMEINC*5/3, CHAR_FRAMEINC*4/3 },
			new int[] { CHAR_FRAMEINC*10/6, CHAR_FRAMEINC*8/6 },
		};
		
		private static int ms_iWingFrame;
		/// <summary>
		/// Holds a CHARST_ value; each entry to ST_GAME_PLAYING starts it at CHARST_INIT.
		/// </summary>
		private static int ms_iCharState;
		private static int ms_iCharFrame;
		/// <summary>
		/// Starts at 1 on a new game, at the chosen stage plus 1 in select mode, and rises by one
		/// per later stage in boss mode.
		/// </summary>
		private static int ms_iCharPowUps;
		/// <summary>
		/// Taken from ModeMenu.ms_iCharIndex on each new game.
		/// </summary>
		private static int ms_iCharFireType;
		private static int ms_iCharIncX;
		private static int ms_iCharIncY;
		/// <summary>
		/// Kept in FP_BITS units like the SCREEN_ bounds.
		/// </summary>
		private static int ms_iCharX;
		private static int ms_iCharY;
		private static int ms_iPrevCharX;
		private static int ms_iPrevCharY;
		/// <summary>
		/// Both start false on each entry to ST_GAME_PLAYING; stage clear also drops control.
		/// </summary>
		private static bool ms_bCharVulnerable;
		private static bool ms_bCharControl;
		private static bool ms_bCharShooting;
		private static long ms_lTimeLastTouch;
		private static bool ms_bCharShootingPressed;
		private static bool ms_bTouchScreenPressed;
		private static bool ms_bTouchSuperShot;
		private static int ms_iTouchScreenHook_X;
		private static int ms_iTouchScreenHook_Y;
		private static int ms_iMovedScreenHook_X;
		private static int ms_iMovedScreenHook_Y;
		private static int ms_iTouchScreenFrames;
		/// <summary>
		/// Ascending score thresholds; ms_iLifeExtends starts at 0 on a new game and is not reset
		/// between stages.
		/// </summary>
		private static int[] LIFE_EXTENDS = new int[] { 15000, 55000, 170000, 335000, 800000 };
		private static int ms_iLifeExtends;
		private static int ms_iLifeUpFrame;
		
		/// <summary>
		/// Score and lives carry over from stage to stage; InitGameState resets them only when a
		/// new game starts.
		/// </summary>
		private static int ms_iCharScore;
		private static int ms_iHiScore;
		private static int ms_iCharLives;
		private static int ms_iMaxChainScore;
		private static int ms_iPerfectScore;
		/// <summary>
		/// Plain ints; the multiplier is set to 100 on each stage load, while ms_fMaxMultiplier
		/// lasts the whole game and becomes ms_iMaxChainScore times 10 at stage clear.
		/// </summary>
		private static int ms_fScoreMultiplier;
		private static int ms_fMaxMultiplier;
		private static int ms_iScoreFrame;
		
		/// <summary>
		/// Can name the BLOODSIZE constants declared further down because const values do not
		/// depend on declaration order.
		/// </summary>
		public static int[][] GORE = new int[][] {
			new int[]{BLOODSIZE_SMALL_0, BLOODSIZE_SMALL_1},
			new int[] {BLOODSIZE_MEDIUM_0, BLOODSIZE_MEDIUM_1},
		};
		
		/// <summary>
		/// ms_bIntro and ms_iIntroFrame restart on every stage load.
		/// </summary>
		private static bool ms_bIntro;
		private static int ms_iIntroFrame;
		private static int ms_iIntroTxtY;
		private static int ms_iIntroIncY;
		private static int ms_iIntroFrDisp;
		/// <summary>
		/// Built on each stage load: the first is text 60 followed by the one-based stage number,
		/// the second is text 61 plus the stage index.
		/// </summary>
		private static String ms_zIntroTxt1;
		private static String ms_zIntroTxt2;
		
		/// <summary>
		/// Works out to 320*3/2 + 1 = 481.
		/// </summary>
		public static int HUD_SIZEY = ModeGame.PROGRESSBAR_SIZEY*3/2 + 1;
		
		/// <summary>
		/// Eight entries, all set back to CIRCLE_SMALL on each stage clear.
		/// </summary>
		private static int[] ms_iBonusX = new int[] {CIRCLE_SMALL, CIRCLE_SMALL, CIRCLE_SMALL, CIRCLE_SMALL, CIRCLE_SMALL, CIRCLE_SMALL, CIRCLE_SMALL, CIRCLE_SMALL};
		public static int CLEAR_TXT_BARH;
		private static int ms_iStgClearState;
		private static int ms_iStgClearFrame;
		private static int ms_iHudSizeX;
		private static int ms_iHudSizeY;
		
		public static uint[] CHAR_WING_COLOR = new uint[]{Colors.C_BRIGHT_WEE,Colors.C_BRIGHT_ORANGE,Colors.C_GRASS,Colors.C_BRIGHT_BLUESKY,Colors.C_BLUE};
		
		/// <summary>
		/// Enemy pool: ms_iEnemy is indexed [slot, E_i column], and the parallel arrays below use
		/// the same slot.
		/// </summary>
		private static int[,] ms_iEnemy;
		private static float[] ms_fEnemySize;
		private static int[] ms_iEnemyTrans;
		private static double[] ms_dEnemyAimAngle;
		private static bool[] ms_bEnemyFlying;
		private static bool[] ms_bEnemyActive;
		private static bool[] ms_bEnemyVulnerable;
		private static bool[] ms_bEnemyShooted;
		
		private static int ms_iNearestEnemy_X;
		private static int ms_iNearestEnemy_Y;
		private static int ms_iNearestEnemy;
		
		/// <summary>
		/// Slot returned by InitEnemy when the boss spawns; ST_GAME_BOSSFIGHT reads the enemy type
		/// from this slot, so boss-coming must run first.
		/// </summary>
		private static int ms_iBossIndex;
		
		private const int ENEMYST_COMING = 0;
		private const int ENEMYST_AIMING = 1;
		private const int ENEMYST_ESCAPING = 2;
		private const int ENEMYST_DEAD = 3;
		
		/// <summary>
		/// Six scale factors; ESIZE_SMALL and ESIZE_BIGER are indices 0 and 2 into it.
		/// </summary>
		private static float[] ENEMY_SIZE = new float[] {
			0.5f, 0.75f, 0.5f, 0.75f, 1f, 1.35f
		};
		
		private static int ESIZE_SMALL = 0;
		private static int ESIZE_BIGER = 2;
		
		
		/// <summary>
		/// Column indices into each ENEMY_DATA row.
		/// </summary>
		private const int EDATA_HOTX = 0;
		private const int EDATA_HOTY = 1;
		private const int EDATA_SHOTX = 2;
		private const int EDATA_SHOTY = 3;
		private const int EDATA_LIFE = 4;
		private const int EDATA_SCORE = 5;
		private const int EDATA_INTSP = 6;
		private const int EDATA_EXPLS = 7;
		private const int EDATA_FLYER = 8;
		
		private const int EFLY_TRUE = 1;
		private const int EFLY_FALSE = 0;
		
		/// <summary>
		/// One nine-value row per ENEMYTYPE_ value, 0 to 22, in the same order. The EXPLS column
		/// holds a size constant; some BLOODSIZE and EXPSIZE constants share values (45 and 90), so
		/// the number alone does not tell blood from explosion. Boss fights read column EDATA_LIFE
		/// for the gauge, e.g. BOSS_STG1 gives 25.
		/// </summary>
		private static int[][] ENEMY_DATA = new int[][] {
		    new int[] { 40,40,-30,-30,1,10,100, EXPSIZE_SMALL_0,     EFLY_FALSE}, //ZAKO_A,
			new int[] { 60,60,-30,-18,20,60,200,BLOODSIZE_SMALL_1, EFLY_FALSE}, //ITEM_ZAKO_A,
			new int[] { 30,30,-30,-30,1,15,300,EXPSIZE_SMALL_0, EFLY_TRUE}, //FLY_ZAKO_A,
			new int[] { 240,240,-87,-10,10,100,1000, EXPSIZE_BIG_0, EFLY_FALSE}, //BIG_SHIP1,
			
			new int[] { 35,35,5,5,4,25,400, EXPSIZE_SMALL_1, EFLY_TRUE}, //BIRD_MAN,
			new int[] { 315,315,-60,-10,25,980,1500, EXPSIZE_BIG_0, EFLY_FALSE}, //BOSS_STG1,
			new int[] { 100,100,-30,-50,8,120,1200, EXPSIZE_SMALL_1, EFLY_FALSE}, //TANK,
			new int[] { 100,100,-30,-40,20,100,1400, BLOODSIZE_SMALL_1, EFLY_FALSE}, //ITEM_TANK,
			
			new int[] { 240,240,-87,-10,5,200,3000, EXPSIZE_BIG_0, EFLY_FALSE}, //BIG_SHIP2,
			new int[] { 45,45,-20,-20,1,25,1000, EXPSIZE_SMALL_0, EFLY_FALSE}, //FRONT_HUMAN,
			new int[] { 60,60,-20,-25,5,50,1050, BLOODSIZE_SMALL_0, EFLY_TRUE}, //BACK_HUMAN,
			new int[] { 330,330,-30,-30,24,2020,3500, EXPSIZE_BIG_0, EFLY_FALSE}, //BOSS_STG2,
			
			new int[] { 160,160,-20,-20,30,120,2000, EXPSIZE_BIG_0, EFLY_TRUE}, //LIGHT_BALL_2A,
			new int[] { 40,40,-20,20,20,100,1800, BLOODSIZE_SMALL_0, EFLY_TRUE}, //LIGHT_BALL_2B,
			new int[] { 180,180,-30,-20,5,20,4500, EXPSIZE_SMALL_0, EFLY_TRUE}, //3ZAKO,
			new int[] { 90,90,-15,-15,50,50,5050, BLOODSIZE_SMALL_0, EFLY_TRUE}, //3ITEMZAKO,
			
			new int[] { 40,40,-30,-30,5,20,5400, EXPSIZE_SMALL_0, EFLY_TRUE}, //SPEED_NINJA,
			new int[] { 275,275,-40,-20,20,300,5500, EXPSIZE_BIG_0, EFLY_FALSE}, //BIG_SHIP3A,
			new int[] { 275,275,-40,-20,20,300,5500, EXPSIZE_BIG_0, EFLY_FALSE}, //BIG_SHIP3B,
			new int[] { 80,80,20,20,5,20,5600, EXPSIZE_SMALL_0, EFLY_FALSE}, //NINJA,
			
			new int[] { 140,140,-30,-50,20,100,5700, EXPSIZE_SMALL_1, EFLY_FALSE}, //KAMIKAZE,
			new int[] { 345,345,-30,-30,30,2420,10000, EXPSIZE_BIG_0, EFLY_FALSE}, //BOSS_STG3,
			new int[] { 160,160,-20,-20,30,120,4200, EXPSIZE_BIG_0, EFLY_TRUE}, //LIGHT_BALL_3
		};
		
		/// <summary>
		/// Column indices into ms_iEnemy rows; with eleven columns its second dimension must be at
		/// least 11.
		/// </summary>
		public const int E_iTYPE = 0;
		public const int E_iX = 1;
		public const int E_iY = 2;
		public const int E_iINCX = 3;
		public const int E_iINCY = 4;
		public const int E_iSTATE = 5;
		public const int E_iNEWSTATE = 6;
		public const int E_iFRAME = 7;
		public const int E_iLIFE = 8;
		public const int E_iSPRITE = 9;
		public const int E_iEFFECT = 10;
		
		private const int E_INCY_X = 341; // 0.9 degree
		
		/// <summary>
		/// Each step is 341 more than the one before: E_INCY_n equals 341 times n.
		/// </summary>
		private const int E_INCY_1 = 341; // 0.9 degree
		private const int E_INCY_2 = 682; // 1.8 degree
		private const int E_INCY_3 = 1023; // 2.7 degree
		private const int E_INCY_4 = 1364; // 3.6 degree
		private const int E_INCY_5 = 1705; // 4.5 degree
		private const int E_INCY_6 = 2046; // 5.4 degree
		private const int E_INCY_7 = 2387; // 6.3 degree
		private const int E_INCY_8 = 2728; // 7.2 degree
		private const int E_INCY_9 = 3069; // 8.1 degree
		private const int E_INCY_10 = 3410; // 9.0 degree
		
		private const int E_ACCY_X = 341; // 0.9 degree
		
		
		private const int E_ACCY_1 = 341;
		private const int E_ACCY_2 = 682;
		private const int E_ACCY_3 = 1023;
		private const int E_ACCY_4 = 1364;
		private const int E_ACCY_5 = 1705;
		private const int E_ACCY_6 = 2046;
		private const int E_ACCY_7 = 2387;
		private const int E_ACCY_8 = 2728;
		private const int E_ACCY_9 = 3069;
		private const int E_ACCY_10 = 3410; // 9.0 degree
		
		private const int ESP_SCROLL = 0;
		private const int ESP_X = 1;
		private const int ESP_Y = 2;
		private const int ESP_INCX = 3;
		private const int ESP_INCY = 4;
		private const int ESP_TYPE = 5;
		private const int ESP_FLAG = 6;
		
		
		/// <summary>
		/// Bounds that enemy positions are tested against, in the same units as ms_iEnemy
		/// positions.
		/// </summary>
		private static int ms_iEnemy_X0;
		private static int ms_iEnemy_X1;
		private static int ms_iEnemy_Y0;
		private static int ms_iEnemy_Y1;
		private static int ms_iBulletWidth;
		
		/// <summary>
		/// Next row of ENEMY_SPAWN to use; reset to 0 on each entry to ST_GAME_PLAYING.
		/// </summary>
		private static int ms_iEnemySpawnIndex;
		private static int ms_iNumEnemies;
		
		/// <summary>
		/// Each value is the row of this type in ENEMY_DATA.
		/// </summary>
		private const int ENEMYTYPE_ZAKO = 0;
		private const int ENEMYTYPE_ITEMZAKO = 1;
		private const int ENEMYTYPE_SPEEDBIRD = 2;
		private const int ENEMYTYPE_BIGSHIP1 = 3;
		private const int ENEMYTYPE_BIRDMAN = 4;
		private const int ENEMYTYPE_BOSSSTG1 = 5;
		private const int ENEMYTYPE_TANK = 6;
		private const int ENEMYTYPE_ITEMTANK = 7;
		private const int ENEMYTYPE_BIGSHIP2 = 8;
		private const int ENEMYTYPE_FRONTHUMAN= 9;
		private const int ENEMYTYPE_BACKHUMAN = 10;
		private const int ENEMYTYPE_BOSSSTG2 = 11;
		private const int ENEMYTYPE_LIGHTBALL2A = 12;
		private const int ENEMYTYPE_LIGHTBALL2B = 13;
		private const int ENEMYTYPE_3ZAKO = 14;
		private const int ENEMYTYPE_3ITEMZAKO = 15;
		private const int ENEMYTYPE_SPEEDNINJA = 16;
		private const int ENEMYTYPE_BIGSHIP3A = 17;
		private const int ENEMYTYPE_BIGSHIP3B = 18;
		private const int ENEMYTYPE_NINJA = 19;
		private const int ENEMYTYPE_KAMIKAZE = 20;
		private const int ENEMYTYPE_BOSSSTG3 = 21;
		private const int ENEMYTYPE_LIGHTBALL3 = 22;

		/// <summary>
		/// Rows of nine values. The first column mixes SCROLL_TARGET_SIZE offsets with plain sums,
		/// e.g. 900+600 is 1500. ST_GAME_BOSSCOMING spawns the boss from whatever row is last,
		/// reading columns 5, 1, 3, 4 and 6, so the boss row must stay last.
		/// </summary>
		static private int[][] ENEMY_SPAWN = new int[][] { 
		    new int[] { SCROLL_TARGET_SIZE - 10, ENEMYTYPE_ZAKO, 1, 25600, -102144, -E_INCY_X, E_ACCY_X, 60, 16 }, //upleft +
		    new int[] { SCROLL_TARGET_SIZE - 10, ENEMYTYPE_ZAKO, 2, 32768, -102144, 2 * -E_INCY_X, 2 * E_ACCY_X, 60, 16 }, //upleft ++
		    new int[] { 740, ENEMYTYPE_ZAKO, 1, 34816, -102144, -E_INCY_X, E_ACCY_X, 60, 16 }, //upleft +
		    new int[] { 740, ENEMYTYPE_ZAKO, 2, 41984, -102144, 2 * -E_INCY_X, 2 * E_ACCY_X, 60, 16 }, //upleft ++
		    new int[] {SCROLL_TARGET_SIZE-10,ENEMYTYPE_ZAKO,3,51200,-102144,-4*E_INCY_X,4*E_ACCY_X,30,16},//upleft ++++
		    new int[] {SCROLL_TARGET_SIZE-10,ENEMYTYPE_ZAKO,3,51200,-102144,-7*E_INCY_X,6*E_ACCY_X,30,16},//upleft  ++++++
		    new int[] {700,ENEMYTYPE_ZAKO,1,32768,-102144,-7*E_INCY_X,7*E_ACCY_X,30,16},//upleft  ++++++  
		    new int[] {700,ENEMYTYPE_ZAKO,1,41984,-102144,-7*E_INCY_X,7*E_ACCY_X,30,16},//upleft  ++++++  
		    new int[] {SCROLL_TARGET_SIZE-10,ENEMYTYPE_ZAKO,1,10240,-102144,-2*E_INCY_X,1*E_ACCY_X,60,16},//upleft +
		    new int[] {SCROLL_TARGET_SIZE-10,ENEMYTYPE_ZAKO,1,18432,-102144,-2*E_INCY_X,1*E_ACCY_X,60,16},//upleft +
		    new int[] {740,ENEMYTYPE_ZAKO,1,20480,-102144,-2*E_INCY_X,1*E_ACCY_X,60,16},//upleft +
		    new int[] {740,ENEMYTYPE_ZAKO,1,26624,-102144,-2*E_INCY_X,1*E_ACCY_X,60,16},//upleft +
		    new int[] {SCROLL_TARGET_SIZE-10,ENEMYTYPE_ZAKO,1,29676,-102144,E_INCY_X,E_ACCY_X,60,16},//right +
		    new int[] {SCROLL_TARGET_SIZE-10,ENEMYTYPE_ZAKO,2,22676,-102144,2*E_INCY_X,2*E_ACCY_X,60,16},//right ++
		    new int[] {740,ENEMYTYPE_ZAKO,1,34816,-102144,E_INCY_X,E_ACCY_X,60,16},//right +
		    new int[] {740,ENEMYTYPE_ZAKO,2,41984,-102144,2*E_INCY_X,2*E_ACCY_X,60,16},//right ++ 
		    
		    
		    new int[] {SCROLL_TARGET_SIZE+300,ENEMYTYPE_BIGSHIP1,3,26240,-102144,3*-E_INCY_X,2*E_ACCY_X,0,0},// BIG SHIP
		    new int[] {SCROLL_TARGET_SIZE+50,ENEMYTYPE_ZAKO,1,8692,-102144,3*-E_INCY_X,3*E_ACCY_X,15,16},//upleft +++
		    new int[] {SCROLL_TARGET_SIZE+50,ENEMYTYPE_ZAKO,1,43692,-102144,-3*E_INCY_X,3*E_ACCY_X,15,16},//upleft +++
		    new int[] {SCROLL_TARGET_SIZE+50,ENEMYTYPE_ZAKO,1,11882,-102144,3*E_INCY_X,3*E_ACCY_X,15,16},//right +++
		    new int[] {SCROLL_TARGET_SIZE+50,ENEMYTYPE_ZAKO,1,41284,-102144,3*E_INCY_X,3*E_ACCY_X,15,16},//right +++
		    new int[] {SCROLL_TARGET_SIZE-5,ENEMYTYPE_ITEMZAKO,5,29196,-102144,-3*E_INCY_X,3*E_ACCY_X,15,1},//upright ++++ 
		    new int[] {SCROLL_TARGET_SIZE-10,ENEMYTYPE_ZAKO,3,14841,-102144,4*E_INCY_X,4*E_ACCY_X,30,16},//right ++++
		    new int[] {700,ENEMYTYPE_ZAKO,1,7481,-102144,8*E_INCY_X,7*E_ACCY_X,30,16},//right ++++++ 
		    new int[] {700,ENEMYTYPE_ZAKO,1,44200,-102144,8*E_INCY_X,7*E_ACCY_X,30,16},//right ++++++ 
		    new int[] {SCROLL_TARGET_SIZE-10,ENEMYTYPE_ZAKO,1,8192,-102144,3*E_INCY_X,1*E_ACCY_X,60,16},//right + 
		    new int[] {SCROLL_TARGET_SIZE-10,ENEMYTYPE_ZAKO,1,18432,-102144,3*E_INCY_X,1*E_ACCY_X,60,16},//right + 
		    new int[] {740,ENEMYTYPE_ZAKO,1,16384,-102144,3*E_INCY_X,1*E_ACCY_X,60,16},//right + 
		    new int[] {740,ENEMYTYPE_ZAKO,1,26624,-102144,3*E_INCY_X,1*E_ACCY_X,60,16},//right + 
		    
		    
		    new int[] {900,ENEMYTYPE_ZAKO,2,35000,-102144,0-E_INCY_X,E_ACCY_X,60,16},//upleft + 
		    new int[] {900,ENEMYTYPE_ZAKO,3,35000,-102144,0-2*E_INCY_X,2*E_ACCY_X,30,16},//upleft ++
		    new int[] {900,ENEMYTYPE_ZAKO,2,49000,-102144,0-E_INCY_X,2*E_ACCY_X,60,16},//upleft + 
		    new int[] {900,ENEMYTYPE_ZAKO,3,49000,-102144,0-2*E_INCY_X,2*E_ACCY_X,30,16},//upleft ++
		    new int[] {900+600,ENEMYTYPE_ZAKO,5,35000,-105000,-3*E_INCY_X,2*E_ACCY_X,15,1},//upleft +++ -> ITEM
		    new int[] {800+600,ENEMYTYPE_ZAKO,4,24500-4096,-102144,4*E_INCY_X,4*E_ACCY_X,50,16},//right upleft ++++
		    new int[] {800+600,ENEMYTYPE_ZAKO,4,24500-4096,-102144,7*E_INCY_X,6*E_ACCY_X,50,16},//right ++++++
		    new int[] {800+600,ENEMYTYPE_ZAKO,4,45500-4096,-102144,7*E_INCY_X,6*E_ACCY_X,50,16},//right ++++++
		    new int[] {800+600,ENEMYTYPE_ZAKO,4,35000,-102144,-7*E_INCY_X,7*E_ACCY_X,50,16},//time ++++++ upleft
		    new int[] {700+600,ENEMYTYPE_ZAKO,2,10500-4096,-102144,1*E_INCY_X,1*E_ACCY_X,60,16},//upright +
		    new int[] {700+600,ENEMYTYPE_ZAKO,2,24500-4096,-102144,1*E_INCY_X,1*E_ACCY_X,60,16},//upright +
		    new int[] {700+600,ENEMYTYPE_ZAKO,2,45500-4096,-102144,1*E_INCY_X,1*E_ACCY_X,60,16},//upright +
		    new int[] {700+600,ENEMYTYPE_ZAKO,2,59500-4096,-102144,1*E_INCY_X,1*E_ACCY_X,60,16},//upright +
		    new int[] {800+600,ENEMYTYPE_ZAKO,3,10500-4096,-102144,2*E_INCY_X,2*E_ACCY_X,30,16},//upright ++
		    new int[] {800+600,ENEMYTYPE_ZAKO,3,59500-4096,-102144,2*E_INCY_X,2*E_ACCY_X,30,16},//upright ++
		    new int[] {800+600,ENEMYTYPE_ZAKO,4,10500-4096,-102144,-E_INCY_X,E_ACCY_X,50,16},//time upright
		    new int[] {800+600,ENEMYTYPE_ZAKO,4,24000-4096,-102144,-E_INCY_X,E_ACCY_X,50,16},//time upright
		    new int[] {800+600,ENEMYTYPE_ZAKO,4,45000-4096,-102144,-E_INCY_X,E_ACCY_X,50,16},//time upright
		    new int[] {800+600,ENEMYTYPE_ZAKO,4,59000-4096,-102144,-E_INCY_X,E_ACCY_X,50,16},//time upright
		    
		    new int[] {700+600,ENEMYTYPE_ZAKO,2,26500-8192,-102144,1*E_INCY_X,1*E_ACCY_X,60,16},//right +
		    new int[] {700+600,ENEMYTYPE_ZAKO,3,26500-8192,-102144,2*E_INCY_X,2*E_ACCY_X,30,16},//right ++
		    new int[] {800+600,ENEMYTYPE_ZAKO,4,26500-8192,-102144,-E_INCY_X,E_ACCY_X,50,16},//time right
		    new int[] {800+600,ENEMYTYPE_ZAKO,4,29500-8192,-102144,1*E_INCY_X,1*E_ACCY_X,50,16},//time  right
		    new int[] {800+600,ENEMYTYPE_ZAKO,3,28500-8192,-102144,-1*E_INCY_X,2*E_ACCY_X,60,16},//right ++ (-)
		    new int[] {800+600,ENEMYTYPE_ZAKO,3,28500-8192,-102144,3*E_INCY_X,2*E_ACCY_X,60,16},//right ++ (+)
		    new int[] {700+600,ENEMYTYPE_ZAKO,2,28500-8192,-102144,0-1*E_INCY_X,2*E_ACCY_X,60,16},//right + (-)
		    new int[] {700+600,ENEMYTYPE_ZAKO,2,28500-8192,-102144,4*E_INCY_X,2*E_ACCY_X,60,16},//right + (+)
		    
		    
		    new int[] {SCROLL_TARGET_SIZE+50,ENEMYTYPE_ZAKO,1,14000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},//upleft +
		    new int[] {SCROLL_TARGET_SIZE+150,ENEMYTYPE_ZAKO,1,14000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+250,ENEMYTYPE_ZAKO,1,14000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+350,ENEMYTYPE_ZAKO,1,14000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+350,ENEMYTYPE_ITEMZAKO,1,14000-5120,-102144,-3*E_INCY_X,2*E_ACCY_X,15,1},
		    new int[] {SCROLL_TARGET_SIZE+50,ENEMYTYPE_ZAKO,2,38000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},//upleft +
		    new int[] {SCROLL_TARGET_SIZE+150,ENEMYTYPE_ZAKO,2,38000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+250,ENEMYTYPE_ZAKO,2,38000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+350,ENEMYTYPE_ZAKO,2,38000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+300,ENEMYTYPE_ITEMZAKO,1,38000-5120,-102144,-3*E_INCY_X,2*E_ACCY_X,15,1},
		    new int[] {SCROLL_TARGET_SIZE+50,ENEMYTYPE_ZAKO,1,22000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},//upright +
		    new int[] {SCROLL_TARGET_SIZE+150,ENEMYTYPE_ZAKO,1,22000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+250,ENEMYTYPE_ZAKO,1,22000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+350,ENEMYTYPE_ZAKO,1,22000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+300,ENEMYTYPE_ITEMZAKO,1,22000-5120,-102144,3*E_INCY_X,2*E_ACCY_X,15,1},
		    new int[] {SCROLL_TARGET_SIZE+50,ENEMYTYPE_ZAKO,2,54000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},//upright +
		    new int[] {SCROLL_TARGET_SIZE+150,ENEMYTYPE_ZAKO,2,54000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+250,ENEMYTYPE_ZAKO,2,54000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+350,ENEMYTYPE_ZAKO,2,54000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+300,ENEMYTYPE_ITEMZAKO,1,54000-5120,-102144,3*E_INCY_X,2*E_ACCY_X,15,1},
		    new int[] {SCROLL_TARGET_SIZE+50,ENEMYTYPE_ZAKO,1,8000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},//right +
		    new int[] {SCROLL_TARGET_SIZE+150,ENEMYTYPE_ZAKO,1,8000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+250,ENEMYTYPE_ZAKO,1,8000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+350,ENEMYTYPE_ZAKO,1,8000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+350,ENEMYTYPE_ITEMZAKO,1,8000-5120,-102144,-3*E_INCY_X,2*E_ACCY_X,15,1},
		    new int[] {SCROLL_TARGET_SIZE+50,ENEMYTYPE_ZAKO,2,32000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},//right +
		    new int[] {SCROLL_TARGET_SIZE+150,ENEMYTYPE_ZAKO,2,32000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+250,ENEMYTYPE_ZAKO,2,32000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+350,ENEMYTYPE_ZAKO,2,32000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+250,ENEMYTYPE_ITEMZAKO,1,32000-5120,-102144,-3*E_INCY_X,2*E_ACCY_X,15,1},
		   
		    new int[] {SCROLL_TARGET_SIZE+250,ENEMYTYPE_ZAKO,1,9000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},//upleft +
		    new int[] {SCROLL_TARGET_SIZE+250,ENEMYTYPE_ZAKO,1,9000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+500,ENEMYTYPE_ZAKO,2,9000,-102144,-1*E_INCY_X,1*E_ACCY_X,15,16},
		    new int[] {SCROLL_TARGET_SIZE+580,ENEMYTYPE_ITEMZAKO,1,9000-5120,-102144,-3*E_INCY_X,2*E_ACCY_X,15,1},
		    new int[] {SCROLL_TARGET_SIZE+200,ENEMYTYPE_ZAKO,1,27000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},//upleft +
		    new int[] {SCROLL_TARGET_SIZE+200,ENEMYTYPE_ZAKO,1,27000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+500,ENEMYTYPE_ZAKO,2,27000,-102144,1*E_INCY_X,1*E_ACCY_X,15,16},
		    new int[] {SCROLL_TARGET_SIZE+580,ENEMYTYPE_ITEMZAKO,1,27000-5120,-102144,3*E_INCY_X,2*E_ACCY_X,15,1},
		    new int[] {SCROLL_TARGET_SIZE+200,ENEMYTYPE_ZAKO,1,7000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},//upleft +
		    new int[] {SCROLL_TARGET_SIZE+200,ENEMYTYPE_ZAKO,1,7000,-102144,1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+500,ENEMYTYPE_ZAKO,2,7000,-102144,1*E_INCY_X,1*E_ACCY_X,15,16},
		    new int[] {SCROLL_TARGET_SIZE+580,ENEMYTYPE_ITEMZAKO,1,7000-5120,-102144,3*E_INCY_X,2*E_ACCY_X,15,1},
		    new int[] {SCROLL_TARGET_SIZE+200,ENEMYTYPE_ZAKO,1,33000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},//upleft +
		    new int[] {SCROLL_TARGET_SIZE+200,ENEMYTYPE_ZAKO,1,33000,-102144,-1*E_INCY_X,1*E_ACCY_X,30,16},
		    new int[] {SCROLL_TARGET_SIZE+500,ENEMYTYPE_ZAKO,2,33000,-102144,-1*E_INCY_X,1*E_ACCY_X,15,16},
		    new int[] {SCROLL_TARGET_SIZE+600,ENEMYTYPE_ITEMZAKO,1,33000-5120,-102144,-3*E_INCY_X,2*E_ACCY_X,15,1},
		    
		    new int[] {1300,ENEMYTYPE_BOSSSTG1,2,10500,-102144,0,E_ACCY_X,60,0},//BOSS
		};

		/// <summary>
		/// Second index into BOSS_SPEECH_INDEX: 0 picks the boss's lines, 1 the player character's.
		/// </summary>
		public const int TALK_BOSS = 0;
		public const int TALK_CHAR = 1;
		
		/// <summary>
		/// Three names, one per stage index, matching BOSS_FACE.
		/// </summary>
		public static string[] BOSS_NAME = new string[] { 
			"HOST STG1",
		    "HOST STG2",
		    "HOST STG3",
		};
		
		public static int[] BOSS_FACE = new int[] { 
			16, 17, 18
		};
		
		/// <summary>
		/// Both restart at 0 on entry to ST_GAME_BOSSINTRO.
		/// </summary>
		private static int ms_iSpeechFrame;
		private static int ms_iSpeechIndex;
		
		/// <summary>
		/// Indexed [boss][TALK_BOSS or TALK_CHAR][exchange][line]; each boss has four exchanges per
		/// speaker, and each entry is a text index.
		/// </summary>
		public static short[][][][] BOSS_SPEECH_INDEX = new short[][][][] { 
		    new short[][][] { // BOSS_STG1
			    new short[][] { //TALK_BOSS
			        new short[] { (short)130,(short)131 },
				    new short[] { (short)132,(short)133,(short)135 },
				    new short[] { (short)136,(short)137,(short)138 },
				    new short[] { (short)139 },
			    },
			    new short[][] {//TALK_CHAR
			        new short[] { (short)95,(short)96, (short)100 },
				    new short[] { (short)101 },
				    new short[] { (short)102,(short)103,(short)106,(short)107 },
				    new short[] { (short)104,(short)105},	
			    },
		    },
		    new short[][][] { // BOSS_STG2
		        new short[][] { //TALK_BOSS
			        new short[] { (short)140,(short)141 },
				    new short[] { (short)142 },
				    new short[] { (short)143,(short)144,(short)145,(short)146,(short)148 },
				    new short[] { (short)149,(short)150 },
			    },
			    new short[][] {//TALK_CHAR
			        new short[] { (short)108 },
				    new short[] { (short)109 },
				    new short[] { (short)110, (short)114, (short)117 },
				    new short[] { (short)116, (short)118 },	
			    },
		    },
		    new short[][][] { // BOSS_STG3
		        new short[][] { //TALK_BOSS
			        new short[] { (short)151, (short)152 },
				    new short[] { (short)153 },
				    new short[] { (short)154, (short)156, (short)165 },
				    new short[] { (short)157, (short)158, (short)159 },
			    },
			    new short[][] {//TALK_CHAR
					new short[] { (short)119 },
					new short[] { (short)120 },
					new short[] { (short)121, (short)123, (short)128 },
					new short[] { (short)124, (short)125, (short)126 },	
			    },
		    },
		};
		
		public static int[] BOSS_GAUGE_COLORS = new int[] {
				Colors.C_BRIGHT_ORANGE,
				Colors.C_BRIGHT_RED,	
		};
		
		public static int BOSS_GAUGE_SIZEY = 20;
		public const int BOSS_GAUGE_SIZEX = 408;
		public const int BOSS_GAUGE_X = 68;
		public static int BOSS_GAUGE_Y = 47;
		/// <summary>
		/// The maximum is taken from ENEMY_DATA life of the boss type when the fight starts.
		/// </summary>
		private static int ms_iBossMaxLifeGauge;
		private static int ms_iBossLifeGauge;
		
		public const int WING_MARGIN = 4;
		

		
		/// <summary>
		/// Size of the player bullet pool, ms_Bullet rows and ms_bBulletActive flags.
		/// </summary>
		private const int MAX_BULLETS = 50;
		
		/// <summary>
		/// Column indices into each ms_Bullet row.
		/// </summary>
		private const int B_TYPE = 0;
		private const int B_X = 1;
		private const int B_Y = 2;
		private const int B_INCX = 3;
		private const int B_INCY = 4;
		private const int B_FRAME = 5;
		private const int B_POWER = 6;
		private const int B_KEY = 7;
		
		private const int BULLET_TYPES = 3;
		
		/// <summary>
		/// Bullet types index the first level of BULLET_COLOR, BULLETS_POWER and BULLET_WIDTH,
		/// three rows each.
		/// </summary>
		private const int BULLET_TYPE_THUNDER = 0;
		private const int BULLET_TYPE_WIND = 1;
		private const int BULLET_TYPE_FIRE = 2;
		
		private const int BULLET_KEYS = 2;
		
		private const int BULLET_KEY_A = 0;
		private const int BULLET_KEY_B = 1;
		
		private const int BULLET_POWERUPS = 5;
		// The highest power-up level: levels run 0 to BULLET_POWERUPS-1.
		private const int MAX_CHAR_POWER_UPS = BULLET_POWERUPS - 1;
		
		private static int[,] ms_Bullet;
		private static bool[] ms_bBulletActive;
		
		/// <summary>
		/// One row per bullet type with five colors each.
		/// </summary>
		private static uint[][] BULLET_COLOR = new uint[][] {
			new uint[] {Colors.C_WHITE, Colors.C_RED, Colors.C_RED_CLEAR, Colors.C_YELLOW, Colors.C_YELLOW_CLEAR},
			new uint[] {Colors.C_WHITE, Colors.C_VIOLET, Colors.C_VIOLET_CLEAR, Colors.C_BLUE, Colors.C_BLUE_CLEAR},
			new uint[] {Colors.C_WHITE, Colors.C_GREEN, Colors.C_GREEN_CLEAR, Colors.C_PINKPUNK, Colors.C_PINKPUNK_CLEAR},
		};
		
		private static int[][][] BULLETS_POWER = new int[][][] {
			new int[][] { new int[]{4,10,16}, new int[]{6,12,18},
			              new int[]{10,14,18},new int[]{10,14,18}},
			new int[][] { new int[]{4,8,14},  new int[]{6,9,12},
			              new int[]{10,14,18},new int[]{10,14,18}},
			new int[][] { new int[]{2,4,10},  new int[]{4,8,12},
			              new int[]{8,16,24},new int[]{8,16,24}}
		};
		
		public static int[][][] BULLET_WIDTH = new int[][][] {
			new int[][] { new int[]{3,4},new int[]{3,5},new int[]{3,6},new int[]{7,9},new int[]{7,9}},
			new int[][] { new int[]{3,5},new int[]{4,5},new int[]{3,6}},
			new int[][] { new int[]{2,5},new int[]{3,5},new int[]{4,6}},
		};
		
		public static int[] TOURNADE_INC_X = new int[] { 160, 340 }; // 0.1 degree, 0.2 degree
		
		public static int BULLET_SIZEX = 2;
		public static int BULLET_DISTX2 = 6;
		/// <summary>
		/// 1024 is 4 whole units in FP_BITS scale.
		/// </summary>
		public static int BULLET_DISTX = 1024;
		public const int TOURNADE_SLICE_DISTY = 48;
		/// <summary>
		/// 46080 is 180 &lt;&lt; 8; the gauge is refilled to this and ms_bHeldAvailable set true on
		/// each entry to ST_GAME_PLAYING.
		/// </summary>
		public const int MAX_HELDFIRE_GAUGE = 46080;
		public static int ms_iHeldFireFrame;
		public static int ms_iHeldFireGauge;
		public static bool ms_bHeldAvailable;
		public static int ms_iSndShoot;
		public static int ms_iSndSpShoot;
		
		/// <summary>
		/// Size of the enemy bullet pool; all 128 flags are cleared on each entry to
		/// ST_GAME_PLAYING.
		/// </summary>
		public const int MAX_ESHOOTS = 128;
		
		private static int[,] ms_EBullet;
		private static double[] ms_EBulletAngle;
		
		private static bool[] ms_bEBulletActive;
		private static bool[] ms_bEBulletDestroyed;
		
		private static uint[][] EBULLET_COLOR = new uint[][] {
			new uint[] {Colors.C_RED, Colors.C_RED_CLEAR},
			new uint[] {Colors.C_PINKPUNK, Colors.C_PINKPUNK_CLEAR},
			new uint[] {Colors.C_VIOLET, Colors.C_VIOLET_CLEAR},
			new uint[] {Colors.C_BRIGHT_BLUE, Colors.C_BLUE_CLEAR},
		};
		
		public static int EBULLET_SIZE = 3;
		public static int EBULLET_SIZE2 = 6;
		
		public const int BULLET_AIMPLAYER = -1;
		
		public const int EBTYPE_TRIANGLE_1 = 0;
		public const int EBTYPE_TRIANGLE_2 = 1;
		public const int EBTYPE_BALL_1 = 2;
		public const int EBTYPE_BALL_2 = 3;
		public const int EBTYPE_BALL_3 = 4;
		public const int EBTYPE_BALL_4 = 5;
		
		public const int EBCOLOR_RED = 0;
		public const int EBCOLOR_PINK = 1;
		public const int EBCOLOR_VIOLET = 2;
		public const int EBCOLOR_BLUE = 3;
		public const int EBULLET_NUMSHADOWS = 4;
		public const int EBULLET_SHADOW_ALPHA = 51;
		
		/// <summary>
		/// The float cast rounds each value to single precision before it is stored as a double, so
		/// these differ slightly from Math.PI divided by the same number.
		/// </summary>
		public const double PIover2 = (float)(System.Math.PI / 2.0);
		public const double PIover4 = (float)(System.Math.PI / 4.0);
		public const double PIover6 = (float)(System.Math.PI / 6.0);
		public const double PIover12 = (float)(System.Math.PI / 12.0);
		public const double ATAN_CONSTANT = 1.732050807569;
		
		private static Matrix4 ms_vUnitScreenMatrix;
		private static Matrix4 ms_vBTransMatrix;
		private static Matrix4 ms_vBRotatMatrix;
		
		private static float[] ms_fBulletVertices;
		private static float[] ms_fBulletTexcoords;
		
		public const int NUMTYPES_POWERUPS = 3;
		
		private static int ms_iPowerUpIndex;
		
		/// <summary>
		/// Size of the power-up pool; ms_PowerUp rows use the P_ column indices.
		/// </summary>
		public const int MAX_POWERUPS = 3;
		
		public const int P_X = 0;
		public const int P_Y = 1;
		public const int P_INCX = 2;
		public const int P_INCY = 3;
		public const int P_TYPE = 4;
		public const int P_DATA = 5;
		public const int P_STATE = 6;
		public const int P_FRAME = 7;
		
		private static int[,] ms_PowerUp;
		private static bool[] ms_bPowerUpActive;
		
		/// <summary>
		/// Type values 0 to 4 are row indices into POWER_SPRID, whose rows list one to three sprite
		/// indices.
		/// </summary>
		private static int PWUPTYPE_PWUP = 0;
		private static int PWUPTYPE_BOMB = 1;
		private static int PWUPTYPE_1UP = 2;
		private static int PWUPTYPE_SPWUP = 3;
		private static int PWUPTYPE_1000 = 4;
		private static int[][] POWER_SPRID = new int[][] {
			new int[]{56,57}, //POWER_UP
			new int[]{58,59,60}, //BOMB
			new int[]{61}, //1UP
			new int[]{62,63,64}, //SPECIAL POWER UP,
			new int[]{65}, //1000 POINTS
		};
		
		/// <summary>
		/// Earthquake and flash effects are both switched off on each entry to ST_GAME_PLAYING.
		/// </summary>
		private static bool ms_bEarthQuaque;
		private static int ms_iEarthQuaqueX;
		private static int ms_iEarthQuaqueY;
		private static int ms_iEarthQuaqueFrame;
		
		private static bool ms_bFlashEffect;
		private static int ms_iFlashEffectFrame;
		private static int ms_iFlashEffectAlpha;
		private static int ms_iFlashEffectAlphaInc;

		/// <summary>
		/// Size of the circle pool, with ms_lCircleTime holding one time value per slot.
		/// </summary>
		private const int MAX_CIRCLES = 16;
		private const int CIRCLE_MILLIS = 500;
		
		// Frames a small hit spark lives: GfxManager.InsertParticle takes the life as its ninth argument.
		private const int PARTICLE_TYPE_SMALL = 15;
		
		/// <summary>
		/// CIRCLE_MEDIUM works out to 562+163 = 725.
		/// </summary>
		private const int CIRCLE_SMALL = 544;
		private const int CIRCLE_MEDIUM = 562+163;
		private const int CIRCLE_BIG = 1088;
		
		private const int CIR_X = 0;
		private const int CIR_Y = 1;
		private const int CIR_SIZE = 2;
		
		private static int[,] ms_Circles;
		private static bool[] ms_bCircleActive;
		private static long[] ms_lCircleTime;
		
		/// <summary>
		/// Explosion pool size; ms_Explossion rows use the EXP_ column indices and ms_fExplossion
		/// adds float columns.
		/// </summary>
		public const int MAX_EXPLOSIONS = 32;
		public const int EXPLOSION_FRAMES = 6;
		public const int BLOOD_FRAMES = 20;
		public const int SMOKE_FRAMES = 40;
		
		public const int EXP_X = 0;
		public const int EXP_Y = 1;
		public const int EXP_INCX = 2;
		public const int EXP_INCY = 3;
		public const int EXP_FRAME = 4;
		public const int EXP_INITSIZE = 5;
		public const int EXP_SIZE = 6;
		public const int EXP_COLOR = 7;
		public const int EXP_DELAY = 8;
		
		public const int EXP_TYPE = 9;
		
		private const int fEXP_SIZE = 0;
		
		
		public const int BLOODSIZE_SMALL_0 = 45;
		public const int BLOODSIZE_SMALL_1 = 90;
			
		public const int BLOODSIZE_MEDIUM_0 = 90;
		public const int BLOODSIZE_MEDIUM_1 = 181;
		
		public const int EXPSIZE_SMALL_0 = 45;
		public const int EXPSIZE_SMALL_1 = 136;
		public const int EXPSIZE_MEDIUM_0 = 90;
		public const int EXPSIZE_MEDIUM_1 = 204;
		public const int EXPSIZE_BIG_0 = 136;
		public const int EXPSIZE_BIG_1 = 272;
		
		public const int EXPTYPE_EXPLOSSION = 0;
		public const int EXPTYPE_BLOOD = 1;
		public const int EXPTYPE_SMOKE = 2;
		
		/// <summary>
		/// Row indices into ENEMY_EXPLOSSION, which has exactly five rows of two sound effects, one
		/// per constant.
		/// </summary>
		public const int EXP_SMALL_MECHA = 0;
		public const int EXP_SMALL_HUMAN = 1;
		public const int EXP_MEDIUM_MECHA = 2;
		public const int EXP_MEDIUM_HUMAN = 3;
		public const int EXP_BIG_MECHA = 4;
		
		private static int[,] ms_Explossion;
		private static bool[] ms_bExplossionActive;
		private static long[] ms_lExplossionTime;
		private static float[,] ms_fExplossion;
		public static int[][] ENEMY_EXPLOSSION = {
			new int[] {SndManager.FX_GAME_KILL2, SndManager.FX_GAME_KILL1},
			new int[] {SndManager.FX_GAME_KILL2, SndManager.FX_GAME_KILL1},
			new int[] {SndManager.FX_GAME_KILL3, SndManager.FX_GAME_KILL3},
			new int[] {SndManager.FX_GAME_KILL3, SndManager.FX_GAME_KILL3},
			new int[] {SndManager.FX_GAME_KILL3, SndManager.FX_GAME_KILL3},
		};
		
		/// <summary>
		/// Size of the light pool; all flags are cleared on each entry to ST_GAME_PLAYING.
		/// </summary>
		private const int MAX_LIGHTS = 32;
		
		private const int LIGHT_X = 0;
		private const int LIGHT_Y = 1;
		private const int LIGHT_INCX = 2;
		private const int LIGHT_INCY = 3;
		private const int LIGHT_ALPHA = 4;
		private const int LIGHT_COLOR = 5;		
		
		private static int[,] ms_iLight;
		private static uint[] ms_iLightColor;
		
		private static bool[] ms_bLightActive;
		
		private const int STGCLEAR_TRIANGLESIZE = 160;
		private const int STGCLEAR_COLOR1 = 0xEEEE99;
		private const int STGCLEAR_COLOR2 = 0xAAAA55;
		
		/// <summary>
		/// Size of the floating score text pool; rows use the SCR_ column indices.
		/// </summary>
		public const int MAX_SCORETXT = 32;
		public const int SCORETXT_FRAMES = 20;
		
		public const int SCR_X = 0;
		public const int SCR_Y = 1;
		public const int SCR_FRAME = 2;
		public const int SCR_POINTS = 3;
		public const int SCR_ALPHA = 4;
		
		private static int[,] ms_ScoreTxt;
		private static bool[] ms_bScoreTxtActive;
		
		
		
		public static bool ms_bNewRecord;
		public static int ms_iNewRecordIndex;
		public static int ms_iNewRecordMode;
		
		/// <summary>
		/// Only queues the change: it stores the state and raises ms_bNewMenuState, so a second
		/// request before the flag is handled replaces the first.
		/// </summary>
		private static void RequestMenuStateChange(int _iNewState)
		{
			ms_iNewMenuState = _iNewState;
			ms_bNewMenuState = true;
		}
				
		/// <summary>
		/// Sets up shared game state for the state the app is entering. The nav icons and fade
		/// flags are reset first, on every call, then one branch runs for the current
		/// AppMain.ms_iState. Loading finishes by requesting ST_GAME_PLAYING, which the next case
		/// handles.
		/// </summary>
		public static void InitGameState(int _iState) 
		{
		
			GfxManager.ms_iNavIconLeft = -1;
			GfxManager.ms_iNavIconRight = ENEMYTYPE_LIGHTBALL2B;
			
			
			// All three fade flags are cleared on every call; only the loading and playing
			// branches turn fading in back on.
			Game.ms_bFadingIn = false;
			Game.ms_bFadingOut = false;
			Game.ms_bFadingOutFinished = false;
			
			// The branch is chosen by AppMain.ms_iState.
			switch (AppMain.ms_iState)
			{
				case AppMain.ST_GAME_LOADING:
				
					// The game runs at 30 frames per second from loading onward.
					AppMain.SetFramesPerSecond(30);
				
					// Coming from any other state is treated as moving on to the next stage, so
					// starting a new game must come from state 11 or the stage index keeps rising.
					if ( AppMain.ms_iPrevState == 11 ) // START GAME
					{
						ms_iGameMode = ModeMenu.ms_iGameMode;
						ms_iGameStage = (short)(0);
						ms_iCharPowUps = 1;
						if ( ms_iGameMode == GM_ARCADE )
						{
							// Column 0 of the chosen ModeMenu.ms_iScores row is read as the high
							// score to beat.
							ms_iHiScore = ModeMenu.ms_iScores[(int)(GM_ARCADE),(int)(0)];
						}
						else if ( ms_iGameMode == GM_SELECT )
						{
							// Select mode starts at the chosen stage, e.g. stage index 1 reads
							// score row 2, starts at stage 1 and begins with 2 power-ups.
							ms_iHiScore = ModeMenu.ms_iScores[(int)(ModeMenu.ms_iSelectStage+1),(int)(0)];
							ms_iGameStage = (short)(ModeMenu.ms_iSelectStage);
							ms_iCharPowUps = ModeMenu.ms_iSelectStage+1;
						}
						else if ( ms_iGameMode == GM_BOSSMD )
						{
							// GM_BOSSMD+2 is score row 4.
							ms_iHiScore = ModeMenu.ms_iScores[(int)(GM_BOSSMD+2),(int)(0)];
						}
						// Score, extends, fire type, lives, power-up index and multiplier peak
						// reset only here, so they carry across the stages of one run.
						ms_iCharScore = 0;
						ms_iLifeExtends = 0;
						ms_iLifeUpFrame = 0;
						ms_iCharFireType = ModeMenu.ms_iCharIndex;
						ms_iCharLives = INITIAL_LIVES;
					    ms_iPowerUpIndex = 0;

					  ms_fMaxMultiplier = 0; 
					  ms_iPerfectScore = PERFECT_SCORE; 

					}
					else
					{
						// Next stage: the index rises by one, and in boss mode the power-ups rise
						// too; the new index must stay within the three-entry stage tables.
						ms_iGameStage++;
						if ( ms_iGameMode == GM_BOSSMD )
						{
							ms_iCharPowUps++;
						}
					}
					
					// Picks the scroll length of the stage in FP_BITS units.
					ms_iGameMaxScrollY = ms_iGameMode == GM_BOSSMD?BOSS_SCROLL_SIZE[ms_iGameStage]:
					                                                 STG_SCROLL_SIZE[ms_iGameStage];
					
					// ENEMYTYPE_LIGHTBALL2A is used only as the number 12, giving a list of 12
					// images, or 14 on stage 0 so slots 12 and 13 can hold the cloud images.
					int iNumSprites = ENEMYTYPE_LIGHTBALL2A;
					if ( ms_iGameStage == 0 )
					{
						iNumSprites+=2;
					}
					
					int[] iSprites = new int[iNumSprites];
					iSprites[0] = 3;
					// The ENEMYTYPE_ names here stand for plain numbers: slot 1 gets 13 plus the
					// stage, slot 2 gets 22 plus the stage, slot 3 gets 18 and slot 4 gets 12.
					iSprites[1] = ENEMYTYPE_LIGHTBALL2B+ms_iGameStage;
					iSprites[2] = ENEMYTYPE_LIGHTBALL3+ms_iGameStage;
					iSprites[3] = ENEMYTYPE_BIGSHIP3B;
					iSprites[4] = ENEMYTYPE_LIGHTBALL2A;
					iSprites[5] = 28;
					iSprites[6] = 29;
					iSprites[7] = 30;
					iSprites[8] = 31;
					iSprites[9] = 32;
					// Slots 10 and 11 depend on the chosen character: 9 plus its index and 19 plus
					// its index.
					iSprites[10] = 9+ModeMenu.ms_iCharIndex;
					iSprites[ENEMYTYPE_BOSSSTG2] = ENEMYTYPE_NINJA+ModeMenu.ms_iCharIndex;
					
					// Writing slots 12 and 13 is valid only because the array was grown by two for
					// stage 0 above.
					if ( ms_iGameStage == 0 )
					{
						iSprites[ENEMYTYPE_LIGHTBALL2A] = 33;
						iSprites[ENEMYTYPE_LIGHTBALL2B] = 34;
					}
					
					GfxManager.LoadGraphics(iSprites);
					
					
					Game.ms_bFadingIn = true;
				
				    // Must come after LoadGraphics, since it reads the heights of images 33 and
				    // 34, which are loaded only for stage 0.
				    if ( ms_iGameStage == 0 )
					{
						// The half height is subtracted before shifting, e.g. a half height of 40
						// gives (320 - 40) << 8 = 71680.
						ms_iCloudY1 = (PROGRESSBAR_SIZEY-GfxManager.ms_vImages[33].getHeightHalf())<<FP_BITS;
						ms_iCloudY2 = (880-(GfxManager.ms_vImages[34].getHeightHalf()))<<FP_BITS;
					}
					
					ms_bIntro = true;
					ms_iIntroFrame = 0;

					// Adding the int to a string appends its digits, so stage index 0 shows the
					// text followed by "1".
					ms_zIntroTxt1 = TxtManager.ms_vText[60] + (ms_iGameStage+1);
					ms_zIntroTxt2 = TxtManager.ms_vText[60+1+ms_iGameStage];
					ms_fScoreMultiplier  = 100; 
				  // The literal 60 equals SCORE_MULTIPLIER_FRAMES.
				  ms_iScoreFrame = 60;
					
					
					// The file name ends in the stage index, e.g. stage 1 loads
					// "/data/d_stage_1.dat", or "/data/d_bossm_1.dat" in boss mode.
					if ( ms_iGameMode == GM_BOSSMD )
					{
						importStageData("/data/d_bossm_"+ms_iGameStage+".dat");
					}
					else
					{
						importStageData("/data/d_stage_"+ms_iGameStage+".dat");
					}
					
					SndManager.StopMusic();
					// Music ids start at 1 for stage index 0.
					SndManager.PlayMusic((short)(1 + ms_iGameStage));
					
					AppMain.RequestStateChange(AppMain.ST_GAME_PLAYING);
					break;
				case AppMain.ST_GAME_PLAYING:
				
					// The fade-in runs only when play follows loading, not when this state is
					// entered from elsewhere.
					if ( AppMain.ms_iPrevState == AppMain.ST_GAME_LOADING )
						Game.ms_bFadingIn = true;
				
					ms_bTouchScreenPressed = false;
					ms_bTouchSuperShot = false;
					
					ms_bNewMenuState = false;
					// Clears any queued menu change so a request from earlier play is not applied
					// in the new run.
					ms_iMenuState = ms_iNewMenuState = MENUST_NOMENU;
					AppMain.ms_bNoDraw = true;
					ms_iScrollY = 0;
					// Spawning restarts at the first row of ENEMY_SPAWN, in step with the scroll
					// reset above.
					ms_iEnemySpawnIndex = 0;
				
					ms_iCharFrame = 0;
					// The character starts in CHARST_INIT, 4096 (16 whole units) past SCREEN_Y1,
					// with no speed, no control and no vulnerability.
					ms_iCharState = CHARST_INIT;
					ms_iCharX = 20480;
					ms_iCharY = SCREEN_Y1+4096;
					ms_iCharIncX = 0;
					ms_iCharIncY = 0;
					ms_bCharVulnerable = false;
					ms_bCharControl = false;
					ms_bCharShooting = false;
					ms_iSndShoot = 0;
					ms_iSndSpShoot = 0;

					ms_iHeldFireFrame = 0;
					// The held-fire gauge starts full for each run of the stage.
					ms_iHeldFireGauge = MAX_HELDFIRE_GAUGE;
					ms_bHeldAvailable = true;

					GfxManager.ResetParticles();
					
					// These flag arrays are not created here; they must already exist with at
					// least the MAX_ lengths used as loop bounds, or the loops throw.
					for ( int i=0;i<MAX_EXPLOSIONS;i++ )
						ms_bExplossionActive[i] = false;
				
					for ( int i=0;i<MAX_BULLETS;i++ )
						ms_bBulletActive[i] = false;
					for ( int i=0;i<MAX_ESHOOTS;i++ )
						ms_bEBulletActive[i] = false;
					
					for ( int i=0;i<MAX_ENEMIES;i++ )
						ms_bEnemyActive[i] = false;
					
					for ( int i=0;i<MAX_POWERUPS;i++ )
						ms_bPowerUpActive[i] = false;
						
					for ( int i=0;i<MAX_LIGHTS;i++ )
						ms_bLightActive[i] = false;
					
					ms_bEarthQuaque = false;
					ms_bFlashEffect = false;
					break;
					
				// Prepares the boss entry: the character is calmed if alive, shooting stops and
				// the boss is spawned into a pool slot.
				case AppMain.ST_GAME_BOSSCOMING:
					// Only the states below dead are reset to normal. Dead, flying in and cleared
					// are left for their own handling: the fly-in ends in normal and gives control.
					if ( ms_iCharState < CHARST_DEAD )
					{
						ms_iCharState = CHARST_NORMAL;
						ms_iCharIncX = 0;
						ms_iCharIncY = 0;
						// Clearing the held-fire frame here keeps a charge begun before the boss
						// from carrying into the fight.
						ms_iHeldFireFrame = 0;
					}
					
					ms_bCharShooting = false;
					// The Y argument is scaled twice: SCROLL_SLICE_SIZE is already 24576, so
					// (-24576 + 105) << 8 gives -6264576. The other arguments come from the last
					// spawn row; for the boss row shown that is 0, ENEMYTYPE_BOSSSTG1, 10500,
					// -102144 and E_ACCY_X.
					ms_iBossIndex =  InitEnemy(ENEMY_SPAWN[ENEMY_SPAWN.Length-1][5],
				               ENEMY_SPAWN[ENEMY_SPAWN.Length-1][1],
					           (-SCROLL_SLICE_SIZE+105)<<FP_BITS,
					           ENEMY_SPAWN[ENEMY_SPAWN.Length-1][3],
					           ENEMY_SPAWN[ENEMY_SPAWN.Length-1][4],
					           ENEMY_SPAWN[ENEMY_SPAWN.Length-1][6]);
					
					break;
					
				// Each boss intro starts its dialogue from the first exchange.
				case AppMain.ST_GAME_BOSSINTRO:
					ms_iSpeechIndex = 0;
					ms_iSpeechFrame = 0;
					break;
					
				case AppMain.ST_GAME_BOSSFIGHT:
					// Depends on ms_iBossIndex from ST_GAME_BOSSCOMING; for the stage 1 boss type
					// this gives 25.
					ms_iBossMaxLifeGauge = ENEMY_DATA[ms_iEnemy[ms_iBossIndex,E_iTYPE]][EDATA_LIFE];
					// Shooting is switched back on only when the fight begins.
					ms_bCharShooting = true;
					break;
					
				
				case AppMain.ST_GAME_STGCLEAR:
				
					
					// Progress is saved only when it rises and never in boss mode, e.g. clearing
					// stage index 1 lifts a stored 1 to 2 and writes "WWPLYDAT".
					if ( ModeMenu.ms_iHiStage < ms_iGameStage+1 && ms_iGameMode != GM_BOSSMD ) 
					{
						ModeMenu.ms_iHiStage = ms_iGameStage+1;
						RmsManager.RmsSaveData("WWPLYDAT");
					}
					
					// The character is reset whatever its state was, even if dead.
					ms_iCharState = CHARST_NORMAL;
					ms_iCharIncX = 0;
					ms_iCharIncY = 0;
					ms_iHeldFireFrame = 0;
					
					// A handle of 0 means no sound is held; each playing loop is stopped and its
					// handle zeroed so it is not stopped twice.
					if ( ms_iSndSpShoot != 0 )
					{
						 SndManager.StopFX(ms_iSndSpShoot);
						 ms_iSndSpShoot = 0;
					}
					
					if ( ms_iSndShoot != 0 )
					{
						 SndManager.StopFX(ms_iSndShoot);
						 ms_iSndShoot = 0;
					}
					// Derived from the multiplier peak of the whole run, e.g. a peak of 250 gives
					// 2500.
					ms_iMaxChainScore = ms_fMaxMultiplier * 10;
					ms_iStgClearFrame = 0;
					ms_iStgClearState = CLEARST_INIT_TRANSITION;
					ms_bCharControl = false;
					// Each bonus entry starts again at CIRCLE_SMALL for the clear sequence.
					for ( int i=0; i<ms_iBonusX.Length; i++ )
					{
						ms_iBonusX[i] = CIRCLE_SMALL;
					}
					break;
			}
		}
	}
}
