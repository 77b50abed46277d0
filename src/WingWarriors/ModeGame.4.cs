/*
 * Draws the scrolling stage background and the player character in each of its states, and places
 * new enemies into free slots of the shared enemy arrays. Scroll, character position and character
 * frame are kept with 8 fractional bits and shifted right by 8 before use. DrawScenary tiles
 * background slices from the scroll value, adds clouds on stage 0, calls DrawEnemyShadows, then
 * draws and fades a full-screen white flash one step per call. DrawChar chooses sprites by
 * ms_iCharState, and in state 4 draws a burst effect timed by the character frame. InitEnemy
 * searches for an inactive slot and fills every per-slot array for it.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.GameEngine2D;

using javax.microedition.lcdui;

namespace WingWarriors
{
  partial class ModeGame
  {
    public static void DrawScenary( Graphics _g )
    {
      // The loop runs one slice past 960 so the partial slice left at the top is also covered.
      // Each slice is pushed down by the scroll remainder: with a slice size of 64 and a scroll of
      // 100 pixels, the remainder is 36 and the slice for y=0 lands at 996.
      for ( int y=0  ; y<(960 + SCROLL_SLICE_SIZE) ; y+=SCROLL_SLICE_SIZE )
      {
        // Once the slice's world row reaches ms_iGameMaxScrollY, the second sprite of the stage's
        // pair is drawn instead of the first.
        if ( y + (ms_iScrollY >> 8) < ms_iGameMaxScrollY )
        {
          GfxManager.DrawSprite( _g, SCROLL_SPRITES[ms_iGameStage][0], ms_iEarthQuaqueX, 960 - (y - ( (ms_iScrollY >> 8) % SCROLL_SLICE_SIZE )) + ms_iEarthQuaqueY, 0, 0, 0xFFFFFFFF );
        }
        else
        {
          GfxManager.DrawSprite( _g, SCROLL_SPRITES[ms_iGameStage][1], ms_iEarthQuaqueX, 960 - (y - ( (ms_iScrollY >> 8) % SCROLL_SLICE_SIZE )) + ms_iEarthQuaqueY, 0, 0, 0xFFFFFFFF );
        }
      }
      
      if (ms_iGameStage == 0)
      {
        // Subtracting the image height puts each cloud's bottom edge at its fixed-point y.
        GfxManager.DrawSprite(_g, 205, -68, (ms_iCloudY1 >> 8) - GfxManager.ms_vImages[33].getHeight(), 0, 0, 0xFFFFFFFF);
        GfxManager.DrawSprite(_g, 206, 612, (ms_iCloudY2 >> 8) - GfxManager.ms_vImages[34].getHeight(), 0, 0, 0xFFFFFFFF);
      }

      DrawEnemyShadows( _g );

      // The flash is drawn before its alpha is reduced, so it is still drawn on the call that ends
      // it. Alpha is put back to 255 so later drawing stays opaque.
      if ( ms_bFlashEffect )
      {
        _g.setColor( 0xFFFFFFFF );
        _g.setAlpha( ms_iFlashEffectAlpha );
        _g.fillRect( 0, 0, Graphics.SIZEX, Graphics.SIZEY );
        _g.setAlpha( 255 );
        
        // With alpha 255 and a step of 51, the flash draws at 255, 204, 153, 102 and 51, then
        // reaches 0 and the flag is cleared.
        ms_iFlashEffectAlpha -= ms_iFlashEffectAlphaInc;

        if ( ms_iFlashEffectAlpha <= 0 )
        {
          ms_bFlashEffect = false;
        }
      }
    }

    private static void DrawChar( Graphics _g )
    {
      int x = renderX( ms_iCharX >> 8 );
      int y = renderY( ms_iCharY >> 8 );

      int iCurFrame = ms_iCharFrame >> 8;

      switch( ms_iCharState )
      {
        case 5 :
          // State 5 blinks: the character is drawn on 6 of every 8 frames.
          if ((AppMain.ms_iFrame % 8) < 6)
          {
            GfxManager.DrawSprite(_g, SPRITE_CHAR[ModeMenu.ms_iCharIndex], x, y, 0, 1, 0xFFFFFFFF );
            // Wing sprites cycle through eight images from 45, advancing every two animation
            // frames: frame 5 gives (5>>1)%8 = 2, so sprite 47.
            GfxManager.DrawSprite(_g, (45 + ((iCurFrame >> 1) % 8)), x, y, 0, 0, CHAR_WING_COLOR[ModeMenu.ms_iCharIndex]);
            GfxManager.DrawSprite(_g, (45 + ((iCurFrame >> 1) % 8)), x, y, 2, 0, CHAR_WING_COLOR[ModeMenu.ms_iCharIndex]);
          }
          break;
        
        case 0 :
          GfxManager.DrawSprite(_g, SPRITE_CHAR[ModeMenu.ms_iCharIndex], x, y, 0, 0, 0xFFFFFFFF );
          GfxManager.DrawSprite(_g, (45 + ((iCurFrame >> 1) % 8)), x, y, 0, 0, CHAR_WING_COLOR[ModeMenu.ms_iCharIndex]);
          GfxManager.DrawSprite(_g, (45 + ((iCurFrame >> 1) % 8)), x, y, 2, 0, CHAR_WING_COLOR[ModeMenu.ms_iCharIndex]);
          break;
        
        case 2 :
          // States 1 and 2 use the next body sprite and the eight wing images from 37, drawn once.
          // They differ only in passing 2 or 0 as the fifth argument.
          GfxManager.DrawSprite(_g, SPRITE_CHAR[ModeMenu.ms_iCharIndex] + 1, x, y, 0, 0, 0xFFFFFFFF );
          GfxManager.DrawSprite(_g, (37 + ((iCurFrame >> 1) % 8)), x, y, 0, 0, CHAR_WING_COLOR[ModeMenu.ms_iCharIndex]);
          break;
        
        case 1 :
          GfxManager.DrawSprite(_g, SPRITE_CHAR[ModeMenu.ms_iCharIndex] + 1, x, y, 2, 0, 0xFFFFFFFF );
          GfxManager.DrawSprite(_g, (37 + ((iCurFrame >> 1) % 8)), x, y, 2, 0, CHAR_WING_COLOR[ModeMenu.ms_iCharIndex]);
          break;
          
        case 3 :
          GfxManager.DrawSprite(_g, SPRITE_CHAR[ModeMenu.ms_iCharIndex] + 2, x, y, 0, 0, 0xFFFFFFFF );
          GfxManager.DrawSprite(_g, (45 + ((iCurFrame >> 1) % 8)), x, y, 0, 0, CHAR_WING_COLOR[ModeMenu.ms_iCharIndex]);
          GfxManager.DrawSprite(_g, (45 + ((iCurFrame >> 1) % 8)), x, y, 2, 0, CHAR_WING_COLOR[ModeMenu.ms_iCharIndex]);
          break;
        case 4 :
          GfxManager.DrawSprite( _g, SPRITE_CHAR[ModeMenu.ms_iCharIndex] + 2, -100, y, 0, 0, 0xFFFFFFFF );
          // The burst only plays for frames 1 to 9.
          if ( iCurFrame > 0 && iCurFrame < 10 )
          {
            // Draw bullet impact
            int iAlpha = ( 255 - ((iCurFrame << 8) / 10) );
            uint iColor = BULLET_COLOR[ms_iCharFireType][1] ;
            // The ring's diameter grows by CLEAR_TXT_MARGIN each frame, and the bolts sit at half
            // of it.
            int iWidth = iCurFrame * CLEAR_TXT_MARGIN;
            float iBolts = 24f;
            float fAngleMax = ((float)System.Math.PI * 2f);
            float fAngleStep = fAngleMax / (iBolts);
            int iNumAngles = 0;
            Vector2[] vVectors;
            int iCurNumAngle = 0;
            // The angles are counted first so the array matches the float stepping, which can give
            // 24 or 25 angles.
            for ( float fCurAngle = 0 ; fCurAngle < fAngleMax ; fCurAngle += fAngleStep )
            {
              iNumAngles ++;
            }
            vVectors = new Vector2[iNumAngles];
            for ( float fCurAngle = 0 ; fCurAngle < fAngleMax ; fCurAngle += fAngleStep )
            {
                vVectors[iCurNumAngle] = new Vector2(
                   ((iWidth>>1) * (float)System.Math.Cos(fCurAngle)), 
                   ((iWidth>>1) * (float)System.Math.Sin(fCurAngle))
                   );
              iCurNumAngle++;
            }

            _g.setImageColor( iColor );
            // Alpha falls with the frame: frame 5 gives 255 - 1280/10 = 127.
            _g.setAlpha( iAlpha );
            _g.setBlendMode( 2 );
            
            // Starts at 1: float stepping gives a last angle just under 2π, which draws the bolt
            // at angle zero.
            for ( int i=1 ; i<vVectors.Length ; i++ )
            {
              _g.drawImage(GfxManager.ms_vImages[28], x + (int)(vVectors[i].X), y + (int)(vVectors[i].Y), 3);
            }
            
            // The centre image grows by 0.4 per frame: frame 5 draws it at scale 3.
            float fSize = 1f + ( (float)iCurFrame * 0.4f );
            _g.setImageSize( fSize, fSize );
            _g.drawImage(GfxManager.ms_vImages[28], x, y, 3);

            // Colour, scale and blend mode are put back so later drawing is not tinted, scaled or
            // blended.
            _g.setImageColor( 0xFFFFFFFF );
            _g.setImageSize( 1f, 1f );
            _g.setBlendMode( 0 );

            // Frames 1 to 4 grow the squares by 4 and 3 pixels per side per frame. From frame 5
            // they shrink with 10 - frame, and horizontal bars widen with frame - 4.
            if ( iCurFrame < 5 )
            {
              _g.setColor( BULLET_COLOR[ms_iCharFireType][2] );
              _g.fillRoundRect( x - (iCurFrame * 4), y - (iCurFrame * 4), iCurFrame * 8, iCurFrame * 8 );
              // Fire type 2 uses colour index 1 for the inner square, and every other type uses
              // index 0.
              _g.setColor( BULLET_COLOR[ms_iCharFireType][ms_iCharFireType==2?1:0] );
              _g.fillRoundRect( x - (iCurFrame * 3), y - (iCurFrame * 3), iCurFrame * 6, iCurFrame * 6 );
            }
            else
            {
              _g.setColor( BULLET_COLOR[ms_iCharFireType][2] );
              _g.fillRoundRect( x - ((10 - iCurFrame) * 4), y - ((10 - iCurFrame) * 4), ((10 - iCurFrame) * 8), ((10 - iCurFrame) * 8) );
              _g.fillRoundRect( x - ((iCurFrame - 4) * CLEAR_TXT_MARGIN/2), y - ((10 - iCurFrame) * 2) - 3, (iCurFrame - 4) * CLEAR_TXT_MARGIN, (10 - iCurFrame) * 4 + 6 );
              _g.setColor( BULLET_COLOR[ms_iCharFireType][ms_iCharFireType==2?1:0] );
              _g.fillRoundRect( x - ((10 - iCurFrame) * 3), y - ((10 - iCurFrame) * 3), ((10 - iCurFrame) * 6), ((10 - iCurFrame) * 6) );
              _g.fillRoundRect( x - ((iCurFrame - 4) * 32), y - (10 - iCurFrame) * 2, (iCurFrame - 4) * 64, (10 - iCurFrame) * 4 );
            }
            

            for ( int i=0 ; i<GORE.Length ; i++ )
            {
              _g.setColor( 0xFFFF0000 );
              // Each GORE row gives an x and y direction scaled by frame/2 and a size divisor. At
              // frame 6 with divisor 2 the square is 8/2 = 4 pixels.
              _g.fillRoundRect( x + (iCurFrame >> 1) * (GORE[i][0]), y + (iCurFrame >> 1) * (GORE[i][1]), ((10 - iCurFrame) * 2) / (GORE[i][2]), ((10 - iCurFrame) * 2) / (GORE[i][2]) );
            }
          }
          break;
      }

      _g.setColor( 0xFFFFFFFF );
    }

    /// <summary>
    /// Returns the slot index used, or -1 when every slot is active.
    /// </summary>
    private static int InitEnemy( int _iType, int _iX, int _iY, int _iIncX, int _iIncY, int _iFlags )
    {
        int iEnemyPos = -1;
        // Ground enemies take the highest free index and all others the lowest, so the two kinds
        // fill the slots from opposite ends.
        if (ENEMY_DATA[_iType][8] == 0) // Ground based enemies set the lower layer
        {
            // Lower layer first
            for (int i = MAX_ENEMIES - 1; i >= 0; i--)
            {
                if (!ms_bEnemyActive[i])
                {
                    iEnemyPos = i;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < MAX_ENEMIES; i++)
            {
                if (!ms_bEnemyActive[i])
                {
                    iEnemyPos = i;
                    break;
                }
            }
        }

        if (iEnemyPos != -1)
        {
            // Apply movements
            ms_iEnemy[iEnemyPos, 1] = _iX;
            ms_iEnemy[iEnemyPos, 2] = _iY;
            ms_iEnemy[iEnemyPos, 3] = _iIncX;
            ms_iEnemy[iEnemyPos, 4] = _iIncY;
            // Columns 5 to 7 are zeroed so a reused slot does not carry over values from its
            // previous enemy.
            ms_iEnemy[iEnemyPos, 7] = 0;
            ms_iEnemy[iEnemyPos, 5] = 0;
            ms_iEnemy[iEnemyPos, 6] = 0;
            ms_iEnemy[iEnemyPos, 0] = _iType;
            ms_iEnemy[iEnemyPos, 8] = ENEMY_DATA[_iType][4];
            ms_iEnemy[iEnemyPos, 9] = ENEMY_DATA[_iType][6];
            ms_fEnemySize[iEnemyPos] = ENEMY_SIZE[_iType];
            ms_iEnemyTrans[iEnemyPos] = _iFlags;
            ms_bEnemyFlying[iEnemyPos] = (ENEMY_DATA[_iType][8] == 1);
            ms_bEnemyVulnerable[iEnemyPos] = true;
            // The slot is marked active only after every field is written.
            ms_bEnemyActive[iEnemyPos] = true;
            return iEnemyPos;
        }
        else
        {
            // No more enemies..
            return -1;
        }
    }
  }
}
