using System;
using Sce.PlayStation.Core;
using javax.microedition.lcdui;
using javax.microedition.lcdui.game;

namespace WingWarriors
{
	/// <summary>
	/// Images by id (Application/resources/gfx/&lt;id&gt;.png), the sprite table over them, and the
	/// drawing the screens share: sprites, navigation icons, stars, particles and thunder bolts.
	/// </summary>
	public class GfxManager
	{
		// Navigation icons are sprite ids; each one's pressed look sits 5 ids before it.
		public const int ICON_NONE = -1;
		public const int ICON_CIRCLE = 10;
		public const int ICON_CROSS = 11;
		public const int ICON_SQUARE = 12;
		/// <summary>
		/// Size of the icons and of the bottom corners that touch turns into soft keys
		/// (Game.GameScreenSoftkey).
		/// </summary>
		public const int ICON_SIZE_X = 80;
		public const int ICON_SIZE_Y = 80;

		/// <summary>
		/// The icons the game screen shows in its bottom corners.
		/// </summary>
		public static int ms_iNavIconLeft, ms_iNavIconRight;

		/// <summary>
		/// Height of each image file by id (0 where there is no image). ModeGame sizes its layout
		/// from it before anything is loaded, so it must match the files.
		/// </summary>
		public static int[] IMG_SIZEY = new int[] {
			128, 160, 960, 120, 96, 480, 480, 480, 40, 64,
			64, 64, 152, 96, 96, 96, 0, 0, 400, 128,
			128, 128, 96, 96, 96, 960, 960, 960, 32, 400,
			64, 128, 416, 192, 192, 0, 96
		};

		public static Image[] ms_vImages = new Image[IMG_SIZEY.Length];
		/// <summary>
		/// Width [id,0] and height [id,1] of each image as last loaded; kept after the image is
		/// dropped.
		/// </summary>
		public static int[,] ms_iGfxData = new int[IMG_SIZEY.Length, 2];

		/// <summary>
		/// Sprite runs: first id, count, image, x, y, w, h, hot spot x, hot spot y. The frames of a run
		/// sit side by side from x. Menu sprites lie on menu images, game sprites on game images,
		/// and those both draw (icons, arrows, unused ids) on image 3, which every screen loads.
		/// </summary>
		private static int[][] SPRITE_RUNS = new int[][] {
			new int[] {  0,  1,  0,   0,   0, 256, 128, 128,  64},	// logos
			new int[] {  1,  2,  8,   0,   0,  32,  32,  16,  16},	// help arrows
			new int[] {  3,  1,  8,  64,   0,  40,  40,  20,  20},	// weapon icon
			new int[] {  4,  1,  3,   0, 104,  16,  16,   8,   8},
			new int[] {  5, 10,  3,   0,   0,  80,  80,  80,  80},	// navigation icons, pressed then plain
			new int[] { 15,  2,  3,   0,  80,  24,  24,  12,  12},	// option arrows
			new int[] { 17,  6, 36,   0,   0,  96,  96,  48,  48},	// faces, selection frame
			new int[] { 23,  1,  3,   0, 104,  16,  16,   8,   8},
			new int[] { 24,  1,  5,   0,   0, 320, 480, 160, 480},	// pilots
			new int[] { 25,  1,  6,   0,   0, 320, 480, 160, 480},
			new int[] { 26,  1,  7,   0,   0, 320, 480, 160, 480},
			new int[] { 27,  1,  4,   0,   0,  96,  96,  48,  48},
			new int[] { 28,  3,  9,   0,   0,  64,  64,  32,  32},	// ships
			new int[] { 31,  3, 10,   0,   0,  64,  64,  32,  32},
			new int[] { 34,  3, 11,   0,   0,  64,  64,  32,  32},
			new int[] { 37,  8, 12,   0,   0,  64,  32,   0,  16},	// wings
			new int[] { 45,  8, 12,   0,  32,  64,  32,   0,  16},
			new int[] { 53,  1, 13,   0,   0, 544,  96,   0,  96},	// stage backgrounds
			new int[] { 54,  1, 22,   0,   0, 544,  96,   0,  96},
			new int[] { 55,  1, 14,   0,   0, 544,  96,   0,  96},
			new int[] { 56,  1, 23,   0,   0, 544,  96,   0,  96},
			new int[] { 57,  1, 15,   0,   0, 544,  96,   0,  96},
			new int[] { 58,  1, 24,   0,   0, 544,  96,   0,  96},
			new int[] { 59,  4,  3,   0, 104,  16,  16,   8,   8},
			new int[] { 63,  3, 12,   0,  64,  40,  40,   0,  20},	// HUD fire types
			new int[] { 66, 12, 12,   0, 104,  48,  48,  24,  24},	// power-ups
			new int[] { 78,  1,  3,   0, 104,  16,  16,   8,   8},
			new int[] { 79, 10, 18,   0,   0,  64,  64,  32,  32},	// stage 1 enemies
			new int[] { 89,  8, 18,   0,  64,  48,  48,   4,  24},
			new int[] { 97,  3, 18,   0, 112, 192, 192,  96,  96},
			new int[] {100,  8, 18,   0, 304,  96,  96,   4,  48},
			new int[] {108,  1, 18, 576, 112, 128, 128,   0,   0},
			new int[] {109,  9, 29,   0,   0,  64,  64,  32,  32},	// stage 2 enemies
			new int[] {118,  8, 29,   0,  64,  48,  48,   4,  24},
			new int[] {126,  3, 29,   0, 112, 192, 192,  96,  96},
			new int[] {129,  8, 29,   0, 304,  96,  96,   4,  48},
			new int[] {137,  1, 29, 576, 112, 128, 128,   0,   0},
			new int[] {138, 14, 32,   0,   0,  64,  64,  32,  32},	// stage 3 enemies
			new int[] {152,  8, 32,   0,  64,  48,  48,   4,  24},
			new int[] {160,  3, 32,   0, 112, 192, 192,  96,  96},
			new int[] {163,  8, 32,   0, 304,  96,  96,   4,  48},
			new int[] {171,  1, 32, 576, 112, 128, 128,   0,   0},
			new int[] {172,  1, 19,   0,   0, 128, 128,   0,   0},	// pilot faces
			new int[] {173,  1, 20,   0,   0, 128, 128,   0,   0},
			new int[] {174,  1, 21,   0,   0, 128, 128,   0,   0},
			new int[] {175,  8,  3,   0, 104,  16,  16,   8,   8},
			new int[] {183,  6, 30,   0,   0,  64,  64,  32,  32},	// explosion
			new int[] {189, 16, 32,   0, 400,  16,  16,   8,   8},	// enemy bullets
			new int[] {205,  1, 33,   0,   0, 272, 192,   0,   0},	// clouds
			new int[] {206,  1, 34,   0,   0, 272, 192, 272,   0}
		};

		/// <summary>
		/// Per sprite id: image, x, y, w, h, and the hot spot (x, y in the frame) that is drawn at
		/// the given position.
		/// </summary>
		public static int[][] SPRITE_DATA = new int[207][];

		static GfxManager()
		{
			foreach (int[] iRun in SPRITE_RUNS)
				for (int i = 0; i < iRun[1]; i++)
					SPRITE_DATA[iRun[0] + i] = new int[] { iRun[2], iRun[3] + i * iRun[5], iRun[4], iRun[5], iRun[6], iRun[7], iRun[8] };
		}

		/// <summary>
		/// Keeps the listed images (reading those not loaded yet) and drops all others. A missing
		/// file throws before anything changes.
		/// </summary>
		public static void LoadGraphics(int[] _iIds)
		{
			Image[] vImages = new Image[ms_vImages.Length];
			foreach (int iId in _iIds)
			{
				vImages[iId] = ms_vImages[iId] != null ? ms_vImages[iId] : new Image("/" + iId + ".png");
				ms_iGfxData[iId, 0] = vImages[iId].getWidth();
				ms_iGfxData[iId, 1] = vImages[iId].getHeight();
			}
			ms_vImages = vImages;
		}//LoadGraphics()

		public static void DrawSprite(Graphics _g, int _iSprite, int _iX, int _iY, int _iTrans, int _iAnchor, uint _iColor)
		{
			DrawSprite(_g, _iSprite, _iX, _iY, _iTrans, 0f, new Vector2(1f, 1f), _iAnchor, _iColor);
		}//DrawSprite()

		/// <summary>
		/// Draws the sprite's hot spot at (_iX, _iY), tinted with _iColor (0xAARRGGBB), which stays
		/// the image colour afterwards. A mirrored sprite is mirrored about its hot spot.
		/// </summary>
		public static void DrawSprite(Graphics _g, int _iSprite, int _iX, int _iY, int _iTrans, float _fAngle, Vector2 _vScale, int _iAnchor, uint _iColor)
		{
			int[] iData = SPRITE_DATA[_iSprite];
			int iHotX = (_iTrans == Sprite.TRANS_MIRROR) ? iData[3] - iData[5] : iData[5];
			_g.setImageColor(_iColor);
			_g.setImageSize(_vScale.X, _vScale.Y);
			_g.setImageAngle(_fAngle);
			_g.drawRegion(ms_vImages[iData[0]], iData[1], iData[2], iData[3], iData[4], _iTrans,
				_iX - (int)(iHotX * _vScale.X), _iY - (int)(iData[6] * _vScale.Y), _iAnchor);
			_g.setImageSize(1f, 1f);
			_g.setImageAngle(0);
		}//DrawSprite()

		/// <summary>
		/// Adds the sprite in _iColor onto what lies below it (a hit flash), then leaves _iBackColor
		/// as the image colour.
		/// </summary>
		public static void DrawSpriteFlash(Graphics _g, int _iSprite, int _iX, int _iY, int _iTrans, float _fAngle, Vector2 _vScale, int _iAnchor, uint _iColor, uint _iBackColor)
		{
			int iBlendMode = _g.m_iBlendMode;
			_g.setBlendMode(Graphics.BM_ADDITIVE);
			DrawSprite(_g, _iSprite, _iX, _iY, _iTrans, _fAngle, _vScale, _iAnchor, _iColor);
			_g.setBlendMode(iBlendMode);
			_g.setImageColor(_iBackColor);
		}//DrawSpriteFlash()

		/// <summary>
		/// The left and right soft-key icons in the bottom corners; ICON_NONE leaves a corner empty.
		/// </summary>
		public static void DrawNavigationIcons(Graphics _g, int _iLeft, int _iRight, int _iAlpha)
		{
			uint iColor = (uint)(_iAlpha << 24 | 0xFFFFFF);
			// The icons' hot spot is their bottom-right corner.
			if (_iLeft != ICON_NONE)
				DrawSprite(_g, _iLeft, ICON_SIZE_X, Define.SIZEY, 0, 0, iColor);
			if (_iRight != ICON_NONE)
				DrawSprite(_g, _iRight, Define.SIZEX, Define.SIZEY, 0, 0, iColor);
		}//DrawNavigationIcons()

		/// <summary>
		/// A star of _iPoints tips on radius _iRadius, its notches on _iRadius2, turned by _iAngle
		/// degrees.
		/// </summary>
		public static void fillStar(Graphics _g, int _iX, int _iY, int _iRadius, int _iRadius2, int _iPoints, int _iAngle, uint _iColor)
		{
			_g.setColor(_iColor);
			float fStep = FMath.PI / _iPoints;
			int iX0 = 0, iY0 = 0;
			// Each triangle joins the centre to two neighbouring corners, tips and notches in turn.
			for (int i = 0; i <= _iPoints << 1; i++)
			{
				float fAngle = FMath.Radians(_iAngle) + i * fStep - FMath.PI / 2;
				int iRadius = (i & 1) == 0 ? _iRadius : _iRadius2;
				int iX1 = _iX + (int)(iRadius * FMath.Cos(fAngle)), iY1 = _iY + (int)(iRadius * FMath.Sin(fAngle));
				if (i > 0)
					_g.fillTriangle(_iX, _iY, iX0, iY0, iX1, iY1);
				iX0 = iX1;
				iY0 = iY1;
			}
		}//fillStar()

		// ---------------------------------------------------------------------------------------
		// Particles: x, y, speed x, y, acceleration x, y, size x, y (all 8-bit fixed point),
		// frames left, frames, type. Type 0 is placed in the game's Define.BASE_SIZEX x BASE_SIZEY
		// field, the other types in screen pixels.
		private const int MAX_PARTICLES = 64;
		private static int[][] ms_iParticle = new int[MAX_PARTICLES][];
		private static uint[] ms_iParticleColor = new uint[MAX_PARTICLES];

		/// <summary>
		/// Takes a free slot for _iFrames frames; with none free the particle is dropped.
		/// </summary>
		public static void InsertParticle(int _iX, int _iY, int _iIncX, int _iIncY, int _iAccX, int _iAccY, int _iSizeX, int _iSizeY, int _iFrames, uint _iColor, int _iType)
		{
			for (int i = 0; i < MAX_PARTICLES; i++)
			{
				if (ms_iParticle[i] == null || ms_iParticle[i][8] <= 0)
				{
					ms_iParticle[i] = new int[] { _iX, _iY, _iIncX, _iIncY, _iAccX, _iAccY, _iSizeX, _iSizeY, _iFrames, _iFrames, _iType };
					ms_iParticleColor[i] = _iColor;
					return;
				}
			}
		}//InsertParticle()

		/// <summary>
		/// Draws the live particles, fading as their frames run out; with _bMove they first move
		/// and age by a frame.
		/// </summary>
		public static void DrawParticles(Graphics _g, bool _bMove)
		{
			for (int i = 0; i < MAX_PARTICLES; i++)
			{
				int[] iP = ms_iParticle[i];
				if (iP == null || iP[8] <= 0)
					continue;
				if (_bMove)
				{
					iP[0] += iP[2];
					iP[1] += iP[3];
					iP[2] += iP[4];
					iP[3] += iP[5];
					iP[8]--;
				}
				int iX = iP[0], iY = iP[1], iW = iP[6], iH = iP[7];
				if (iP[10] == 0)
				{
					iX = iX * Define.SIZEX / Define.BASE_SIZEX;
					iW = iW * Define.SIZEX / Define.BASE_SIZEX;
					iY = iY * Define.SIZEY / Define.BASE_SIZEY;
					iH = iH * Define.SIZEY / Define.BASE_SIZEY;
				}
				_g.setColor((uint)((255 * iP[8] / iP[9]) << 24) | (ms_iParticleColor[i] & 0xFFFFFF));
				_g.fillRect((iX - (iW >> 1)) >> 8, (iY - (iH >> 1)) >> 8, iW >> 8, iH >> 8);
			}
		}//DrawParticles()

		public static void ResetParticles()
		{
			ms_iParticle = new int[MAX_PARTICLES][];
		}//ResetParticles()

		// ---------------------------------------------------------------------------------------
		// Thunder: a bolt of THUNDER_JOINTS segments from (x0, y0) to (x1, y1), each joint pushed
		// sideways by its offset.
		private const int THUNDER_JOINTS = 8;
		private static int[] ms_iThunder2 = new int[THUNDER_JOINTS + 1];
		private static Random ms_vRandom = new Random();

		/// <summary>
		/// A new bolt every call, its joints up to _iRad pixels off the line.
		/// </summary>
		public static void DrawThunder(Graphics _g, int _iX0, int _iY0, int _iX1, int _iY1, int _iWidth, int _iRad, uint _iColor)
		{
			int[] iJoints = new int[THUNDER_JOINTS + 1];
			SetJoints(iJoints, _iRad);
			DrawBolt(_g, _iX0, _iY0, _iX1, _iY1, _iWidth, iJoints, 10, _iColor);
		}//DrawThunder()

		/// <summary>
		/// Shapes the bolt that DrawThunder2 draws until the next call.
		/// </summary>
		public static void SetThunder2(int _iX0, int _iY0, int _iX1, int _iY1, int _iRad)
		{
			SetJoints(ms_iThunder2, _iRad);
		}//SetThunder2()

		/// <summary>
		/// The bolt shaped by SetThunder2 between the given ends, its offsets scaled by _iSpread
		/// tenths (10 draws it as shaped, more draws a wider bolt around it).
		/// </summary>
		public static void DrawThunder2(Graphics _g, int _iX0, int _iY0, int _iX1, int _iY1, int _iWidth, int _iRad, uint _iColor, int _iSpread)
		{
			DrawBolt(_g, _iX0, _iY0, _iX1, _iY1, _iWidth, ms_iThunder2, _iSpread, _iColor);
		}//DrawThunder2()

		private static void SetJoints(int[] _iJoints, int _iRad)
		{
			// The two ends stay on the line.
			for (int i = 1; i < THUNDER_JOINTS; i++)
				_iJoints[i] = ms_vRandom.Next(-_iRad, _iRad + 1);
		}

		private static void DrawBolt(Graphics _g, int _iX0, int _iY0, int _iX1, int _iY1, int _iWidth, int[] _iJoints, int _iSpread, uint _iColor)
		{
			int iDX = _iX1 - _iX0, iDY = _iY1 - _iY0;
			float fLength = (float)Math.Sqrt(iDX * iDX + iDY * iDY) + 1;
			int iX0 = _iX0, iY0 = _iY0;
			_g.setColor(_iColor);
			for (int i = 1; i <= THUNDER_JOINTS; i++)
			{
				float fOffset = _iJoints[i] * _iSpread / (10 * fLength);
				int iX1 = _iX0 + iDX * i / THUNDER_JOINTS - (int)(iDY * fOffset);
				int iY1 = _iY0 + iDY * i / THUNDER_JOINTS + (int)(iDX * fOffset);
				for (int w = 0; w < _iWidth; w++)
					_g.drawLine(iX0 + w, iY0 + w, iX1 + w, iY1 + w);
				iX0 = iX1;
				iY0 = iY1;
			}
		}
	}//class GfxManager
}
