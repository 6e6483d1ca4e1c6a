/*
 * Shows a loading bar whose fill depends only on elapsed time: Update moves the fill fraction and
 * returns true once it reaches 1, and Draw sets a y-down ortho projection and draws an outline box
 * with the bar inside.
 */
using System;
using System.Linq;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Audio;
using OpenTK.Graphics.OpenGL;


namespace dralaria
{
    public class Loader
    {
        private float perc = 0;
        private float speed = 0.45f;
        private float delay = 0;
        private bool delayed = false;
        private float raiser = 0.22f;

        public Loader()
        {

        }

        /// <summary>
        /// perc grows by speed per second. Once show time passes 2.3 s, speed falls by raiser per
        /// second, from 0.45 to under 0.001 in about 2.04 s; that first triggers a one-second pause
        /// via delay, after which raiser falls by 0.13 per second and turns negative after about
        /// 1.7 s, so speed rises again.
        /// </summary>
        public bool Update()
        {
                if (delay <= 0)
                {
                    if (Timing.Total > 2.3f)
                    {
                        speed -= Timing.Delta * raiser;
                    }
                    if (speed < 0.001f && !delayed)
                    {
                        delay = 1;
                        delayed = true;
                    }
                    if(delayed)
                        raiser -= Timing.Delta * 0.13f;
                    perc = Math.Min(perc + Timing.Delta * speed, 1.2f);
                }
                delay -= Timing.Delta;
                if (perc >= 1)
                    return true;
            return false;
        }

        void UpdateCamera()
        {
            GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Projection);
            GL.LoadIdentity();
            GL.Ortho(0, Settings.Width, Settings.Height, 0, -1, 1);
        }

        public void Draw()
        {
            GL.ClearColor(0, 0, 0, 0.5f);
            UpdateCamera();
            DrawOutline();
            DrawBar();
        }

        public void DrawOutline()
        {
            // On an 800 by 600 screen this outlines x 40 to 760 and y 270 to 330.
            int padding = Settings.Width / 20;
            int height = Settings.Height / 20;
            GL.LineWidth(4f);
            GL.Begin(BeginMode.LineStrip);
            GL.Color3(0.749f, 0.262f, 0f);
            GL.Vertex3(padding, Settings.Height / 2 - height, 0);
            GL.Vertex3(Settings.Width - padding, Settings.Height / 2 - height, 0);
            GL.Vertex3(Settings.Width - padding, Settings.Height / 2 + height, 0);
            GL.Vertex3(padding, Settings.Height / 2 + height, 0);
            GL.Vertex3(padding, Settings.Height / 2 - height, 0);
            GL.End();
        }

        public void DrawBar()
        {
            // On an 800 by 600 screen the bar spans y 273 to 327 and its right edge is 756 times
            // perc, so at perc 1 it stops 4 units inside the outline.
            int padding = Settings.Width / 18;
            int height = Settings.Height / 22;
            GL.Begin(BeginMode.Quads);
            GL.Color3(1f, 0.349f, 0f);
            GL.Vertex3(padding, Settings.Height / 2 - height, 0);
            GL.Vertex3((Settings.Width - padding) * perc, Settings.Height / 2 - height, 0);
            GL.Vertex3((Settings.Width - padding) * perc, Settings.Height / 2 + height, 0);
            GL.Vertex3(padding, Settings.Height / 2 + height, 0);
            GL.End();
        }
    }
}
