/*
 * Draws enemy bullets with trailing shadow copies, tests bullets against the player's craft and
 * enemies, spawns, moves and collects power-ups, and runs a screen-shake timer and fading
 * expanding rings, plus integer distance and angle helpers. Positions are held in fixed point with
 * 8 fractional bits and are shifted down and passed through renderX/renderY before drawing.
 * Power-ups and rings live in static slot arrays with an active flag: an Init method claims the
 * first free slot, a Run method advances or retires it each update, and a Draw method renders the
 * active ones. BulletsCollision writes character, enemy, score and power-up state directly and
 * drops the character's power through InitPowerUp. get_angle uses the local atan2 and atan rather
 * than System.Math.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using javax.microedition.lcdui;
using java.lang;
using System.IO.IsolatedStorage;

namespace WingWarriors
{
	 partial class ModeGame
	{
	/*---------------------------------------------------------------------------------------------------*/
	/*-- DRAW OBJECTS---------------------------------------------------------------------------------- */
	/*---------------------------------------------------------------------------------------------------*/

	 private static void DrawEnemyBullets(Graphics _g)
	{
		int x,y,w,h,dw,eb;

		int	iFrameIndex=0;

		// Every enemy bullet slot is visited; inactive slots are skipped, and a destroyed bullet
		// draws a fading burst instead of its sprite.
		for(eb=0; eb<MAX_ESHOOTS; eb++)
		{
			if(ms_bEBulletActive[eb])
			{
				//Position...
				x=renderX(ms_EBullet[eb,B_X]>>8);
				y=renderY(ms_EBullet[eb,B_Y]>>8);
				// Half the step per frame is passed on; DrawBulletImage steps the shadow copies back by
				// these amounts.
				w=renderX(ms_EBullet[eb,B_INCX]>>8)>>1;
				h=renderY(ms_EBullet[eb,B_INCY]>>8)>>1;

				if(!ms_bEBulletDestroyed[eb])
				{
					// B_TYPE picks a base sprite index and how many animation frames it cycles;
					// (B_FRAME>>1) advances every two updates, e.g. type 2 with B_FRAME 0,1,2,3,4
					// adds 0,0,1,1,0.
					switch(ms_EBullet[eb,B_TYPE])
					{
						case 2:
							iFrameIndex=195+((ms_EBullet[eb,B_FRAME]>>1)%2);
							break;

						case 3:
							iFrameIndex=192+((ms_EBullet[eb,B_FRAME]>>1)%3);
							break;

						case 4:
							iFrameIndex=189+((ms_EBullet[eb,B_FRAME]>>1)%3);
							break;

						case 5:
							iFrameIndex=201+((ms_EBullet[eb,B_FRAME]>>1)%4);
							// Types 5, 0 and 1 are rotated by the bullet's stored angle;
							// DrawBulletImage reads this angle from the Graphics, so it has to be
							// cleared after the draw.
							_g.setImageAngle(-(float)ms_EBulletAngle[eb]-270);
							break;

						case 0:
							iFrameIndex=197+((ms_EBullet[eb,B_FRAME]>>1)%2);
							_g.setImageAngle(-(float)ms_EBulletAngle[eb]-270);
							break;

						case 1:
							iFrameIndex=199+((ms_EBullet[eb,B_FRAME]>>1)%2);
							_g.setImageAngle(-(float)ms_EBulletAngle[eb]-270);
							break;
					}

					// The SPRITE_DATA row gives the image index, then the source rectangle x, y,
					// width and height within that image.
					DrawBulletImage(_g,GfxManager.ms_vImages[(int)GfxManager.SPRITE_DATA[iFrameIndex][0]],
							GfxManager.SPRITE_DATA[iFrameIndex][1],
							GfxManager.SPRITE_DATA[iFrameIndex][2],
							GfxManager.SPRITE_DATA[iFrameIndex][3],
							GfxManager.SPRITE_DATA[iFrameIndex][4],
							x,y,w,h);

					// Cleared so later image draws on the same Graphics are not rotated.
					_g.setImageAngle(0);
				}

//----------------------------------------------------------------------------------------------------

				else
				{
					// As B_FRAME rises, the filled square shrinks from EBULLET_SIZE, the outer
					// outline grows from EBULLET_SIZE2, and both fade linearly; at B_FRAME equal
					// to half of EBULLET_SIZE the alpha is 255-127=128.
					dw=EBULLET_SIZE-ms_EBullet[eb,B_FRAME];
					int	dalpha=255-((255*ms_EBullet[eb,B_FRAME])/EBULLET_SIZE);

					_g.setColor(EBULLET_COLOR[EBCOLOR_RED][1]);
					_g.setAlpha(dalpha);
					// Each square is centred on the bullet by offsetting it by half its side.
					_g.fillRoundRect(x-(dw>>1),y-(dw>>1),dw,dw);

					_g.setColor(EBULLET_COLOR[EBCOLOR_RED][0]);
					_g.setAlpha(dalpha);
					_g.drawRoundRect(x-(dw>>1),y-(dw>>1),dw,dw);

					dw=EBULLET_SIZE2+ms_EBullet[eb,B_FRAME];
					_g.drawRoundRect(x-(dw>>1),y-(dw>>1),dw,dw);

				}
			}
		}
	}

	/*-------*/

	 private static void DrawBulletImage(Graphics _g, Image _vImage, int _iSrcX, int _iSrcY, int _iSrcW, int _iSrcH,int _iX, int _iY,int _iIncX, int _iIncY)
	{
		// The shadow copies are drawn with this tint and EBULLET_SHADOW_ALPHA; the solid copy
		// comes after the loop.
		_g.setImageColor(MAX_ESHOOTS,0,MAX_ESHOOTS);
		_g.setAlpha(EBULLET_SHADOW_ALPHA); 
		_g.SetBlendMode(_g.m_iBlendMode);

		// The quad is centred on the origin, so the translation puts the sprite's centre at
		// (_iX,_iY) and the rotation turns it about that centre; corners go (-w,-h), (-w,+h),
		// (+w,-h), (+w,+h) in halves, three floats apart, the order a four-vertex triangle strip
		// needs.
		ms_fBulletVertices[0]=ms_fBulletVertices[3]=-(_iSrcW>>1);
		ms_fBulletVertices[6]=ms_fBulletVertices[9]= (_iSrcW>>1);

		ms_fBulletVertices[1]=ms_fBulletVertices[7]=-(_iSrcH>>1);
		ms_fBulletVertices[4]=ms_fBulletVertices[10]= (_iSrcH>>1);

		// Texture coordinates follow the same corner order, normalising the source rectangle by
		// the image size, e.g. x 32 and width 16 in a 256-wide image give u from 0.125 to 0.1875.
		ms_fBulletTexcoords[0]=ms_fBulletTexcoords[2]=(float)_iSrcX / (float)_vImage.getWidth();
		ms_fBulletTexcoords[4]=ms_fBulletTexcoords[6]=((float)_iSrcX + (float)_iSrcW) / (float)_vImage.getWidth();

		ms_fBulletTexcoords[1]=ms_fBulletTexcoords[5]=(float)(_iSrcY) / (float)_vImage.getHeight();
		ms_fBulletTexcoords[3]=ms_fBulletTexcoords[7]=((float)_iSrcY + (float)_iSrcH) / (float)_vImage.getHeight();

		//---------------------------------------

		VertexBuffer vb = _vImage.getVertexBuffer();

		vb.SetVertices(0, ms_fBulletVertices);
		vb.SetVertices(1, ms_fBulletTexcoords);
		vb.SetVertices(2, Graphics.ms_fSpriteColors);

		Graphics.ms_vGraphics.SetVertexBuffer(0, vb);
		Graphics.ms_vGraphics.SetShaderProgram(Graphics.ms_vSpriteProgram);

		//---------------------------
		if(_g.getImageAngle()!=0)
		{
			// Built only when an angle is set, and reused by all five draws below; the degree
			// value is divided by 180 and multiplied by pi.
			ms_vBRotatMatrix=Matrix4.RotationZ((float)((_g.getImageAngle()/180)*3.1415927f));
		}

		//SHADOWS
		int	ix=_iX-(_iIncX<<2);
		int	iy=_iY-(_iIncY<<2);

		for(int i=0;i<4;i++)
		{
			// Projection times translation times rotation applies the rotation first, in the
			// sprite's own centred space.
			ms_vUnitScreenMatrix =Graphics.projectionMatrix 
								* Matrix4.Translation((float)(ix),(float)(iy), 0.0f);

			if(_g.getImageAngle()!=0)
			{
				ms_vUnitScreenMatrix*=ms_vBRotatMatrix;
			}
			Graphics.ms_vGraphics.SetTexture(0, _vImage.getTexture2D());
			Graphics.ms_vSpriteProgram.SetUniformValue(0, ref ms_vUnitScreenMatrix);

			Graphics.ms_vGraphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);

			//------------------------
			ix+=_iIncX;
			iy+=_iIncY;
			//------------------------
		}
		//------------------------------------

		_g.setImageColor(uint.MaxValue);

		// The streams are set again before the solid copy, which is drawn at the bullet's own
		// position after the image colour is set back to uint.MaxValue.
		vb.SetVertices(0, ms_fBulletVertices);
		vb.SetVertices(1, ms_fBulletTexcoords);
		vb.SetVertices(2, Graphics.ms_fSpriteColors);

		Graphics.ms_vGraphics.SetVertexBuffer(0, vb);
		Graphics.ms_vGraphics.SetShaderProgram(Graphics.ms_vSpriteProgram);

		ms_vUnitScreenMatrix =Graphics.projectionMatrix 
									* Matrix4.Translation((float)(_iX),(float)(_iY), 0.0f);

		if(_g.getImageAngle()!=0)
			ms_vUnitScreenMatrix*=ms_vBRotatMatrix;

		Graphics.ms_vGraphics.SetTexture(0, _vImage.getTexture2D());
		Graphics.ms_vSpriteProgram.SetUniformValue(0, ref ms_vUnitScreenMatrix);

		Graphics.ms_vGraphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);

		// Leaves the blend mode at BM_ALPHA for whatever draws next.
		_g.SetBlendMode(Graphics.BM_ALPHA);
	}
	 /// <summary>
	 /// Manhattan distance, not Euclidean; the arguments are both X values, then both Y values,
	 /// e.g. get_dist(0,3,0,4) gives 3+4=7.
	 /// </summary>
	 private static int	get_dist(int _iX0,int _iX1, int _iY0, int _iY1)
	{
		return System.Math.Abs(_iX0-_iX1)+System.Math.Abs(_iY0-_iY1);
	}

	 /// <summary>
	 /// Angle in degrees from (_iX,_iY) towards the character: a character at larger x and the same
	 /// y gives 0, one at larger y and the same x gives 90.
	 /// </summary>
	 private static double	get_angle(int _iX, int _iY)
	{
		return(atan2(ms_iCharY-_iY,ms_iCharX-_iX)*180/System.Math.PI);
	}

	 /// <summary>
	 /// Scales a horizontal coordinate by CIRCLE_SMALL/240, multiplying before dividing so integer
	 /// division does not lose small values.
	 /// </summary>
	 private static int renderX(int _iX)
	{
		int	dx=(_iX*(int)(CIRCLE_SMALL))/(int)(240);
		return(dx);
	}

	 /// <summary>
	 /// Scales a vertical coordinate by 960/420, e.g. 210 becomes 480; fractions are truncated
	 /// toward zero.
	 /// </summary>
	 private static int renderY(int _iY)
	{
		int	dy=(_iY*(int)(960))/(int)(420);
		return(dy);
	}

	 public static double	atan(double a)
	{
		// NaN passes through, and zero returns its own argument, which keeps the sign of a
		// negative zero.
		if(System.Double.IsNaN(a))
			return System.Double.NaN;
		else if(a==0.0d)
			return a;

		// Negatives use odd symmetry and a>1 uses atan(a)=pi/2-atan(1/a), so the loop and fit only
		// see 0<a<=1; e.g. a=-2 becomes 0.5 with neg and comp set, and the result is
		// -(pi/2-atan(0.5)).
		bool	neg=false;
		bool	comp=false;
		int	sum=0;

		// make number positive for convenience
		if(a<0)
		{
			a=-a;
			neg=true;
		}
		if(a>1)
		{
			a=1/a;
			comp=true;
		}

		// While a exceeds PIover12, each pass replaces a with
		// (a*ATAN_CONSTANT-1)/(a+ATAN_CONSTANT) and counts the pass in sum; the loop below adds
		// PIover6 back once per pass.
		while(a>PIover12)
		{
			double	b;

			sum++;
			// b takes the reciprocal of the denominator from the old a, before a is overwritten.
			b = a + ATAN_CONSTANT;
			b = 1/b;
		
			a *= ATAN_CONSTANT;
			a--;

			a *= b;
		}

		// cubic spline approximation
			
		double	x=a*a;
		// Together these steps compute a*(0.60310579-0.05160454*a*a+0.55913709/(a*a+1.4087812)) on
		// the reduced range.
		double	y=x+1.4087812;
		y=0.55913709/y;
		y+=0.60310579;
		y-=0.05160454*x;
		y*=a;

		// return the result in radians
		// atan(x)=result+sum*pi/6
		for(;sum>0 ;sum--)
		y+=PIover6;

		// The reductions are undone in reverse order: the complement first, then the sign.
		if(comp)
		y=PIover2-y;

		if(neg)
		y=-y;

		return(y);
	}

	 public static double	atan2(double y, double x)
	{
		// We need to return NaN if one of the arguments are also NaN
		if(double.IsNaN(y)||double.IsNaN(x))
		{
			return double.NaN;
		}
		else
		{
			// Infinite and zero arguments are settled here case by case; any combination not
			// returned here falls through to the general computation below.
			if(double.IsInfinity(y))
			{
				if(y>0)
				{
					if(double.IsInfinity(x))
					{
						if(x>0)
							return PIover4;
						else
							return 3*PIover4;
					}
					else if(x!=0.0f)
					{
						return PIover2;
					}
				}
				else if(y<0)
				{
					if(double.IsInfinity(x))
					{
						if(x>0)
							return -PIover4;
						else
							return -3*PIover4;
					}
					else if(x!=0.0f)
					{
						return -PIover2;
					}
				}
			}
			else if(y==0.0f)
			{
				if(x>0.0f) 
				{
					return y;    // atan2(+-0,+) = +-0
				}
				else if(x<0.0f) 
				{
					return System.Math.PI;
				}
			}
			else if(double.IsInfinity(x))
			{
				if(x>0.0f)
				{
					if(y>0.0f)
						return 0;
					else if(y<0.0f)
						return -0.0;
				}
				else
				{
					if(y>0.0f)
						return System.Math.PI;
					else if(y<0.0f)
						return -System.Math.PI;
				}
			}
			else if(x==0.0f)
			{
				if(y>0.0f)
					return PIover2;
				else if(y<0.0f)
					return -PIover2;
			}
		}

		// special cases not met, continue calculating
		double ret,absx,absy;

		absx=x;
		absy=y;

		if(absx<0)
			absx=-absx;

		if(absy<0)
			absy=-absy;

		// The smaller magnitude is divided by the larger so atan gets a ratio of magnitude at most
		// 1.
		if(absx>absy)
		{
			ret=atan(y/x);
		}
		else
		{
			ret=atan(x/y);
			// atan(x/y) is the angle from the y axis, so it is turned into the angle from the x
			// axis as pi/2 minus it, or -pi/2 minus it when negative.
			if(ret<0)
				ret=-PIover2-ret;
			else
				ret=PIover2-ret;
		}

		// check which quadrant we are in
		if(x<0)
		{
			// atan only spans -pi/2..pi/2, so with x<0 the result moves by pi into the left
			// half-plane, e.g. y=1, x=-1: atan(-1)=-pi/4, -pi/2-(-pi/4)=-pi/4, plus pi gives
			// 3pi/4.
			if(y<0)
				ret-=System.Math.PI;
			else
				ret+=System.Math.PI;
		}

		return ret;
	}
	/*---------------------------------------------------------------------------------------------------*/
	/*---------------------------------------------------------------------------------------------------*/
	/*-- UTILITY -------------------------------------------------------------------------------------- */
	/*---------------------------------------------------------------------------------------------------*/
	/*---------------------------------------------------------------------------------------------------*/

 private static void	BulletsCollision()
{
	// Three checks run in order: enemy bullets against the character, then the player's key-A
	// bullets, then key-1 beams against enemies, each writing results straight into the shared
	// static state.
	int	cb,b,r,x,y,i,ox,oy,size;

	//BULLETS vs CHARACTER------------------------------------

	for(cb=0; cb<MAX_ESHOOTS; cb++)
	{
		// ms_bCharVulnerable is read again for each bullet, so once a hit clears it the remaining
		// bullets in this pass are ignored.
		if(ms_bEBulletActive[cb] && !ms_bEBulletDestroyed[cb] && ms_bCharVulnerable)
		{
			// Box test in fixed-point units: a bullet within 1024 (4 whole units after >>8) on
			// both axes hits, with the bounds themselves excluded.
			if(ms_EBullet[cb,B_X]-ms_iCharX<1024 &&  //1024=characther radio.
			   ms_EBullet[cb,B_X]-ms_iCharX>-1024 && 
			   ms_EBullet[cb,B_Y]-ms_iCharY<1024 && 
			   ms_EBullet[cb,B_Y]-ms_iCharY>-1024)
			{
				//=====BULLET COLISION DETECTED!=====

				ms_iCharState=CHARST_DEAD;
				ms_iCharFrame=0;
				ms_iCharIncX=0;
				ms_iCharIncY=0;

				ms_bCharControl=false;
				ms_bCharVulnerable=false;

				ms_iCharLives--;

				ms_iHeldFireFrame=0;
				ms_iHeldFireGauge=MAX_HELDFIRE_GAUGE;
				ms_bHeldAvailable=false;
				ms_bTouchSuperShot=false;

				Game.VibrationStart(500);
				SndManager.PlayFX(3,false);
				
				// Power is dropped as a pickup before being cleared: a count of 1 drops
				// PWUPTYPE_PWUP, higher counts drop PWUPTYPE_SPWUP carrying the whole count in
				// P_DATA, and zero drops nothing.
				if(ms_iCharPowUps==1)
				{
					InitPowerUp(PWUPTYPE_PWUP,ms_iCharX,ms_iCharY,ms_iCharPowUps);
				}
				else if(ms_iCharPowUps>1)
				{
					InitPowerUp(PWUPTYPE_SPWUP,ms_iCharX,ms_iCharY,ms_iCharPowUps);
				}

				ms_iCharPowUps=0;
				ms_bEBulletActive[cb]=false;
			}
		}
	}

	//BULLETS(player) vs ENEMIES------------------------------

	for(b=0; b<MAX_BULLETS; b++)
	{
		if(ms_bBulletActive[b])
		{
			if(ms_Bullet[b,B_KEY]==BULLET_KEY_A)
			{
				// The bullet's half-width depends on its type, its key and the current power
				// count.
				ms_iBulletWidth=BULLET_WIDTH[ms_Bullet[b,B_TYPE]][BULLET_KEY_A][ms_iCharPowUps];

				for(r=0; r<MAX_ENEMIES; r++)
				{
					if(ms_bEnemyActive[r] && ms_bEnemyVulnerable[r])
					{
						ms_iEnemy_X0=ms_iEnemy[r,E_iX]-ENEMY_DATA[ms_iEnemy[r,E_iTYPE]][EDATA_HOTX];
						ms_iEnemy_X1=ms_iEnemy[r,E_iX]+ENEMY_DATA[ms_iEnemy[r,E_iTYPE]][EDATA_HOTX];

						// A hit needs at least one bullet edge (x plus or minus the width)
						// strictly inside the enemy's horizontal span, then the bullet centre
						// strictly inside its vertical span.
						if((ms_Bullet[b,B_X]+ms_iBulletWidth>ms_iEnemy_X0 && ms_Bullet[b,B_X]+ms_iBulletWidth<ms_iEnemy_X1) ||
						   (ms_Bullet[b,B_X]-ms_iBulletWidth>ms_iEnemy_X0 && ms_Bullet[b,B_X]-ms_iBulletWidth<ms_iEnemy_X1))
						{
							ms_iEnemy_Y0=ms_iEnemy[r,E_iY]-ENEMY_DATA[ms_iEnemy[r,E_iTYPE]][EDATA_HOTY];
							ms_iEnemy_Y1=ms_iEnemy[r,E_iY]+ENEMY_DATA[ms_iEnemy[r,E_iTYPE]][EDATA_HOTY];
				
							if(ms_Bullet[b,B_Y]>ms_iEnemy_Y0 && ms_Bullet[b,B_Y]<ms_iEnemy_Y1)
							{
								//BULLET COLISION BASIC DETECTED!!
								ms_iEnemy[r,E_iLIFE]-=BULLETS_POWER[ms_Bullet[b,B_TYPE]][BULLET_KEY_A][ms_iCharPowUps];
								ms_bBulletActive[b]=false;

								//--->particles
								ms_iCharScore+=10;
								ms_iScoreFrame=0;

								// The multiplier rises by one per hit and is capped at 500.
								ms_fScoreMultiplier++;

								if(ms_fScoreMultiplier>500)
									ms_fScoreMultiplier=500;

								// The particle origin is jittered around the bullet by ox/oy; each
								// of the three particles takes one of the bullet type's four
								// colours.
								ox=-1280+Game.Rand(2560);
								oy=Game.Rand(2560);

								for(i=0;i<3;i++)
								{
									x=-512+Game.Rand(1024);
									y=CHAR_INTRO_INCY+Game.Rand(512);
									size=Game.Rand(768,1536);
									GfxManager.InsertParticle(ms_Bullet[b,B_X]+ox,ms_Bullet[b,B_Y]+oy,
															   x,y,0,0,
															   size,size,
															   PARTICLE_TYPE_SMALL,
															   BULLET_COLOR[ms_Bullet[b,B_TYPE]][Game.Rand(4)],0);
								}//--->
								ms_iEnemy[r,E_iEFFECT]=1;
								// A bullet is spent on its first hit, so it damages at most one
								// enemy.
								break;
							}
						}
					}
				}
			}

			else if(ms_Bullet[b,B_KEY]==1)
			{
				switch(ms_Bullet[b,B_TYPE])
				{
					case 0:
						// Aimed type: damage goes straight to the nearest enemy whenever the
						// beam is younger than the threshold, without a box test.
						if(ms_iNearestEnemy!=-1 && ms_Bullet[b,B_FRAME]<ENEMYTYPE_3ITEMZAKO)
						{
							ms_iEnemy[ms_iNearestEnemy,E_iLIFE]-=BULLETS_POWER[ms_Bullet[b,B_TYPE]][1][ms_iCharPowUps];
							//--->particles
							ms_iCharScore+=5;
							ms_iScoreFrame=0;

							ox=-1280+Game.Rand(2560);
							oy=Game.Rand(2560);

							for(i=0;i<3;i++)
							{
								x=-512+Game.Rand(1024);
								y=CHAR_INTRO_INCY+Game.Rand(512);
								size=Game.Rand(1024,2048);
								GfxManager.InsertParticle(ms_iEnemy[ms_iNearestEnemy,E_iX]+ox,ms_iEnemy[ms_iNearestEnemy,E_iY]+oy,
															 x,y,0,0,
															 size,size,
										 					 PARTICLE_TYPE_SMALL,
															 BULLET_COLOR[ms_Bullet[b,B_TYPE]][Game.Rand(4)],0);
							}//--->
							// E_iEFFECT is set only on two of every four frames, so a continuous
							// hit flickers the effect instead of holding it.
							if(AppMain.ms_iFrame%4<2)
								ms_iEnemy[ms_iNearestEnemy,E_iEFFECT]=1;
						}
						break;

					case 1:
					case 2:
						// by keeps the index of the last enemy matched in slot order; -1 means the
						// beam touched nothing.
						int	by=-1;
						for(r=0; r<MAX_ENEMIES; r++)
						{
							if(ms_bEnemyActive[r] && ms_bEnemyVulnerable[r])
							{
								// Only enemies whose vertical span reaches between the beam tip
								// B_Y and the character's y are tested.
								if(ms_iEnemy[r,E_iY]+ENEMY_DATA[ms_iEnemy[r,E_iTYPE]][EDATA_HOTY]>ms_Bullet[b,B_Y] && 
								   ms_iEnemy[r,E_iY]-ENEMY_DATA[ms_iEnemy[r,E_iTYPE]][EDATA_HOTY]<ms_iCharY)
								{
									ms_iEnemy_X0=ms_iEnemy[r,E_iX]-ENEMY_DATA[ms_iEnemy[r,E_iTYPE]][EDATA_HOTX];
									ms_iEnemy_X1=ms_iEnemy[r,E_iX]+ENEMY_DATA[ms_iEnemy[r,E_iTYPE]][EDATA_HOTX];

									ms_iBulletWidth=BULLET_WIDTH[ms_Bullet[b,B_TYPE]][1][ms_iCharPowUps];

									// The third clause also counts a beam wider than the enemy,
									// which covers it with both edges outside.
									if((ms_Bullet[b,B_X]+ms_iBulletWidth>ms_iEnemy_X0 && ms_Bullet[b,B_X]+ms_iBulletWidth<ms_iEnemy_X1) ||
									   (ms_Bullet[b,B_X]-ms_iBulletWidth>ms_iEnemy_X0 && ms_Bullet[b,B_X]-ms_iBulletWidth<ms_iEnemy_X1) ||
									   (ms_Bullet[b,B_X]-ms_iBulletWidth<ms_iEnemy_X0 && ms_Bullet[b,B_X]+ms_iBulletWidth>ms_iEnemy_X1))
									{
										// The beam tip is cut back to this enemy's bottom edge;
										// later enemies are tested against the new tip, so one
										// replaces by only if its bottom edge lies further past
										// that point.
										ms_Bullet[b,B_Y]=ms_iEnemy[r,E_iY]+ENEMY_DATA[ms_iEnemy[r,E_iTYPE]][EDATA_HOTY];
										by=r;
									}
								}
							}
						}
						if(by!=-1)
						{
							ms_iEnemy[by,E_iLIFE]-=BULLETS_POWER[ms_Bullet[b,B_TYPE]][1][ms_iCharPowUps];

							//--->particles
							ms_iCharScore+=5;
							ms_iScoreFrame=0;

							// Particles start horizontally midway between enemy and character,
							// shifted by -HOTX/2 and a further random amount, at the enemy's
							// bottom edge.
							int	xx=((-ENEMY_DATA[ms_iEnemy[by,E_iTYPE]][EDATA_HOTX]>>1)+-Game.Rand(ENEMY_DATA[ms_iEnemy[by,E_iTYPE]][EDATA_HOTX]>>1));
							int	aa=((ms_iEnemy[by,E_iX]+ms_iCharX)>>1)+xx;

							for(i=0;i<5;i++)
							{
								x=-768+Game.Rand(1536);
								y=-256+Game.Rand(768);
								size=Game.Rand(1536,3072);
								GfxManager.InsertParticle(aa,ms_iEnemy[by,E_iY]+ENEMY_DATA[ms_iEnemy[by,E_iTYPE]][EDATA_HOTY],
														  x,y,0,0,
														  size,size,
														  PARTICLE_TYPE_SMALL,
														  BULLET_COLOR[ms_Bullet[b,B_TYPE]][Game.Rand(4)],0);
							}//---
							if(AppMain.ms_iFrame%4<2)
								ms_iEnemy[by,E_iEFFECT]=1;
						}
						break;
				}
			}
		}
	}
}

 /// <summary>
 /// Claims the first inactive power-up slot; if every slot is in use the drop is lost and
 /// ms_iPowerUpIndex stays unchanged.
 /// </summary>
 private static void	InitPowerUp(int _iType,int _iX, int _iY,int _iData)
{
	for(int i=0;i<MAX_POWERUPS; i++)
	{
		if(!ms_bPowerUpActive[i])
		{
			ms_PowerUp[i,P_STATE]=0;
			ms_PowerUp[i,P_FRAME]=0;
			ms_PowerUp[i,P_TYPE]=_iType;
			ms_PowerUp[i,P_DATA]=_iData;
			ms_PowerUp[i,P_X]=_iX;
			ms_PowerUp[i,P_Y]=_iY;
			// ms_iPowerUpIndex cycles the starting direction through four diagonals: 0 gives
			// (+512,+512), 1 (-512,+512), 2 (+512,-512), 3 (-512,-512), then it repeats.
			ms_PowerUp[i,P_INCX]=(ms_iPowerUpIndex%2==0 ? 512 : -512);
			ms_PowerUp[i,P_INCY]=(ms_iPowerUpIndex%4<2 ? 512 : -512);
			ms_bPowerUpActive[i]=true;

			ms_iPowerUpIndex++;

			return;
		}
	}
}

 /// <summary>
 /// Each active power-up moves through three states: 0 bounces around the screen, 1 is pulled into
 /// the character and applied, and 2 drifts away as a label until its slot is freed.
 /// </summary>
 private static void RunPowerUps()
{
	for(int i=0; i<MAX_POWERUPS; i++)
	{
		if(ms_bPowerUpActive[i])
		{
			if(ms_PowerUp[i,P_STATE]==0)
			{
				ms_PowerUp[i,P_FRAME]++;
				ms_PowerUp[i,P_X]+=ms_PowerUp[i,P_INCX];
				ms_PowerUp[i,P_Y]+=ms_PowerUp[i,P_INCY];

				// On crossing an edge the position is clamped to it and that velocity component is
				// reversed.
				if(ms_PowerUp[i,P_X]>SCREEN_X1)
				{
					ms_PowerUp[i,P_X]=SCREEN_X1;
					ms_PowerUp[i,P_INCX]=-ms_PowerUp[i,P_INCX];
				}

				if(ms_PowerUp[i,P_X]<SCREEN_X0)
				{
					ms_PowerUp[i,P_X]=SCREEN_X0;
					ms_PowerUp[i,P_INCX]=-ms_PowerUp[i,P_INCX];
				}
				if(ms_PowerUp[i,P_Y]>SCREEN_Y1)
				{
					ms_PowerUp[i,P_Y]=SCREEN_Y1;
					ms_PowerUp[i,P_INCY]=-ms_PowerUp[i,P_INCY];
				}
				if(ms_PowerUp[i,P_Y]<SCREEN_Y0)
				{
					ms_PowerUp[i,P_Y]=SCREEN_Y0;
					ms_PowerUp[i,P_INCY]=-ms_PowerUp[i,P_INCY];
				}

				// Pickup needs a character state below CHARST_DEAD and the item inside the
				// COLISION_SUCKITEM box, bounds excluded.
				if(ms_iCharState<CHARST_DEAD &&
				   ms_PowerUp[i,P_X]-ms_iCharX<COLISION_SUCKITEM_X &&
				   ms_PowerUp[i,P_X]-ms_iCharX>-COLISION_SUCKITEM_X)
				{
					if(ms_PowerUp[i,P_Y]-ms_iCharY<COLISION_SUCKITEM_Y &&
					   ms_PowerUp[i,P_Y]-ms_iCharY>-COLISION_SUCKITEM_Y)
					{
						ms_PowerUp[i,P_STATE]=1;
						ms_PowerUp[i,P_FRAME]=0;
					}
				}
			}
			else if(ms_PowerUp[i,P_STATE]==1)
			{
				ms_PowerUp[i,P_FRAME]++;
				// Each frame covers a larger share of the remaining distance: frame 1 moves 1/32
				// of it, frame 2 1/16, up to 1/2 at frame 5, when the item is applied.
				ms_PowerUp[i,P_X]+=((ms_iCharX-ms_PowerUp[i,P_X])>>(6-ms_PowerUp[i,P_FRAME]));
				ms_PowerUp[i,P_Y]+=((ms_iCharY-ms_PowerUp[i,P_Y])>>(6-ms_PowerUp[i,P_FRAME]));

				// If the character dies mid-pull, the item goes back to bouncing from where it is.
				if(ms_iCharState==CHARST_DEAD)
				{
					ms_PowerUp[i,P_STATE]=0;
					ms_PowerUp[i,P_FRAME]=0;
				}
				else if(ms_PowerUp[i,P_FRAME]==5)
				{
					if(ms_PowerUp[i,P_TYPE]==PWUPTYPE_1UP)
					{
						SndManager.PlayFX(SndManager.FX_GAME_ONEUP,false);
						ms_iCharLives++;
					}
					else if(ms_PowerUp[i,P_TYPE]==PWUPTYPE_PWUP || ms_PowerUp[i,P_TYPE]==PWUPTYPE_SPWUP)
					{
						SndManager.PlayFX(SndManager.FX_GAME_POWUP,false);
						ms_iCharPowUps+=ms_PowerUp[i,P_DATA];
						// Power beyond MAX_CHAR_POWER_UPS is clamped and turned into 1000 points;
						// changing P_TYPE makes state 2 draw the PWUPTYPE_1000 sprite instead.
						if(ms_iCharPowUps>MAX_CHAR_POWER_UPS)
						{
							ms_iCharPowUps=MAX_CHAR_POWER_UPS;

							ms_iCharScore+=1000;
							ms_PowerUp[i,P_TYPE]=PWUPTYPE_1000;
						}
					}
					else if(ms_PowerUp[i,P_TYPE]==PWUPTYPE_BOMB)
					{
					}
					//--------------------------------------------
					ms_PowerUp[i,P_STATE]=2;
					ms_PowerUp[i,P_FRAME]=0;
				}
			}
			else if(ms_PowerUp[i,P_STATE]==2)
			{
				// The label moves +32 in x and -64 in y per update; the post-increment test frees
				// the slot on the 122nd update in this state.
				ms_PowerUp[i,P_X]+=32;
				ms_PowerUp[i,P_Y]-=64;
				if(ms_PowerUp[i,P_FRAME]++>120)
				{
					ms_bPowerUpActive[i]=false;
				}
			}
		}
	}
}

 private static void DrawPowerUps(Graphics _g)
{
	int	x,y;

	for(int i=0; i<MAX_POWERUPS; i++)
	{
		if(ms_bPowerUpActive[i])
		{
			x=renderX(ms_PowerUp[i,P_X]>>8);
			y=renderY(ms_PowerUp[i,P_Y]>>8);

			if(ms_PowerUp[i,P_STATE]<2)
			{
				// States 0 and 1 draw the type's base sprite, an extra sprite for PWUPTYPE_SPWUP,
				// then an animated overlay on top.
				GfxManager.DrawSprite(_g,POWER_SPRID[ms_PowerUp[i,P_TYPE]][0],
									  x,y,0,0,uint.MaxValue);

				int	iAnimFrame=0;

				// The overlay frame is P_FRAME mod STGCLEAR_TRANSITION_FRAMES while that is below
				// 5, otherwise 0.
				if(ms_PowerUp[i,P_FRAME]%STGCLEAR_TRANSITION_FRAMES<5)
					iAnimFrame=ms_PowerUp[i,P_FRAME]%STGCLEAR_TRANSITION_FRAMES;

				if(ms_PowerUp[i,P_TYPE]==PWUPTYPE_SPWUP)
					GfxManager.DrawSprite(_g,69,
										  x,y,0,0,uint.MaxValue);

				GfxManager.DrawSprite(_g,66+iAnimFrame+4,
									  x,y,0,0,uint.MaxValue);
			}
			else if(ms_PowerUp[i,P_STATE]==2)
			{
				int	dalpha=255;
				// The label fades in over 7 frames (frame 3 gives 255*3/7=109), holds, then fades
				// out after frame 90 over STGCLEAR_TRANSITION_FRAMES frames; at 0 or below nothing
				// is drawn until the slot is freed.
				if(ms_PowerUp[i,P_FRAME]<7)
				{
					dalpha=(255*(ms_PowerUp[i,P_FRAME]))/7;
				}
				if(ms_PowerUp[i,P_FRAME]>90)
				{
					dalpha=255-(255*(ms_PowerUp[i,P_FRAME]-90)/STGCLEAR_TRANSITION_FRAMES);
				}
				if(dalpha>0)
				{
					ModeMenu.RunInterfaceColor(40);
					// The first copy, white with dalpha in the top byte, is offset by twice
					// SHADOW_PIXELS as a shadow; the second takes the interface colour just
					// updated by RunInterfaceColor.
					uint dcolor=(uint)((dalpha<<24)|0xffffff);

					GfxManager.DrawSprite(_g,POWER_SPRID[ms_PowerUp[i,P_TYPE]][1],
										  x+(FntManager.SHADOW_PIXELS<<1),y+(FntManager.SHADOW_PIXELS<<1),0,0,dcolor);

					dcolor=(uint)((dalpha<<24)|(ModeMenu.ms_iLightRed<<16)|(ModeMenu.ms_iLightGreen<<8)|ModeMenu.ms_iLightBlue);

					GfxManager.DrawSprite(_g,POWER_SPRID[ms_PowerUp[i,P_TYPE]][1],
										  x,y,0,0,dcolor);
					_g.setAlpha(255);
				}
			}
		}
	}
}
/*---------------------------------------------------------------------------------------------------*/
/*-- EARTHQUAKE ----------------------------------------------------------------------------------- */
/*---------------------------------------------------------------------------------------------------*/

 private static void InitEarthQuake(int _iIntensity,bool _bFlashEffect)
{
	ms_bEarthQuaque=true;
	// The shake amplitude is kept in fixed point with 8 fractional bits and scaled horizontally
	// through renderX.
	ms_iEarthQuaqueFrame=renderX(_iIntensity<<8);
	Game.VibrationStart(_iIntensity*40);

	//------------------------------------------------------------------------

	if(_bFlashEffect)
	{
		ms_bFlashEffect=_bFlashEffect;
		ms_iFlashEffectFrame=(_iIntensity>>1)<<8;
		ms_iFlashEffectAlpha=255;
		// _iIntensity must not be 0 when _bFlashEffect is set, since 255 is divided by it.
		ms_iFlashEffectAlphaInc=(255/_iIntensity);
	}
}

 private static void RunEarthQuake()
{
	if(ms_bEarthQuaque)
	{
		// Each update picks random x and y offsets within plus or minus the amplitude, then
		// shrinks it by 170 fixed-point units; e.g. 2560 lasts 16 updates before going negative,
		// which ends the shake and zeroes the offsets.
		ms_iEarthQuaqueX=Game.Rand((-ms_iEarthQuaqueFrame>>8),(ms_iEarthQuaqueFrame>>8));
		ms_iEarthQuaqueY=Game.Rand((-ms_iEarthQuaqueFrame>>8),(ms_iEarthQuaqueFrame>>8));

		if((ms_iEarthQuaqueFrame-=170)<0)
		{
			ms_bEarthQuaque=false;
			ms_iEarthQuaqueX=0;
			ms_iEarthQuaqueY=0;
		}
	}
}


 private static void InitExpandingCircle(int _iX,int _iY,int _iSize)
{
	for(int i=0; i<MAX_CIRCLES; i++)
	{
		if(!ms_bCircleActive[i])
		{
			ms_Circles[i,0]=_iX;
			ms_Circles[i,1]=_iY;
			ms_Circles[i,2]=_iSize;
			
			// Rings are timed in wall-clock milliseconds, not update frames; with no free slot the
			// ring is not created.
			ms_lCircleTime[i]=java.lang.System.currentTimeMillis();
			ms_bCircleActive[i]=true;

			return;
		}
	}
}

 private static void RunExpandingCircle()
{
	for(int i=0; i<MAX_CIRCLES; i++)
	{
		if(ms_bCircleActive[i])
		{
			// A ring is retired once more than CIRCLE_MILLIS ms have passed since it started.
			if(java.lang.System.currentTimeMillis()-ms_lCircleTime[i]>CIRCLE_MILLIS)
			{
				ms_bCircleActive[i]=false;
			}
		}
	}
}

 private static void DrawExpandingCircle(Graphics _g)
{
	int	x,y,dalpha,dcircle;
	// One timestamp is shared by every ring in this draw.
	long	ctime=java.lang.System.currentTimeMillis();

	for(int i=0; i<MAX_CIRCLES; i++)
	{
		if(ms_bCircleActive[i])
		{
			//-------------------------------------
			x=renderX(ms_Circles[i,0]>>8);
			y=renderY(ms_Circles[i,1]>>8);

			// Size grows linearly from 0 to _iSize while alpha falls from 255 to 0 over
			// CIRCLE_MILLIS ms.
			dcircle=(int)((ms_Circles[i,2]*(ctime-ms_lCircleTime[i]))/(long)CIRCLE_MILLIS);
			// At half of CIRCLE_MILLIS elapsed, a ring of size 1000 is drawn 500 wide with alpha
			// 255-127=128.
			dalpha=255-(int)((255*(ctime-ms_lCircleTime[i]))/(long)CIRCLE_MILLIS);
			
			_g.setAlpha(dalpha);
			_g.drawRoundRect(x-(dcircle>>1),y-(dcircle>>1),dcircle,dcircle);
		}
	}
	// Alpha is restored so later draws are opaque.
	_g.setAlpha(255);
}
/*---------------------------------------------------------------------------------------------------*/
/*---------------------------------------------------------------------------------------------------*/
	}
}
