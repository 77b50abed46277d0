/*
 * Renders one frame of the game mode onto the given Graphics. When ms_iMenuState is nonzero it
 * draws a menu screen with the hi-score banner, the score multiplier, a panel of character stats
 * and a title picked by ms_iGameMode. Otherwise AppMain.ms_iState picks the scene: play with its
 * HUD, warning bars, boss gauge and intro text, boss dialogue, stage clear, or a tinted overlay
 * with typed-out text. Layers are painted back to front, so later calls cover earlier ones.
 * Drawing also updates shared statics (ms_iIntroFrame, ms_bIntro, ms_iSpeechFrame,
 * ms_iBossLifeGauge, ms_iHudSizeX/Y), so those animations advance once per call to Draw.
 */
using System;

namespace WingWarriors {
    
    
    internal partial class ModeGame {
        
        public static void Draw(javax.microedition.lcdui.Graphics _g)
        {
            // Locals are declared once for every branch, and several, such as i, iconW and width,
            // are reused in more than one branch.
            int i;
            int width;
            int iconW;
            int mFaceX;
            int mFaceY;
            int textW;
            int count;
            int offset;
            string title;
            int gaugeW;
            uint col;
            int y;
            int livesTxtW;
            int barPos;
            int w;
            int step;
            int dist;
            int left1;
            int left2;
            int txtW1;
            int txtW2;
            int partX1;
            int partX2;
            int velX;
            int velY;
            int size;
            int scale;
            int textY;
            int shift;
            int alpha;
            int hudW;
            int hudH;
            int iconId;
            // Any nonzero ms_iMenuState takes the menu layout, so the switch below runs only when
            // ms_iMenuState is 0.
            if ((ms_iMenuState != 0)) {
                ModeMenu.DrawMenuBackground(_g, 1);
                // Score.
                ms_iHudSizeX = 108;
                ms_iHudSizeY = HUD_SIZEY;
                // Half the pixel width of the hi-score line. The banner's half width is this
                // value, but never less than 136, so long scores widen the banner.
                width = (FntManager.StringWidth(0, (TxtManager.ms_vText[23] + ms_iHiScore)) >> 1);
                ms_iHudSizeX = Math.Max(width, 136);
                _g.setColor(4278190080U);
                // The multiplier is drawn twice, first at (CIRCLE_SMALL, 3) and then at (543, 2)
                // in a second color, giving a shadowed label. Its text is the multiplier divided
                // by 100 and its remainder by 100, joined with a dot.
                FntManager.DrawFont(_g, 2, ("x" 
                                + ((ms_fScoreMultiplier / 100) + ("." + (ms_fScoreMultiplier % 100)))), CIRCLE_SMALL, 3, 24, -1);
                _g.setColor(4294901760U);
                FntManager.DrawFont(_g, 2, ("x" 
                                + ((ms_fScoreMultiplier / 100) + ("." + (ms_fScoreMultiplier % 100)))), 543, 2, 24, -1);
                _g.setColor(0);
                // Black banner at the top, centred on EXPSIZE_BIG_1 and 2 * ms_iHudSizeX + 2 wide.
                // The two triangles add slanted ends whose width equals the banner height.
                _g.fillRect(((EXPSIZE_BIG_1 - ms_iHudSizeX) - 1), 0, ((ms_iHudSizeX << 1) + 2), ms_iHudSizeY);
                _g.fillTriangle(((EXPSIZE_BIG_1 - ms_iHudSizeX) - ms_iHudSizeY), 0, (EXPSIZE_BIG_1 - ms_iHudSizeX), 0, (EXPSIZE_BIG_1 - ms_iHudSizeX), ms_iHudSizeY);
                _g.fillTriangle((EXPSIZE_BIG_1 + ms_iHudSizeX), 0, ((EXPSIZE_BIG_1 + ms_iHudSizeX) + ms_iHudSizeY), 0, (EXPSIZE_BIG_1 + ms_iHudSizeX), ms_iHudSizeY);
                _g.setColor(uint.MaxValue);
                FntManager.DrawFont(_g, 0, (TxtManager.ms_vText[23] + ms_iHiScore), EXPSIZE_BIG_1, 2, ENEMYTYPE_BIGSHIP3A, -1);
                _g.setColor(4278190080U);
                // Dark backing for the character face strip and the name tab. The triangle gives
                // the tab a slanted right edge.
                _g.fillRect(0, MENU_FACEY, CIRCLE_SMALL, MENU_FACEH);
                _g.fillRect(0, MENU_NAMEY, EXPSIZE_BIG_1, MENU_NAMEH);
                _g.fillTriangle(EXPSIZE_BIG_1, (MENU_NAMEY + 1), (EXPSIZE_BIG_1 + MENU_NAMEH), (MENU_NAMEY + (MENU_NAMEH + 1)), EXPSIZE_BIG_1, (MENU_NAMEY + (MENU_NAMEH + 1)));
                _g.setColor(uint.MaxValue);
                // Character Icon.
                GfxManager.DrawSprite(_g, (((0 + 172) + ModeMenu.ms_iCharIndex)), 0, MENU_FACEY, 0, 0, uint.MaxValue);
                FntManager.DrawFont(_g, 1, ModeMenu.TXT_CHARA_NAMES[ModeMenu.ms_iCharIndex], 1, 
                    (MENU_NAMEY + ((MENU_NAMEH >> 1) - 2)), 6, -1);
                // The stat rows (score, power-ups, lives) sit a quarter of MENU_FACEH apart.
                // Labels are drawn at mFaceX and their values at x = 510 with a different anchor.
                mFaceY = (MENU_FACEY + (MENU_FACEH >> 2));
                mFaceX = EXPSIZE_BIG_1;
                FntManager.DrawFont(_g, 0, TxtManager.ms_vText[28], mFaceX, mFaceY, 6, -1);
                FntManager.DrawFont(_g, 0, (System.String.Empty + ms_iCharScore), 510, mFaceY, 10, -1);
                mFaceY = (mFaceY + (MENU_FACEH >> 2));
                // The power label comes from TXT_CHARA_POWER, indexed by the current fire type,
                // and gets " x" appended.
                FntManager.DrawFont(_g, 0, (TxtManager.ms_vText[ModeMenu.TXT_CHARA_POWER[ms_iCharFireType]] + " x"), mFaceX, mFaceY, 6, -1);
                FntManager.DrawFont(_g, 0, (System.String.Empty + ms_iCharPowUps), 510, mFaceY, 10, -1);
                mFaceY = (mFaceY + (MENU_FACEH >> 2));
                FntManager.DrawFont(_g, 0, TxtManager.ms_vText[29], mFaceX, mFaceY, 6, -1);
                // Width of one life icon: the sprite's SPRITE_DATA entry 3 divided by 3, plus one.
                // The same one-third factor appears in the Vector2 passed to DrawSprite for these
                // icons.
                iconW = (GfxManager.SPRITE_DATA[BOSS_GAUGE_X][3] / 3 + 1);
                // With more than 3 lives, one icon and an "xN" count are shown. The count is drawn
                // only while ms_iLifeUpFrame % 4 is 0 or 1, so it blinks as that counter advances.
                if ((ms_iCharLives > 3)) {
                    if (((ms_iLifeUpFrame % 4) < 2)) {
                        FntManager.DrawFont(_g, 0, ("x" + ms_iCharLives), 510, mFaceY, 10, -1);
                    }
                    // offset to correct the size aproximation
                    GfxManager.DrawSprite(_g, BOSS_GAUGE_X, ((510 - (iconW >> 1)) 
                                    - (FntManager.StringWidth(1, ("x" + ms_iCharLives)) + 2)), 
                        mFaceY, 0, ((float)(0)), new Sce.PlayStation.Core.Vector2(0.33f, 0.5f), 0, uint.MaxValue);
                }
                else {
                    // With 3 or fewer lives, one icon per life is drawn leftward from x = 510. The
                    // last icon, i == lives - 1, follows the same two-out-of-four-frames blink as
                    // the count above.
                    for (i = 0; (i < ms_iCharLives); i = (i + 1)) {
                        if (((i < (ms_iCharLives - 1)) 
                                    || ((ms_iLifeUpFrame % 4) < 2))) {
                            GfxManager.DrawSprite(_g, BOSS_GAUGE_X, ((510 - (iconW * i)) - (iconW >> 1)), 
                                mFaceY, 0, ((float)(0)), new Sce.PlayStation.Core.Vector2(0.33f, 0.5f), 0, uint.MaxValue);
                        }
                    }
                }
                // Translucent box behind the menu entries, which Menu.Draw then paints over it.
                _g.setColor(GAMEOVER_STEPS, 0, 0, 0);
                _g.fillRect(0, MENU_BOX_Y, CIRCLE_SMALL, MENU_BOX_H);
                Menu.Draw(_g);
                _g.setColor(0);
                // Rounded bar near the bottom edge, inset by ICON_SIZE_X + ENEMYTYPE_BIGSHIP3A on
                // both sides. Its vertical position depends on both ICON_SIZE_Y and ms_iHudSizeY.
                _g.fillRoundRect((GfxManager.ICON_SIZE_X + ENEMYTYPE_BIGSHIP3A), (960 - ((GfxManager.ICON_SIZE_Y + ms_iHudSizeY) >> 1)), (CIRCLE_SMALL - ((GfxManager.ICON_SIZE_X + ENEMYTYPE_BIGSHIP3A) << 1)), ms_iHudSizeY, 5, 5);
                // Title text by game mode: mode 0, mode 2, and every other mode each use a
                // different text index.
                if ((ms_iGameMode == 0)) {
                    title = TxtManager.ms_vText[TOURNADE_SLICE_DISTY];
                }
                else {
                    if ((ms_iGameMode == 2)) {
                        title = TxtManager.ms_vText[EBULLET_SHADOW_ALPHA];
                    }
                    else {
                        title = TxtManager.ms_vText[MAX_BULLETS];
                    }
                }
                _g.setColor(uint.MaxValue);
                FntManager.DrawFont(_g, 0, title, EXPSIZE_BIG_1, (960 - (GfxManager.ICON_SIZE_Y >> 1)), 3, -1);
                // Navigation icons for the menu. The arguments differ from the ones used in the
                // in-game states.
                GfxManager.DrawNavigationIcons(_g, 10, ENEMYTYPE_BOSSSTG2, 255);
            }
            else {
                // States 20 to 27 are handled here. Any other state draws nothing in this branch.
                switch (AppMain.ms_iState) {
                    case 20:
                        return;
                    case 21:
                    case 22:
                    case 24:
                    case 25:
                        // RunEarthQuake is called before DrawScenary, so each frame's shake is
                        // applied before the scene is drawn.
                        RunEarthQuake();
                        DrawScenary(_g);
                        // In this state the normal HUD is replaced by two warning bars. While
                        // ms_iStateFrames is below STGCLEAR_TRANSITION_FRAMES, each bar grows from
                        // height 0 to CLEAR_TXT_MARGIN and its top rises 40 pixels to its final y.
                        // At half the transition frames, a bar starts 20 pixels low and is half
                        // height.
                        if ((AppMain.ms_iState == ENEMYTYPE_LIGHTBALL3)) {
                            if ((AppMain.ms_iStateFrames < STGCLEAR_TRANSITION_FRAMES)) {
                                _g.setColor(200, 0, 0, 0);
                                _g.fillRect(0, ((WARNING_BARY_DOWN + 40) 
                                                - ((40 * AppMain.ms_iStateFrames) / STGCLEAR_TRANSITION_FRAMES)), CIRCLE_SMALL, 
                                    ((CLEAR_TXT_MARGIN * AppMain.ms_iStateFrames) / STGCLEAR_TRANSITION_FRAMES));
                                _g.fillRect(0, ((WARNING_BARY_UP + 40) 
                                                - ((40 * AppMain.ms_iStateFrames) / STGCLEAR_TRANSITION_FRAMES)), CIRCLE_SMALL, 
                                    ((CLEAR_TXT_MARGIN * AppMain.ms_iStateFrames) / STGCLEAR_TRANSITION_FRAMES));
                            }
                            else {
                                _g.setColor(200, 0, 0, 0);
                                _g.fillRect(0, WARNING_BARY_DOWN, CIRCLE_SMALL, CLEAR_TXT_MARGIN);
                                _g.fillRect(0, WARNING_BARY_UP, CIRCLE_SMALL, CLEAR_TXT_MARGIN);
                                // Width of one copy of text 59, measured with font 1, or with font
                                // 4 when ms_zLanguage is "ja".
                                textW = FntManager.StringWidth((1 + (TxtManager.ms_zLanguage.Equals("ja") ? 3 : 0))
                                        , TxtManager.ms_vText[59]);
                                // Two copies beyond the screen span fill the gap left after the
                                // row is shifted by up to one text width.
                                count = ((CIRCLE_SMALL / textW) + 2);
                                // The row scrolls 3 pixels per frame and wraps every textW pixels.
                                // With textW = 200 and frame 70, offset = -(210 % 200) = -10, and
                                // copies start at -10, 190, 390 and so on.
                                offset = -(((AppMain.ms_iFrame * 3) % textW));
                                for (i = 0; (i < count); i = (i + 1)) {
                                    _g.setColor(uint.MaxValue);
                                    FntManager.DrawFont(_g, 1, TxtManager.ms_vText[59], offset, (WARNING_BARY_DOWN + 40),
                                            2, -1);
                                    // The lower row mirrors the x position, CIRCLE_SMALL - offset
                                    // - textW, so it scrolls the other way.
                                    FntManager.DrawFont(_g, 1, TxtManager.ms_vText[59], ((CIRCLE_SMALL - offset) - textW), (WARNING_BARY_UP + 40),
                                            2, -1);
                                    offset = (offset + textW);
                                }
                            }
                        }
                        else {
                            // In-game HUD. These writes to the shared ms_iHudSizeX/Y set the size
                            // of the bottom-left power panel, and both are overwritten again
                            // further down.
                            ms_iHudSizeX = 90;
                            ms_iHudSizeY = (GfxManager.SPRITE_DATA[63][3] + 3);
                            _g.setColor(0);
                            _g.fillRect(0, ((960 - ms_iHudSizeY) + 2), ms_iHudSizeX, ms_iHudSizeY);
                            _g.fillTriangle(ms_iHudSizeX, (960 - ms_iHudSizeY), (ms_iHudSizeX + ms_iHudSizeY), 960, ms_iHudSizeX, 
                                960);
                            // Power sprites are numbered from 63 and offset by ms_iCharFireType.
                            // The panel height is taken from sprite 63, so every fire type shares
                            // that size.
                            GfxManager.DrawSprite(_g, (((0 + 63) + ms_iCharFireType)), 3, (960 - GfxManager.SPRITE_DATA[63][6]), 
                                0, 0, uint.MaxValue);
                            FntManager.DrawFont(_g, 0, (" x " + ms_iCharPowUps), (GfxManager.SPRITE_DATA[63][3] + 3), ((960 - (ms_iHudSizeY / 2)) + 2), 6, -1);
                            // The held-fire gauge is drawn only while ms_iHeldFireGauge is below
                            // MAX_HELDFIRE_GAUGE, and disappears once it is full.
                            if ((ms_iHeldFireGauge < MAX_HELDFIRE_GAUGE)) {
                                gaugeW = (136 - (ms_iHudSizeY >> 2));
                                _g.setColor(0);
                                _g.fillRoundRect(((ms_iHudSizeY >> 2) + 1), ((960 - (ms_iHudSizeY << 1)) + 1), gaugeW, 
                                    (ms_iHudSizeY >> 1), (ms_iHudSizeY >> 2), (ms_iHudSizeY >> 2));
                                // The fill color depends on ms_bHeldAvailable. While the gauge is
                                // also below 15360, the color switches every two frames between
                                // two values.
                                col = (((uint)((ms_bHeldAvailable ? -8960 : 260606088))));
                                if (((ms_iHeldFireGauge < 15360) 
                                            && ms_bHeldAvailable)) {
                                    col = (((uint)((((AppMain.ms_iFrame % 4) < 2) ? -1 : -65536))));
                                }
                                _g.setColor(col);
                                // Fill width is gaugeW * gauge / MAX_HELDFIRE_GAUGE, drawn over a
                                // dark backing moved 1 pixel right and down.
                                _g.fillRoundRect((ms_iHudSizeY >> 2), (960 - (ms_iHudSizeY << 1)), ((gaugeW * ms_iHeldFireGauge) / MAX_HELDFIRE_GAUGE), 
                                    (ms_iHudSizeY >> 1), (ms_iHudSizeY >> 2), (ms_iHudSizeY >> 2));
                                // Despite its name, y is the fill width minus about 3/8 of the HUD
                                // height. With ms_iHudSizeY = 40, the highlight strip appears only
                                // once the fill is wider than 15 pixels, so its rounded corners
                                // fit.
                                y = ((((gaugeW * ms_iHeldFireGauge) / MAX_HELDFIRE_GAUGE) - (ms_iHudSizeY >> 1)) 
                                            + (ms_iHudSizeY >> 3));
                                if ((y > 0)) {
                                    _g.setColor(2298478591U);
                                    _g.fillRoundRect((ms_iHudSizeY >> 2), (960 - (ms_iHudSizeY << 1)), ((gaugeW * ms_iHeldFireGauge) / MAX_HELDFIRE_GAUGE), 
                                        (ms_iHudSizeY >> 2), (ms_iHudSizeY >> 2), (ms_iHudSizeY >> 3));
                                    _g.setColor(uint.MaxValue);
                                }
                            }
                            iconW = (GfxManager.SPRITE_DATA[BOSS_GAUGE_X][3] / 3 + 1);
                            livesTxtW = FntManager.StringWidth(0, (" x " + ms_iCharLives));
                            // The lives panel's half width is 1.5 icon widths, centred on
                            // EXPSIZE_BIG_1 at the bottom edge.
                            ms_iHudSizeX = ((iconW * 3) >> 1);
                            _g.setColor(200, 0, 0, 0);
                            _g.fillRect((EXPSIZE_BIG_1 - ms_iHudSizeX), ((960 - ms_iHudSizeY) + 1), (ms_iHudSizeX << 1), ms_iHudSizeY);
                            _g.fillTriangle((EXPSIZE_BIG_1 - ms_iHudSizeX), (960 - ms_iHudSizeY), (EXPSIZE_BIG_1 - ms_iHudSizeX), 
                                960, ((EXPSIZE_BIG_1 - ms_iHudSizeX) - ms_iHudSizeY), (960 - ms_iHudSizeY));
                            _g.fillTriangle((EXPSIZE_BIG_1 + ms_iHudSizeX), (960 - ms_iHudSizeY), ((EXPSIZE_BIG_1 + ms_iHudSizeX) + ms_iHudSizeY), 
                                960, (EXPSIZE_BIG_1 + ms_iHudSizeX), 960);
                            if ((ms_iCharLives > 3)) {
                                // With more than 3 lives, one icon is shown plus a blinking " x N"
                                // count. Both are shifted left by a quarter of the count's width
                                // so the pair stays roughly centred.
                                GfxManager.DrawSprite(_g, BOSS_GAUGE_X, ((EXPSIZE_BIG_1 - (livesTxtW >> 2)) - (iconW >> 1)), 
                                    ((960 - (ms_iHudSizeY >> 1)) - 1), 0, ((float)(0)), new Sce.PlayStation.Core.Vector2(0.33f, 0.5f), 0, uint.MaxValue);
                                if (((ms_iLifeUpFrame % 4) < 2)) {
                                    FntManager.DrawFont(_g, 0, (" x " + ms_iCharLives), ((EXPSIZE_BIG_1 - (livesTxtW >> 2)) - 1), ((960 - (ms_iHudSizeY >> 1)) + 2), 6, -1);
                                }
                            }
                            else {
                                for (i = 0; (i < ms_iCharLives); i = i + 1) {
                                    if (((i < (ms_iCharLives - 1)) 
                                                || ((ms_iLifeUpFrame % 4) < 2))) {
                                        // The icons are centred as a group. The first x is centre
                                        // + iconW/2 - iconW*lives/2, then each next icon moves one
                                        // iconW right. With iconW = 20 and 3 lives, the x values
                                        // are centre - 20, centre, centre + 20.
                                        GfxManager.DrawSprite(_g, BOSS_GAUGE_X, (((EXPSIZE_BIG_1 + (iconW >> 1)) 
                                                            - (iconW * ms_iCharLives >> 1)) + (iconW * i)), ((960 - (ms_iHudSizeY >> 1)) + 1), 0,
                                            ((float)(0)), new Sce.PlayStation.Core.Vector2(0.33f, 0.5f), 0, uint.MaxValue);
                                    }
                                }
                            }
                            // Same top banner as the menu branch, but with a translucent color
                            // instead of opaque black.
                            width = (FntManager.StringWidth(0, (TxtManager.ms_vText[23] + ms_iHiScore)) >> 1);
                            ms_iHudSizeX = Math.Max(width, 136);
                            _g.setColor(4278190080U);
                            FntManager.DrawFont(_g, 2, ("x" 
                                            + ((ms_fScoreMultiplier / 100) + ("." + (ms_fScoreMultiplier % 100)))), CIRCLE_SMALL, 3, 24, -1);
                            _g.setColor(4294901760U);
                            FntManager.DrawFont(_g, 2, ("x" 
                                            + ((ms_fScoreMultiplier / 100) + ("." + (ms_fScoreMultiplier % 100)))), 543, 2, 24, -1);
                            _g.setColor(200, 0, 0, 0);
                            _g.fillRect(((EXPSIZE_BIG_1 - ms_iHudSizeX) - 1), 0, ((ms_iHudSizeX << 1) + 2), ms_iHudSizeY);
                            _g.fillTriangle(((EXPSIZE_BIG_1 - ms_iHudSizeX) - ms_iHudSizeY), 0, (EXPSIZE_BIG_1 - ms_iHudSizeX), 0, 
                                (EXPSIZE_BIG_1 - ms_iHudSizeX), ms_iHudSizeY);
                            _g.fillTriangle((EXPSIZE_BIG_1 + ms_iHudSizeX), 0, ((EXPSIZE_BIG_1 + ms_iHudSizeX) + ms_iHudSizeY), 
                                0, (EXPSIZE_BIG_1 + ms_iHudSizeX), ms_iHudSizeY);
                            _g.setColor(uint.MaxValue);
                            FntManager.DrawFont(_g, 0, (TxtManager.ms_vText[23] + ms_iHiScore), EXPSIZE_BIG_1, 2, ENEMYTYPE_BIGSHIP3A, -1);
                            // The stage progress bar is shown only in state ENEMYTYPE_BOSSSTG3 and
                            // outside game mode 2.
                            if (((AppMain.ms_iState == ENEMYTYPE_BOSSSTG3) 
                                        && (ms_iGameMode != 2))) {
                                // The denominator reduces to (ms_iGameMaxScrollY - 960) << 8, so
                                // ms_iScrollY is compared in units 256 times finer. barPos is
                                // PROGRESSINT_DISTY at scroll 0 and falls to 0 when the scroll
                                // reaches that scaled maximum.
                                barPos = (PROGRESSINT_DISTY - ((PROGRESSINT_DISTY * ms_iScrollY) 
                                                / (((ms_iGameMaxScrollY - (960 - SCROLL_SLICE_SIZE)) - SCROLL_SLICE_SIZE) 
                                            << 8)));
                                _g.setColor(200, 255, 255, 255);
                                _g.drawRect(525, 358, ENEMYTYPE_LIGHTBALL2A, 324);
                                // The marker is 41 pixels tall and moves inside the outlined
                                // track. The two small rounded rects cap the track's ends.
                                _g.fillRect(526, (PROGRESSBAR_Y + (barPos - 1)), 9, 41);
                                _g.fillRoundRect(526, 347, 9, 9);
                                _g.fillRoundRect(526, 687, 9, 9);
                            }
                        }
                        // The boss gauge is drawn during state 24, and during state MAX_ENEMIES
                        // only for the first STGCLEAR_TRANSITION_FRAMES frames.
                        if (((AppMain.ms_iState == 24) 
                                    || ((AppMain.ms_iState == MAX_ENEMIES) 
                                    && (AppMain.ms_iStateFrames < STGCLEAR_TRANSITION_FRAMES)))) {
                            w = BOSS_GAUGE_SIZEX;
                            if (((AppMain.ms_iState == 24) 
                                        && (AppMain.ms_iStateFrames < STGCLEAR_TRANSITION_FRAMES))) {
                                // In state 24 the frame grows by ENEMYTYPE_LIGHTBALL2B pixels per
                                // frame until the transition ends, then stays at BOSS_GAUGE_SIZEX.
                                w = (ENEMYTYPE_LIGHTBALL2B * AppMain.ms_iStateFrames);
                            }
                            if ((AppMain.ms_iState == MAX_ENEMIES)) {
                                // In state MAX_ENEMIES the frame shrinks by the same rate from
                                // full size.
                                w = (BOSS_GAUGE_SIZEX - (ENEMYTYPE_LIGHTBALL2B * AppMain.ms_iStateFrames));
                            }
                            _g.setColor(0);
                            _g.drawRect(66, (BOSS_GAUGE_Y - 2), (w + 3), (BOSS_GAUGE_SIZEY + 3));
                            _g.fillTriangle(66, (BOSS_GAUGE_Y - 2), 66, (BOSS_GAUGE_Y + (BOSS_GAUGE_SIZEY + 2)), (64 
                                            - (BOSS_GAUGE_SIZEY >> 1)), (BOSS_GAUGE_Y + (BOSS_GAUGE_SIZEY >> 1)));
                            _g.fillTriangle(((BOSS_GAUGE_X + w) + 2), (BOSS_GAUGE_Y - 2), (((BOSS_GAUGE_X + w) + 4) 
                                            + (BOSS_GAUGE_SIZEY >> 1)), (BOSS_GAUGE_Y + (BOSS_GAUGE_SIZEY >> 1)), ((BOSS_GAUGE_X + w) + 2), (BOSS_GAUGE_Y + (BOSS_GAUGE_SIZEY + 2)));
                            // The shared ms_iBossLifeGauge is set here from the current frame
                            // width times the boss's enemy slot 8 divided by ms_iBossMaxLifeGauge.
                            // It is a side effect of drawing.
                            ms_iBossLifeGauge = ((w * ms_iEnemy[ms_iBossIndex, 8]) / ms_iBossMaxLifeGauge);
                            // One 1-pixel row per BOSS_GAUGE_COLORS entry, so the bar's height
                            // equals that array's length.
                            for (i = 0; (i < BOSS_GAUGE_COLORS.Length); i = (i + 1)) {
                                _g.setColor(BOSS_GAUGE_COLORS[i]);
                                _g.fillRect(BOSS_GAUGE_X, (BOSS_GAUGE_Y + i), ms_iBossLifeGauge, 1);
                            }
                            _g.setColor(0);
                            // Divider marks are drawn only once the frame is wide enough to reach
                            // their x positions.
                            if ((w > 136)) {
                                _g.fillRect(EXPSIZE_MEDIUM_1, (BOSS_GAUGE_Y - 4), 2, (BOSS_GAUGE_SIZEY + 8));
                            }
                            if ((w > EXPSIZE_BIG_1)) {
                                _g.fillRect(340, (BOSS_GAUGE_Y - 4), 2, (BOSS_GAUGE_SIZEY + 8));
                            }
                        }
                        // Play-field layers in back-to-front order. Enemy bullets come after the
                        // character, so they are drawn over it.
                        DrawLight(_g);
                        DrawEnemies(_g);
                        DrawPowerUps(_g);
                        DrawBullets(_g);
                        // The flag is always true here, because this branch runs only when
                        // ms_iMenuState is 0.
                        GfxManager.DrawParticles(_g, (ms_iMenuState == 0));
                        DrawExpandingCircle(_g);
                        DrawExplosion(_g);
                        DrawScoreText(_g);
                        DrawChar(_g);
                        DrawEnemyBullets(_g);
                        if (ms_bIntro) {
                            // The intro timer advances once per Draw call, so the intro's length
                            // is counted in frames drawn.
                            ms_iIntroFrame++;
                            if ((ms_iIntroFrame < 90)) {
                                _g.setColor(uint.MaxValue);
                                // Two 1-pixel lines sweep in from opposite sides at 16 pixels per
                                // frame.
                                _g.fillRect((-544 + (ms_iIntroFrame << 4)), 420, EXPSIZE_BIG_1, 1);
                                _g.fillRect((816 - (ms_iIntroFrame << 4)), 540, EXPSIZE_BIG_1, 1);
                                // On the first intro frame, the loop adds 1, 2, 3 and so on until
                                // the total reaches 480. It stops at step 31 with a sum of 496,
                                // which become ms_iIntroFrDisp and ms_iIntroIncY.
                                if ((ms_iIntroFrame == 1)) {
                                    ms_iIntroTxtY = 0;
                                    ms_iIntroFrDisp = 0;
                                    step = 0;
                                    for (dist = 0; (dist < 480); dist = (dist + step)) {
                                        step++;
                                    }
                                    ms_iIntroFrDisp = step;
                                    ms_iIntroIncY = dist;
                                }
                                // Within that frame window the text offset speeds up: each frame
                                // it grows by ms_iIntroIncY, which itself grows by 1. Otherwise
                                // the offset creeps by 1 every ENEMYTYPE_LIGHTBALL2A frames.
                                if (((ms_iIntroFrame < ms_iIntroFrDisp) 
                                            && (ms_iIntroFrame > (90 - ms_iIntroFrDisp)))) {
                                    ms_iIntroTxtY = (ms_iIntroTxtY + ms_iIntroIncY);
                                    ms_iIntroIncY = (ms_iIntroIncY + 1);
                                }
                                else {
                                    if (((ms_iIntroFrame % ENEMYTYPE_LIGHTBALL2A) 
                                                == 0)) {
                                        ms_iIntroTxtY++;
                                    }
                                }
                                // From frame 10, each intro line is drawn twice: a shadow in
                                // ModeMenu.ms_iReverseColor, offset by 2 pixels, then the main
                                // copy. Their last argument, (frame - 10) >> 1, rises by one every
                                // two frames.
                                if ((ms_iIntroFrame > 9)) {
                                    ModeMenu.SetInterfaceColor();
                                    _g.setColor(ModeMenu.ms_iReverseColor);
                                    FntManager.DrawFont(_g, 1, ms_zIntroTxt1, 138, (510 - (ms_iIntroTxtY - 2)), 3, ((ms_iIntroFrame - 10) >> 1));
                                    FntManager.DrawFont(_g, 1, ms_zIntroTxt2, 365, (450 + (ms_iIntroTxtY + 2)), 3, ((ms_iIntroFrame - 10) >> 1));
                                    _g.setColor(uint.MaxValue);
                                    FntManager.DrawFont(_g, 1, ms_zIntroTxt1, 136, (510 - ms_iIntroTxtY), 3, ((ms_iIntroFrame - 10) 
                                                    >> 1));
                                    FntManager.DrawFont(_g, 1, ms_zIntroTxt2, INTRO_TXT2_X, (450 + ms_iIntroTxtY), 3, ((ms_iIntroFrame - 10) 
                                                    >> 1));
                                }
                            }
                            if ((ms_iIntroFrame >= 90)) {
                                // From frame 90, the last DrawFont argument left1/left2 drops by
                                // one per frame.
                                left1 = (ms_zIntroTxt1.Length - (ms_iIntroFrame - 90));
                                left2 = (ms_zIntroTxt2.Length - (ms_iIntroFrame - 90));
                                txtW1 = (FntManager.StringWidth(1, ms_zIntroTxt1));
                                txtW2 = (FntManager.StringWidth(1, ms_zIntroTxt2));
                                // partX1 moves with the frame count. With txtW1 = 100, a length of
                                // 10 and frame 95, partX1 = 136 + 50 - 50 = 136.
                                partX1 = (136 + ((txtW1 >> 1) 
                                            - ((txtW1 * (ms_iIntroFrame - 90)) / ms_zIntroTxt1.Length)));
                                partX2 = (INTRO_TXT2_X + ((txtW2 >> 1) 
                                            - ((txtW2 * (ms_iIntroFrame - 90)) / ms_zIntroTxt2.Length)));
                                // The intro ends once both counts are below 1, and ms_bIntro is
                                // cleared for following frames.
                                if (((left1 < 1) 
                                            && (left2 < 1))) {
                                    ms_bIntro = false;
                                }
                                ModeMenu.SetInterfaceColor();
                                if ((left1 > 0)) {
                                    _g.setColor(ModeMenu.ms_iReverseColor);
                                    FntManager.DrawFont(_g, 1, ms_zIntroTxt1, 138, (510 - (ms_iIntroTxtY - 2)), 3, left1);
                                    _g.setColor(uint.MaxValue);
                                    FntManager.DrawFont(_g, 1, ms_zIntroTxt1, 136, (510 - ms_iIntroTxtY), 3, left1);
                                    // Each frame a line is still shown, one particle is spawned at
                                    // partX, moving right and upward at random speeds. Positions
                                    // are passed shifted left by 8.
                                    velX = Game.Rand(CHAR_INTRO_INCY, 1024);
                                    velY = -(Game.Rand(CHAR_INTRO_INCY, 1024));
                                    size = ENEMYTYPE_BIGSHIP3A;
                                    scale = renderX(Game.Rand(1536, 2560));
                                    GfxManager.InsertParticle((partX1 << 8), ((510 - ms_iIntroTxtY) << 8), velX, velY, size, size, scale, 
                                        scale, STGCLEAR_TRANSITION_FRAMES, ((uint)(uint.MaxValue)), 2);
                                }
                                if ((left2 > 0)) {
                                    _g.setColor(ModeMenu.ms_iReverseColor);
                                    FntManager.DrawFont(_g, 1, ms_zIntroTxt2, 365, (450 + (ms_iIntroTxtY + 2)), 3, left2);
                                    _g.setColor(uint.MaxValue);
                                    FntManager.DrawFont(_g, 1, ms_zIntroTxt2, INTRO_TXT2_X, (450 + ms_iIntroTxtY), 3, left2);
                                    velX = Game.Rand(CHAR_INTRO_INCY, 1024);
                                    velY = -(Game.Rand(CHAR_INTRO_INCY, 1024));
                                    size = ENEMYTYPE_BIGSHIP3A;
                                    scale = renderX(Game.Rand(1536, 2560));
                                    GfxManager.InsertParticle((partX2 << 8), ((450 + ms_iIntroTxtY) << 8), velX, velY, size, size, scale, 
                                        scale, STGCLEAR_TRANSITION_FRAMES, ((uint)(uint.MaxValue)), 2);
                                }
                            }
                        }
                        // The icon in the lower-right corner is sprite ENEMYTYPE_LIGHTBALL2B, or
                        // the sprite 5 lower when Game.ms_bSoftRight is set. It is drawn from its
                        // SPRITE_DATA region, using entries 5 and 6 as offsets from (542, 958).
                        iconId = (ENEMYTYPE_LIGHTBALL2B - (Game.ms_bSoftRight ? 5 : 0));
                        _g.setColor(2583691263U);
                        _g.drawRegion(GfxManager.ms_vImages[((int)(GfxManager.SPRITE_DATA[iconId][0]))], GfxManager.SPRITE_DATA[iconId][1], GfxManager.SPRITE_DATA[iconId][2], 
                            GfxManager.SPRITE_DATA[iconId][3], GfxManager.SPRITE_DATA[iconId][4], 0, (542 - GfxManager.SPRITE_DATA[iconId][5]), 
                            (958 - GfxManager.SPRITE_DATA[iconId][6]), 0);
                        _g.setColor(uint.MaxValue);
                        return;
                    case 23:
                        // Boss dialogue. Nothing is drawn once ms_iSpeechIndex is past the entries
                        // for this stage and character.
                        if ((ms_iSpeechIndex >= BOSS_SPEECH_INDEX[((int)(ms_iGameStage))][ModeMenu.ms_iCharIndex].Length)) {
                            return;
                        }
                        DrawScenary(_g);
                        DrawLight(_g);
                        DrawEnemies(_g);
                        DrawPowerUps(_g);
                        DrawChar(_g);
                        _g.setColor(MAX_ESHOOTS, 0, 0, 0);
                        // The top panel belongs to the boss, with its name tab on the left. The
                        // bottom panel belongs to the player character, with its tab on the right
                        // half.
                        _g.fillRect(0, BOSSTALK_FACEY_P1, CIRCLE_SMALL, BOSSTALK_HEIGHT);
                        _g.fillRect(0, BOSSTALK_NAMEY_P1, EXPSIZE_BIG_1, BOSSTALK_NAMEY_H);
                        _g.fillTriangle(EXPSIZE_BIG_1, (BOSSTALK_NAMEY_P1 + 1), (EXPSIZE_BIG_1 + BOSSTALK_NAMEY_H), (BOSSTALK_NAMEY_P1 + (BOSSTALK_NAMEY_H + 1)), EXPSIZE_BIG_1, 
                            (BOSSTALK_NAMEY_P1 + (BOSSTALK_NAMEY_H + 1)));
                        _g.fillRect(0, BOSSTALK_FACEY_P2, CIRCLE_SMALL, BOSSTALK_HEIGHT);
                        _g.fillRect(EXPSIZE_BIG_1, BOSSTALK_NAMEY_P2, EXPSIZE_BIG_1, BOSSTALK_NAMEY_H);
                        _g.fillTriangle(EXPSIZE_BIG_1, BOSSTALK_NAMEY_P2, EXPSIZE_BIG_1, (BOSSTALK_NAMEY_P2 + BOSSTALK_NAMEY_H), (EXPSIZE_BIG_1 - BOSSTALK_NAMEY_H), 
                            (BOSSTALK_NAMEY_P2 + BOSSTALK_NAMEY_H));
                        _g.setColor(uint.MaxValue);
                        GfxManager.DrawSprite(_g, (BOSS_FACE[((int)(ms_iGameStage))] + 0), 0, (BOSSTALK_FACEY_P1 + ((BOSSTALK_HEIGHT >> 1) 
                                            - (MENU_FACEH >> 1))), 0, 0, uint.MaxValue);
                        FntManager.DrawFont(_g, 0, BOSS_NAME[((int)(ms_iGameStage))], ENEMYTYPE_BOSSSTG2, 
                            (BOSSTALK_NAMEY_P1 + ((BOSSTALK_NAMEY_H >> 1) + 2)), 6, -1);
                        GfxManager.DrawSprite(_g, (172 + ModeMenu.ms_iCharIndex), (CIRCLE_SMALL - GfxManager.SPRITE_DATA[(172 + ModeMenu.ms_iCharIndex)][3]), (BOSSTALK_FACEY_P2 + ((BOSSTALK_HEIGHT >> 1) 
                                            - (MENU_FACEH >> 1))), 0, 0, uint.MaxValue);
                        FntManager.DrawFont(_g, 0, ModeMenu.TXT_CHARA_NAMES[ModeMenu.ms_iCharIndex], 533, (BOSSTALK_NAMEY_P2 + ((BOSSTALK_NAMEY_H >> 1) + 2)), 
                            10, -1);
                        // The speech timer advances once per Draw call, and the text grows by two
                        // characters per frame. The final true argument is passed only on the
                        // entry's first frame.
                        ms_iSpeechFrame++;
                        _g.setColor(uint.MaxValue);
                        // Entry element 1 chooses the speaker: 0 puts the text in the boss panel,
                        // any other value in the character panel. Element 0 is the text index.
                        if ((BOSS_SPEECH_INDEX[((int)(ms_iGameStage))][ModeMenu.ms_iCharIndex][ms_iSpeechIndex][1] == 0)) {
                            // Centres the text block vertically using
                            // FntManager.ms_iDrawRectFontLines and the line height FNT_HEIGHT[0] +
                            // 1.
                            textY = (BOSSTALK_FACEY_P1 + ((BOSSTALK_HEIGHT >> 1) 
                                        - (((FntManager.ms_iDrawRectFontLines - 1) * (FntManager.FNT_HEIGHT[0] + 1)) >> 1)));
                            FntManager.DrawFontInRectangle(_g, 0, TxtManager.ms_vText, new short[] {
                                    BOSS_SPEECH_INDEX[((int)(ms_iGameStage))][ModeMenu.ms_iCharIndex][ms_iSpeechIndex][0]}, EXPSIZE_MEDIUM_1, textY, EXPSIZE_MEDIUM_1, 
                                (FntManager.FNT_HEIGHT[0] + 1), 6, 0, (ms_iSpeechFrame << 1), (ms_iSpeechFrame == 1));
                        }
                        else {
                            textY = (BOSSTALK_FACEY_P2 + ((BOSSTALK_HEIGHT >> 1) 
                                        - (((FntManager.ms_iDrawRectFontLines - 1) * (FntManager.FNT_HEIGHT[0] + 1)) >> 1)));
                            FntManager.DrawFontInRectangle(_g, 0, TxtManager.ms_vText, new short[] {
                                    BOSS_SPEECH_INDEX[((int)(ms_iGameStage))][ModeMenu.ms_iCharIndex][ms_iSpeechIndex][0]}, ENEMYTYPE_LIGHTBALL3, textY, EXPSIZE_MEDIUM_1, 
                                (FntManager.FNT_HEIGHT[0] + 1), 6, 0, (ms_iSpeechFrame << 1), (ms_iSpeechFrame == 1));
                        }
                        // The navigation icon changes once ms_iSpeechFrame reaches half the text
                        // length, which is when two characters per frame have revealed the whole
                        // text. A 40-character line switches at frame 20.
                        GfxManager.DrawNavigationIcons(_g, ((ms_iSpeechFrame 
                                        < (TxtManager.ms_vText[BOSS_SPEECH_INDEX[((int)(ms_iGameStage))][ModeMenu.ms_iCharIndex][ms_iSpeechIndex][0]].Length 
                                        >> 1)) ? ENEMYTYPE_LIGHTBALL2A : 10), ENEMYTYPE_LIGHTBALL2B, 255);
                        return;
                    case 26:
                        // While ms_iStgClearState is 0 the scene is drawn under the clear screen.
                        // Its alpha rises from 0 to 256 over STGCLEAR_TRANSITION_FRAMES, reaching
                        // 128 at the halfway point.
                        if ((ms_iStgClearState == 0)) {
                            DrawScenary(_g);
                            DrawPowerUps(_g);
                            DrawChar(_g);
                            alpha = ((AppMain.ms_iStateFrames << 8) / STGCLEAR_TRANSITION_FRAMES);
                            DrawStageClear(_g, false, alpha);
                        }
                        else {
                            DrawStageClear(_g, true, 255);
                        }
                        // Stage-clear HUD. It uses the locals hudW/hudH instead of the shared
                        // ms_iHudSize fields, so it leaves those fields unchanged.
                        hudW = 108;
                        hudH = (GfxManager.SPRITE_DATA[63][3] + 3);
                        iconW = (GfxManager.SPRITE_DATA[BOSS_GAUGE_X][3] / 3 + 1);
                        hudW = ((iconW * 3) >> 1);
                        _g.setColor(200, 0, 0, 0);
                        _g.fillRect((EXPSIZE_BIG_1 - hudW), (960 - hudH), (hudW << 1), hudH);
                        _g.fillTriangle((EXPSIZE_BIG_1 - hudW), (960 - hudH), (EXPSIZE_BIG_1 - hudW), 
                            960, ((EXPSIZE_BIG_1 - hudW) - hudH), (960 - hudH));
                        _g.fillTriangle((EXPSIZE_BIG_1 + hudW), (960 - hudH), ((EXPSIZE_BIG_1 + hudW) + hudH), 
                            960, (EXPSIZE_BIG_1 + hudW), 960);
                        if ((ms_iCharLives > 3)) {
                            GfxManager.DrawSprite(_g, BOSS_GAUGE_X, (EXPSIZE_BIG_1 - (iconW >> 1)), 
                                ((960 - (ms_iHudSizeY >> 1)) + 1), 0, ((float)(0)), new Sce.PlayStation.Core.Vector2(0.33f, 0.5f), 0, uint.MaxValue);
                            if (((ms_iLifeUpFrame % 4) < 2)) {
                                _g.setColor(uint.MaxValue);
                                FntManager.DrawFont(_g, 1, (" x " + ms_iCharLives), 271, ((960 - (hudH >> 1)) + 1), 
                                    6, -1);
                            }
                        }
                        else {
                            for (i = 0; (i < ms_iCharLives); i = (i + 1)) {
                                if (((i < (ms_iCharLives - 1)) 
                                            || ((ms_iLifeUpFrame % 4) < 2))) {
                                    GfxManager.DrawSprite(_g, BOSS_GAUGE_X, (((EXPSIZE_BIG_1 + (iconW >> 1)) 
                                                        - (iconW * ms_iCharLives >> 1)) + (iconW * i)), 
                                        ((960 - (ms_iHudSizeY >> 1)) + 1), 0, ((float)(0)), new Sce.PlayStation.Core.Vector2(0.33f, 0.5f), 0, uint.MaxValue);
                                }
                            }
                        }
                        // Hi-score banner with the same minimum half width of 136 as the other
                        // states.
                        width = (FntManager.StringWidth(0, (TxtManager.ms_vText[23] + ms_iHiScore)) >> 1);
                        hudW = Math.Max(width, 136);
                        _g.setColor(200, 0, 0, 0);
                        _g.fillRect(((EXPSIZE_BIG_1 - hudW) - 1), 0, ((hudW << 1) + 2), hudH);
                        _g.fillTriangle(((EXPSIZE_BIG_1 - hudW) - hudH), 0, (EXPSIZE_BIG_1 - hudW), 0, (EXPSIZE_BIG_1 - hudW), hudH);
                        _g.fillTriangle((EXPSIZE_BIG_1 + hudW), hudH, ((EXPSIZE_BIG_1 + hudW) + hudH), 0, (EXPSIZE_BIG_1 + hudW), 
                            0);
                        _g.setColor(uint.MaxValue);
                        FntManager.DrawFont(_g, 0, (TxtManager.ms_vText[23] + ms_iHiScore), EXPSIZE_BIG_1, 2, ENEMYTYPE_BIGSHIP3A, -1);
                        GfxManager.DrawNavigationIcons(_g, 10, -1, 255);
                        return;
                    case 27:
                        DrawScenary(_g);
                        DrawEnemies(_g);
                        DrawPowerUps(_g);
                        DrawEnemyBullets(_g);
                        // Full-screen translucent tint over the frozen scene. No character is
                        // drawn in this state.
                        _g.setColor(100, 240, 240, 0);
                        _g.fillRect(0, 0, CIRCLE_SMALL, 960);
                        // Text 36 is typed out one character per state frame.
                        if ((AppMain.ms_iStateFrames < TxtManager.ms_vText[36].Length)) {
                            _g.setColor(uint.MaxValue);
                            FntManager.DrawFont(_g, 2, TxtManager.ms_vText[36], EXPSIZE_BIG_1, 480, 3, AppMain.ms_iStateFrames);
                        }
                        else {
                            if ((AppMain.ms_iStateFrames < (TxtManager.ms_vText[36].Length + 9))) {
                                // For 9 frames after typing ends, the shadow and the text separate
                                // diagonally by shift = frames / 3, which goes 0, 1, 2.
                                shift = ((AppMain.ms_iStateFrames - TxtManager.ms_vText[36].Length) 
                                            / 3);
                                _g.setColor(4278190080U);
                                FntManager.DrawFont(_g, 2, TxtManager.ms_vText[36], (EXPSIZE_BIG_1 + shift), (480 + shift), 3, -1);
                                _g.setColor(uint.MaxValue);
                                FntManager.DrawFont(_g, 2, TxtManager.ms_vText[36], (EXPSIZE_BIG_1 - shift), (480 - shift), 3, -1);
                            }
                            else {
                                // After that, both are held at fixed positions 6 pixels apart on
                                // each axis.
                                _g.setColor(4278190080U);
                                FntManager.DrawFont(_g, 2, TxtManager.ms_vText[36], 275, 483, 3, -1);
                                _g.setColor(uint.MaxValue);
                                FntManager.DrawFont(_g, 2, TxtManager.ms_vText[36], 269, 477, 3, -1);
                            }
                        }
                        GfxManager.DrawNavigationIcons(_g, ENEMYTYPE_LIGHTBALL2A, -1, 255);
                        return;
                }
            }
        }
    }
}
