/*
 * Wraps a Texture2D, either loaded from a file under the application's gfx resource folder or
 * created empty at a given size, together with a four-vertex quad buffer. Both constructors fill
 * the quad's positions from the shared static unit-square array. Callers draw with getTexture2D
 * and getVertexBuffer, read the texture's size, and call deleteTexture2D to release both
 * resources.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;

namespace javax.microedition.lcdui
{
	public class Image
	{
		private Texture2D m_vTexture2D;
		/// <summary>
		/// The buffer declares position, texture-coordinate and color streams, but this class fills
		/// only stream 0, the positions.
		/// </summary>
		private VertexBuffer vertexBuffer = new VertexBuffer(4, new VertexFormat[] {VertexFormat.Float3, VertexFormat.Float2, VertexFormat.Float4});
	
		// -----------------------------------------------------------------------

		public Image(string _zPath)
		{
			// The path is appended with no separator, so _zPath must start with one, as in
			// "/hero.png".
			m_vTexture2D = new Texture2D("/Application/resources/gfx" + _zPath, false, PixelFormat.Rgba);
			// Nearest filtering keeps pixel edges sharp when the image is scaled.
			m_vTexture2D.SetFilter(TextureFilterMode.Nearest);
			vertexBuffer.SetVertices(0, ms_fSpriteVertices);
		}

		// -----------------------------------------------------------------------

		public Image(int _iW, int _iH)
		{
			// Renderable lets this texture serve as a render target, so it can be drawn into.
			m_vTexture2D = new Texture2D(_iW, _iH, false, PixelFormat.Rgba, PixelBufferOption.Renderable);
			m_vTexture2D.SetFilter(TextureFilterMode.Nearest);
			vertexBuffer.SetVertices(0, ms_fSpriteVertices);
		}

		// -----------------------------------------------------------------------

		public VertexBuffer getVertexBuffer()
		{
			return vertexBuffer;
		}

		// -----------------------------------------------------------------------

		public int getHeight()
		{
			return m_vTexture2D.Height;
		}

		// -----------------------------------------------------------------------

		public int getWidth()
		{
			return m_vTexture2D.Width;
		}

		// -----------------------------------------------------------------------

		public int getHeightHalf()
		{
			// The right shift halves the height and rounds down, so a height of 33 gives 16.
			return m_vTexture2D.Height >> 1;
		}

		// -----------------------------------------------------------------------

		public int getWidthHalf()
		{
			return m_vTexture2D.Width >> 1;
		}

		// -----------------------------------------------------------------------

		public Texture2D getTexture2D()
		{
			return m_vTexture2D;
		}

		// -----------------------------------------------------------------------

		public void deleteTexture2D()
		{
			// Releases the texture and the quad buffer; afterwards the size getters and
			// getTexture2D fail or return null.
			m_vTexture2D.Dispose();
			vertexBuffer.Dispose();
			m_vTexture2D = null;
		}

		// -----------------------------------------------------------------------

		public static Image createImage(string _zSource)
		{
			return new Image(_zSource);
		}

		// -----------------------------------------------------------------------

		public static Image createImage(int _iW, int _iH)
		{
			// Mirrors the string overload, so callers can create images without calling a
			// constructor.
			return new Image(_iW, _iH);
		}

		// -----------------------------------------------------------------------

		public static float[] ms_fSpriteVertices = new float[]
        {
            0, 0, 0,
            0, 1, 0,
            1, 0, 0,
            1, 1, 0,
        };
	}
}
