// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.Core.Graphics): a renderer that keeps its
// state and draws nothing.
using System;
using System.IO;

namespace Sce.PlayStation.Core.Graphics
{
    public enum PixelFormat { None, Rgba, Depth16 }
    public enum MultiSampleMode { None }
    public enum PixelBufferOption { None, Renderable }
    public enum TextureFilterMode { Nearest, Linear }
    public enum VertexFormat { Float2, Float3, Float4 }
    public enum DrawMode { Points, Lines, LineStrip, LineLoop, Triangles, TriangleStrip, TriangleFan }
    public enum EnableMode { Blend, ScissorTest, DepthTest, CullFace }
    public enum BlendFuncMode { Add, Subtract, ReverseSubtract }
    public enum BlendFuncFactor { Zero, One, SrcAlpha, OneMinusSrcAlpha, DstColor }

    public class FrameBuffer : IDisposable
    {
        public int Width, Height;
        public Texture2D ColorTarget;
        public DepthBuffer DepthTarget;
        public float AspectRatio { get { return Height == 0 ? 0 : (float)Width / Height; } }
        public void SetColorTarget(Texture2D texture, int level) { ColorTarget = texture; Width = texture.Width; Height = texture.Height; }
        public void SetDepthTarget(DepthBuffer depth) { DepthTarget = depth; }
        public void Dispose() { }
    }

    public class DepthBuffer : IDisposable
    {
        public int Width, Height;
        public DepthBuffer(int width, int height, PixelFormat format) { Width = width; Height = height; }
        public void Dispose() { }
    }

    public class Texture2D : IDisposable
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public TextureFilterMode Filter;

        /// <summary>Width and height come from the PNG's IHDR header (big-endian at bytes 16 and 20).</summary>
        public Texture2D(string fileName, bool mipmap, PixelFormat format)
        {
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(fileName))
                if (stream.Read(header, 0, 24) < 24) throw new InvalidDataException(fileName);
            Width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
            Height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
        }

        public Texture2D(int width, int height, bool mipmap, PixelFormat format, PixelBufferOption option = PixelBufferOption.None)
        {
            Width = width;
            Height = height;
        }

        public void SetFilter(TextureFilterMode filter) { Filter = filter; }
        public void Dispose() { }
    }

    /// <summary>Compiled shaders are the renderer's own, so the file is not read.</summary>
    public class ShaderProgram : IDisposable
    {
        public string FileName;
        public ShaderProgram(string fileName) { FileName = fileName; }
        public void SetUniformBinding(int index, string name) { }
        public void SetAttributeBinding(int index, string name) { }
        /// <summary>
        /// Every name gives 0 here, whereas the SDK gives the uniform's own index in the program.
        /// </summary>
        public int FindUniform(string name) { return 0; }
        public void SetUniformValue(int index, ref Matrix4 value) { }
        public void SetUniformValue(int index, ref Vector4 value) { }
        public void Dispose() { }
    }

    public class VertexBuffer : IDisposable
    {
        public int VertexCount { get; private set; }
        public VertexFormat[] Formats;
        public float[][] Streams;

        public VertexBuffer(int vertexCount, params VertexFormat[] formats)
        {
            VertexCount = vertexCount;
            Formats = formats;
            Streams = new float[formats.Length][];
        }

        public void SetVertices(float[] vertices) { SetVertices(0, vertices); }
        public void SetVertices(int stream, float[] vertices) { Streams[stream] = (float[])vertices.Clone(); }
        public void Dispose() { }
    }

    public class GraphicsContext : IDisposable
    {
        public FrameBuffer Screen;
        public FrameBuffer FrameBuffer;
        public ShaderProgram ShaderProgram;
        public VertexBuffer[] VertexBuffers = new VertexBuffer[4];
        public Texture2D[] Textures = new Texture2D[8];
        public bool[] Enabled = new bool[4];
        public BlendFuncMode BlendMode;
        public BlendFuncFactor BlendSrc, BlendDst;
        public int ScissorX, ScissorY, ScissorW, ScissorH;
        public int ViewportX, ViewportY, ViewportW, ViewportH;
        public Vector4 ClearColor;

        public GraphicsContext(int width, int height, PixelFormat colorFormat, PixelFormat depthFormat, MultiSampleMode multiSampleMode)
        {
            Screen = new FrameBuffer { Width = width, Height = height };
            FrameBuffer = Screen;
        }

        public void Enable(EnableMode mode, bool status) { Enabled[(int)mode] = status; }
        public void SetBlendFunc(BlendFuncMode mode, BlendFuncFactor src, BlendFuncFactor dst) { BlendMode = mode; BlendSrc = src; BlendDst = dst; }
        public void SetScissor(int x, int y, int w, int h) { ScissorX = x; ScissorY = y; ScissorW = w; ScissorH = h; }
        public void SetViewport(int x, int y, int w, int h) { ViewportX = x; ViewportY = y; ViewportW = w; ViewportH = h; }
        public void SetShaderProgram(ShaderProgram program) { ShaderProgram = program; }
        public void SetVertexBuffer(int index, VertexBuffer buffer) { VertexBuffers[index] = buffer; }
        public void SetTexture(int index, Texture2D texture) { Textures[index] = texture; }
        public void SetFrameBuffer(FrameBuffer buffer) { FrameBuffer = buffer; }
        public void SetClearColor(int r, int g, int b, int a) { ClearColor = new Vector4(r / 255f, g / 255f, b / 255f, a / 255f); }
        public void DrawArrays(DrawMode mode, int first, int count) { }
        public void Clear() { }
        public void SwapBuffers() { }
        public void Dispose() { }
    }
}
