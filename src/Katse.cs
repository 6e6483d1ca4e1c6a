/*
 * Drives a scene that flashes a full-screen cat picture on every second beat under a spinning
 * particle quad and the greetings. After 36 beats it swaps all of that for the logo and its
 * blurred copy, which fade out together. The Beat handler only counts once Update has run, so
 * earlier beats are ignored.
 */
using System;
using Un4seen.Bass;
using OpenTK.Graphics.OpenGL;
using OpenTK;

namespace dralaria
{
    public class Katse
    {
        Particle particles;
        bool started = false;
        Greetings greets;

        float backgroundCatAlpha = 0;
        /// <summary>
        /// Starts at 2 and loses 1 per second of drawn frames, so the logo pair reaches alpha 1
        /// after one second and 0 after two.
        /// </summary>
        float blurAlpha = 2;
        bool logo = false;

        int beatCounter = 0;

        public Katse()
        {
            particles = new Particle();
            greets = new Greetings();
            Timing.Beat += new EventHandler(Timing_Beat);
        }

        void Timing_Beat(object sender, EventArgs e)
        {
            if (started)
            {
                beatCounter++;
                // Timing raises Beat once every four BeatTime periods, so this flash comes every
                // eight; Update then fades it at 1 per second.
                if (beatCounter % 2 == 0)
                    backgroundCatAlpha = 1;
                if (beatCounter >= 36)
                {
                    logo = true;
                }
            }
        }

        public void Update()
        {
            started = true;
            particles.Update();
            backgroundCatAlpha -= Timing.Delta;
            greets.Update();
        }

        public void Draw()
        {
            GL.ClearColor(0, 0, 0, 0);
            
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            // Top-left origin with y growing downward; the projection stack is left current, so
            // Particle's PushMatrix and MultMatrix act on it.
            GL.Ortho(0, Settings.Width, Settings.Height, 0, -1, 1);
            GL.Disable(EnableCap.DepthTest);
            if (!logo)
            {
                DrawBackgroundCat();
                particles.DrawParticles();
                greets.Draw();
            }
            else
            {
                DrawLogo();
                DrawBlur();
                blurAlpha -= Timing.Delta;
            }
        }

        public void DrawBackgroundCat()
        {
            GL.BindTexture(TextureTarget.Texture2D, Content.KatseTexture);
            GL.Enable(EnableCap.Texture2D);
            GL.Begin(BeginMode.Quads);
            // All four channels take the alpha, so the picture darkens as it fades; u runs from 1
            // at x 0 to 0 at the right edge, mirroring the texture.
            GL.Color4(backgroundCatAlpha, backgroundCatAlpha, backgroundCatAlpha, backgroundCatAlpha);
            GL.TexCoord2(1, 0);
            GL.Vertex3(0, 0, 0);
            GL.TexCoord2(1, 1);
            GL.Vertex3(0, Settings.Height, 0);
            GL.TexCoord2(0, 1);
            GL.Vertex3(Settings.Width, Settings.Height, 0);
            GL.TexCoord2(0, 0);
            GL.Vertex3(Settings.Width, 0, 0);
            GL.End();
        }

        public void DrawLogo()
        {
            GL.Color4(1f, 1f, 1f, blurAlpha);
            GL.Enable(EnableCap.Blend);
            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, Content.LogoTexture);
            GL.Begin(BeginMode.Quads);
            GL.TexCoord2(0, 0);
            GL.Vertex3(0, 0, 0);
            GL.TexCoord2(1, 0);
            GL.Vertex3(Settings.Width, 0, 0);
            GL.TexCoord2(1, 1);
            GL.Vertex3(Settings.Width, Settings.Height, 0);
            GL.TexCoord2(0, 1);
            GL.Vertex3(0, Settings.Height, 0);
            GL.End();
        }

        public void DrawBlur()
        {
            // Relies on the blend and texture state that DrawLogo enabled and turns both off at
            // the end, so it has to be called after DrawLogo.
            GL.BindTexture(TextureTarget.Texture2D, Content.LogoBlurTexture);
            GL.Begin(BeginMode.Quads);
            GL.Color4(1f, 1f, 1f, blurAlpha);
            GL.TexCoord2(0, 0);
            GL.Vertex3(0, 0, 0);
            GL.TexCoord2(1, 0);
            GL.Vertex3(Settings.Width, 0, 0);
            GL.TexCoord2(1, 1);
            GL.Vertex3(Settings.Width, Settings.Height, 0);
            GL.TexCoord2(0, 1);
            GL.Vertex3(0, Settings.Height, 0);
            GL.End();
            GL.Disable(EnableCap.Texture2D);
            GL.Disable(EnableCap.Blend);
        }

    }
}
