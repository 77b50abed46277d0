/*
 * Runs three fixed pools of 32 short-lived effects: explosions, additive light sprites and
 * floating score numbers. Each pool has an Init that fills the first free slot, a Run that steps
 * every active slot, and a Draw that renders it, all sharing static arrays. Positions are kept in
 * 1/256-pixel units and turned into screen coordinates with renderX/renderY after a shift right by
 * 8. The stage-clear screen, the high-score insertion and the loader for enemy spawn data are also
 * here.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using java.io;
using javax.microedition;
using javax.microedition.lcdui;

namespace WingWarriors
{
	partial class ModeGame
	{
		//--------------- EXPLOSION
		private static void InitExplosion(int _iX, int _iY, int _iIncX, int _iIncY, int _iSize, int _iDelay, int _iType)
		{
			// Takes the first free slot of the 32. If every slot is in use, the request is dropped
			// without any effect.
			for (int i = 0; i < 32; i++)
			{
				if (!ms_bExplossionActive[i])
				{
					ms_Explossion[i, 0] = _iX;
					ms_Explossion[i, 1] = _iY;
					// Positions are read back with >>8 when drawn, so they are in 1/256 pixel. The
					// increments are shifted here to match, so an _iIncX of 2 moves 2 whole pixels
					// per step.
					ms_Explossion[i, 2] = _iIncX << 8;
					ms_Explossion[i, 3] = _iIncY << 8;
					// Field 5 keeps the starting size for the shrink formula in RunExplosion, and
					// field 6 holds the current size.
					ms_Explossion[i, 5] = _iSize;
					ms_Explossion[i, 6] = _iSize;
					// Field 4 is the step counter, starting at 1. It drives the size, the colour,
					// the angle, the fade and the sprite frame.
					ms_Explossion[i, 4] = 1;
					ms_Explossion[i, 7] = 0xFFFFEE;
					// Field 8 is a delay during which the slot neither moves nor draws. Field 9
					// selects the type.
					ms_Explossion[i, 8] = _iDelay;
					ms_Explossion[i, 9] = _iType;
					
					// Only type 0 reads this timestamp, to advance one step per 100 ms.
					ms_lExplossionTime[i] = java.lang.System.currentTimeMillis();
					if (_iType == 0)
					{
						float _i1, _i2;
						_i1 = (float)ms_Explossion[i, 6];
						_i2 = (float)GfxManager.ms_iGfxData[30, 1];
						// Scale factor is the wanted size divided by the value stored for image
						// 30. A size of 64 against a stored 32 gives 2.0.
						ms_fExplossion[i, 0] = _i1 / _i2;
					}
					else if (_iType == 2)
					{
						float _i1, _i2;
						_i1 = (float)ms_Explossion[i, 6];
						_i2 = (float)GfxManager.ms_iGfxData[31, 1];
						ms_fExplossion[i, 0] = _i1 / _i2;
					}
					else if (_iType == 1)	// HEXAG
					{
						// Type 1 is a plain red square that starts at half the given size and
						// needs no scale factor.
						ms_Explossion[i, 7] = 0xEE0000;
						ms_Explossion[i, 6] = _iSize / 2;
					}
								
					// The slot is marked active only after its fields are set. The break makes one
					// call fill one slot.
					ms_bExplossionActive[i] = true;
					break;
				}
			}			
		}
		
		private static void RunExplosion()
		{
			for (int i = 0; i < 32; i++)
			{
				if (ms_bExplossionActive[i])
				{
					if (ms_Explossion[i, 8] > 0)
					{
						ms_Explossion[i, 8]--;
					}
					else
					{
						// The size shrinks linearly: with base 60, step 3 gives 60 - 30 = 30 and
						// step 6 gives 0. Later steps go negative.
						ms_Explossion[i, 6] = ms_Explossion[i, 5] - ((ms_Explossion[i, 5] * ms_Explossion[i, 4]) / 6);
						if (ms_Explossion[i, 9] == 0)
						{
							// For type 0 the colour fades with the step. Step 3 gives red 155,
							// green 130 and blue 105, packed as 0x9B8269.
							ms_Explossion[i, 7] = (((255 - ((200 * ms_Explossion[i, 4]) / 6)) << 16) | 
													((255 - ((250 * ms_Explossion[i, 4]) / 6)) << 8) | 
													(200 - ((190 * ms_Explossion[i, 4]) / 6)));
						}
						ms_Explossion[i, 0] += ms_Explossion[i, 2];
						ms_Explossion[i, 1] += ms_Explossion[i, 3];
						
						// Types 1 and 2 advance one step per call and end at steps 20 and 40.
						if (ms_Explossion[i, 9] == 1)
						{
							ms_Explossion[i, 4]++;
							if (ms_Explossion[i, 4] >= 20)
								ms_bExplossionActive[i] = false;
						}
						else if (ms_Explossion[i, 9] == 2)
						{
							ms_Explossion[i, 4]++;
							if (ms_Explossion[i, 4] >= 40)
								ms_bExplossionActive[i] = false;
						}
						else
						{
							// Type 0 advances by time instead, so it shows steps 1 to 5 and ends
							// on reaching 6.
							if ((java.lang.System.currentTimeMillis() - ms_lExplossionTime[i]) > 100)
							{
								ms_Explossion[i, 4]++;
								ms_lExplossionTime[i] = java.lang.System.currentTimeMillis();
								if (ms_Explossion[i, 4] >= 6)
								{
									ms_bExplossionActive[i] = false;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws in two passes, so type 2 lies beneath types 0 and 1.
		/// </summary>
		private static void DrawExplosion(Graphics _g)
		{
			int _iX, _iY;
			for (int i = 0; i < 32; i++)
			{
				if (ms_bExplossionActive[i])
				{
					if (ms_Explossion[i, 9] == 2)
					{
						_iX = renderX(ms_Explossion[i, 0] >> 8);
						_iY = renderY(ms_Explossion[i, 1] >> 8);
						
						// The delay is also counted down here and in the second pass, as well as
						// in RunExplosion. One frame can lower a type 2 delay by three and the
						// others by two.
						if (ms_Explossion[i, 8] > 0)
						{
							ms_Explossion[i, 8]--;
						}
						else
						{
							// The step is used as the angle. Alpha falls from 255 to 0 over 40
							// steps; step 20 gives 128.
							_g.setImageAngle(ms_Explossion[i, 4]);
							_g.setImageSize(ms_fExplossion[i, 0], ms_fExplossion[i, 0]);
							_g.setAlpha(255 - ((255 * ms_Explossion[i, 4]) / 40));
							_g.drawImage(GfxManager.ms_vImages[31], _iX, _iY, Graphics.HCENTER | Graphics.VCENTER);
							
							// Resets the angle and size so that later draws do not inherit this
							// explosion's transform.
							_g.setImageAngle(0);
							_g.setImageSize(256, 256);
							
							_g.setAlpha(255);
							_g.setAlpha(255);
							// Draws a rounded square of the current size in the colour from field
							// 7, centred on the point.
							_g.setColor(255, (ms_Explossion[i, 7] >> 16) & 0xFF, (ms_Explossion[i, 7] >> 8) & 0xFF, (ms_Explossion[i, 7]) & 0xFF);
							_g.fillRoundRect(_iX - (ms_Explossion[i, 6] >> 1), _iY - (ms_Explossion[i, 6] >> 1), ms_Explossion[i, 6], ms_Explossion[i, 6]);
						}
					}
				}
			}

			for (int i = 0; i < 32; i++)
			{
				if (ms_bExplossionActive[i])
				{
					_iX = renderX(ms_Explossion[i, 0] >> 8);
					_iY = renderY(ms_Explossion[i, 1] >> 8);
					
					if (ms_Explossion[i, 8] > 0)
					{
						ms_Explossion[i, 8]--;
					}
					else
					{
						// Type 1 is drawn only while its shrinking size stays above zero.
						if (ms_Explossion[i, 9] == 1)
						{
							// HEXAG
							if (ms_Explossion[i, 6] > 0)
							{
								_g.setColor(ms_Explossion[i, 7]);
								_g.fillRoundRect(_iX - (ms_Explossion[i, 6] >> 1), _iY - (ms_Explossion[i, 6] >> 1), ms_Explossion[i, 6], ms_Explossion[i, 6]);
							}
						}
						else if (ms_Explossion[i, 9] == 0)
						{
							// Type 2 was drawn in the first pass; only type 0 uses the cells of
							// image 30.
							_g.setImageAngle(ms_Explossion[i, 4]);
							_g.setImageSize(ms_fExplossion[i, 0], ms_fExplossion[i, 0]);
							_g.setBlendMode(Graphics.BM_ADDITIVE);
							// Row 183 + step of SPRITE_DATA gives the source rectangle in its
							// columns 1 to 4, so steps 1 to 5 use rows 184 to 188. This sprite is
							// drawn additively.
							_g.drawRegion(GfxManager.ms_vImages[30], 
								GfxManager.SPRITE_DATA[183 + ms_Explossion[i, 4]][1], GfxManager.SPRITE_DATA[183 + ms_Explossion[i, 4]][2], 
								GfxManager.SPRITE_DATA[183 + ms_Explossion[i, 4]][3], GfxManager.SPRITE_DATA[183 + ms_Explossion[i, 4]][4], 0, _iX, _iY, Graphics.HCENTER | Graphics.VCENTER);
							
							_g.setImageAngle(0);
							_g.setImageSize(256, 256);
							
							// Puts the normal alpha blending back for later draws.
							_g.setBlendMode(Graphics.BM_ALPHA);
						}
					}
				}
			}
		}
		
		//--------------- LIGHT
		private static void InitLight(int _iX, int _iY, int _iIncX, int _iIncY, int _iAlpha, uint _iColor)
		{
			// Same first-free-slot scan as the explosions; a full pool drops the request.
			for (int i = 0; i < 32; i++)
			{
				if (!ms_bLightActive[i])
				{
					ms_iLight[i, 0] = _iX;
					ms_iLight[i, 1] = _iY;
					// Unlike the explosions, these increments are stored unshifted, so they are
					// already in 1/256 pixel.
					ms_iLight[i, 2] = _iIncX;
					ms_iLight[i, 3] = _iIncY;
					ms_iLight[i, 4] = _iAlpha;
					ms_iLightColor[i] = _iColor;
					ms_bLightActive[i] = true;
					break;
				}
			}
		}
		
		private static void RunLight()
		{
			for (int i = 0; i < 32; i++)
			{
				if (ms_bLightActive[i])
				{
					ms_iLight[i, 0] += ms_iLight[i, 2];
					ms_iLight[i, 1] += ms_iLight[i, 3];
					// Alpha falls by 10 per call. A slot that starts at 100 is freed on its 10th
					// call, when alpha reaches 0.
					ms_iLight[i, 4] -= 10;
					if (ms_iLight[i, 4] < 10)
						ms_bLightActive[i] = false;
				}
			}
		}
		
		private static void DrawLight(Graphics _g)
		{
			for (int i = 0; i < 32; i++)
			{
				if (ms_bLightActive[i])
				{
					int _iX = renderX(ms_iLight[i, 0] >> 8);
					int _iY = renderY(ms_iLight[i, 1] >> 8);
					// Additive blend with a colour tint; the blend and the white tint are restored
					// afterwards so later images are unaffected.
					_g.setBlendMode(Graphics.BM_ADDITIVE);
					_g.setImageColor(ms_iLightColor[i]);
					_g.setAlpha(ms_iLight[i, 4]);
					_g.drawImage(GfxManager.ms_vImages[28], _iX, _iY, Graphics.HCENTER | Graphics.VCENTER);
					_g.setBlendMode(Graphics.BM_ALPHA);
					_g.setImageColor(0xFFFFFFFF);
				}
			}
		}
		
		private static void DrawStageClear(Graphics _g, bool _bDrawScores, int _iAlpha)
		{
			// _iAlpha goes into the top byte of both colours. These packed values are used only by
			// fillShadedRect.
			uint _iRealColor1 = (uint)((_iAlpha << 24) | STGCLEAR_COLOR1);
			uint _iRealColor2 = (uint)((_iAlpha << 24) | STGCLEAR_COLOR2);

			int _iColor, _i;
			
			int _iHeight = 61;
			// When partly transparent, 16 bands of 61 px (976 px, covering 960) are filled. Their
			// blend weight _i << 4 runs from 0 to 240. At full alpha a single shaded rectangle is
			// drawn.
			if (_iAlpha < 255)
			{
				for (_i = 0; _i < 16; _i++)
				{
					_iColor = Graphics.GetBlendedColor(STGCLEAR_COLOR1, STGCLEAR_COLOR2, _i << 4);
					_g.setColor(_iColor);
					_g.setAlpha(_iAlpha);
					_g.fillRect(0, _i * _iHeight, 960, _iHeight);
				}
			}
			else
			{
				_g.fillShadedRect(0, 0, CIRCLE_SMALL, 960, _iRealColor1, _iRealColor2);
			}
			
			// The offset cycles from 0 to STGCLEAR_TRIANGLESIZE - 1 with the frame counter, so the
			// triangles slide and wrap.
			int _iScroll = AppMain.ms_iFrame % STGCLEAR_TRIANGLESIZE;
			// Runs one triangle past 960 so the strip stays covered while shifted. The weight
			// ((_iScroll + _i) << 8) / (960 + _iScroll) grows from 0 toward 256 along it.
			for (_i = 0; _i < 960 + STGCLEAR_TRIANGLESIZE; _i += STGCLEAR_TRIANGLESIZE)
			{
				_g.setColor((uint)((_iAlpha << 24) | Graphics.GetBlendedColor(STGCLEAR_COLOR2, STGCLEAR_COLOR1, (((_iScroll + _i) << 8) / (960 + _iScroll)))));
				_g.fillTriangle(34, _iScroll - STGCLEAR_TRIANGLESIZE + _i, 194, _iScroll - CLEAR_TXT_MARGIN + _i, 34, _iScroll + _i); 
			}
			
			// The second strip, at x 350 to 510, moves the opposite way with the blend reversed.
			for (_i = 0; _i < 960 + STGCLEAR_TRIANGLESIZE; _i += STGCLEAR_TRIANGLESIZE)
			{
				_g.setColor((uint)((_iAlpha << 24) | Graphics.GetBlendedColor(STGCLEAR_COLOR1, STGCLEAR_COLOR2, (((_iScroll + _i) << 8) / (960 + _iScroll)))));
				_g.setAlpha(_iAlpha);
				_g.fillTriangle(350, (960 + STGCLEAR_TRIANGLESIZE / 2) - _i - _iScroll, 510, 960 - _i - _iScroll, 510, (960 + STGCLEAR_TRIANGLESIZE) - _i - _iScroll); 
			}
			
			int _iBarY;
			int _iTmpHeight;
			if (_bDrawScores)
			{
				_iBarY = PROGRESSBAR_SIZEY;
				// The bars grow after the transition: 10 frames past it, the height is min(5,
				// CLEAR_TXT_BARH) << 1, so 10 px, centred using _iHeight = 5.
				_iTmpHeight = (System.Math.Min((AppMain.ms_iStateFrames - STGCLEAR_TRANSITION_FRAMES) / 2, CLEAR_TXT_BARH)) << 1; 
				_iHeight = _iTmpHeight >> 1;
				
				// ------------ CLEAR
				ModeMenu.SetInterfaceColor();
				_g.setColor(0xAA000000);
				_g.fillRect(0, _iBarY - _iHeight, CIRCLE_SMALL, _iTmpHeight);
				
				_g.setAlpha(255);
				_g.setColor(ModeMenu.ms_iRevRed, ModeMenu.ms_iRevGreen, ModeMenu.ms_iRevBlue);
				// A copy offset by 1 px in the reverse interface colour is drawn first, then white
				// text on top. It gets the same frame count as the bars.
				FntManager.DrawFont(_g, 1, TxtManager.ms_vText[65], EXPSIZE_BIG_1 + 1, _iBarY + 1, Graphics.HCENTER | Graphics.VCENTER, AppMain.ms_iStateFrames - STGCLEAR_TRANSITION_FRAMES);
				_g.setColor(0xFFFFFFFF);
				FntManager.DrawFont(_g, 1, TxtManager.ms_vText[65], EXPSIZE_BIG_1, _iBarY, Graphics.HCENTER | Graphics.VCENTER, AppMain.ms_iStateFrames - STGCLEAR_TRANSITION_FRAMES);
				
				// ------------ scores
				_iBarY += 160;

				_g.setColor(0xAA000000);
				_g.fillRect(0, _iBarY - _iHeight, CIRCLE_SMALL, _iTmpHeight);
				
				_g.setAlpha(255);
				_g.setColor(ModeMenu.ms_iRevRed, ModeMenu.ms_iRevGreen, ModeMenu.ms_iRevBlue);
				// Labels end at x 45 - ms_iBonusX and values start at 499 + ms_iBonusX, so a
				// larger offset pushes the pair apart.
				FntManager.DrawFont(_g, 1, TxtManager.ms_vText[66], 45 - ms_iBonusX[0] + 1, _iBarY + 1, Graphics.RIGHT | Graphics.VCENTER, -1);
				FntManager.DrawFont(_g, 1, ms_iMaxChainScore.ToString(), 544 - 45 + ms_iBonusX[0] + 1, _iBarY + 1, Graphics.LEFT | Graphics.VCENTER, -1);
				_g.setColor(0xFFFFFFFF);
				FntManager.DrawFont(_g, 1, TxtManager.ms_vText[66], 45 - ms_iBonusX[0], _iBarY, Graphics.RIGHT | Graphics.VCENTER, -1);
				FntManager.DrawFont(_g, 1, ms_iMaxChainScore.ToString(), 544 - 45 + ms_iBonusX[0], _iBarY, Graphics.LEFT | Graphics.VCENTER, -1);
				
				_iBarY += CLEAR_TXT_MARGIN;

				_g.setColor(0xAA000000);
				_g.fillRect(0, _iBarY - _iHeight, CIRCLE_SMALL, _iTmpHeight);
				
				_g.setAlpha(255);
				_g.setColor(ModeMenu.ms_iRevRed, ModeMenu.ms_iRevGreen, ModeMenu.ms_iRevBlue);
				FntManager.DrawFont(_g, 1, TxtManager.ms_vText[67], 45 - ms_iBonusX[1] + 1, _iBarY + 1, Graphics.RIGHT | Graphics.VCENTER, -1);
				FntManager.DrawFont(_g, 1, ms_iPerfectScore.ToString(), 544 - 45 + ms_iBonusX[1] + 1, _iBarY + 1, Graphics.LEFT | Graphics.VCENTER, -1);
				_g.setColor(0xFFFFFFFF);
				FntManager.DrawFont(_g, 1, TxtManager.ms_vText[67], 45 - ms_iBonusX[1], _iBarY, Graphics.RIGHT | Graphics.VCENTER, -1);
				FntManager.DrawFont(_g, 1, ms_iPerfectScore.ToString(), 544 - 45 + ms_iBonusX[1], _iBarY, Graphics.LEFT | Graphics.VCENTER, -1);
				
				_iBarY += CLEAR_TXT_MARGIN;
				
				_g.setColor(0xAA000000);
				_g.fillRect(0, _iBarY - _iHeight, CIRCLE_SMALL, _iTmpHeight);
				
				_g.setAlpha(255);
				_g.setColor(ModeMenu.ms_iRevRed, ModeMenu.ms_iRevGreen, ModeMenu.ms_iRevBlue);
				FntManager.DrawFont(_g, 1, TxtManager.ms_vText[28], 45 - ms_iBonusX[2] + 1, _iBarY + 1, Graphics.RIGHT | Graphics.VCENTER, -1);
				FntManager.DrawFont(_g, 1, ms_iCharScore.ToString(), 544 - 45 + ms_iBonusX[2] + 1, _iBarY + 1, Graphics.LEFT | Graphics.VCENTER, -1);
				_g.setColor(0xFFFFFFFF);
				FntManager.DrawFont(_g, 1, TxtManager.ms_vText[28], 45 - ms_iBonusX[2], _iBarY, Graphics.RIGHT | Graphics.VCENTER, -1);
				FntManager.DrawFont(_g, 1, ms_iCharScore.ToString(), 544 - 45 + ms_iBonusX[2], _iBarY, Graphics.LEFT | Graphics.VCENTER, -1);
			}
		}
		
		//--------------- SCORE TXT
		private static void InitScoreTxt(int _iX, int _iY, int _iPoints)
		{
			// Same first-free-slot scan; a full pool drops the text.
			for (int i = 0; i < 32; i++)
			{
				if (!ms_bScoreTxtActive[i])
				{
					ms_ScoreTxt[i, 0] = _iX;
					ms_ScoreTxt[i, 1] = _iY;
					// Field 2 is the age in calls and field 4 is the alpha.
					ms_ScoreTxt[i, 2] = 1;
					ms_ScoreTxt[i, 3] = _iPoints;
					ms_ScoreTxt[i, 4] = 255;
					ms_bScoreTxtActive[i] = true;
					break;
				}
			}			
		}
		
		private static void RunScoreText()
		{
			for (int i = 0; i < 32; i++)
			{
				if (ms_bScoreTxtActive[i])
				{
					// The text drifts 80/256 px right and up on each call.
					ms_ScoreTxt[i, 0] += 80;
					ms_ScoreTxt[i, 1] -= 80;
					ms_ScoreTxt[i, 2]++;
					// Fading starts at age 20 and takes 15 off each call. From 255 the slot
					// reaches 0 and is freed on its 35th call.
					if (ms_ScoreTxt[i, 2] >= 20)
					{
						ms_ScoreTxt[i, 4] -= 15;
						if (ms_ScoreTxt[i, 4] < 5)
						{
							ms_bScoreTxtActive[i] = false;
						}
					}
				}
			}
		}

		private static void DrawScoreText(Graphics _g)
		{
			int _iX, _iY;
			for (int i = 0; i < 32; i++)
			{
				if (ms_bScoreTxtActive[i])
				{
					_iX = renderX(ms_ScoreTxt[i, 0] >> 8);
					_iY = renderY(ms_ScoreTxt[i, 1] >> 8);
			
					
					// A black copy offset by 2 px goes under yellow text, both at the slot's
					// alpha.
					_g.setColor(ms_ScoreTxt[i, 4], 0, 0, 0);
					FntManager.DrawFont(_g, 2, "+" + ms_ScoreTxt[i, 3], _iX + 2, _iY + 2, Graphics.HCENTER | Graphics.VCENTER, -1);
					_g.setColor(ms_ScoreTxt[i, 4], 255, 255, 20);
					FntManager.DrawFont(_g, 2, "+" + ms_ScoreTxt[i, 3], _iX, _iY, Graphics.HCENTER | Graphics.VCENTER, -1);
				}
			}	
		}
		
		private static void InsertRecord(int _iIndex, int _iScore)
		{
			int _iTmpIndex = 0;
			// Copies are taken first so the shift below reads the old entries.
			int[] _iTmpScore = new int[5];
			int[] _iTmpChar = new int[5];
			String[] _zTmpName = new String[5];
			
			// Save temp values
			for (int i = 0; i < 5; i++)
			{
				_iTmpScore[i] = ModeMenu.ms_iScores[_iIndex, i];
				_iTmpChar[i] = ModeMenu.ms_iScoreChar[_iIndex, i];
				_zTmpName[i] = ModeMenu.ms_zScores[_iIndex, i];
			}
			
			// The rank is the count of stored scores strictly greater, so a tie places the new
			// score above the older equal ones. With 900, 700, 500, 300, 100, a score of 600 ranks
			// 2 and 50 ranks 5, which is no record.
			for (int i = 0; i < 5; i++)
			{
				if (ModeMenu.ms_iScores[_iIndex, i] > _iScore)
					_iTmpIndex++;
			}
			
			ms_bNewRecord = false;
			if (_iTmpIndex < 5)
			{
				ms_bNewRecord = true;
				ms_iNewRecordIndex = _iTmpIndex;
				// The mode is 0 for game mode 0 and 4 for mode 2; otherwise it is 1 plus the
				// stage.
				if (ms_iGameMode == 0)
					ms_iNewRecordMode = 0;
				else if (ms_iGameMode == 2)
					ms_iNewRecordMode = 4;
				else
					ms_iNewRecordMode = 1 + ms_iGameStage;
				
				// Change with the values of temp
				ModeMenu.ms_iScores[_iIndex, _iTmpIndex] = _iScore;
				ModeMenu.ms_iScoreChar[_iIndex, _iTmpIndex] = (byte)ModeMenu.ms_iCharIndex;
				ModeMenu.ms_zScores[_iIndex, _iTmpIndex] = ModeMenu.TXT_RECORD_NAMES[ModeMenu.ms_iCharIndex];
				// Entries below the new one move down one place from the copies, and the old fifth
				// entry is dropped.
				for (int i = _iTmpIndex + 1; i < 5; i++)
				{
					ModeMenu.ms_iScores[_iIndex, i] = _iTmpScore[i - 1];
					ModeMenu.ms_iScoreChar[_iIndex, i] = (byte)_iTmpChar[i - 1];
					ModeMenu.ms_zScores[_iIndex, i] = _zTmpName[i - 1];
				}
			}
			
			// Saves even when no record was inserted.
			RmsManager.RmsSaveData("WWRECDAT");
		}
		
		private static void importStageData(string _zFile)
		{
			// The file is a count of enemies followed by 7 ints per enemy.
			DataInputStream _in = new DataInputStream(Settings.getResourceAsStream(_zFile));
			try
			{
				// An int is indicating how many enemies has the map
				ms_iNumEnemies = _in.readInt();
				// The ENEMY_SPAWN indicates all spawn positions in the map
				ENEMY_SPAWN = new int[ms_iNumEnemies][];
				for (int i = 0; i < ms_iNumEnemies; i++)
				{
					ENEMY_SPAWN[i] = new int[7];
					for (int j = 0; j < 7; j++)
					{
						ENEMY_SPAWN[i][j] = _in.readInt();
					}
					// Some data should be adpted from screen size to real screen measures
					ENEMY_SPAWN[i][0] = ENEMY_SPAWN[i][0] * SCROLL_SLICE_SIZE / SCROLL_TARGET_SIZE;
					// The value 170 in field 4 is replaced by SCROLL_INCY.
					if (ENEMY_SPAWN[i][4] == 170)
					{
						ENEMY_SPAWN[i][4] = SCROLL_INCY;
					}
					else
					{
						ENEMY_SPAWN[i][3] = ENEMY_SPAWN[i][3] * 30 / 30;
						// Integer steps: 60 * 320 = 19200, / 240 = 80, and * 30 / 30 keeps 80.
						ENEMY_SPAWN[i][4] = ENEMY_SPAWN[i][4] * 320 / 240 * 30 / 30;
					}
				}
			}
			catch (Exception _e)
			{
			}
			// Read errors end loading without being reported, leaving rows not yet read as null.
			// The stream is closed either way.
			_in.close();
		}
	}
}
