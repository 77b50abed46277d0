/*
 * Draws the enemies and their shadows, and creates, moves and draws the player's shots and the
 * enemies' shots, all through static arrays shared with the rest of ModeGame. Each pool is a fixed
 * array of slots with a parallel active flag. The Init methods fill the first free slot, the Run
 * methods advance positions by one step per call and free a slot by clearing its flag, and the
 * Draw methods read the same slots to render. Positions are stored multiplied by 256 and shifted
 * right by 8 before renderX/renderY. Player shots with key 1 are beams drawn from the character's
 * current position instead of moving on their own.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using javax.microedition.lcdui;

namespace WingWarriors
{
	partial class ModeGame
	{
// ###################################################################################################################################################
// ###################################################################################################################################################
		
		static void DrawEnemyShadows(Graphics _g)
		{
			// Walks the slots from 24 down to 0, so lower slots are painted last and end up on
			// top.
			for (int i = 24; i >= 0; i--)
			{
				if (ms_bEnemyActive[i])
				{
					if (ms_bEnemyFlying[i])
					{//sombra sobre el terreno. siempre queda en su Y
						// A flying enemy's shadow is pushed 160 rendered units down from its body.
						// Its side is two thirds of the enemy's rendered size: for a size of 30
						// the box is 20 wide and starts 15 left and 15 up of the enemy.
						int tx = renderX(ms_iEnemy[i, 1] >> 8);
						int ty = renderY(ms_iEnemy[i, 2] >> 8) + 160;
						int size = renderX(ENEMY_DATA[ms_iEnemy[i, 0]][0] >> 8);
						int sizes = size*2 / 3;

						_g.setColor(0x88000000);
						_g.setAlpha(128);
						_g.setBlendMode(0);
						_g.fillRoundRect(tx-(size>>1), ty-(size>>1), sizes, sizes);
					}else{//sobre el aire para cerrar
						int size, sizes, tx, ty;
						// C# applies the shift after the multiply, so this is 1.75 times the
						// rendered size. A size of 32 gives 56, with sizes 28.
						size = renderX(ENEMY_DATA[ms_iEnemy[i, 0]][0] >> 8) * 7>>2;
						sizes = size>>1;

						// The box is nudged right by an eighth and down by a quarter of its size.
						// With size 56 that is 7 and 14, and the rounded corners use radius
						// sizes/2 = 14.
						tx = renderX(ms_iEnemy[i, 1] >> 8) + (size>>3);
						ty = renderY(ms_iEnemy[i, 2] >> 8) + (size>>2);

						_g.setColor(0x88000000);
						_g.setAlpha(128);
						_g.setBlendMode(0);
						_g.fillRoundRect(tx-sizes, ty-sizes, size, size, sizes>>1, sizes>>1);
					}
				}
			}
		}
		
// ###################################################################################################################################################
// ###################################################################################################################################################

		static void DrawEnemies(Graphics _g)
		{
			// Uses the same reverse slot order as DrawEnemyShadows, so bodies stack the same way
			// their shadows do.
			for (int i = 24; i >= 0; i--)
			{
				if (ms_bEnemyActive[i])
				{
					int tx, ty;
					tx = renderX(ms_iEnemy[i, 1] >> 8);
					ty = renderY(ms_iEnemy[i, 2] >> 8);

					// In this group, two extra sprites are drawn on either side of the body,
					// raised by offset, before the body itself.
					if (ms_iEnemy[i, 0] == 3 || ms_iEnemy[i, 0] == 8 || ms_iEnemy[i, 0] == ENEMYTYPE_BIGSHIP3A || ms_iEnemy[i, 0] == ENEMYTYPE_BIGSHIP3B)
					{// otro tipo de protes. shadows
						int tamsh;
						int offset;
						int frame;
						
						tamsh = (int)((renderX(ESIZE_SMALL >> 1)) * ms_fEnemySize[i]);
						offset = (int)((ESIZE_SMALL) * ms_fEnemySize[i]);
						// (ms_iFrame >> 1) % 2 flips between 0 and 1 every two frames. The side
						// sprite therefore alternates between column 9 + 1 and column 9 + 2.
						frame = ms_iEnemy[i, 9] + 1 + ((AppMain.ms_iFrame >> 1) % 2);

						// The image size is reset to 1.0 after these draws, so later draws are not
						// scaled.
						_g.setImageSize(ms_fEnemySize[i], ms_fEnemySize[i]);
						GfxManager.DrawSprite(_g, frame, tx-tamsh, ty-offset, 0, 0.0f, new Vector2(ms_fEnemySize[i], ms_fEnemySize[i]), 2, 0xffffffff);
						GfxManager.DrawSprite(_g, frame, tx+tamsh, ty-offset, 0, 0.0f, new Vector2(ms_fEnemySize[i], ms_fEnemySize[i]), 2, 0xffffffff);
						GfxManager.DrawSprite(_g, ms_iEnemy[i, 9], tx, ty, ms_iEnemyTrans[i], 0.0f, new Vector2(ms_fEnemySize[i], ms_fEnemySize[i]), 0, 0xffffffff);
						_g.setImageSize(1.0f, 1.0f);
					}else if (ms_iEnemy[i, 0] == 5 || ms_iEnemy[i, 0] == ENEMYTYPE_BOSSSTG2 || ms_iEnemy[i, 0] == ENEMYTYPE_BOSSSTG3 || ms_iEnemy[i, 0] == 4 || ms_iEnemy[i, 0] == ENEMYTYPE_NINJA || ms_iEnemy[i, 0] == 9)
					{
						int fr, frame;
						float scalex;
						
						if((ms_iEnemy[i, 0]) == ENEMYTYPE_BOSSSTG3){
							ms_iEnemy[i, 0] = ENEMYTYPE_BOSSSTG3;
						}
						
						// Wing animation for this group. ms_iWingFrame is read in units of 256.
						// Example: if ms_iWingFrame >> 8 is 10, fr becomes 6, then 6 / 2 % 8 = 3,
						// so the frame shown is the base frame plus 3.
						fr = (ms_iWingFrame >> 8) - 4;
						// Base frame per type: 9 uses 118, NINJA uses 152, 5 uses 100, BOSSSTG2
						// uses 129 and BOSSSTG3 uses 163. A type matching none of these tests
						// keeps 89.
						frame = 89;
						if (ms_iEnemy[i, 0] == 9)
						{
							frame = 118;
						}else if (ms_iEnemy[i, 0] == ENEMYTYPE_NINJA)
						{
							frame = 152;
						}else if (ms_iEnemy[i, 0] == 5)
						{
							frame = 100;
						}else if (ms_iEnemy[i, 0] == ENEMYTYPE_BOSSSTG2)
						{
							frame = 129;
						}else if (ms_iEnemy[i, 0] == ENEMYTYPE_BOSSSTG3){
							frame = 163;
						}
						scalex = 1.0f;
						// In the states tested here, the wings are scaled to 1.25 instead of 1.0.
						if ((ms_iEnemy[i, 0] == 5 && ms_iEnemy[i, 5] == 5) || (ms_iEnemy[i, 0] == ENEMYTYPE_BOSSSTG2 && ms_iEnemy[i, 5] == 6) || (ms_iEnemy[i, 0] == ENEMYTYPE_BOSSSTG3 && ms_iEnemy[i, 5] == 6))
						{
							scalex = 1.25f;
						}
						
						fr = frame + ((fr / 2) % 8);
						_g.setColor(0xffffffff);
						_g.setImageSize(scalex, scalex);
						// Sets the clip to 544 by 960 before the wing regions are drawn.
						_g.setClip(0, 0, 544, 960);
						// The same wing region is drawn twice at the same point. The second call
						// passes transform 2 and anchor 8 instead of 0 and 0. The body sprite is
						// drawn afterwards at scale 1.0, so it sits over the wings.
						_g.drawRegion(GfxManager.ms_vImages[GfxManager.SPRITE_DATA[fr][0]], GfxManager.SPRITE_DATA[fr][1], GfxManager.SPRITE_DATA[fr][2], GfxManager.SPRITE_DATA[fr][3], GfxManager.SPRITE_DATA[fr][4], 0, tx + 4 - GfxManager.SPRITE_DATA[fr][5], ty - GfxManager.SPRITE_DATA[fr][6], 0);
						_g.drawRegion(GfxManager.ms_vImages[GfxManager.SPRITE_DATA[fr][0]], GfxManager.SPRITE_DATA[fr][1], GfxManager.SPRITE_DATA[fr][2], GfxManager.SPRITE_DATA[fr][3], GfxManager.SPRITE_DATA[fr][4], 2, tx + 4 - GfxManager.SPRITE_DATA[fr][5], ty - GfxManager.SPRITE_DATA[fr][6], 8);
						_g.setImageSize(1.0f, 1.0f);
						GfxManager.DrawSprite(_g, ms_iEnemy[i, 9], tx, ty, ms_iEnemyTrans[i], 0, 0xffffffff);
					
						
					}else if (ms_iEnemy[i, 0] == 10)
					{
						GfxManager.DrawSprite(_g, ms_iEnemy[i, 9], tx, ty, ms_iEnemyTrans[i], 0, 0xffffffff);
						// Type 10 gets wing frames from base 118 only in states 0 and 2. They are
						// drawn 4 units left and right of the body, with transforms 2 and 0.
						if (ms_iEnemy[i, 5] == 0 || ms_iEnemy[i, 5] == 2)
						{
							int fr, frame;
							fr = (ms_iWingFrame >> 8) - 4;
							frame = 118;
							frame = frame + ((fr / 2) % 8);
							GfxManager.DrawSprite(_g, frame, tx-4, ty, 2, 0, 0xffffffff);
							GfxManager.DrawSprite(_g, frame, tx+4, ty, 0, 0, 0xffffffff);
						}
					}else if (ms_iEnemy[i, 0] == ENEMYTYPE_LIGHTBALL2A)
					{
						// In state 0 the sprite appears only when column 7 is even, so it blinks
						// on alternate counts.
						if (ms_iEnemy[i, 5] == 0)
						{
							if ((ms_iEnemy[i, 7] % 2) == 0)
							{
								GfxManager.DrawSpriteFlash(_g, ms_iEnemy[i, 9], tx, ty, ms_iEnemyTrans[i], 0.0f, new Sce.PlayStation.Core.Vector2(ms_fEnemySize[i], ms_fEnemySize[i]), 0, 0xffffffff, 0xffffffff);
							}
						}
						if (ms_iEnemy[i, 5] == 1)
						{
							// In state 1 a square pulses instead of a sprite. Its size adds column
							// 7 % 5 to the base size, and red and green step from 100 to 180 by 20
							// while blue stays 255. Example: a count of 7 gives a remainder of 2,
							// a colour of (140,140,255) and a size of renderX(base+2).
							int movex = renderX((ENEMY_DATA[ms_iEnemy[i, 0]][0] >> 8) + (ms_iEnemy[i, 7] % 5));
							_g.setColor(100+(((ms_iEnemy[i, 7] % 5) * 20)), 100+((ms_iEnemy[i, 7] % 5) * 20), 255);
							// When the hit flag in column 10 is 1, the square is drawn white once
							// and the flag is cleared. These types are excluded from the shared
							// flash at the end of the loop.
							if(ms_iEnemy[i, 10] == 1){
								_g.setColor(0xffffffff);
								ms_iEnemy[i, 10] = 0;
							}
							_g.fillRoundRect(tx-(movex>>1), ty-(movex>>1), movex, movex);
						}				
					}else if (ms_iEnemy[i, 0] == ENEMYTYPE_LIGHTBALL2B)
					{
						_g.setColor(100+(((ms_iEnemy[i, 7] % 5) * 20)), 100+((ms_iEnemy[i, 7] % 5) * 20), 255);
						if(ms_iEnemy[i, 10] == 1){
							_g.setColor(0xffffffff);
							ms_iEnemy[i, 10] = 0;
						} 
						int movex = renderX((ENEMY_DATA[ms_iEnemy[i, 0]][0] >> 8) + (ms_iEnemy[i, 7] % 5));
						// In state 1 the ball shrinks in step with column 7 and reaches zero size
						// at a count of 90. Example: movex 40 at a count of 45 becomes 40 -
						// 40*45/90 = 20.
						if (ms_iEnemy[i, 5] == 1)
						{
							movex = movex - (movex * (ms_iEnemy[i, 7]) / 90);
						}
						_g.setAlpha(255);
						_g.fillRoundRect(tx-(movex>>1), ty-(movex>>1), movex, movex);
					}else if (ms_iEnemy[i, 0] == ENEMYTYPE_LIGHTBALL3)
					{
						if (ms_iEnemy[i, 5] == 0)
						{
							if ((ms_iEnemy[i, 7] % 2) == 0)
							{
								GfxManager.DrawSpriteFlash(_g, ms_iEnemy[i, 9], tx, ty, ms_iEnemyTrans[i], 0.0f, new Sce.PlayStation.Core.Vector2(ms_fEnemySize[i], ms_fEnemySize[i]), 0, 0xffffffff, 0xffffffff);
							}
						}
						if (ms_iEnemy[i, 5] == 1)
						{
							int movex = renderX((ENEMY_DATA[ms_iEnemy[i, 0]][0] >> 8) + (ms_iEnemy[i, 7] % 5));
							_g.setColor(100+(((ms_iEnemy[i, 7] % 5) * 20)), 100+((ms_iEnemy[i, 7] % 5) * 20), 255);
							if(ms_iEnemy[i, 10] == 1){
								_g.setColor(0xffffffff);
								ms_iEnemy[i, 10] = 0;
							}
							_g.fillRoundRect(tx-(movex>>1), ty-(movex>>1), movex, movex);
						}
					}else{
						// Only sizes above 1.0 go through the scaled overload. Other sizes are
						// drawn at natural size.
						if (ms_fEnemySize[i] > 1.0f)
						{// DRAW ZOOM > 1.0f
							GfxManager.DrawSprite(_g, ms_iEnemy[i, 9], tx, ty, (int)ms_iEnemyTrans[i], 0.0f, new Vector2(ms_fEnemySize[i], ms_fEnemySize[i]), 0, 0xffffffff);
						}else{// DRAW NO ZOOM
							GfxManager.DrawSprite(_g, ms_iEnemy[i, 9], tx, ty, (int)ms_iEnemyTrans[i], 0, 0xffffffff);
						}
					}
					
					// Shared hit feedback for every type except the three light balls, which
					// handle column 10 in their own branches.
					if (ms_iEnemy[i, 0] != ENEMYTYPE_LIGHTBALL2A && ms_iEnemy[i, 0] != ENEMYTYPE_LIGHTBALL2B && ms_iEnemy[i, 0] != ENEMYTYPE_LIGHTBALL3){
						if (ms_iEnemy[i, 10] == 1)
						{
							// A pending hit flag in column 10 draws one white flash over the
							// sprite and is cleared, so each hit shows for one draw.
							GfxManager.DrawSpriteFlash(_g, ms_iEnemy[i, 9], tx, ty, (int)ms_iEnemyTrans[i], 0.0f, new Sce.PlayStation.Core.Vector2(ms_fEnemySize[i], ms_fEnemySize[i]), 0, 0xffffffff, 0xffffffff);
							ms_iEnemy[i, 10] = 0;
						}else{
							// Otherwise a red flash appears when column 8 is below half of
							// ENEMY_DATA[type][4], once every 15 frames (frame % 15 == 0). Below a
							// quarter it also fires at frame % 15 == 7, giving two pulses per 15
							// frames.
							if ((ms_iEnemy[i, 8] < ENEMY_DATA[ms_iEnemy[i, 0]][4] >> 1 && AppMain.ms_iFrame % 15 == 0) || (ms_iEnemy[i, 8] < ENEMY_DATA[ms_iEnemy[i, 0]][4] >> 2 && AppMain.ms_iFrame % 15 == 7))
							{
								GfxManager.DrawSpriteFlash(_g, ms_iEnemy[i, 9], tx, ty, (int)ms_iEnemyTrans[i], 0.0f, new Sce.PlayStation.Core.Vector2(ms_fEnemySize[i], ms_fEnemySize[i]), 0, 0xffff0000, 0xffffffff);
							}
						}
					}
				}
			}
		}
		
// ###################################################################################################################################################
// ###################################################################################################################################################
		
        static void InitBullet(int _iKey, int _iType, int _iPower, int _iX, int _iY, int _iIncX, int _iIncY)
        {
           // Takes the first inactive slot. If all MAX_BULLETS slots are busy, the shot is dropped
           // without any signal.
           for (int i = 0; i < MAX_BULLETS; i ++)
            {
                if (!ms_bBulletActive[i])
                {
                	// Column layout used throughout: 7 key (0 moving shot, 1 beam), 0 type, 6
                	// power, 1 and 2 position, 3 and 4 step per frame, 5 age counter.
                	ms_Bullet[i, 7] = _iKey;
                    ms_Bullet[i, 0] = _iType;
                    ms_Bullet[i, 6] = _iPower;
                    ms_Bullet[i, 1] = _iX;
                    ms_Bullet[i, 2] = _iY;
                    ms_Bullet[i, 3] = _iIncX;
                    ms_Bullet[i, 4] = (_iIncY * STGCLEAR_TRANSITION_FRAMES) / STGCLEAR_TRANSITION_FRAMES;
                    ms_Bullet[i, 5] = 0;
                    ms_bBulletActive[i] = true;
                    break;
                }
            }
        }
	
// ###################################################################################################################################################
		
		static void RunBullets()
		{
			int i = 0;
			while (i < MAX_BULLETS)
			{
				if (ms_bBulletActive[i])
				{
					// A key 0 shot moves by its step each call and is freed once its Y drops below
					// 0.
					if(ms_Bullet[i, 7] == 0){
						ms_Bullet[i, 2] += ms_Bullet[i, 4];
						ms_Bullet[i, 1] += ms_Bullet[i, 3];
						
						if (ms_Bullet[i, 2] < 0)
						{
							ms_bBulletActive[i] = false;
						}
					}
					
					// A key 1 beam ages by one each call. It lasts only while fire is held
					// (ms_iHeldFireFrame nonzero) and the character is not in state 5.
					if(ms_Bullet[i, 7] == 1){
						ms_Bullet[i, 5] ++;
						if (ms_iHeldFireFrame == 0 || ms_iCharState == 5)
						{
							ms_bBulletActive[i] = false;
						}else if (ms_Bullet[i, 0] == 2 || ms_Bullet[i, 0] == 1)
						{
							// For types 1 and 2, the beam tip follows the character's X and climbs
							// with a Y step that grows by CHAR_INTRO_INCY each call. After n calls
							// the tip has risen by n times the initial step plus
							// CHAR_INTRO_INCY*n*(n+1)/2. It is clamped at 0. A type 0 beam keeps
							// its initial tip position.
							ms_Bullet[i, 1] = ms_iCharX;
							ms_Bullet[i, 4] += CHAR_INTRO_INCY;
							ms_Bullet[i, 2] -= ms_Bullet[i, 4];
							if (ms_Bullet[i, 2] < 0)
							{
								ms_Bullet[i, 2] = 0;
							}
						}
					}
				}
				i ++;
			}
		}
		
// ###################################################################################################################################################
// ###################################################################################################################################################
		
		static void DrawBullets(Graphics _g)
		{
			int x, y, gx, gy, sizex, sizey, tamx, tamx1, tamx2, tamx23, tamy, tamy1;
			int thick;
			int rad;
			
			for (int i = 0; i < MAX_BULLETS; i ++)
			{
				if (ms_bBulletActive[i])
				{
					x = renderX(ms_Bullet[i, 1] >> 8);
					y = renderY(ms_Bullet[i, 2] >> 8);
					
					if(ms_Bullet[i, 7] == 0){
						switch(ms_Bullet[i, 0])
						{
						case 0:
							int fx = 0;
							// Type 0 draws power+1 parallel bars spaced BULLET_DISTX apart. The
							// first bar is offset by power*BULLET_DISTX2, so power 2 gives three
							// bars.
							sizey = renderY(4 + ms_Bullet[i, 6]);
							tamy = renderY(ms_Bullet[i, 6]);
							for (int a = 0; a < ms_Bullet[i, 6] + 1; a ++)
							{
								fx = 1 - (ms_Bullet[i, 6] * BULLET_DISTX2) + (a * BULLET_DISTX);
								_g.fillShadedRect(x - fx, y, BULLET_SIZEX, sizey, BULLET_COLOR[ms_Bullet[i, 0]][0], BULLET_COLOR[ms_Bullet[i, 0]][2]);
							}
							break;
						case 1:
							// Type 1 is an outer rounded box in colour 2 with an inner one in
							// colour 0, both centred on the shot. At power 1 the outer box is
							// renderX(20) by renderY(6) and the inner one is renderX(12) by
							// renderY(4).
							tamx2 = renderX((4 + ms_Bullet[i, 6]) << 2);
							tamy1 = renderY((2 + ms_Bullet[i, 6]) << 1);
							_g.setColor(BULLET_COLOR[ms_Bullet[i, 0]][2]);
							_g.fillRoundRect(x-(tamx2 >> 1), y-(tamy1 >> 1), tamx2, tamy1);
							tamx2 = renderX((2 + ms_Bullet[i, 6]) << 2);
							tamy1 = renderY((1 + ms_Bullet[i, 6]) << 1);
							_g.setColor(BULLET_COLOR[ms_Bullet[i, 0]][0]);
							_g.fillRoundRect(x-(tamx2 >> 1), y-(tamy1 >> 1), tamx2, tamy1);
							break;
						case 2:
							// Type 2 stacks three centred boxes, shrinking from colour 2 through
							// colour 1 to colour 0. At power 2 the middle width is renderX(1+2+1)
							// = renderX(4).
							tamx1 = renderX((1 + ms_Bullet[i, 6]) << 1);
							tamy = renderY((1 + ms_Bullet[i, 6]) << 2);
							_g.setColor(BULLET_COLOR[ms_Bullet[i, 0]][2]);
							_g.fillRoundRect(x-(tamx1 >> 1), y-(tamy >> 1), tamx1, tamy);
							tamx23 = renderX(1 + (ms_Bullet[i, 6] + ((1 + ms_Bullet[i, 6]) >> 1)));
							tamy = renderY((1 + ms_Bullet[i, 6]) << 1);
							_g.setColor(BULLET_COLOR[ms_Bullet[i, 0]][1]);
							_g.fillRoundRect(x-(tamx23 >> 1), y-(tamy >> 1), tamx23, tamy);
							tamx1 = renderX(1 + (ms_Bullet[i, 6]));
							tamy = renderY(1 + (ms_Bullet[i, 6]));
							_g.setColor(BULLET_COLOR[ms_Bullet[i, 0]][0]);
							_g.fillRoundRect(x-(tamx1 >> 1), y-(tamy >> 1), tamx1, tamy);
							break;
						}
					}else if(ms_Bullet[i, 7] == 1)
					{
						// Beams are drawn from the character's rendered position (gx, gy) up to
						// the stored tip.
						gx = renderX(ms_iCharX >> 8);
						gy = renderY(ms_iCharY >> 8);


						switch(ms_Bullet[i, 0])
						{
						case 0:
							rad = 8;
							// While the beam's age is below ENEMYTYPE_3ITEMZAKO, three thunder
							// lines form a triangle: left point to apex, right point to apex, and
							// left to right.
							if (ms_Bullet[i, 5] < ENEMYTYPE_3ITEMZAKO)
							{
								gx = renderX(ms_iCharX >> 8);
								gy = renderY(ms_iCharY >> 8);
								int bossdist = renderX(BOSS_GAUGE_X);
								int bosstall = renderY(60);
								GfxManager.DrawThunder(_g, gx-bossdist, gy, gx, gy-bosstall, 1 + (ms_iCharPowUps >> 1), 3, BULLET_COLOR[ms_Bullet[i, 0]][0]);
								GfxManager.DrawThunder(_g, gx+bossdist, gy, gx, gy-bosstall, 1, 3, BULLET_COLOR[ms_Bullet[i, 0]][0]);
								GfxManager.DrawThunder(_g, gx-bossdist, gy, gx+bossdist, gy, 1 + (ms_iCharPowUps >> 1), 3, BULLET_COLOR[ms_Bullet[i, 0]][0]);
							}else{
								// Every 8th frame a white overlay is drawn with alpha 40 plus 20
								// per power-up, and the alpha is restored to 255 afterwards.
								if (AppMain.ms_iFrame % 8 == 0)
								{
									_g.setColor(0xffffffff);
									_g.setAlpha(40 + (ms_iCharPowUps * 20));
									_g.fillRect(0, 0, CIRCLE_SMALL, 960);
									_g.setAlpha(255);
								}
								if (ms_iNearestEnemy == -1)
								{
									// With no nearest enemy (index -1), the bolt goes straight up
									// to Y -10. Its radius comes from the character's height: a
									// pixel Y of 260 gives 1 + 10 = 11.
									rad = 1 + ((ms_iCharY>>8)/26);
									// Every 20 frames a new bolt shape is set and sound 8 is
									// played.
									if (AppMain.ms_iFrame % 20 == 0)
									{
										GfxManager.SetThunder2(gx, gy, gx, -10, rad);
										SndManager.PlayFX(8, false);
									}
									// One extra strand is drawn per power-up: indices 0 and 2 use
									// colour 2 of this type, and indices 1 and 3 use
									// BULLET_COLOR[2][1]. With 3 power-ups that makes two strands
									// of the first colour and one of the second. The core strand
									// on top is 1 + powerups/2 wide.
									for (int b = 0; b < ms_iCharPowUps; b ++)
										if (b == 0 || b == 2)
											GfxManager.DrawThunder2(_g, gx, gy, gx, -10, 1, rad, BULLET_COLOR[ms_Bullet[i, 0]][2], 27);
									for (int b = 0; b < ms_iCharPowUps; b ++)
										if (b == 1 || b == 3)
											GfxManager.DrawThunder2(_g, gx, gy, gx, -10, 1, rad, BULLET_COLOR[2][1], 27);
									
									GfxManager.DrawThunder2(_g, gx, gy, gx, -10, 1 + (ms_iCharPowUps>>1), rad, BULLET_COLOR[ms_Bullet[i, 0]][0], 10);
								}else{
									int enemyx = renderX(ms_iEnemy[ms_iNearestEnemy, 1] >> 8);
									int enemyy = renderY(ms_iEnemy[ms_iNearestEnemy, 2] >> 8);
									// When an enemy is targeted, the radius comes from the
									// distance to it instead: a pixel distance of 130 gives 1 + 5
									// = 6.
									int erg = get_dist(ms_iCharX, ms_iEnemy[ms_iNearestEnemy, 1], ms_iCharY, ms_iEnemy[ms_iNearestEnemy, 2]);
									rad = 1 + ((erg >> 8)/26);
									if (AppMain.ms_iFrame % 20 == 0){
										GfxManager.SetThunder2(gx, gy, enemyx, enemyy, rad);
										SndManager.PlayFX(8, false);
									}
									for (int b = 0; b < ms_iCharPowUps; b ++)
										if (b == 0 || b == 2)
											GfxManager.DrawThunder2(_g, gx, gy, enemyx, enemyy, 1, rad, BULLET_COLOR[ms_Bullet[i, 0]][2], 27);
									for (int b = 0; b < ms_iCharPowUps; b ++)
										if (b == 1 || b == 3)
											GfxManager.DrawThunder2(_g, gx, gy, enemyx, enemyy, 1, rad, BULLET_COLOR[2][1], 27);
									GfxManager.DrawThunder2(_g, gx, gy, enemyx, enemyy, 1 + (ms_iCharPowUps >>1), rad, BULLET_COLOR[ms_Bullet[i, 0]][0], 10);
								}
							}
							break;
						case 2://BULLETTYPE_FLAMES:
							// The age column sets the flame width. Once it passes
							// ENEMYTYPE_3ITEMZAKO + power*4 it drops back to ENEMYTYPE_LIGHTBALL2A
							// + power*4, so the width keeps cycling while fire is held.
							if (ms_Bullet[i, 5] > (ENEMYTYPE_3ITEMZAKO + (ms_Bullet[i, 6] * 4)))
							{
								ms_Bullet[i, 5] = ENEMYTYPE_LIGHTBALL2A + (ms_Bullet[i, 6] * 4);
							}
							// Three nested columns run from the tip down to the character, each
							// capped by a rounded blob at the character. The colour index shifts
							// with frame % 3, so the layers flicker.
							tamx = renderX(ms_Bullet[i, 5]);
							tamy = renderY((6 + ms_Bullet[i, 5]) << 1);
							_g.setColor(BULLET_COLOR[ms_Bullet[i, 0]][2 + (AppMain.ms_iFrame % 3)]);
							_g.fillRect(gx-(tamx >> 1), y, tamx, gy-y);
							_g.fillRoundRect(gx-(tamy >> 1), gy-(tamy >> 1), tamy, tamy);
							tamx = renderX(ms_Bullet[i, 5] - (ms_Bullet[i, 5] >> 2));
							_g.setColor(BULLET_COLOR[ms_Bullet[i, 0]][1 + (AppMain.ms_iFrame % 3)]);
							_g.fillRect(gx-(tamx >> 1), y, tamx, gy-y);
							_g.fillRoundRect(gx-(tamy >> 2), gy-(tamy >> 2), tamy >> 1, tamy >> 1);
							tamx = renderX(ms_Bullet[i, 5] >> 1);
							tamy = renderY(ms_Bullet[i, 5] << 1);
							_g.setColor(BULLET_COLOR[ms_Bullet[i, 0]][(AppMain.ms_iFrame % 3)]);
							_g.fillRect(gx-(tamx >> 1), y, tamx, gy-y);
							_g.fillRoundRect(gx-(tamy >> 1), gy-(tamy >> 1), tamy, tamy);
							
							thick = Game.Rand(512, 1024);
							// Walks from the tip to the character in steps of 1280, which is 5
							// pixels in fixed point. At each step there is a 1 in 60 chance of a
							// spark on the left edge and another independent roll for a spark on
							// the right edge.
							for(int yh = ms_Bullet[i, 2]; yh < ms_iCharY;yh+=1280)
							{
								if(Game.Rand(60) == 0)
								{
									GfxManager.InsertParticle(ms_iCharX - ((ms_Bullet[i, 5] / 2)<<8), yh, -CHAR_INTRO_INCY, -CHAR_INTRO_INCY, ENEMYTYPE_BIGSHIP3A, ENEMYTYPE_BIGSHIP3A, thick, thick, ENEMYTYPE_3ITEMZAKO, BULLET_COLOR[ms_Bullet[i, 0]][1+(AppMain.ms_iFrame % 3)], 0);
								}
								if(Game.Rand(60) == 1)
								{
									GfxManager.InsertParticle(ms_iCharX + ((ms_Bullet[i, 5] / 2)<<8), yh, CHAR_INTRO_INCY, -CHAR_INTRO_INCY, -ENEMYTYPE_BIGSHIP3A, ENEMYTYPE_BIGSHIP3A, thick, thick, ENEMYTYPE_3ITEMZAKO, BULLET_COLOR[ms_Bullet[i, 0]][1+(AppMain.ms_iFrame % 3)], 0);
								}
							}
							break;
						case 1://BULLETTYPE_TOURNADE:
							int num, left, tam, almostx, almosty, slicey;
							
							// One slice is drawn for each TOURNADE_SLICE_DISTY of height between
							// character and tip. Slice t widens with t and with power: at t 3 and
							// power 3, almostx = 3+9+3 = 15.
							for (int t = 1; t < ((gy - y) / TOURNADE_SLICE_DISTY) + 1; t ++)
							{
								almostx = t + 9 + (ms_Bullet[i, 6] * t / 3);
								// Subtracting (frame*6) modulo the slice spacing scrolls the
								// slices upward, and the TOURNADE_INC_X lookup, indexed by frame +
								// t, makes each slice wobble sideways.
								almosty = (t * TOURNADE_SLICE_DISTY) - ((AppMain.ms_iFrame*6) % TOURNADE_SLICE_DISTY);
								tam = renderX(almostx);
								sizex = tam >> 1;
								left = (gx - tam) + (TOURNADE_INC_X[(AppMain.ms_iFrame + t) % TOURNADE_INC_X.Length] << 1);
								slicey = gy - almosty;
								_g.setColor(BULLET_COLOR[ms_Bullet[i, 0]][2]);
								_g.fillRect(left + sizex, slicey-3, sizex, TOURNADE_SLICE_DISTY);
								_g.setColor(BULLET_COLOR[ms_Bullet[i, 0]][3]);
								// Alpha falls by 8 for each slice, so higher slices fade.
								_g.setAlpha(250 - (t << 3));
								_g.fillRect(left + tam, slicey-3, sizex, TOURNADE_SLICE_DISTY);
								
								// num advances with both frame and slice, so each slice's three
								// arcs start at different, rotating angles.
								num = (t + AppMain.ms_iFrame) * ENEMYTYPE_BIGSHIP3B;
								_g.setColor(BULLET_COLOR[ms_Bullet[i, 0]][0]);
								_g.setAlpha(GAMEOVER_STEPS);
								_g.drawArc(left + tam, slicey, tam<<1, ENEMYTYPE_LIGHTBALL2A, (num+PROGRESSBAR_Y) % PROGRESSBAR_Y, GAMEOVER_STEPS);
								
								_g.setAlpha(215);
								_g.drawArc(left + tam-3, slicey-3, (tam<<1)+6, ENEMYTYPE_BIGSHIP3B, (num+270) % PROGRESSBAR_Y, GAMEOVER_STEPS);
								
								_g.drawArc(left + tam-6, slicey-6, (tam<<1)+ENEMYTYPE_LIGHTBALL2A, 24, (num+GAMEOVER_STEPS) % PROGRESSBAR_Y, GAMEOVER_STEPS);
								
								// Each slice has a 1 in 30 chance of a spark to the left and a
								// separate 1 in 30 roll for one to the right, spawned at the
								// slice's offset from the character.
								if(Game.Rand(30) == 0)
								{
									thick = Game.Rand(512, 1024);
									GfxManager.InsertParticle(ms_iCharX + (almostx << 8), ms_iCharY - (almosty << 8), -(Game.Rand(CHAR_INTRO_INCY, 512)),
									-(Game.Rand(CHAR_INTRO_INCY, 512)), -50, 0, thick, thick,STGCLEAR_TRANSITION_FRAMES
									, BULLET_COLOR[ms_Bullet[i, 0]][1+(AppMain.ms_iFrame % 3)], 0);
								}
								if(Game.Rand(30) == 1)
								{
									thick = Game.Rand(512, 1024);
									GfxManager.InsertParticle(ms_iCharX + (almostx << 8), ms_iCharY - (almosty << 8), Game.Rand(CHAR_INTRO_INCY, 512),
									-(Game.Rand(CHAR_INTRO_INCY, 512)), 50, 0, thick, thick,STGCLEAR_TRANSITION_FRAMES
									, BULLET_COLOR[ms_Bullet[i, 0]][1+(AppMain.ms_iFrame % 3)], 0);
								}
							}
							break;
						}
					}
				}
			}
		}
		
// ###################################################################################################################################################
// ###################################################################################################################################################
		
		static void InitEnemyBullet(int _iTipo, int _iX, int _iY, int _iInc, bool _bAiMing, double _dAngle)
		{
			// Enemy shots are not created unless the character is both vulnerable and shooting.
			if (!ms_bCharVulnerable || !ms_bCharShooting)
				return;
			
			// Uses the first free slot of MAX_ESHOOTS. When none is free, the shot is dropped.
			for (int i = 0; i < MAX_ESHOOTS; i ++)
			{
				if (!ms_bEBulletActive[i])
				{
					ms_EBullet[i, 0] = _iTipo;
					ms_EBullet[i, 1] = _iX;
					ms_EBullet[i, 2] = _iY;
					ms_EBullet[i, 5] = 0;
					ms_EBulletAngle[i] = _dAngle;

					if (_bAiMing)
					{
						// When aiming, the given angle is an offset added to get_angle for the
						// spawn point.
						ms_EBulletAngle[i] = get_angle(_iX, _iY) + _dAngle;
					}
					// The angle is cut to whole degrees before conversion, and the step is cos and
					// sin times the speed, truncated toward zero. Example: at 90 degrees and a
					// speed of 512, the X step is 0 and the Y step is 512.
					double _dRad = FMath.Radians((int)ms_EBulletAngle[i]);
					ms_EBullet[i, 3] = (int)(Math.Cos(_dRad) * _iInc);
					ms_EBullet[i, 4] = (int)(Math.Sin(_dRad) * _iInc);
					ms_bEBulletActive[i] = true;
					ms_bEBulletDestroyed[i] = false;
					break;
				}
			}
		}
		
// ###################################################################################################################################################
		
		static void RunEnemyBullets()
		{
			for (int i = 0; i < MAX_ESHOOTS; i ++)
			{
				if (ms_bEBulletActive[i])
				{
					// Column 5 counts the calls since the shot was created or destroyed.
					ms_EBullet[i, 5] ++;
					if (!ms_bEBulletDestroyed[i])
					{
						// A live shot moves one step. It is freed once its pixel Y leaves 0 to
						// 420, or its pixel X drops below -32 or goes above EXPSIZE_BIG_1.
						ms_EBullet[i, 1] += ms_EBullet[i, 3];
						ms_EBullet[i, 2] += ms_EBullet[i, 4];
						if ((ms_EBullet[i, 2] >> 8) < 0 || (ms_EBullet[i, 2] >> 8) > 420 || (ms_EBullet[i, 1] >> 8) < -32 || (ms_EBullet[i, 1] >> 8) > EXPSIZE_BIG_1)
						{
							ms_bEBulletActive[i] = false;
						}
					}else{
						// A destroyed shot stays where it is and frees its slot when its counter
						// reaches EBULLET_SIZE.
						if (ms_EBullet[i, 5] == EBULLET_SIZE)
							ms_bEBulletActive[i] = false;
					}
				}
			}
		}
		
// ###################################################################################################################################################
// ###################################################################################################################################################
	}
}
