/*
 * Implements an lcdui-style drawing surface on the PlayStation Mobile GraphicsContext. The
 * constructor creates the context, the shaders, the projection matrices and the shared vertex
 * buffers. Each draw method then fills vertex data, picks a shader, sets its uniforms and issues
 * one or more DrawArrays calls. The current colour, sprite tint, font, shaders and buffers live in
 * static fields, so the constructor must run before any draw call, and every instance shares one
 * colour and font. Per-instance fields hold the image scale, rotation and blend mode. Most draw
 * methods apply that blend mode first and switch the context back to opaque blending afterwards.
 */
using System;

using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using javax.microedition.lcdui.game;

namespace javax.microedition.lcdui
{
	public class Graphics
	{
		/// <summary>
		/// Defaults only; the constructor overwrites these and the int fields below from the real
		/// screen size.
		/// </summary>
		public static int REAL_SIZEX = 960;//960
		public static int REAL_SIZEY = 544;//544
		public static int REAL_SIZEX2 = REAL_SIZEX>>1;
		public static int REAL_SIZEY2 = REAL_SIZEY>>1;
		
		/// <summary>
		/// The logical axes swap the physical ones: logical X spans the screen height (544 by
		/// default) and logical Y spans the width (960).
		/// </summary>
		public static int SIZEX = REAL_SIZEY;
		public static int SIZEY = REAL_SIZEX;
		public static int SIZEX2 = REAL_SIZEY2;
		public static int SIZEY2 = REAL_SIZEX2;

		/// <summary>
		/// The constructor does not reassign these float copies, so they keep the
		/// type-initialisation values 544, 960, 272 and 480; drawString and fillTriangle divide by
		/// them.
		/// </summary>
		public static float fSIZEX = REAL_SIZEY;
		public static float fSIZEY = REAL_SIZEX;
		public static float fSIZEX2 = REAL_SIZEY2;
		public static float fSIZEY2 = REAL_SIZEX2;
		
		/// <summary>
		/// One context shared by all instances; each new Graphics replaces it and the shaders and
		/// buffers below.
		/// </summary>
		public static GraphicsContext			ms_vGraphics;

		public const float PI = 3.14159265f;
		public const short ANGLE_STEPS = 2048; 
		public const short ANGLE_STEPS2 = 1024;
		public const short ANGLE_STEPS4 = 512;
		public const short ANGLE_STEPS8 = 256;
		public const short ANGLE_STEPS16 = 128;
		public const int SINCOS_PRECISIONBITS = 16;
		public static int[] SINCOS = new int[]
		{
			0, 804, 1608, 2412, 3215, 4018, 4821, 5622, 6423, 7223, 8022, 8819, 9616, 10410, 11204, 11995, 12785, 13573, 14359, 15142, 15923, 16702, 17479, 18253, 19024, 19792, 20557, 21319, 22078, 22833, 23586, 24334, 25079, 25820, 26557, 27291, 28020, 28745, 29465, 30181, 30893, 31600, 32302, 32999, 33692, 34379, 35061, 35738, 36409, 37075, 37736, 38390, 39039, 39682, 40319, 40950, 41575, 42194, 42806, 43412, 44011, 44603, 45189, 45768, 46340, 46906, 47464, 48015, 48558, 49095, 49624, 50146, 50660, 51166, 51665, 52155, 52639, 53114, 53581, 54040, 54491, 54933, 55368, 55794, 56212, 56621, 57022, 57414, 57797, 58172, 58538, 58895, 59243, 59583, 59913, 60235, 60547, 60850, 61144, 61429, 61705, 61971, 62228, 62475, 62714, 62942, 63162, 63371, 63571, 63762, 63943, 64115, 64276, 64428, 64571, 64703, 64826, 64939, 65043, 65136, 65220, 65294, 65358, 65412, 65457, 65491, 65516, 65531, 65536, 65531, 65516, 65491, 65457, 65412, 65358, 65294, 65220, 65136, 65043, 64939, 64826, 64703, 64571, 64428, 64276, 64115, 63943, 63762, 63571, 63371, 63162, 62942, 62714, 62475, 62228, 61971, 61705, 61429, 61144, 60850, 60547, 60235, 59913, 59583, 59243, 58895, 58538, 58172, 57797, 57414, 57022, 56621, 56212, 55794, 55368, 54933, 54491, 54040, 53581, 53114, 52639, 52155, 51665, 51166, 50660, 50146, 49624, 49095, 48558, 48015, 47464, 46906, 46340, 45768, 45189, 44603, 44011, 43412, 42806, 42194, 41575, 40950, 40319, 39682, 39039, 38390, 37736, 37075, 36409, 35738, 35061, 34379, 33692, 32999, 32302, 31600, 30893, 30181, 29465, 28745, 28020, 27291, 26557, 25820, 25079, 24334, 23586, 22833, 22078, 21319, 20557, 19792, 19024, 18253, 17479, 16702, 15923, 15142, 14359, 13573, 12785, 11995, 11204, 10410, 9616, 8819, 8022, 7223, 6423, 5622, 4821, 4018, 3215, 2412, 1608, 804, 0, -804, -1608, -2412, -3215, -4018, -4821, -5622, -6423, -7223, -8022, -8819, -9616, -10410, -11204, -11995, -12785, -13573, -14359, -15142, -15923, -16702, -17479, -18253, -19024, -19792, -20557, -21319, -22078, -22833, -23586, -24334, -25079, -25820, -26557, -27291, -28020, -28745, -29465, -30181, -30893, -31600, -32302, -32999, -33692, -34379, -35061, -35738, -36409, -37075, -37736, -38390, -39039, -39682, -40319, -40950, -41575, -42194, -42806, -43412, -44011, -44603, -45189, -45768, -46340, -46906, -47464, -48015, -48558, -49095, -49624, -50146, -50660, -51166, -51665, -52155, -52639, -53114, -53581, -54040, -54491, -54933, -55368, -55794, -56212, -56621, -57022, -57414, -57797, -58172, -58538, -58895, -59243, -59583, -59913, -60235, -60547, -60850, -61144, -61429, -61705, -61971, -62228, -62475, -62714, -62942, -63162, -63371, -63571, -63762, -63943, -64115, -64276, -64428, -64571, -64703, -64826, -64939, -65043, -65136, -65220, -65294, -65358, -65412, -65457, -65491, -65516, -65531, -65536, -65531, -65516, -65491, -65457, -65412, -65358, -65294, -65220, -65136, -65043, -64939, -64826, -64703, -64571, -64428, -64276, -64115, -63943, -63762, -63571, -63371, -63162, -62942, -62714, -62475, -62228, -61971, -61705, -61429, -61144, -60850, -60547, -60235, -59913, -59583, -59243, -58895, -58538, -58172, -57797, -57414, -57022, -56621, -56212, -55794, -55368, -54933, -54491, -54040, -53581, -53114, -52639, -52155, -51665, -51166, -50660, -50146, -49624, -49095, -48558, -48015, -47464, -46906, -46340, -45768, -45189, -44603, -44011, -43412, -42806, -42194, -41575, -40950, -40319, -39682, -39039, -38390, -37736, -37075, -36409, -35738, -35061, -34379, -33692, -32999, -32302, -31600, -30893, -30181, -29465, -28745, -28020, -27291, -26557, -25820, -25079, -24334, -23586, -22833, -22078, -21319, -20557, -19792, -19024, -18253, -17479, -16702, -15923, -15142, -14359, -13573, -12785, -11995, -11204, -10410, -9616, -8819, -8022, -7223, -6423, -5622, -4821, -4018, -3215, -2412, -1608, -804
		};

		/// <summary>
		/// Anchor bits are ORed together. The draw methods test BOTTOM before VCENTER and RIGHT
		/// before HCENTER, so the first one found wins. With none of them set, the anchor is the
		/// top-left, whatever TOP or LEFT say.
		/// </summary>
		public const int HCENTER = 1;
		public const int VCENTER = 2;
		public const int LEFT = 4;
		public const int RIGHT = 8;
		public const int TOP = 16;
		public const int BOTTOM = 32;
		public const int BASELINE = 64;
		
		public const int HFLIP = 128;
		public const int VFLIP = 256;
		
		public const int SOLID = 0;
		public const int DOTTED = 1;
		
		//The blendmode
		public const int BM_ALPHA		= 0;
		public const int BM_OPAQUE		= 1;
		public const int BM_ADDITIVE	= 2;
		/// <summary>
		/// SetBlendMode has no branch for BM_DARKER, BM_SUBTRACTIVE or BM_MASK, so those values
		/// leave the context's previous blend state in place.
		/// </summary>
		public const int BM_DARKER		= 3;
		public const int BM_SUBTRACTIVE	= 4;
		public const int BM_MASK		= 5;
			
		/// <summary>
		/// UV pairs for drawBuffer, one per strip vertex; V runs opposite to ms_fSpriteTexcoords
		/// (first vertex at V=1).
		/// </summary>
		private static float[] ms_fBufferTexcoords = new float[]
		{
			0.0f, 1.0f,
			0.0f, 0.0f,
			1.0f, 1.0f,
			1.0f, 0.0f,
		};
		
		/// <summary>
		/// Four xyz corners of a triangle strip in the order (0,0), (0,1), (1,0), (1,1). Indices 0
		/// and 3 hold the left x and 6 and 9 the right x. Indices 1 and 7 hold the first-row y and
		/// 4 and 10 the second-row y. drawImage and drawRegion overwrite these per call from the
		/// anchor and size.
		/// </summary>
		private static float[] ms_fSpriteVerts = new float[]
		{
			0.0f - 0.0f, 0.0f - 0.0f, 0.0f,
			0.0f - 0.0f, 1.0f - 0.0f, 0.0f,
			1.0f - 0.0f, 0.0f - 0.0f, 0.0f,
			1.0f - 0.0f, 1.0f - 0.0f, 0.0f,
		};
		
		/// <summary>
		/// Full-texture UVs in the same vertex order as ms_fSpriteVerts; drawImage sends them
		/// unchanged.
		/// </summary>
		public static float[] ms_fSpriteTexcoords = new float[]
		{
			0.0f, 0.0f,
			0.0f, 1.0f,
			1.0f, 0.0f,
			1.0f, 1.0f,
		};

		/// <summary>
		/// drawRegion rewrites all eight entries when _iTransform matches a case. For any other
		/// value the entries from the previous call are used.
		/// </summary>
		private static float[] ms_fSpriteTexcoordsFlip = new float[]
		{
			1.0f, 0.0f,
			1.0f, 1.0f,
			0.0f, 0.0f,
			0.0f, 1.0f,
		};
		
		/// <summary>
		/// One RGBA colour per sprite vertex, in ms_fSpriteVerts order, sent as stream 2 by
		/// drawImage, drawRegion and drawBuffer. setImageColor writes colour and alpha. setColor
		/// and setAlpha write only the alpha slots 3, 7, 11 and 15.
		/// </summary>
		public static float[] ms_fSpriteColors = new float[]
		{
			1.0f, 1.0f, 1.0f,  1.0f,
			1.0f, 1.0f, 1.0f,  1.0f,
			1.0f, 1.0f, 1.0f,  1.0f,
			1.0f, 1.0f, 1.0f,  1.0f,
		};
		
		/// <summary>
		/// Per-glyph quad that drawString rewrites, laid out like ms_fSpriteVerts, in 0..1
		/// fractions of the logical screen.
		/// </summary>
		public static float[] m_fStringVertices = new float[]
		{
			0.0f, 0.0f, 0.0f,
			0.0f, 1.0f, 0.0f,
			1.0f, 0.0f, 0.0f,
			1.0f, 1.0f, 0.0f,
		};
		
		/// <summary>
		/// Per-glyph UVs that drawString copies from the font map's character data.
		/// </summary>
		public static float[] ms_fStringTexcoords = new float[]
		{
			0.0f, 0.0f,
			0.0f, 1.0f,
			1.0f, 0.0f,
			1.0f, 1.0f,
		};
		
		/// <summary>
		/// Built in the constructor and used by drawBuffer alone, so the buffer image is drawn with
		/// this fixed 270° turn rather than the sprite transforms.
		/// </summary>
		static Matrix4 ms_vBufferMatrix;
		
		/// <summary>
		/// Textured sprite shader; uniform 0 is bound to u_WorldMatrix and set before each draw.
		/// </summary>
		public static ShaderProgram ms_vSpriteProgram;
		
		/// <summary>
		/// Recomputed in full by drawImage, drawRegion and drawString before they draw.
		/// </summary>
		public static Matrix4 ms_vUnitScreenMatrix;

		// shader for drawing plane
		public static ShaderProgram ms_vShaderProgramGradient;
		/// <summary>
		/// Solid-colour shader: position attribute plus a MaterialColor uniform that each shape
		/// call looks up by name.
		/// </summary>
		public static ShaderProgram ms_vShaderProgramPlane;
		/// <summary>
		/// Orthographic over 0..SIZEX and 0..SIZEY, combined with a LookAt from (0, SIZEY, 0) whose
		/// up vector is -Y. Logical y therefore grows downward: y=0 maps to the top edge and
		/// y=SIZEY to the bottom.
		/// </summary>
		public static Matrix4 projectionMatrix;
		/// <summary>
		/// Scratch matrices that every shape and image call overwrites.
		/// </summary>
		static Matrix4 transMatrix, scaleMatrix, modelMatrix, worldViewProj;
		/// <summary>
		/// Position plus colour streams; drawLine writes positions and setColor writes the colours.
		/// </summary>
		static VertexBuffer ms_vVertices2;
		/// <summary>
		/// Same layout for fillTriangle's three corners.
		/// </summary>
		static VertexBuffer ms_vVertices3;
		/// <summary>
		/// Unit square as a triangle strip, scaled and moved by fillRect.
		/// </summary>
		static VertexBuffer ms_vVertices4;
		/// <summary>
		/// Unit square outline that returns to its start, used by drawRect.
		/// </summary>
		static VertexBuffer ms_vVertices5;
		/// <summary>
		/// 36 points on the unit circle at 10° steps, scaled by FillVertices for ellipses and arcs.
		/// </summary>
		static VertexBuffer ms_vVerticesCircle;
		/// <summary>
		/// Positions and per-vertex colours for fillShadedRect.
		/// </summary>
		static VertexBuffer ms_vVertices4Gradient;
		/// <summary>
		/// 40 outline points of a rounded rectangle, 10 per corner.
		/// </summary>
		static VertexBuffer ms_vVerticesElipse;
		/// <summary>
		/// 40 vertices × 3 floats; only x and y are ever written, so z stays 0.
		/// </summary>
		static float[] elipseVertex = new float[120];
		/// <summary>
		/// Ten (cos, sin) pairs at 0°..90°, pre-scaled by the corner radii.
		/// </summary>
		static float[] elipseSinCos = new float[20];
		/// <summary>
		/// Current drawing colour, 0..1 per channel. Its alpha decides whether BM_ALPHA really
		/// enables blending.
		/// </summary>
		public static Vector4 ms_vColor = Vector4.One;

		//for draw string
		public static int ms_iX;
		public static int ms_iY;
		/// <summary>
		/// Shared by all instances; drawString draws nothing while it is null.
		/// </summary>
		public static Font ms_vCurrentFont;

		//for image scale
		float m_fImageScaleX = 1f;
		/// <summary>
		/// 1.0 is natural size; the int overload of setImageSize treats 256 as 1.0.
		/// </summary>
		float m_fImageScaleY = 1f;
		float m_fImageAngleX = 0f;
		float m_fImageAngleY = 0f;
		/// <summary>
		/// Degrees in 0..360, applied as a rotation about the anchor point by drawImage and
		/// drawRegion.
		/// </summary>
		float m_fImageAngleZ = 0f;
		
		/// <summary>
		/// Three xyz corners for fillTriangle; z entries stay 0.
		/// </summary>
		float[] m_fTriVertices = new float[3 * 3];
		float[] m_fQuadVertices = new float[4 * 3];
		
		/// <summary>
		/// Stored by setBlendMode and applied at the start of most draw calls.
		/// </summary>
		public int m_iBlendMode;
		
		public float m_fSizeX = 1;
		public float m_fSizeY = 1;
		public float m_fAngle = 0;

		// Initialize Graphics device. Default Size is 960x544
		public Graphics()
		{
			// The context is created first so the size fields can be read back from the real
			// screen. On a 960×544 screen this gives REAL_SIZEX=960, SIZEX=544 and SIZEY=960.
			ms_vGraphics = new GraphicsContext(960, 544, PixelFormat.Rgba, PixelFormat.Depth16, MultiSampleMode.None);
			REAL_SIZEX = ms_vGraphics.Screen.Width;
			REAL_SIZEY = ms_vGraphics.Screen.Height;
			REAL_SIZEX2 = ms_vGraphics.Screen.Width / 2;
			REAL_SIZEY2 = ms_vGraphics.Screen.Height / 2;
			SIZEX = REAL_SIZEY;
			SIZEY = REAL_SIZEX;
			SIZEX2 = REAL_SIZEY2;
			SIZEY2 = REAL_SIZEX2;

			//set up the sprite rendering environment.
			{
				Matrix4 scaleMatrixSprite;
				// 270° expressed in radians, 3π/2.
				scaleMatrixSprite = Matrix4.RotationZ(270.0f / 180f * PI);
				// Scales by 2 with the Y sign flipped and offsets by -1, then the 270° turn is
				// multiplied in on the right.
				ms_vBufferMatrix = new Matrix4(
												 2,  0 , 0 , 0 ,
												 0 ,-2 , 0 , 0 ,
												 0 , 0 , 1 , 0 ,
												-1 ,-1 , 0 , 1 );
				ms_vBufferMatrix *= scaleMatrixSprite;

				//Shader program
				ms_vSpriteProgram = new ShaderProgram("/Application/shaders/Sprite.cgx");
				// Binding index 0 lets later SetUniformValue(0, ...) calls address u_WorldMatrix.
				ms_vSpriteProgram.SetUniformBinding(0, "u_WorldMatrix");
			}

			// Must be built after SIZEX and SIZEY are reassigned above, or it would use the
			// default sizes.
			projectionMatrix = Matrix4.Ortho(0, SIZEX, 0, SIZEY, 0, 32768.0f) * Matrix4.LookAt(new Vector3(0.0f, SIZEY, 0.0f),
					new Vector3(0.0f, SIZEY, 1.0f), new Vector3(0.0f, -1.0f, 0.0f)); // matrix for plane drawing

			ms_vShaderProgramPlane = new ShaderProgram("/Application/shaders/Simple.cgx");
			ms_vShaderProgramPlane.SetUniformBinding(0, "WorldViewProj");
			ms_vShaderProgramPlane.SetAttributeBinding(0, "a_Position");

			ms_vShaderProgramGradient = new ShaderProgram("/Application/shaders/VertexColor.cgx");
			ms_vShaderProgramGradient.SetUniformBinding(0, "WorldViewProj");
			ms_vShaderProgramGradient.SetAttributeBinding(0, "a_Position");
			ms_vShaderProgramGradient.SetAttributeBinding(1, "a_Color0");

			// The gradient shader gets this fixed matrix once and no later call changes it.
			// drawLine, fillTriangle and fillShadedRect therefore pass positions already converted
			// to -1..1 units.
			Matrix4 projecitonMatrix = Matrix4.Perspective(FMath.Radians(45.0f), ms_vGraphics.Screen.AspectRatio, 1.0f,
					1000000.0f);
			Matrix4 viewMatrix = Matrix4.LookAt(new Vector3(0.0f, 0.0f, 2.0f), new Vector3(0.0f, 0.0f, 0.0f), Vector3.UnitY);
			Matrix4 worldMatrix = Matrix4.Scale(1.475f, 0.83f, 1.0f);
			Matrix4 m = projecitonMatrix * viewMatrix * worldMatrix;
			ms_vShaderProgramGradient.SetUniformValue(0, ref m);

			// One counter is reused to size each buffer: 4, 40, 36, 2, 3, 4 and 5 vertices.
			int count = 4;
			ms_vVertices4Gradient = new VertexBuffer(count, new VertexFormat[] { VertexFormat.Float3, VertexFormat.Float4 });
			count = 10 * 4;
			ms_vVerticesElipse = new VertexBuffer(count, new VertexFormat[] { VertexFormat.Float3 });
			count = 36;
			ms_vVerticesCircle = new VertexBuffer(count, new VertexFormat[] { VertexFormat.Float3 });
			count = 2;
			ms_vVertices2 = new VertexBuffer(count, new VertexFormat[] { VertexFormat.Float3, VertexFormat.Float4 });
			count = 3;
			ms_vVertices3 = new VertexBuffer(count, new VertexFormat[] { VertexFormat.Float3, VertexFormat.Float4 });
			count = 4;
			ms_vVertices4 = new VertexBuffer(count, new VertexFormat[] { VertexFormat.Float3 });
			count = 5;
			ms_vVertices5 = new VertexBuffer(count, new VertexFormat[] { VertexFormat.Float3 });

			float[] verticesCircle = new float[108];

			// Angle i×10° with x=cos and y=sin gives a radius-1 circle around the origin; for
			// example i=9 gives 90°, the point (0,1).
			for (int i = 0; i < 36; i++)
			{
				float angle = i * 0x000a / 180.0f * PI;
				verticesCircle[3 * i] = FMath.Cos(angle);
				verticesCircle[3 * i + 1] = FMath.Sin(angle);
				verticesCircle[3 * i + 2] = 0.0f;
			}

			// The strip order (0,0), (0,1), (1,0), (1,1) makes two triangles that cover the unit
			// square.
			float[] vertices4 = new float[]
			{
				0,0,0,
				0,1,0,
				1,0,0,
				1,1,0,
			};

			// Walks the square's perimeter and repeats the first corner, so a 5-vertex LineStrip
			// closes the outline.
			float[] vertices5 = new float[]
			{
				0,0,0,
				0,1,0,
				1,1,0,
				1,0,0,
				0,0,0,
			};

			ms_vVerticesCircle.SetVertices(0, verticesCircle);
			ms_vVertices4.SetVertices(vertices4);
			ms_vVertices5.SetVertices(vertices5);
			
			// Gives getFont a value before any setFont call, so drawString's null check passes by
			// default.
			ms_vCurrentFont = new Font(0, 0, 0);//create default font
		}
		
		public GraphicsContext getContext()
		{
			return ms_vGraphics;
		}
		public Font getFont()
		{
			return ms_vCurrentFont;
		}
		
		/// <summary>
		/// Static, so the font changes for every instance; passing null makes drawString return
		/// without drawing.
		/// </summary>
		public void setFont(Font _vFont)
		{
			ms_vCurrentFont = _vFont;
		}
		
		public float getImageAngle()
		{
			return m_fImageAngleZ;
		}
		
		public void setImageAngle(float _fNewAngle)
		{
			// Abs drops the sign before wrapping, so -30 becomes 30 and 450 becomes (450+360)%360
			// = 90.
			m_fImageAngleZ = (FMath.Abs(_fNewAngle)+360)%360;
		}
		
		public int getAlpha()
		{
			// Truncates: an alpha of 0.5 gives 127.5 and returns 127.
			float fAlpha = ms_vColor.A * 255;
			return (int) fAlpha;
		}
		
		
		/// <summary>
		/// Mixes the three low bytes of two colours with _iQuantity on a 0..256 scale, as c1 + ((c2
		/// - c1) × q &gt;&gt; 8). Because + binds tighter than &lt;&lt;, each sum is shifted back
		/// into its byte slot. Example: 0 to 255 with q=128 gives (255×128)&gt;&gt;8 = 127. The top
		/// byte is not carried over.
		/// </summary>
		public static int GetBlendedColor(int _iColor1, int _iColor2, int _iQuantity)
		{
			int iA1 = ((_iColor1 >> 16) & 0xff);
			int iA2 = ((_iColor2 >> 16) & 0xff);
			int iA = iA1 + (((iA2 - iA1) * _iQuantity) >> 8) << 16;
			
			int iR1 = ((_iColor1 >> 8) & 0xff);
			int iR2 = ((_iColor2 >> 8) & 0xff);
			int iR = iR1 + (((iR2 - iR1) * _iQuantity) >> 8) << 8;

			int iG1 = ((_iColor1) & 0xff);
			int iG2 = ((_iColor2) & 0xff);
			int iG = iG1 + (((iG2 - iG1) * _iQuantity) >> 8);

			int color = iA | iR | iG;
			return color;
		}
		
		
		/// <summary>
		/// Same interpolation over all four bytes of an unsigned colour. Example: channel 0x00 to
		/// 0xFF with q=64 gives (255×64)&gt;&gt;8 = 63.
		/// </summary>
		public static UInt32 GetBlendedColor(UInt32 _iColor1, UInt32 _iColor2, UInt32 _iQuantity)
		{
			UInt32 uA1 = ((_iColor1 >> 24) & 0xff);
			UInt32 uA2 = ((_iColor2 >> 24) & 0xff);
			UInt32 uA = uA1 + (((uA2 - uA1) * _iQuantity) >> 8) << 24;
			
			UInt32 uR1 = ((_iColor1 >> 16) & 0xff);
			UInt32 uR2 = ((_iColor2 >> 16) & 0xff);
			UInt32 uR = uR1 + (((uR2 - uR1) * _iQuantity) >> 8) << 16;

			UInt32 uG1 = ((_iColor1 >> 8) & 0xff);
			UInt32 uG2 = ((_iColor2 >> 8) & 0xff);
			UInt32 uG = uG1 + (((uG2 - uG1) * _iQuantity) >> 8) << 8;
			
			UInt32 uB1 = ((_iColor1) & 0xff);
			UInt32 uB2 = ((_iColor2) & 0xff);
			UInt32 uB = uB1 + (((uB2 - uB1) * _iQuantity) >> 8);

			UInt32 color = uA | uR | uG | uB;
			return color;
		}

		/**
		 * represents an color with 32-bit int as 0xAARRGGBB
		 */
		public void setColor(UInt32 _iColor)
		{
			// Each byte becomes a 0..1 float; 0x80FF0000 gives a≈0.502, r=1, g=0, b=0.
			byte byteA = (byte) ((_iColor >> 24) & 0xFF);
			byte byteR = (byte) ((_iColor >> 16) & 0xFF);
			byte byteG = (byte) ((_iColor >> 8) & 0xFF);
			byte byteB = (byte) ((_iColor) & 0xFF);
			float r = (byteR * 1.0f) / 255.0f;
			float g = (byteG * 1.0f) / 255.0f;
			float b = (byteB * 1.0f) / 255.0f;
			float a = (byteA * 1.0f) / 255.0f;
			setColor(a,r,g,b);
		}

		/**
		 * represents an color with 32-bit int as 0x00RRGGBB
		 */
		public void setColor(int _iColor)
		{
			// Bits 24..31 are ignored and alpha is forced to 1.
			byte byteR = (byte) ((_iColor >> 16) & 0xFF);
			byte byteG = (byte) ((_iColor >> 8) & 0xFF);
			byte byteB = (byte) ((_iColor) & 0xFF);
			float r = (byteR * 1.0f) / 255.0f;
			float g = (byteG * 1.0f) / 255.0f;
			float b = (byteB * 1.0f) / 255.0f;
			setColor(1f,r,g,b);
		}

		/// <summary>
		/// Expects 0..255 per component; nothing clamps, so values outside that range give floats
		/// outside 0..1.
		/// </summary>
		public void setColor(int _iA, int _iR, int _iG, int _iB)
		{
			float a = (_iA * 1.0f) / 255.0f;
			float r = (_iR * 1.0f) / 255.0f;
			float g = (_iG * 1.0f) / 255.0f;
			float b = (_iB * 1.0f) / 255.0f;
			setColor(a,r,g,b);
		}

		public void setColor(int _iR, int _iG, int _iB)
		{
			float r = (_iR * 1.0f) / 255.0f;
			float g = (_iG * 1.0f) / 255.0f;
			float b = (_iB * 1.0f) / 255.0f;
			setColor(1f,r,g,b);
		}

		public void setColor(Vector4 color)
		{
			// Reorders the Vector4 into the (a, r, g, b) order of the float overload.
			setColor(color.A, color.R, color.G, color.B);
		}

		public void setColor(float a, float r, float g, float b)
		{
			// The shared colour is used later by drawString and the solid-colour shapes.
			ms_vColor.R = r;
			ms_vColor.G = g;
			ms_vColor.B = b;
			ms_vColor.A = a;
			
			// Only the alpha slots of the sprite colours change, so an image tint set by
			// setImageColor keeps its RGB and takes this alpha.
			ms_fSpriteColors[3]	 =
			ms_fSpriteColors[7]	 =
			ms_fSpriteColors[11] =
			ms_fSpriteColors[15] = a;

			// The colour streams of the line and triangle buffers are refreshed only here.
			// drawLine and fillTriangle keep the colour of the last setColor call, not later
			// setImageColor or setAlpha changes.
			float[] vertices2 = new float[] { ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A, ms_vColor.R, ms_vColor.G, ms_vColor.B,
					ms_vColor.A };
			ms_vVertices2.SetVertices(1, vertices2);

			float[] vertices3 = new float[] { ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A, ms_vColor.R, ms_vColor.G, ms_vColor.B,
					ms_vColor.A, ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A };
			ms_vVertices3.SetVertices(1, vertices3);
		}

		public void setImageColor(UInt32 _iColor)
		{
			// Same unpacking as setColor(UInt32), but the result becomes the sprite tint through
			// the float overload.
			byte byteA = (byte) ((_iColor >> 24) & 0xFF);
			byte byteR = (byte) ((_iColor >> 16) & 0xFF);
			byte byteG = (byte) ((_iColor >> 8) & 0xFF);
			byte byteB = (byte) ((_iColor) & 0xFF);
			float r = (byteR * 1.0f) / 255.0f;
			float g = (byteG * 1.0f) / 255.0f;
			float b = (byteB * 1.0f) / 255.0f;
			float a = (byteA * 1.0f) / 255.0f;
			setImageColor(a,r,g,b);
		}

		public void setImageColor(int _iColor)
		{
			// Bits 24..31 are ignored and the tint alpha is set to 1.
			byte byteR = (byte) ((_iColor >> 16) & 0xFF);
			byte byteG = (byte) ((_iColor >> 8) & 0xFF);
			byte byteB = (byte) ((_iColor) & 0xFF);
			float r = (byteR * 1.0f) / 255.0f;
			float g = (byteG * 1.0f) / 255.0f;
			float b = (byteB * 1.0f) / 255.0f;
			setImageColor(1f,r,g,b);
		}

		/// <summary>
		/// Writes the same RGBA to all four sprite vertices; unlike the float overload it leaves
		/// ms_vColor unchanged.
		/// </summary>
		public void setImageColor(int _iA, int _iR, int _iG, int _iB)
		{
			float a = (_iA * 1.0f) / 255.0f;
			float r = (_iR * 1.0f) / 255.0f;
			float g = (_iG * 1.0f) / 255.0f;
			float b = (_iB * 1.0f) / 255.0f;
			ms_fSpriteColors[0] = r;
			ms_fSpriteColors[1] = g;
			ms_fSpriteColors[2] = b;
			ms_fSpriteColors[3] = a;

			ms_fSpriteColors[4] = r;
			ms_fSpriteColors[5] = g;
			ms_fSpriteColors[6] = b;
			ms_fSpriteColors[7] = a;

			ms_fSpriteColors[8] = r;
			ms_fSpriteColors[9] = g;
			ms_fSpriteColors[10] = b;
			ms_fSpriteColors[11] = a;

			ms_fSpriteColors[12] = r;
			ms_fSpriteColors[13] = g;
			ms_fSpriteColors[14] = b;
			ms_fSpriteColors[15] = a;
		}

		/// <summary>
		/// Changes only the RGB slots, so the tint alpha from earlier calls is kept.
		/// </summary>
		public void setImageColor(int _iR, int _iG, int _iB)
		{
			float r = (_iR * 1.0f) / 255.0f;
			float g = (_iG * 1.0f) / 255.0f;
			float b = (_iB * 1.0f) / 255.0f;
			ms_fSpriteColors[0] = r;
			ms_fSpriteColors[1] = g;
			ms_fSpriteColors[2] = b;

			ms_fSpriteColors[4] = r;
			ms_fSpriteColors[5] = g;
			ms_fSpriteColors[6] = b;

			ms_fSpriteColors[8] = r;
			ms_fSpriteColors[9] = g;
			ms_fSpriteColors[10] = b;

			ms_fSpriteColors[12] = r;
			ms_fSpriteColors[13] = g;
			ms_fSpriteColors[14] = b;
		}

		public void setImageColor(Vector4 color)
		{
				// Routes to the float overload, which also updates ms_vColor.
				setImageColor(color.A, color.R, color.G, color.B);
		}

	public void setImageColor(UInt32 _iColor0, UInt32 _iColor1)
	{
			// Vertices 0 and 2 get the first colour and vertices 1 and 3 the second. In
			// ms_fSpriteVerts order that is the first-row edge and the second-row edge, so the
			// image is shaded along its height.
			float a = ((_iColor0 >> 24) & 0xFF) / 255f;
			float r = ((_iColor0 >> 16) & 0xFF) / 255f;
			float g = ((_iColor0 >> 8) & 0xFF) / 255f;
			float b = ((_iColor0) & 0xFF) / 255f;
			float ca = (float) ((_iColor1 >> 24) & 0xFF) / 255f;
			float cr = (float) ((_iColor1 >> 16) & 0xFF) / 255f;
			float cg = (float) ((_iColor1 >> 8) & 0xFF) / 255f;
			float cb = (float) ((_iColor1) & 0xFF) / 255f;
			ms_fSpriteColors[0] = r;
			ms_fSpriteColors[1] = g;
			ms_fSpriteColors[2] = b;
			ms_fSpriteColors[3] = a;
			ms_fSpriteColors[4] = cr;
			ms_fSpriteColors[5] = cg;
			ms_fSpriteColors[6] = cb;
			ms_fSpriteColors[7] = ca;
			ms_fSpriteColors[8] = r;
			ms_fSpriteColors[9] = g;
			ms_fSpriteColors[10] = b;
			ms_fSpriteColors[11] = a;
			ms_fSpriteColors[12] = cr;
			ms_fSpriteColors[13] = cg;
			ms_fSpriteColors[14] = cb;
			ms_fSpriteColors[15] = ca;
		}

		public void setImageColor(UInt32 _iColor0, int _iColor1, int _iColor2, int _iColor3)
		{
			// Each packed colour goes to one vertex in ms_fSpriteVerts order: _iColor0 to (0,0),
			// _iColor1 to (0,1), _iColor2 to (1,0), _iColor3 to (1,1). The & 0xFF masks keep the
			// int arguments' sign extension out of the bytes.
			float a = ((_iColor0 >> 24) & 0xFF) / 255f;
			float r = ((_iColor0 >> 16) & 0xFF) / 255f;
			float g = ((_iColor0 >> 8) & 0xFF) / 255f;
			float b = ((_iColor0) & 0xFF) / 255f;
			float ca = ((_iColor1 >> 24) & 0xFF) / 255f;
			float cr = ((_iColor1 >> 16) & 0xFF) / 255f;
			float cg = ((_iColor1 >> 8) & 0xFF) / 255f;
			float cb = ((_iColor1) & 0xFF) / 255f;
			float da = ((_iColor2 >> 24) & 0xFF) / 255f;
			float dr = ((_iColor2 >> 16) & 0xFF) / 255f;
			float dg = ((_iColor2 >> 8) & 0xFF) / 255f;
			float db = ((_iColor2) & 0xFF) / 255f;
			float ea = ((_iColor3 >> 24) & 0xFF) / 255f;
			float er = ((_iColor3 >> 16) & 0xFF) / 255f;
			float eg = ((_iColor3 >> 8) & 0xFF) / 255f;
			float eb = ((_iColor3) & 0xFF) / 255f;
			ms_fSpriteColors[0] = r;
			ms_fSpriteColors[1] = g;
			ms_fSpriteColors[2] = b;
			ms_fSpriteColors[3] = a;
			ms_fSpriteColors[4] = cr;
			ms_fSpriteColors[5] = cg;
			ms_fSpriteColors[6] = cb;
			ms_fSpriteColors[7] = ca;
			ms_fSpriteColors[8] = dr;
			ms_fSpriteColors[9] = dg;
			ms_fSpriteColors[10] = db;
			ms_fSpriteColors[11] = da;
			ms_fSpriteColors[12] = er;
			ms_fSpriteColors[13] = eg;
			ms_fSpriteColors[14] = eb;
			ms_fSpriteColors[15] = ea;
		}

		public void setImageColor(float _fA, float _fR, float _fG, float _fB)
		{
			// Sets the tint and ms_vColor together. The line and triangle colour streams are not
			// refreshed here.
			ms_fSpriteColors[0] = ms_fSpriteColors[4] = ms_fSpriteColors[8] = ms_fSpriteColors[12] = _fR;
			ms_fSpriteColors[1] = ms_fSpriteColors[5] = ms_fSpriteColors[9] = ms_fSpriteColors[13] = _fG;
			ms_fSpriteColors[2] = ms_fSpriteColors[6] = ms_fSpriteColors[10] = ms_fSpriteColors[14] = _fB;
			ms_fSpriteColors[3] = ms_fSpriteColors[7] = ms_fSpriteColors[11] = ms_fSpriteColors[15] = _fA;
			ms_vColor.R = _fR;
			ms_vColor.G = _fG;
			ms_vColor.B = _fB;
			ms_vColor.A = _fA;
		}

		public void setBlendMode(int _iBlendMode)
		{
			// Only stores the mode; it takes effect when the next draw call runs SetBlendMode.
			m_iBlendMode = (_iBlendMode);
		}
		
		public void SetBlendMode(int _iBlendMode)
		{
			// Applies a mode to the context at once. BM_ALPHA enables blending only while the
			// current alpha is below 1, so a fully opaque colour skips blending.
			if (_iBlendMode == BM_ADDITIVE)
			{
				ms_vGraphics.Enable(EnableMode.Blend, true);
	
				//additive
				ms_vGraphics.SetBlendFunc(BlendFuncMode.Add, BlendFuncFactor.SrcAlpha, BlendFuncFactor.One);
			}
			else if (_iBlendMode == BM_ALPHA)
			{
				ms_vGraphics.Enable(EnableMode.Blend, ms_vColor.A < 1);

				//alpha
				ms_vGraphics.SetBlendFunc(BlendFuncMode.Add, BlendFuncFactor.SrcAlpha, BlendFuncFactor.OneMinusSrcAlpha);
			}
			else if (_iBlendMode == BM_OPAQUE)
			{
				ms_vGraphics.Enable(EnableMode.Blend, false);
				
				//opaque
				ms_vGraphics.SetBlendFunc(BlendFuncMode.Add, BlendFuncFactor.One, BlendFuncFactor.Zero);
			}
		}
		
		public void setImageSize(int _iScaleX, int _iScaleY)
		{
			// 256 means 1.0, so 384 gives a scale of 1.5.
			m_fImageScaleX = (_iScaleX/256f);
			m_fImageScaleY = (_iScaleY/256f);
		}
	
		public void setImageSize(float _fScaleX, float _fScaleY)
		{
			m_fImageScaleX = _fScaleX;
			m_fImageScaleY = _fScaleY;
		}
		
		public void setAlpha(int _iAlpha)
		{
			// Updates ms_vColor and the sprite alpha slots but not the colour streams that
			// drawLine and fillTriangle use.
			float fAlpha = (float)_iAlpha;
			fAlpha /= 255.0f;
			ms_vColor.A = fAlpha;
	
			ms_fSpriteColors[3]		=
			ms_fSpriteColors[7]		=
			ms_fSpriteColors[11]	=
			ms_fSpriteColors[15]	= fAlpha;
		}

		public void setClip(int _iX, int _iY, int _iW, int _iH)
		{
			// Turns a top-left-origin rectangle into the context's bottom-up scissor. With
			// SIZEY=960, y=100 and h=200 the scissor starts at 960-300 = 660.
			ms_vGraphics.SetScissor(_iX, SIZEY - (_iH + _iY), _iW, _iH);
		}

		public void clipRect(int _iX, int _iY, int _iW, int _iH)
		{
			// Sets the same scissor as setClip, replacing any previous one.
			ms_vGraphics.SetScissor(_iX, SIZEY - (_iH + _iY), _iW, _iH);
		}

		public void drawImage(Image _vImage, int _iX, int _iY)
		{
			// Anchor 0 has no position bits, so the image's top-left lands at (_iX, _iY).
			drawImage( _vImage,  _iX,  _iY,  0);
		}

		/// <summary>
		/// Builds a quad the size of the image times the scale, positions it around the anchor and
		/// draws it with the sprite shader. The blend mode is applied first and set back to opaque
		/// at the end.
		/// </summary>
		public void drawImage(Image _vImage, int _iX, int _iY, int _iAnchor)
		{
			SetBlendMode(m_iBlendMode);
			
			VertexBuffer verticesBuffer = _vImage.getVertexBuffer();
			// The rotation sits on the right of the translation, so vertices turn first and the
			// image rotates about (_iX, _iY).
			transMatrix = Matrix4.Translation(new Vector3(_iX, _iY, 0)) * Matrix4.RotationZ(m_fImageAngleZ * PI / 180);
			ms_vUnitScreenMatrix = projectionMatrix * transMatrix;
			
			// With BOTTOM, a 32-pixel-high image at scale 1 spans y -32..0, so its bottom edge
			// sits on _iY.
			if ((_iAnchor & Graphics.BOTTOM) != 0)
			{
				ms_fSpriteVerts[1] = ms_fSpriteVerts[7] = -_vImage.getHeight() * m_fImageScaleY;
				ms_fSpriteVerts[4] = ms_fSpriteVerts[10] = 0;
			}
			else if ((_iAnchor & Graphics.VCENTER) != 0)
			{
				ms_fSpriteVerts[1] = ms_fSpriteVerts[7] = -_vImage.getHeightHalf() * m_fImageScaleY;
				ms_fSpriteVerts[4] = ms_fSpriteVerts[10] = _vImage.getHeightHalf() * m_fImageScaleY;
			}
			else
			{
				ms_fSpriteVerts[1] = ms_fSpriteVerts[7] = 0;
				ms_fSpriteVerts[4] = ms_fSpriteVerts[10] = _vImage.getHeight() * m_fImageScaleY;
			}
			
			// With HCENTER, a 40-pixel-wide image spans x -20..20 around _iX.
			if ((_iAnchor & Graphics.RIGHT) != 0)
			{
				ms_fSpriteVerts[0] = ms_fSpriteVerts[3] = -_vImage.getWidth() * m_fImageScaleX;
				ms_fSpriteVerts[6] = ms_fSpriteVerts[9] = 0;
			}
			else if ((_iAnchor & Graphics.HCENTER) != 0)
			{
				ms_fSpriteVerts[0] = ms_fSpriteVerts[3] = -_vImage.getWidthHalf() * m_fImageScaleX;
				ms_fSpriteVerts[6] = ms_fSpriteVerts[9] = _vImage.getWidthHalf() * m_fImageScaleX;
			}
			else
			{
				ms_fSpriteVerts[0] = ms_fSpriteVerts[3] = 0;
				ms_fSpriteVerts[6] = ms_fSpriteVerts[9] = _vImage.getWidth() * m_fImageScaleX;
			}
			
			// The quad, full-texture UVs and tint are written into the image's buffer on each
			// call, so nothing from an earlier draw is reused.
			verticesBuffer.SetVertices(0, ms_fSpriteVerts);
			verticesBuffer.SetVertices(1, ms_fSpriteTexcoords);
			verticesBuffer.SetVertices(2, ms_fSpriteColors);
			
			ms_vGraphics.SetShaderProgram(ms_vSpriteProgram);
			ms_vGraphics.SetVertexBuffer(0, verticesBuffer);
			ms_vGraphics.SetTexture(0, _vImage.getTexture2D());
			
			ms_vSpriteProgram.SetUniformValue(0, ref ms_vUnitScreenMatrix);
			ms_vGraphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
			SetBlendMode(BM_OPAQUE);
		}

		/// <summary>
		/// Draws a source rectangle of the image, placed by the anchor, turned by the Sprite
		/// transform and then by m_fImageAngleZ. The scissor is reset to the full logical area at
		/// the end.
		/// </summary>
		public void drawRegion(Image _vImage, int _iSrcX, int _iSrcY, int _iSrcW, int _iSrcH, int _iTransform, int _iX, int _iY, int _iAnchor)
		{
			SetBlendMode(m_iBlendMode);

			VertexBuffer verticesBuffer;
			
			if ((_iAnchor & Graphics.BOTTOM) != 0)
			{
				ms_fSpriteVerts[1] = ms_fSpriteVerts[7] = -_iSrcH * m_fImageScaleY;
				ms_fSpriteVerts[4] = ms_fSpriteVerts[10] = 0;
			}
			else if ((_iAnchor & Graphics.VCENTER) != 0)
			{
				// Halving with >> truncates odd sizes: a 33-pixel region spans -16..16, 32 pixels.
				ms_fSpriteVerts[1] = ms_fSpriteVerts[7] = -(_iSrcH >> 1) * m_fImageScaleY;
				ms_fSpriteVerts[4] = ms_fSpriteVerts[10] = (_iSrcH >> 1) * m_fImageScaleY;
			}
			else
			{
				ms_fSpriteVerts[1] = ms_fSpriteVerts[7] = 0;
				ms_fSpriteVerts[4] = ms_fSpriteVerts[10] = _iSrcH * m_fImageScaleY;
			}
			
			if ((_iAnchor & Graphics.RIGHT) != 0)
			{
				ms_fSpriteVerts[0] = ms_fSpriteVerts[3] = -_iSrcW * m_fImageScaleX;
				ms_fSpriteVerts[6] = ms_fSpriteVerts[9] = 0;
			}
			else if ((_iAnchor & Graphics.HCENTER) != 0)
			{
				ms_fSpriteVerts[0] = ms_fSpriteVerts[3] = -(_iSrcW >> 1) * m_fImageScaleX;
				ms_fSpriteVerts[6] = ms_fSpriteVerts[9] = (_iSrcW >> 1) * m_fImageScaleX;
			}
			else
			{
				ms_fSpriteVerts[0] = ms_fSpriteVerts[3] = 0;
				ms_fSpriteVerts[6] = ms_fSpriteVerts[9] = _iSrcW * m_fImageScaleX;
			}
			
			// Only the translation here; the rotations below are multiplied in on the right and
			// act on the vertices first.
			transMatrix = Matrix4.Translation(new Vector3(_iX, _iY, 0));
			ms_vUnitScreenMatrix = projectionMatrix * transMatrix;

			// Each mirrored transform rotates like its plain counterpart; the mirroring itself is
			// done by swapping U in the texcoords below.
			switch (_iTransform)
			{
				case Sprite.TRANS_ROT90:
				case Sprite.TRANS_MIRROR_ROT90:
					ms_vUnitScreenMatrix *= Matrix4.RotationZ(PI / 2);
					break;
				
				case Sprite.TRANS_ROT180:
				case Sprite.TRANS_MIRROR_ROT180:
					ms_vUnitScreenMatrix *= Matrix4.RotationZ(PI);
					break;
				
				case Sprite.TRANS_ROT270:
				case Sprite.TRANS_MIRROR_ROT270:
					ms_vUnitScreenMatrix *= Matrix4.RotationZ(PI * 1.5f);
					break;
			}
			
			// The free rotation is applied to the vertices before the transform's rotation, both
			// about the anchor.
			if (m_fImageAngleZ != 0)
				ms_vUnitScreenMatrix *= Matrix4.RotationZ(m_fImageAngleZ / 180 * PI);

			verticesBuffer = _vImage.getVertexBuffer();
			
			switch (_iTransform)
			{
				//not mirrored
				case Sprite.TRANS_NONE:
				case Sprite.TRANS_ROT180:
				case Sprite.TRANS_ROT90:
				case Sprite.TRANS_ROT270:
					// UVs are the source rectangle over the image size. A 128-wide image with
					// srcX=32 and srcW=16 gives U from 0.25 to 0.375.
					ms_fSpriteTexcoordsFlip[0] = ms_fSpriteTexcoordsFlip[2] = (float)_iSrcX / (float)_vImage.getWidth();
					ms_fSpriteTexcoordsFlip[4] = ms_fSpriteTexcoordsFlip[6] = ((float)_iSrcX + (float)_iSrcW) / (float)_vImage.getWidth();

					ms_fSpriteTexcoordsFlip[1] = ms_fSpriteTexcoordsFlip[5] = (float)_iSrcY / (float)_vImage.getHeight();
					ms_fSpriteTexcoordsFlip[3] = ms_fSpriteTexcoordsFlip[7] = ((float)_iSrcY + (float)_iSrcH) / (float)_vImage.getHeight();
 					break;
				
				//mirrored horizontally
				case Sprite.TRANS_MIRROR:
				case Sprite.TRANS_MIRROR_ROT180:
				case Sprite.TRANS_MIRROR_ROT90:
				case Sprite.TRANS_MIRROR_ROT270:
					// Same rectangle with the U ends swapped, flipping the region horizontally.
					ms_fSpriteTexcoordsFlip[0] = ms_fSpriteTexcoordsFlip[2] = ((float)_iSrcX + (float)_iSrcW) / (float)_vImage.getWidth();
					ms_fSpriteTexcoordsFlip[4] = ms_fSpriteTexcoordsFlip[6] = (float)_iSrcX / (float)_vImage.getWidth();

					ms_fSpriteTexcoordsFlip[1] = ms_fSpriteTexcoordsFlip[5] = (float)_iSrcY / (float)_vImage.getHeight();
					ms_fSpriteTexcoordsFlip[3] = ms_fSpriteTexcoordsFlip[7] = ((float)_iSrcY + (float)_iSrcH) / (float)_vImage.getHeight();
					break;
			}
			verticesBuffer.SetVertices(0, ms_fSpriteVerts);
			verticesBuffer.SetVertices(1, ms_fSpriteTexcoordsFlip);
			verticesBuffer.SetVertices(2, ms_fSpriteColors);
			
			ms_vGraphics.SetShaderProgram(ms_vSpriteProgram);
			ms_vGraphics.SetVertexBuffer(0, verticesBuffer);
			ms_vGraphics.SetTexture(0, _vImage.getTexture2D());
			
			ms_vSpriteProgram.SetUniformValue(0, ref ms_vUnitScreenMatrix);
			
			ms_vGraphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
			
			SetBlendMode(BM_OPAQUE);
			
			// Every drawRegion ends with the scissor set to the full logical area, so a clip set
			// before the call does not stay in effect after it.
			setClip(0, 0, SIZEX, SIZEY);
		}

		/// <summary>
		/// Draws the image with ms_vBufferMatrix and the buffer UVs. It writes no positions and
		/// leaves the blend state alone, so it uses whatever stream 0 and blend settings are
		/// already there.
		/// </summary>
		public void drawBuffer(Image _vImage)
		{
			VertexBuffer verticesBuffer = _vImage.getVertexBuffer();
			
			verticesBuffer.SetVertices(1, ms_fBufferTexcoords);
			verticesBuffer.SetVertices(2, ms_fSpriteColors);
			
			ms_vGraphics.SetShaderProgram(ms_vSpriteProgram);
			ms_vGraphics.SetVertexBuffer(0, verticesBuffer);
			ms_vGraphics.SetTexture(0, _vImage.getTexture2D());

			ms_vSpriteProgram.SetUniformValue(0, ref ms_vBufferMatrix);
			ms_vGraphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
		}

		public void drawString(String _zStr, int _iX, int _iY, int _iAnchor)
		{
			// Alpha blending is set before the null check, so it stays set even when nothing is
			// drawn.
			SetBlendMode(BM_ALPHA);
			
			if (ms_vCurrentFont == null)
				return;
			int cX = _iX;
			int cY = _iY;
			// Each flag shifts the start independently. With HCENTER and a string 100 pixels wide,
			// cX moves left by 50; BOTTOM and VCENTER use the font height.
			if ((_iAnchor & Graphics.BOTTOM) != 0)
				cY -= getFont().getHeight();
			if ((_iAnchor & Graphics.RIGHT) != 0)
				cX -= getFont().stringWidth(_zStr);
			if ((_iAnchor & Graphics.VCENTER) != 0)
				cY -= (getFont().getHeight() >> 1);
			if ((_iAnchor & Graphics.HCENTER) != 0)
				cX -= (getFont().stringWidth(_zStr) >> 1);

			// The current colour goes into the font buffer's colour stream once for the whole
			// string.
			float[] colors = new float[]
			{
				ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A,
				ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A,
				ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A,
				ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A,
			};

			VertexBuffer vd = getFont().vertexBuffer;
			vd.SetVertices(2, (colors));

			ms_vGraphics.SetShaderProgram(ms_vSpriteProgram);
			ms_vGraphics.SetTexture(0, ms_vCurrentFont.m_vFontMap.Texture);
			
			// The whole matrix is set, so nothing is left from an image drawn before. It turns the
			// 0..1 vertex positions below into clip space with Y pointing down.
			ms_vUnitScreenMatrix = new Matrix4(
											 2,  0 , 0 , 0 ,
											 0 ,-2 , 0 , 0 ,
											 0 , 0 , 1 , 0 ,
											-1 , 1 , 0 , 1 );

			ms_vSpriteProgram.SetUniformValue(0, ref ms_vUnitScreenMatrix);

			char[] charArray = _zStr.ToCharArray();
			for (int i = 0; i < _zStr.Length; i++)
			{
				FontMap.CharData cd;

				// Characters with no entry in the font map are skipped and do not advance the pen.
				if (ms_vCurrentFont.m_vFontMap.TryGetCharData(charArray[i], out cd))
				{
					float x, y, z, w;
					// Pixel positions become fractions of the logical screen. With fSIZEX=544,
					// cX=272 gives 0.5, which the matrix above maps to clip x 0.
					x = cX / fSIZEX;
					y = cY / fSIZEY;
					z = cd.PixelSize.X / fSIZEX;
					w = cd.PixelSize.Y / fSIZEY;

					m_fStringVertices[0] = m_fStringVertices[3] = x;
					m_fStringVertices[1] = m_fStringVertices[7] = y;
					m_fStringVertices[6] = m_fStringVertices[9] = x + z;
					m_fStringVertices[4] = m_fStringVertices[10] = y + w;

					ms_fStringTexcoords[0] = cd.UV.Point00.X;
					ms_fStringTexcoords[1] = cd.UV.Point00.Y;
					ms_fStringTexcoords[2] = cd.UV.Point01.X;
					ms_fStringTexcoords[3] = cd.UV.Point01.Y;
					ms_fStringTexcoords[4] = cd.UV.Point10.X;
					ms_fStringTexcoords[5] = cd.UV.Point10.Y;
					ms_fStringTexcoords[6] = cd.UV.Point11.X;
					ms_fStringTexcoords[7] = cd.UV.Point11.Y;

					vd.SetVertices(0, m_fStringVertices);
					vd.SetVertices(1, ms_fStringTexcoords);

					ms_vGraphics.SetVertexBuffer(0, vd);
					ms_vGraphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
					
					// The pen advances by the glyph's width, truncated to whole pixels.
					cX += (int)cd.PixelSize.X;
				}
			}
		}

		public void drawLine(int _iX0, int _iY0, int _iX1, int _iY1)
		{
			ms_vGraphics.Enable(EnableMode.Blend, ms_vColor.A < 1);

			// Converts pixels straight to -1..1 because the gradient shader's matrix is fixed. X =
			// SIZEX/2 gives 0, and Y = 0 gives 1, the top.
			float[] vertices2 = new float[]
			{
				-1.0f + (2.0f * _iX0 / SIZEX), 1.0f + (-2.0f * _iY0 / SIZEY), 0,
				-1.0f + (2.0f * _iX1 / SIZEX), 1.0f + (-2.0f * _iY1 / SIZEY), 0
			};
			ms_vVertices2.SetVertices(0, vertices2);

			ms_vGraphics.SetShaderProgram(ms_vShaderProgramGradient);
			ms_vGraphics.SetVertexBuffer(0, ms_vVertices2);
			ms_vGraphics.DrawArrays(DrawMode.LineStrip, 0, 2);
			
			SetBlendMode(BM_OPAQUE);
		}

		public void fillTriangle(int _iX0, int _iY0, int _iX1, int _iY1, int _iX2, int _iY2)
		{
			SetBlendMode(m_iBlendMode);
			
			// Same pixel-to-clip conversion as drawLine, using the float sizes; a 3-vertex strip
			// is one triangle.
			m_fTriVertices[0] = -1.0f + 2.0f * _iX0 / fSIZEX;
			m_fTriVertices[1] = 1.0f + -2.0f * _iY0 / fSIZEY;
			m_fTriVertices[3] = -1.0f + 2.0f * _iX1 / fSIZEX;
			m_fTriVertices[4] = 1.0f + -2.0f * _iY1 / fSIZEY;
			m_fTriVertices[6] = -1.0f + 2.0f * _iX2 / fSIZEX;
			m_fTriVertices[7] = 1.0f + -2.0f * _iY2 / fSIZEY;
			
			ms_vVertices3.SetVertices(0, m_fTriVertices);

			ms_vGraphics.SetShaderProgram(ms_vShaderProgramGradient);
			ms_vGraphics.SetVertexBuffer(0, ms_vVertices3);
			ms_vGraphics.DrawArrays(DrawMode.TriangleStrip, 0, 3);
			SetBlendMode(BM_OPAQUE);
		}

		public void drawRect(int _iX, int _iY, int _iW, int _iH)
		{
			SetBlendMode(m_iBlendMode);
			// The unit outline is scaled by (w, h) and then moved, so x=10, w=20 puts the right
			// edge at 30.
			transMatrix = Matrix4.Translation(new Vector3(_iX, _iY, 0));
			scaleMatrix = Matrix4.Scale(new Vector3(_iW, _iH, 1));
			modelMatrix = transMatrix * scaleMatrix;
			worldViewProj = projectionMatrix * modelMatrix;
			ms_vShaderProgramPlane.SetUniformValue(0, ref worldViewProj);
			Vector4 materialColor = new Vector4(ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A);
			ms_vShaderProgramPlane.SetUniformValue(ms_vShaderProgramPlane.FindUniform("MaterialColor"), ref materialColor);
			ms_vGraphics.SetShaderProgram(ms_vShaderProgramPlane);
			ms_vGraphics.SetVertexBuffer(0, ms_vVertices5);
			ms_vGraphics.DrawArrays(DrawMode.LineStrip, 0, 5);
			SetBlendMode(BM_OPAQUE);
		}

		public void fillRect(int _iX, int _iY, int _iW, int _iH)
		{
			SetBlendMode(m_iBlendMode);
			// Same transform as drawRect, applied to the filled unit-square strip.
			transMatrix = Matrix4.Translation(new Vector3(_iX, _iY, 0));
			scaleMatrix = Matrix4.Scale(new Vector3(_iW, _iH, 1));
			modelMatrix = transMatrix * scaleMatrix;
			worldViewProj = projectionMatrix * modelMatrix;
			ms_vShaderProgramPlane.SetUniformValue(0, ref worldViewProj);
			Vector4 materialColor = new Vector4(ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A);
			ms_vShaderProgramPlane.SetUniformValue(ms_vShaderProgramPlane.FindUniform("MaterialColor"), ref materialColor);
			ms_vGraphics.SetShaderProgram(ms_vShaderProgramPlane);
			ms_vGraphics.SetVertexBuffer(0, ms_vVertices4);
			ms_vGraphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
			SetBlendMode(BM_OPAQUE);
		}

		public void fillShadedRect(int _iX, int _iY, int _iW, int _iH, UInt32 _iColor1, UInt32 _iColor2)
		{
			// Corners are computed in -1..1 units; w and h hold the right and bottom edges, not
			// sizes.
			float x0 = -1.0f + 2.0f * _iX / SIZEX;
			float y0 = 1.0f + -2.0f * _iY / SIZEY;
			float w = -1.0f + 2.0f * (_iX + _iW) / SIZEX;
			float h = 1.0f + -2.0f * (_iY + _iH) / SIZEY;
			float[] vertices = new float[]
			{
				x0, y0, 0,
				w, y0, 0,
				x0, h, 0,
				w, h, 0,
			};

			// The local names do not follow the bytes: c1r holds bits 24..31 and c1a holds bits
			// 0..7.
			float c1r = ((_iColor1 >> 24) & 0xFF) / 255.0f;
			float c1g = ((_iColor1 >> 16) & 0xFF) / 255.0f;
			float c1b = ((_iColor1 >> 8) & 0xFF) / 255.0f;
			float c1a = ((_iColor1 >> 0) & 0xFF) / 255.0f;

			float c2r = ((_iColor2 >> 24) & 0xFF) / 255.0f;
			float c2g = ((_iColor2 >> 16) & 0xFF) / 255.0f;
			float c2b = ((_iColor2 >> 8) & 0xFF) / 255.0f;
			float c2a = ((_iColor2 >> 0) & 0xFF) / 255.0f;

			// The reordering gives the shader bits 16..23, 8..15, 0..7 and then 24..31, so
			// 0x80FF0000 becomes (1, 0, 0, 0.502). The first two vertices, on the top edge, take
			// _iColor1 and the bottom two take _iColor2, giving a vertical gradient.
			float[] colors = new float[]
			{
				c1g, c1b, c1a, c1r,
				c1g, c1b, c1a, c1r,
				c2g, c2b, c2a, c2r,
				c2g, c2b, c2a, c2r
			};

			SetBlendMode(BM_ALPHA);
			ms_vVertices4Gradient.SetVertices(0, vertices);
			ms_vVertices4Gradient.SetVertices(1, colors);

			ms_vGraphics.SetShaderProgram(ms_vShaderProgramGradient);
			ms_vGraphics.SetVertexBuffer(0, ms_vVertices4Gradient);
			ms_vGraphics.DrawArrays(DrawMode.TriangleStrip, 0, 4);
			
			SetBlendMode(BM_OPAQUE);
		}

		public void drawRoundRect(int _iX, int _iY, int _iW, int _iH)
		{
			// Draws the ellipse inscribed in the box. (10, 10, 40, 20) gives centre (30, 20) and
			// radii 20 and 10; odd sizes are truncated by the shift.
			FillVertices(ms_vVerticesCircle, _iX + (_iW >> 1), _iY + (_iH >> 1), (_iW >> 1), (_iH >> 1), false);
		}

		public void fillRoundRect(int _iX, int _iY, int _iW, int _iH)
		{
			FillVertices(ms_vVerticesCircle, _iX + (_iW >> 1), _iY + (_iH >> 1), (_iW >> 1), (_iH >> 1), true);
		}

		public void drawRoundRect(int _iX, int _iY, int _iW, int _iH, int _iArcWidth, int _iArcHeight)
		{
			SetBlendMode(m_iBlendMode);
			// When both arc sizes reach the box size, the corners meet and the shape becomes the
			// inscribed ellipse.
			if (_iArcWidth >= _iW && _iArcHeight >= _iH)
			{
				FillVertices(ms_vVerticesCircle, _iX + (_iW >> 1), _iY + (_iH >> 1), (_iW >> 1), (_iH >> 1), false);
				return;
			}

			// Ten points per corner at 0°..90° in 10° steps, scaled by half the arc width and
			// height.
			for (int i = 0; i < 10; i++)
			{
				float angle = (i * 0x000a / 180.0f) * PI;
				elipseSinCos[i << 1] = (_iArcWidth >> 1) * FMath.Cos(angle);
				elipseSinCos[(i << 1) + 1] = (_iArcHeight >> 1) * FMath.Sin(angle);
			}

			// The corner arcs are walked in the order bottom-right, bottom-left, top-left,
			// top-right, so consecutive points also join the straight edges. With x=y=0, w=100,
			// h=50 and arcs of 20, the first point is (100, 40) and the tenth is (90, 50).
			for (int i = 0; i < 10; i++)
			{
				elipseVertex[3 * i] = (float) (_iX + _iW - (_iArcWidth >> 1) + elipseSinCos[i << 1]);
				elipseVertex[3 * i + 1] = (float) (_iY + _iH - (_iArcHeight >> 1) + elipseSinCos[(i << 1) + 1]);
			}

			for (int i = 10; i < 20; i++)
			{
				elipseVertex[3 * i] = (float) (_iX + (_iArcWidth >> 1) - elipseSinCos[(19 - i) << 1]);
				elipseVertex[3 * i + 1] = (float) (_iY + _iH - (_iArcHeight >> 1) + elipseSinCos[((19 - i) << 1) + 1]);
			}

			for (int i = 20; i < 30; i++)
			{
				elipseVertex[3 * i] = (float) (_iX + (_iArcWidth >> 1) - elipseSinCos[(i - 20) << 1]);
				elipseVertex[3 * i + 1] = (float) (_iY + (_iArcHeight >> 1) - elipseSinCos[((i - 20) << 1) + 1]);
			}

			for (int i = 30; i < 40; i++)
			{
				elipseVertex[3 * i] = (float) (_iX + _iW - (_iArcWidth >> 1) + elipseSinCos[(39 - i) << 1]);
				elipseVertex[3 * i + 1] = (float) (_iY + (_iArcHeight >> 1) - elipseSinCos[((39 - i) << 1) + 1]);
			}
			
			ms_vVerticesElipse.SetVertices(0, elipseVertex);
			// The points are already in logical pixels, so the projection alone is used, without a
			// model transform.
			ms_vShaderProgramPlane.SetUniformValue(0, ref projectionMatrix);
			Vector4 materialColor = new Vector4(ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A);
			ms_vShaderProgramPlane.SetUniformValue(ms_vShaderProgramPlane.FindUniform("MaterialColor"), ref materialColor);
			ms_vGraphics.SetShaderProgram(ms_vShaderProgramPlane);
			ms_vGraphics.SetVertexBuffer(0, ms_vVerticesElipse);
			// A LineLoop joins the last vertex back to the first, closing the right edge.
			ms_vGraphics.DrawArrays(DrawMode.LineLoop, 0, 40);
			SetBlendMode(BM_OPAQUE);
		}

		public void fillRoundRect(int _iX, int _iY, int _iW, int _iH, int _iArcWidth, int _iArcHeight)
		{
			SetBlendMode(m_iBlendMode);
			// Same full-ellipse shortcut as drawRoundRect.
			if (_iArcWidth >= _iW && _iArcHeight >= _iH)
			{
				FillVertices(ms_vVerticesCircle, _iX + (_iW >> 1), _iY + (_iH >> 1), (_iW >> 1), (_iH >> 1), true);
				return;
			}

			// Builds the same 40 points as drawRoundRect; a rounded rectangle is convex, so a fan
			// from the first point fills it.
			for (int i = 0; i < 10; i++)
			{
				float angle = (i * 0x000a / 180.0f) * PI;
				elipseSinCos[i << 1] = (_iArcWidth >> 1) * FMath.Cos(angle);
				elipseSinCos[(i << 1) + 1] = (_iArcHeight >> 1) * FMath.Sin(angle);
			}

			for (int i = 0; i < 10; i++)
			{
				elipseVertex[3 * i] = (float) (_iX + _iW - (_iArcWidth >> 1) + elipseSinCos[i << 1]);
				elipseVertex[3 * i + 1] = (float) (_iY + _iH - (_iArcHeight >> 1) + elipseSinCos[(i << 1) + 1]);
			}

			for (int i = 10; i < 20; i++)
			{
				elipseVertex[3 * i] = (float) (_iX + (_iArcWidth >> 1) - elipseSinCos[(19 - i) << 1]);
				elipseVertex[3 * i + 1] = (float) (_iY + _iH - (_iArcHeight >> 1) + elipseSinCos[((19 - i) << 1) + 1]);
			}

			for (int i = 20; i < 30; i++)
			{
				elipseVertex[3 * i] = (float) (_iX + (_iArcWidth >> 1) - elipseSinCos[(i - 20) << 1]);
				elipseVertex[3 * i + 1] = (float) (_iY + (_iArcHeight >> 1) - elipseSinCos[((i - 20) << 1) + 1]);
			}

			for (int i = 30; i < 40; i++)
			{
				elipseVertex[3 * i] = (float) (_iX + _iW - (_iArcWidth >> 1) + elipseSinCos[(39 - i) << 1]);
				elipseVertex[3 * i + 1] = (float) (_iY + (_iArcHeight >> 1) - elipseSinCos[((39 - i) << 1) + 1]);
			}

			ms_vVerticesElipse.SetVertices(0, elipseVertex);
			ms_vShaderProgramPlane.SetUniformValue(0, ref projectionMatrix);
			Vector4 materialColor = new Vector4(ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A);
			ms_vShaderProgramPlane.SetUniformValue(ms_vShaderProgramPlane.FindUniform("MaterialColor"), ref materialColor);
			ms_vGraphics.SetShaderProgram(ms_vShaderProgramPlane);
			ms_vGraphics.SetVertexBuffer(0, ms_vVerticesElipse);
			ms_vGraphics.DrawArrays(DrawMode.TriangleFan, 0, 40);
			SetBlendMode(BM_OPAQUE);
		}

		public void drawArc(int _iX, int _iY, int _iW, int _iH, int _iStartAngle, int _iArcAngle)
		{
			// Degrees become indices on the 10° circle: start 45 and arc 90 give index 4 and count
			// 9. _iX and _iY are passed as the centre.
			FillVertices(ms_vVerticesCircle, _iX, _iY, _iW >> 1, _iH >> 1, false, _iStartAngle / 10, _iArcAngle / 10);
		}

		public void fillArc(int _iX, int _iY, int _iW, int _iH, int _iStartAngle, int _iArcAngle)
		{
			FillVertices(ms_vVerticesCircle, _iX, _iY, (_iW >> 1), (_iH >> 1), true, _iStartAngle / 10, _iArcAngle / 10);
		}

		/// <summary>
		/// Scales a unit-shape buffer by (scaleX, scaleY), moves it to the position and draws every
		/// vertex, filled as a fan or outlined.
		/// </summary>
		public void FillVertices(VertexBuffer vertices, float positionX, float positionY, float scaleX, float scaleY, Boolean _bFill)
		{
			SetBlendMode(m_iBlendMode);
			transMatrix = Matrix4.Translation(new Vector3(positionX, positionY, 0));
			scaleMatrix = Matrix4.Scale(new Vector3(scaleX, scaleY, 1));
			modelMatrix = transMatrix * scaleMatrix;
			worldViewProj = projectionMatrix * modelMatrix;
			ms_vShaderProgramPlane.SetUniformValue(0, ref worldViewProj);
			Vector4 materialColor = new Vector4(ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A);
			ms_vShaderProgramPlane.SetUniformValue(ms_vShaderProgramPlane.FindUniform("MaterialColor"), ref materialColor);
			ms_vGraphics.SetShaderProgram(ms_vShaderProgramPlane);
			ms_vGraphics.SetVertexBuffer(0, vertices);
			// The whole outline is drawn, so a LineLoop closes it.
			ms_vGraphics.DrawArrays(_bFill ? DrawMode.TriangleFan : DrawMode.LineLoop, 0, vertices.VertexCount);
			SetBlendMode(BM_OPAQUE);
		}
		
	   public void FillVertices(VertexBuffer vertices, float positionX, float positionY, float scaleX, float scaleY, Boolean _bFill, int _iIndex, int _iCount)
	   {
	      SetBlendMode(m_iBlendMode);
	      // Vertex count of the circle buffer, used for the wrap-around below.
	      int tmp = 36;
	      // The previous circle buffer is released before it is replaced, and the new one is
	      // drawn.
	      ms_vVerticesCircle.Dispose();
	      ms_vVerticesCircle = new VertexBuffer(tmp, new VertexFormat[]{VertexFormat.Float3});
	      float[] verticesCircle = new float[3 * 36];
	      // Index 0 lies at angle 0 on the +x side, and indices grow toward +y, which the
	      // projection shows downward.
	      for (int i = 0; i < 36; i++)
	      {
	         float angle = (i * 0x000a / 180.0f) * PI;
	         verticesCircle[3 * i] = FMath.Cos(angle);
	         verticesCircle[3 * i + 1] = FMath.Sin(angle);
	         verticesCircle[3 * i + 2] = 0.0f;
	      }
	      ms_vVerticesCircle.SetVertices(0, verticesCircle);
	      transMatrix = Matrix4.Translation(new Vector3(positionX, positionY, 0));
	      scaleMatrix = Matrix4.Scale(new Vector3(scaleX, scaleY, 1));
	      modelMatrix = transMatrix * scaleMatrix;
	      worldViewProj = projectionMatrix * modelMatrix;
	      ms_vShaderProgramPlane.SetUniformValue(0, ref worldViewProj);
	      Vector4 materialColor = new Vector4(ms_vColor.R, ms_vColor.G, ms_vColor.B, ms_vColor.A);
	      ms_vShaderProgramPlane.SetUniformValue(ms_vShaderProgramPlane.FindUniform("MaterialColor"), ref materialColor);
	      ms_vGraphics.SetShaderProgram(ms_vShaderProgramPlane);
	      ms_vGraphics.SetVertexBuffer(0, ms_vVerticesCircle);
	      // A range past index 35 is drawn in two parts. Index 30 with count 12 draws indices
	      // 30..35 and then 0..5.
	      if (_iIndex + _iCount > 36)
	      {
	         ms_vGraphics.DrawArrays(_bFill ? DrawMode.TriangleFan : DrawMode.LineStrip, _iIndex, tmp - _iIndex);
	         ms_vGraphics.DrawArrays(_bFill ? DrawMode.TriangleFan : DrawMode.LineStrip, 0, _iIndex + _iCount - tmp);
	      }
	      else
	      {
	         ms_vGraphics.DrawArrays(_bFill ? DrawMode.TriangleFan : DrawMode.LineStrip, _iIndex, _iCount);
	      }
	      SetBlendMode(BM_OPAQUE);
	   }
	}
}
