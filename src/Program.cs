/*
 * Hosts the demo in an OpenTK GameWindow. OnLoad sets up audio, blending, content, timing and the
 * scene objects, in that order. Each update ticks the clock and runs the current scene's Update;
 * each render clears the buffers, runs that scene's Draw and swaps. The static scene field is the
 * only switch: it starts at Loader, moves to Logo when the loader reports completion, and scene
 * objects reassign it later.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Platform;
using OpenTK.Input;

using Un4seen.Bass;


namespace dralaria
{
    /// <summary>
    /// Values read and written through the global dralaria.scene field.
    /// </summary>
    public enum Scenes
    {
        /// <summary>
        /// Loader is the first member, so it is the default value of the static scene field and
        /// thus the starting scene.
        /// </summary>
        Loader, Logo, WayOfLife, Kats
    }

    /// <summary>
    /// The demo's window: loads the content, drives the clock and hands each frame to the scene
    /// that scene names; the scenes make the later hand-overs themselves.
    /// </summary>
    public class dralaria : GameWindow
    {
        /// <summary>
        /// Static so that scene objects such as Logo can switch scenes without a reference to the
        /// window.
        /// </summary>
        public static Scenes scene;

        Loader loader;
        Logo logo;
        WayOfLife wayOfLife;
        Katse katse;

        /// <summary>
        /// Settings receives the client size here, before OnLoad builds the scenes that read it.
        /// </summary>
        public dralaria() : base(1280, 720, GraphicsMode.Default, "dralaria")
        {
            Settings.Width = Width;
            Settings.Height = Height;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Opens BASS on the default output device (-1) at 44100 Hz.
            Bass.BASS_Init(-1, 44100);
            // Set once for the whole run, so every scene that enables Blend gets ordinary alpha
            // blending: result = src * alpha + dst * (1 - alpha).
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            Content.LoadContent();
            Timing.Init(120);
            loader = new Loader();
            // Logo subscribes to Timing.Beat here, long before its scene runs; its started flag
            // keeps those early beats from being counted.
            logo = new Logo();
            wayOfLife = new WayOfLife();
            katse = new Katse();
        }

        protected override void OnUpdateFrame(FrameEventArgs e)
        {
            Timing.Tick(e.Time);
            switch (scene)
            {
                case Scenes.Loader:
                    if (loader.Update())
                    {
                        // Playback starts and Timing is reset in the same update that leaves
                        // Loader. Logo's Update first runs on the next update, so Logo counts
                        // beats only from then.
                        Bass.BASS_ChannelPlay(Content.Stream, false);
                        Timing.Reset();
                        scene = Scenes.Logo;
                    }
                    break;
                case Scenes.Logo:
                    logo.Update();
                    break;
                case Scenes.WayOfLife:
                    wayOfLife.Update();
                    break;
                case Scenes.Kats:
                    katse.Update();
                    break;
            }
        }

        protected override void OnRenderFrame(FrameEventArgs e)
        {
            // Depth is cleared as well because Credits switches depth testing back on.
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            switch (scene)
            {
                case Scenes.Loader:
                    loader.Draw();
                    break;
                case Scenes.Logo:
                    logo.Draw();
                    break;
                case Scenes.WayOfLife:
                    wayOfLife.Draw();
                    break;
                case Scenes.Kats:
                    katse.Draw();
                    break;
            }
            SwapBuffers();
        }

        protected override void OnKeyDown(KeyboardKeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Exit();
        }

        /// <summary>
        /// Loads an image into a 2-D RGBA texture with linear filtering and returns its id; the
        /// backslashes in Content's paths are mapped to the platform's separator.
        /// </summary>
        public static int CreateTextureFromFile(string path)
        {
            using (var bitmap = new Bitmap(path.Replace('\\', Path.DirectorySeparatorChar)))
            {
                int texture = GL.GenTexture();
                GL.BindTexture(TextureTarget.Texture2D, texture);
                // Format32bppArgb is stored as B, G, R, A bytes on little-endian machines, which
                // is why the upload below uses Bgra.
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, data.Width, data.Height, 0,
                    OpenTK.Graphics.OpenGL.PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
                bitmap.UnlockBits(data);
                // No mipmaps are built, so a non-mipmap min filter is needed; with the default
                // mipmapped min filter the texture would be incomplete.
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
                GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
                // The new texture stays bound to Texture2D after return.
                return texture;
            }
        }

        static void Main()
        {
            // Asks for 60 updates and 60 rendered frames per second.
            using (var window = new dralaria())
                window.Run(60, 60);
        }
    }
}
