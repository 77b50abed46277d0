using System;

namespace WingWarriors
{
	partial class ModeGame
	{
		/// <summary>
		/// Static constructor: runs once before ModeGame is first used, so GfxManager.SPRITE_DATA
		/// and FntManager.FNT_HEIGHT must already be filled when any static member of this class is
		/// touched. The layout values below build on each other, so their order matters.
		/// </summary>
		static ModeGame()
		{
			MENU_FACEH = GfxManager.SPRITE_DATA[172][4/*SH*/];
			MENU_NAMEH = FntManager.FNT_HEIGHT[1/*FNT_MENU*/];
			
			MENU_FACEY = 80 + MENU_NAMEH;
			// The name sits directly above the face, separated by a gap of Math.Max(1, 4), which
			// is always 4 pixels.
			MENU_NAMEY = MENU_FACEY - MENU_NAMEH - Math.Max(1/*(1..SCREEN_SCALE_X)*/, 4/*SCREEN_SCALE_X*/);
			
			// The box starts 60 pixels below the face. Its height fills the 960-pixel screen,
			// leaving 120 plus 60 pixels at the bottom.
			MENU_BOX_Y = MENU_FACEY + MENU_FACEH + 60;
			MENU_BOX_H = 960 - MENU_BOX_Y - 120 - 60;
			// The menu is vertically centred in the box. The shift halves the height, and the cast
			// relies on the total fitting in a short.
			MENU_Y = (short)(MENU_BOX_Y + (MENU_BOX_H >> 1));
			
			BOSSTALK_HEIGHT			= 160;
			BOSSTALK_FACEY_P1		= BOSSTALK_HEIGHT;
			// The second talker's face mirrors the first from the bottom of the 960-pixel screen.
			// Both sit BOSSTALK_HEIGHT from their own edge.
			BOSSTALK_FACEY_P2		= 960/*SCREEN_Y0+SCREEN_HEIGHT*/-BOSSTALK_FACEY_P1-MENU_FACEH;
			BOSSTALK_NAMEY_H		= FntManager.FNT_HEIGHT[0/*FNT_YELLOW*/];
			BOSSTALK_NAMEY_P1		= BOSSTALK_FACEY_P1-BOSSTALK_NAMEY_H-Math.Max(1/*(1..SCREEN_SCALE_X)*/, 4/*SCREEN_SCALE_X*/);
			BOSSTALK_NAMEY_P2		= BOSSTALK_FACEY_P2 - BOSSTALK_NAMEY_H - Math.Max(1/*(1..SCREEN_SCALE_X)*/, 4/*SCREEN_SCALE_X*/);
			
			// Each warning bar is centred on its talker's face and then lifted by 40 pixels.
			WARNING_BARY_UP 		= BOSSTALK_FACEY_P1 + (MENU_FACEH>>1) - 40;
			WARNING_BARY_DOWN		= BOSSTALK_FACEY_P2 + (MENU_FACEH>>1) - 40;
			
			// Each row lists the text ids drawn for one menu entry. Several ids are given through
			// enemy-type constants, so renumbering those constants also changes the menu text.
			GAMEMENU_TEXTID = new short[/*MENU_TEXTS*/4][] {
				new short[] {/*STG_MENU_LANDINGSPEED*/ENEMYTYPE_BOSSSTG3},
				new short[] {/*STG_MENU_FLIGHTALTITUDE*/ENEMYTYPE_LIGHTBALL2A, ENEMYTYPE_BOSSSTG2},
				new short[] {/*STG_MENU_FUELREMAINING*/16, ENEMYTYPE_BIGSHIP3A},
				new short[] {/*SHP_REATTACH*/20}
			};
			
			// The no entry comes first (TxtManager.TXT_NO is 9, TXT_YES is 8), so index 0 is no and
			// index 1, which quits, is yes.
			MENUQUIT_TEXTID = new short[/*MENUQUIT_TEXTS*/2][] {
				new short[] {/*PRE_SHOP_YES*/9},
				new short[] {/*PRE_SHOP_NO*/8}
			};
			
			SCROLL_SLICE_SIZE = GfxManager.SPRITE_DATA[53][4/*SH*/];
			// The scroll step scales with the slice height. For example, with a 256-pixel slice
			// and a SCROLL_TARGET_SIZE of 256 it would be 170. Integer division truncates, so keep
			// the multiply first.
			SCROLL_INCY = 170 * SCROLL_SLICE_SIZE / SCROLL_TARGET_SIZE;
			SCROLL_SPRITES = new int[3][] {
				// STAGEDATA_SPR_SCROLL1,	STAGEDATA_SPR_SCROLL2, 	STAGEDATA_SPR_SCROLL3, 
				new int[]{ 53/*SP_BACK1ASTG1O*/, 54/*SP_BACK1BSTG1O*/ },
				new int[]{ 55/*SP_BACK2ASTG1O*/, 56/*SP_BACK2BSTG1O*/ },
				new int[]{ 57/*SP_BACK3ASTG1O*/, 58/*SP_BACK3BSTG1O*/ }
			};
			
			// Each stage part's scroll length is a whole number of slices, so the background tiles
			// line up at every part boundary. The factors reuse enemy-type constants as plain
			// numbers.
			STG_SCROLL_SIZE = new int[/*MAX_STGPARTS*/3] {
				SCROLL_SLICE_SIZE * ENEMYTYPE_LIGHTBALL2B,
				SCROLL_SLICE_SIZE * ENEMYTYPE_3ITEMZAKO,
				SCROLL_SLICE_SIZE * ENEMYTYPE_BIGSHIP3A
			};
			
			// Each boss scroll is exactly three slices long.
			BOSS_SCROLL_SIZE = new int[/*STAGEDATA_CONTINUE_SCROLLS*/3] {
				SCROLL_SLICE_SIZE * 3,
				SCROLL_SLICE_SIZE * 3,
				SCROLL_SLICE_SIZE * 3
			};
			
			// Rolled once per process, not per stage, because a static constructor never runs
			// again.
			ms_iCloudX3 = Game.Rand(CIRCLE_SMALL);
			
			SPRITE_CHAR = new int[] { 28/*SP_WINGET1*/, 31/*SP_WINGET2*/, 34/*SP_WINGET3*/ };
			CHAR_INC = new int[2][] {
				new int[] {CHAR_INTRO_INCY* 5, CHAR_INTRO_INCY* 6, CHAR_INTRO_INCY* 4},
				new int[] {CHAR_INTRO_INCY*10, CHAR_INTRO_INCY*12, CHAR_INTRO_INCY*8}
			};
			
			LIFE_EXTENDS = new int[/*SHP_MAX_DIFFICULTY*/3] {25000, 80000, 180000};
			
			// Each entry is an x offset, a y offset and a third value. Entries 1 and 2 use
			// separate x values because of the flip-bit note.
			GORE = new int[8][] {
				new int[] {
					-4, // ORI
					-4, // ORI
					1+1
				},
				new int[] {
					-8, // NOTE: XFORM_HFLIP IS IN BIT 0, SO NEED SEPARATE
					 0,
					1+1
				},
				new int[] {
					-10, // NOTE: XFORM_HFLIP IS IN BIT 0, SO NEED SEPARATE
					2,
					1+1
				},
				new int[] {
					4,
					4,
					1+2
				},
				new int[] {
					8,
					-2,
					1+1
				},
				new int[] {
					1,
					4,
					1+1
				},
				new int[] {
					-1,
					4,
					1+2 // ORI
				},
				new int[] {
					2,
					-6,
					1+2
				}
			};

			// HUD
			HUD_SIZEY	= GfxManager.SPRITE_DATA[63][3/*SH*/]+(4/*SCREEN_SCALE_Y*/-1/*0..?*/);
			// HUD_SIZEY is computed first; BOSS_GAUGE_Y further down depends on it.
			ms_iBonusX = new int[5];
			
			CLEAR_TXT_BARH = FntManager.FNT_HEIGHT[1/*FNT_MENU*/];
			
			CHAR_WING_COLOR = new uint[] { 0xFFFFFFFF, 0xFFF00000, 0xFFA4A4A4 };
			
			ms_iEnemy   = new int[MAX_ENEMIES, /*ENEMY_FIELDS*/11];
			ms_fEnemySize = new float[MAX_ENEMIES];
			ms_iEnemyTrans = new int[MAX_ENEMIES];
			ms_dEnemyAimAngle = new double[MAX_ENEMIES];
			ms_bEnemyFlying = new bool[MAX_ENEMIES];
			ms_bEnemyActive = new bool[MAX_ENEMIES];
			ms_bEnemyVulnerable = new bool[MAX_ENEMIES];
			ms_bEnemyShooted = new bool[MAX_ENEMIES];

			// One size factor per enemy type. This array must keep the same 23-entry length and
			// order as ENEMY_DATA.
			ENEMY_SIZE = new float[] { 1.25f, 1.25f, 1, 1.75f, 1, 1, 1, 1, 1.75f, 1, 1, 1, 1, 1, 1.25f, 1.25f, 1, 1.75f, 1.75f, 1, 1, 1, 1};
			// These are half-widths, 16 and 32 pixels. In ENEMY_DATA they are shifted left by 8,
			// giving 8.8 fixed point: 16<<8 is 4096.
			ESIZE_SMALL = (32>>1);
			ESIZE_BIGER = (64>>1);
			// The row index is the enemy type, so a new row must be appended in step with
			// ENEMY_SIZE. Column 7 is a sprite id, even where a named size constant fills it.
			ENEMY_DATA		= new int[23][] {
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					40,// 5: DEPLAZAMIENTO 0: estirado (32/2^4)
					100,// 6: VELOCIDAD 0: QUIETO
					
					79,// 7: SPR
					0,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					CLEAR_TXT_MARGIN,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					80,// 7: SPR
					0,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					20,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					100,// 6: VELOCIDAD 0: QUIETO
					
					88,// 7: SPR
					1,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_BIGER<<8,
					ESIZE_BIGER<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					240,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					81,// 7: SPR
					4,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					CLEAR_TXT_MARGIN,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					84,// 7: SPR
					1,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					4800,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					500,// 6: VELOCIDAD 0: QUIETO
					
					97,// 7: SPR
					2,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					CLEAR_TXT_MARGIN,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					100,// 6: VELOCIDAD 0: QUIETO
					
					109,// 7: SPR
					0,// 8: INCsp
					0// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					120,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					110,// 7: SPR
					0,// 8: INCsp
					0// 9: anim
				},
				new int[] {
					ESIZE_BIGER<<8,
					ESIZE_BIGER<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					240,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					111,// 7: SPR
					4,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					40,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					114,// 7: SPR
					1,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					40,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					116,// 7: SPR
					1,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					6000,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					500,// 6: VELOCIDAD 0: QUIETO
					
					126,// 7: SPR
					2,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					2000,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					300,// 6: VELOCIDAD 0: QUIETO
					
					126,// 7: SPR
					2,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					240,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					126,// 7: SPR
					2,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					40,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					100,// 6: VELOCIDAD 0: QUIETO
					
					143,// 7: SPR
					0,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					CLEAR_TXT_MARGIN,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					144,// 7: SPR
					0,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					20,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					151,// 7: SPR
					1,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_BIGER<<8,
					ESIZE_BIGER<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					240,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					145,// 7: SPR
					4,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_BIGER<<8,
					ESIZE_BIGER<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					PROGRESSBAR_SIZEY,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					145,// 7: SPR
					4,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					60,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					200,// 6: VELOCIDAD 0: QUIETO
					
					148,// 7: SPR
					1,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					20,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					100,// 6: VELOCIDAD 0: QUIETO
					
					149,// 7: SPR
					1,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					9000,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					500,// 6: VELOCIDAD 0: QUIETO
					
					STGCLEAR_TRIANGLESIZE,// 7: SPR
					2,// 8: INCsp
					1// 9: anim
				},
				new int[] {
					ESIZE_SMALL<<8,
					ESIZE_SMALL<<8, // 2
					0,
					ESIZE_SMALL/2, // 4: Y
					
					3600,// 5: DEPLAZAMIENTO 0: izda, 100: centrado 200: dcha
					300,// 6: VELOCIDAD 0: QUIETO
					
					STGCLEAR_TRIANGLESIZE,// 7: SPR
					2,// 8: INCsp
					1// 9: anim
				}
			};
			
			BOSS_NAME = new string[] { "MANGALA", "SAN", "GATSU" };
			// Kept in the same boss order as BOSS_NAME and BOSS_SPEECH_INDEX.
			BOSS_FACE = new int[] { 108/*SP_FACEP1*/, 137/*SP_FACEP2*/, 171/*SP_FACEP3*/ };
			// The index order is boss, then speech, then line. Each line is a text id plus a
			// border flag: 0 means an inner line and 1 means the last, bottom-bordered line. The
			// last line of each speech must carry 1.
			BOSS_SPEECH_INDEX = new short[3][][][] {
				new short[/*3*/][][] {
					new short[/*max lines 3x/ *FNT_BORDERED_TOP*/3][] {
						new short[] {/*MNG_47A*/70, 0},
						new short[] {/*MNG_47B*/71, 0},
						new short[] {/*MNG_AYE*/72, 1/*FNT_BORDERED_BOTTOM*/}
					},
					new short[/*x*/][] {
						new short[] {/*MNW_YP*/73, 0},
						new short[] {/*MNW_SP1*/74, 1/*FNT_BORDERED_BOTTOM*/}
					},
					new short[/*x*/][] {
						new short[] {/*MNG_PCBSG*/75, 0},
						new short[] {/*MNG_202*/76, 1/*FNT_BORDERED_BOTTOM*/}
					}
				},
				new short[/*3*/][][] {
					new short[/*max lines 3x/ *FNT_BORDERED_TOP*/3][] {
						new short[] {/*SAN_TENK*/77, 0},
						new short[] {/*SAN_201*/78, 0},
						new short[] {/*SAN_SP1*/79, 1/*FNT_BORDERED_BOTTOM*/}
					},
					new short[/*x*/][] {
						new short[] {/*SAI_REP*/80, 0},
						new short[] {/*SAI_203*/81, 1/*FNT_BORDERED_BOTTOM*/}
					},
					new short[/*x*/][] {
						new short[] {80, 0},
						new short[] {/*SAI_205*/82, 1/*FNT_BORDERED_BOTTOM*/}
					}
				},
				new short[/*3*/][][] {
					new short[/*max lines 3x/ *FNT_BORDERED_TOP*/2][] {
						new short[] {/*GAT_OHNO*/83, 0},
						new short[] {/*GAT_WRT1*/84, 1/*FNT_BORDERED_BOTTOM*/}
					},
					new short[/*x*/][] {
						new short[] {/*GAW_SW1*/85, 0},
						new short[] {/*GAW_SDP*/86, 1/*FNT_BORDERED_BOTTOM*/}
					},
					new short[/*x*/][] {
						new short[] {/*GAC_NW1*/87, 0},
						new short[] {/*GAC_WW1*/88, 1/*FNT_BORDERED_BOTTOM*/}
					}
				}
			};
			
			BOSS_GAUGE_COLORS = new int[] {
				0x00FCB400,0x00FCB400, 0x00F8DC00,0x00F8DC00,
				0x00FCFCB4,0x00FCFCB4, 0x00F8DC00,0x00F8DC00,
				0x00FCB400,0x00FCB400, 0x00FC6400,0x00FC6400,
				0x00F03000,0x00F80000, 0x00C00000,0x00C00000,
				0x00700000,0x00700000, 0x00700000,0x00F80000,
				0x00A00000,0x00C00000
			};
			
			// The gauge's pixel height equals the colour count: one colour per row, 22 rows here.
			// Adding or removing a colour changes the gauge height with it.
			BOSS_GAUGE_SIZEY = BOSS_GAUGE_COLORS.Length;
			
			BOSS_GAUGE_Y = HUD_SIZEY + 15;
			
			ms_Bullet = new int[MAX_BULLETS, 8];
			ms_bBulletActive = new bool[MAX_BULLETS];
			// One palette per bullet kind, running from a white core out to dark edges. Each
			// palette holds six shades.
			BULLET_COLOR = new uint[][] {
				new uint[] { 0xFFFFFFFF, 0xFFEECCFF, 0xFFAA88FF, 0xFF7755FF, 0xFF4422CC, 0xFF000099},
				new uint[] { 0xFFFFFFFF, 0xFFBBFFCC, 0xFF66EEAA, 0xFF33BB88, 0xFF008855, 0xFF005522},
				new uint[] { 0xFFFFFFFF, 0xFFFFFF22, 0xFFFF7711, 0xFFFF1100, 0xFF660000, 0xFF330000}
			};
			// The outer index has three levels, matching the three rows of BULLET_WIDTH. Each
			// level has two rows of five values.
			BULLETS_POWER = new int[][][] {
				new int[][] {new int[] {6, 8, 7, 8, 7}, new int[] {4,5, 6,7,8}},
				new int[][] {new int[] {6, 8, 7, 8, 7}, new int[] {6,7, 8,9,10}},
				new int[][] {new int[] {8, 9, 10, 12, 10}, new int[] {8,9, 10,11,12}}
			};
			//BULLETWIDTH[PLAYER_POWER][HV][RNDINDEX]
			BULLET_WIDTH = new int[][][] {
				new int[][] {
					new int[] {CHAR_INTRO_INCY*2,CHAR_INTRO_INCY*3, CHAR_INTRO_INCY*4,CHAR_INTRO_INCY*5,CHAR_INTRO_INCY*6},
					new int[] {CHAR_INTRO_INCY,CHAR_INTRO_INCY, CHAR_INTRO_INCY,CHAR_INTRO_INCY, CHAR_INTRO_INCY}
				},
				new int[][] {
					new int[] {CHAR_INTRO_INCY*6,CHAR_INTRO_INCY*7, CHAR_INTRO_INCY*8,CHAR_INTRO_INCY*9,CHAR_INTRO_INCY*10},
					new int[] {CHAR_INTRO_INCY*10, CHAR_INTRO_INCY*12, CHAR_INTRO_INCY*14, CHAR_INTRO_INCY*16, CHAR_INTRO_INCY*18}
				},
				new int[][] {
					new int[] {CHAR_INTRO_INCY,CHAR_INTRO_INCY*2, CHAR_INTRO_INCY*4,CHAR_INTRO_INCY*5,CHAR_INTRO_INCY*5},
					new int[] {CHAR_INTRO_INCY*8 , CHAR_INTRO_INCY*10 , CHAR_INTRO_INCY*12, CHAR_INTRO_INCY*14, CHAR_INTRO_INCY*16}
				}
			};
			// One full sway cycle of 30 steps, symmetric around zero, so the x drift sums to zero
			// over the cycle.
			TOURNADE_INC_X = new int[] { 0,5,6,9,13,16,18,19,19,18,16,13,9,6,5,0, -5,-6,-9,-13,-16,-18,-19,-19,-18,-16,-13,-9,-6,-5 };
			// Math.Max keeps each size at least 1 pixel after the division by 10.
			BULLET_SIZEX = Math.Max(1, renderX(ENEMYTYPE_3ITEMZAKO) / 10);
			BULLET_DISTX2 = Math.Max(1, renderX(20) / 10);
			BULLET_DISTX = Math.Max(1, renderX(40) / 10);
			
			ms_EBullet = new int[MAX_ESHOOTS, 6];
			ms_EBulletAngle = new double[MAX_ESHOOTS];
			ms_bEBulletActive = new bool[MAX_ESHOOTS];
			ms_bEBulletDestroyed = new bool[MAX_ESHOOTS];
			
			EBULLET_COLOR = new uint[][] {
				new uint[] { 0xFFFFDDDD, 0xFFFF2222 },
				new uint[] { 0xFFFFDDEE, 0xFFFF0088 },
				new uint[] { 0xFFFFDDFF, 0xFFEE00EE },
				new uint[] { 0xFFEEDDFF, 0xFF8800FF }
			};
			
			// A quarter of the sprite's height. EBULLET_SIZE2 is half of that again, which is the
			// radius used for centring.
			EBULLET_SIZE 	= GfxManager.SPRITE_DATA[79][3/*SH*/] >> 2;
			EBULLET_SIZE2 	= EBULLET_SIZE >> 1;
			
			// A unit quad centred on the origin, laid out as a four-vertex strip. It is scaled per
			// bullet, and the texcoords follow the same vertex order.
			ms_fBulletVertices = new float[] {
				-0.5f, -0.5f, 0,
				-0.5f, 0.5f, 0,
				 0.5f, -0.5f, 0,
				 0.5f, 0.5f, 0
			};
			
			ms_fBulletTexcoords = new float[] {
				0, 0,
				0, 1,
				1, 0,
				1, 1
			};
			
			ms_iBulletWidth = 1;
			ms_PowerUp = new int[/*MAX_POWUPS*/3, /*POWUP_FIELDS*/ 8];
			ms_bPowerUpActive	= new bool[3];
			
			// These values are used as indices, so they must stay 0 to 4 and in this order.
			PWUPTYPE_PWUP 	= 0;
			PWUPTYPE_BOMB 	= 1;
			PWUPTYPE_1UP 	= 2;
			PWUPTYPE_SPWUP 	= 3;
			PWUPTYPE_1000		= 4;

			// Each row pairs a normal sprite id with a special sprite id, one row per PWUPTYPE. The
			// last two rows (the special power-up, and the 1000 points an overflowing one turns
			// into) repeat the first.
			POWER_SPRID = new int[][] {
				new int[] {66/*POWERA0*/, 75/*SPPOWERB0*/},
				new int[] {67/*POWERB0*/, 76/*SPPOWERB1*/},
				new int[] {BOSS_GAUGE_X/*POWERC0*/, 77/*SPPOWERC0*/},
				new int[] {66, 75},
				new int[] {66, 75}
			};
			
			ms_Circles = new int[/*MAX_CIRCLES*/16, 3 /*CIRCLE_FIELDS*/];
			ms_bCircleActive = new bool[16];
			
			ms_lCircleTime 		= new long[16];
			ms_Explossion = new int[/*MAX_EXPLOSSIONS*/32, /*EXPLOSSION_FIELDS*/ 10];
			ms_bExplossionActive = new bool[32];
			ms_lExplossionTime = new long[32];
			ms_fExplossion = new float[32, 1];
			
			// Each row describes one explosion style. The last column picks the kind: 0 is an
			// explosion and 1 is blood, as the inline notes say.
			ENEMY_EXPLOSSION = new int[][] {
				new int[ ] {1000, 2, 45, 136, 8, 1, 0}, // 0= explosion circle expansion type
				new int[] {1000, 2, 45, 90, 8, 1, 1}, // 1= blood circle expansion type
				new int[ ] {1200, 4, 90, EXPSIZE_MEDIUM_1, 12, 2, 0},
				new int[ ] {1200, 4, 90, BLOODSIZE_MEDIUM_1, 12, 2, 1},
				new int[ ] {1500, 8, 136, EXPSIZE_BIG_1, 12, 2, 0}
			};
			
			ms_iLight = new int[/*MAX_LIGHTS*/32, 6 /*LIGHT_FIELDS*/];
			ms_iLightColor = new uint[32];
			
			ms_bLightActive = new bool[32];
			
			ms_ScoreTxt = new int[/*MAX_SCORETXTS*/32, /*SCORETXT_FIELDS*/ 5];
			ms_bScoreTxtActive = new bool[32];
		}
	}
}
