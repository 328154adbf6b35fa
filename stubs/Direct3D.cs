// Stand-in for Managed DirectX's Direct3D and D3DX (Microsoft.DirectX.Direct3D.dll,
// Microsoft.DirectX.Direct3DX.dll). It renders nothing: the device keeps a back buffer the size of its
// window, Clear fills it, Present paints it onto the window, and the buffers keep what they are given.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public enum DeviceType { Hardware }
    public enum CreateFlags { SoftwareVertexProcessing }
    public enum SwapEffect { Discard }
    public enum DepthFormat { D16 }
    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
    public enum Cull { None, CounterClockwise }
    public enum FillMode { Solid, WireFrame }
    public enum Blend { SourceAlpha, InvSourceAlpha }
    public enum LightType { Directional, Spot }
    public enum PrimitiveType { TriangleList }
    [Flags] public enum Usage { Dynamic = 1, WriteOnly = 2 }
    public enum Pool { Default }
    public enum LockFlags { None }
    [Flags] public enum VertexFormats { Position = 1, Normal = 2, Diffuse = 4 }
    public enum ImageFileFormat { Png }

    public class CustomVertex
    {
        public struct PositionNormalColored
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Normal | VertexFormats.Diffuse;
            public Vector3 Position;
            public Vector3 Normal;
            public int Color;

            public float X { get { return Position.X; } set { Position.X = value; } }
        }
    }

    public class PresentParameters
    {
        public bool Windowed;
        public SwapEffect SwapEffect;
        public bool EnableAutoDepthStencil;
        public DepthFormat AutoDepthStencilFormat;
    }

    public class RenderStates
    {
        public bool Lighting;
        public bool ZBufferEnable;
        public bool AlphaBlendEnable;
        public Cull CullMode;
        public FillMode FillMode;
        public Blend SourceBlend;
        public Blend DestinationBlend;
    }

    public class Transforms
    {
        public Matrix World;
        public Matrix View;
        public Matrix Projection;
    }

    public class Light
    {
        public LightType Type;
        public Color Diffuse;
        public Color Ambient;
        public Vector3 Position;
        public Vector3 Direction;
        public float Range;
        public float InnerConeAngle;
        public float OuterConeAngle;
        public float Falloff;
        public float Attenuation0;
        public bool Enabled;
    }

    /// <summary>
    /// A vertex or index buffer: it keeps a copy of what SetData gives it.
    /// </summary>
    public class Resource : IDisposable
    {
        private Array data;

        public void SetData(object data, int lockAtOffset, LockFlags flags) { this.data = (Array)((Array)data).Clone(); }
        public void Dispose() { data = null; }
    }

    public class VertexBuffer : Resource
    {
        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool) { }
    }

    public class IndexBuffer : Resource
    {
        public IndexBuffer(Type typeIndexType, int numberIndices, Device device, Usage usage, Pool pool) { }
    }

    /// <summary>
    /// The device's back buffer, as the render target; Dispose lets go of it.
    /// </summary>
    public class Surface : IDisposable
    {
        internal Bitmap bitmap;

        internal Surface(Bitmap bitmap) { this.bitmap = bitmap; }

        public void Dispose() { bitmap = null; }
    }

    public static class SurfaceLoader
    {
        /// <summary>
        /// Writes through a FileStream, so the path is taken as every other file path of the program.
        /// </summary>
        public static void Save(string destFile, ImageFileFormat destFormat, Surface sourceSurface)
        {
            using (FileStream fs = new FileStream(destFile, FileMode.Create))
            {
                sourceSurface.bitmap.Save(fs, ImageFormat.Png);
            }
        }
    }

    public class Device
    {
        private Control window;
        private Bitmap backBuffer;
        private VertexBuffer streamSource;
        public RenderStates RenderState = new RenderStates();
        public Transforms Transform = new Transforms();
        public Light[] Lights = { new Light(), new Light(), new Light(), new Light() };
        public VertexFormats VertexFormat;
        public IndexBuffer Indices;

        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
        {
            window = renderWindow;
            backBuffer = new Bitmap(Math.Max(1, window.ClientSize.Width), Math.Max(1, window.ClientSize.Height));
        }

        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) { streamSource = streamData; }
        public void BeginScene() { }
        public void EndScene() { }
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primCount) { }
        public Surface GetRenderTarget(int renderTargetIndex) { return new Surface(backBuffer); }

        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
            if ((flags & ClearFlags.Target) != 0)
            {
                using (Graphics g = Graphics.FromImage(backBuffer))
                {
                    g.Clear(color);
                }
            }
        }

        /// <summary>
        /// Paints the back buffer over the window's client area, while the window is open.
        /// </summary>
        public void Present()
        {
            if (window.IsHandleCreated && !window.IsDisposed)
            {
                using (Graphics g = window.CreateGraphics())
                {
                    g.DrawImage(backBuffer, window.ClientRectangle);
                }
            }
        }
    }
}
