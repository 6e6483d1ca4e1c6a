/*
 * Three demo scenes that all run the same way. Update marks the scene as started and moves its
 * sprites. Draw issues immediate-mode textured quads. A Timing.Beat handler, subscribed in each
 * constructor, counts beats and triggers the next step. Beats that arrive before the first Update
 * are not counted, so each scene's count starts when that scene first updates. Logo hands the
 * global scene over to WayOfLife on its own, while Credits and Greetings slide 256-pixel squares
 * in from the right edge, hold them, then send them off again.
 */
using System;
using OpenTK;
using OpenTK.Graphics;

namespace dralaria
{
    /// <summary>
    /// Title scene: draws the logo full screen with the logo blur on top whose alpha ramps up over
    /// time and resets every other beat, then after eight beats switches the global scene to
    /// WayOfLife.
    /// </summary>
    public class Logo
    {
        /// <summary>
        /// Subscribes at construction, so beats arrive even while another scene is active; the
        /// started flag keeps them from being counted until Update has run.
        /// </summary>
        public Logo()
        {
            Timing.Beat += new EventHandler(Timing_Beat);
        }

        int beatCounter = 0;
        bool started = false;

        /// <summary>
        /// Only sets started; the logo has nothing to move, and its timing lives in the Beat
        /// handler and in Draw.
        /// </summary>
        public void Update()
        {
            started = true;            
        }

        /// <summary>
        /// Alpha of the blur overlay: Draw raises it by Timing.Delta each frame and sets it back to
        /// 0 on even beat counts, with no upper clamp in this code.
        /// </summary>
        float blurAlpha = 0;

        void Timing_Beat(object sender, EventArgs e)
        {
            if (started)
                beatCounter++;
            // The scene change fires once, on the eighth counted beat.
            if (beatCounter == 8)
                dralaria.scene = Scenes.WayOfLife;
            // Set on every beat, including those before started; Draw clears it again, so the
            // alpha reset happens at most once per beat.
            blurred = true;
        }

        bool blurred = false;

        public void Draw()
        {
            // With depth testing off, the blur quad at the same z as the logo is not rejected by
            // the default less-than depth test; Credits.Draw turns it back on later.
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.DepthTest);

            // The first LoadIdentity resets whatever matrix mode is current. The projection then
            // becomes a pixel grid with the origin at the top left and y growing downward (bottom
            // = Settings.Height, top = 0), and the matrix mode stays Projection afterwards.
            OpenTK.Graphics.OpenGL.GL.LoadIdentity();
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Projection);
            OpenTK.Graphics.OpenGL.GL.LoadIdentity();
            OpenTK.Graphics.OpenGL.GL.Ortho(0, Settings.Width, Settings.Height, 0, -1, 1);

            DrawLogo();

            DrawBlur();

            // Runs after the quads are drawn, so the frame that sees the flag still shows the old
            // alpha. Before started, beatCounter stays 0 and every beat resets it. Once counting,
            // beats 2, 4 and 6 reset it while 1, 3, 5 and 7 let it keep rising, so the glow builds
            // over two beats.
            if ((beatCounter % 2 == 0) && (blurred))
            {
                blurAlpha = 0;
                blurred = false;
            }

            // Scaled by Timing.Delta rather than a fixed step, so the ramp follows elapsed time,
            // not the frame count.
            blurAlpha += Timing.Delta * 1;
        }

        /// <summary>
        /// Leaves Blend and Texture2D enabled for DrawBlur. Texture coordinate t=0 sits at y=0,
        /// which is the top under the Ortho call in Draw, so the first row of the uploaded image
        /// appears at the top of the screen.
        /// </summary>
        public void DrawLogo()
        {
            OpenTK.Graphics.OpenGL.GL.Color4(1.0f, 1.0f, 1.0f, 1.0f);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Texture2D);
            OpenTK.Graphics.OpenGL.GL.BindTexture(OpenTK.Graphics.OpenGL.TextureTarget.Texture2D, Content.LogoTexture);
            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.BeginMode.Quads);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(0, 0);
            OpenTK.Graphics.OpenGL.GL.Vertex3(0, 0, 0);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(1, 0);
            OpenTK.Graphics.OpenGL.GL.Vertex3(Settings.Width, 0, 0);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(1, 1);
            OpenTK.Graphics.OpenGL.GL.Vertex3(Settings.Width, Settings.Height, 0);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(0, 1);
            OpenTK.Graphics.OpenGL.GL.Vertex3(0, Settings.Height, 0);
            OpenTK.Graphics.OpenGL.GL.End();
        }

        /// <summary>
        /// Relies on the blending and texturing state that DrawLogo left on and does not enable
        /// them itself; it turns both off when done, so it must come after DrawLogo.
        /// </summary>
        public void DrawBlur()
        {
            OpenTK.Graphics.OpenGL.GL.BindTexture(OpenTK.Graphics.OpenGL.TextureTarget.Texture2D, Content.LogoBlurTexture);
            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.BeginMode.Quads);
            // With the SrcAlpha/OneMinusSrcAlpha blend set at load, a blurAlpha of 0.5 lays the
            // blur half over the logo.
            OpenTK.Graphics.OpenGL.GL.Color4(1.0f, 1.0f, 1.0f, blurAlpha);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(0, 0);
            OpenTK.Graphics.OpenGL.GL.Vertex3(0, 0, 0);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(1, 0);
            OpenTK.Graphics.OpenGL.GL.Vertex3(Settings.Width, 0, 0);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(1, 1);
            OpenTK.Graphics.OpenGL.GL.Vertex3(Settings.Width, Settings.Height, 0);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(0, 1);
            OpenTK.Graphics.OpenGL.GL.Vertex3(0, Settings.Height, 0);
            OpenTK.Graphics.OpenGL.GL.End();

            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Texture2D);
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Blend);

        }
    }

    class KatsenParticle : Particle
    {
    }

    /// <summary>
    /// Shows three credit pairs, triggered on counted beats 2, 8 and 14. The front and back
    /// textures slide in together from past the right edge, hold for stopduration, then split
    /// vertically, with the front moving down and the back moving up.
    /// </summary>
    public class Credits
    {
        bool started = false;
        int beatCounter = 0;
        int size = 256;

        /// <summary>
        /// Top-left corners of the two quads. They share X and Y through the slide-in and separate
        /// in Y only while moving out; their z values are 0 and 1.
        /// </summary>
        Vector3 frontPosition;
        Vector3 backPosition;

        /// <summary>
        /// The state machine starts at stop, so once Update begins it counts down 3 units of Delta
        /// and switches to moveout before anything is drawn.
        /// </summary>
        enum Mover { movein, stop, moveout }
        Mover mover = Mover.stop;
        float stopduration = 3;
        float stoptimer;

        /// <summary>
        /// Speed in pixels per Update call. It grows by 3 per unit of Delta and is set back to
        /// startvelocity only when a hold ends.
        /// </summary>
        float startvelocity = 15;
        float velocity;

        enum Credit { dorvetec, welrinor, valnerix }
        /// <summary>
        /// Which texture pair Draw uses; the initial value is the pair beat 2 shows.
        /// </summary>
        Credit cred = Credit.welrinor;

        public Credits()
        {
            Timing.Beat += new EventHandler(Timing_Beat);

            velocity = startvelocity;
            stoptimer = stopduration;
        }

        void Timing_Beat(object sender, EventArgs e)
        {
            if (started)
            {
                beatCounter++;
                // Each trigger restarts both quads one quad width past the right edge at
                // mid-height (x = Width + 256, e.g. 1536 at 1280 wide). Velocity is not reset
                // here, so the slide-in starts at whatever speed the previous moveout reached.
                if ((beatCounter == 2) || (beatCounter == 8) || (beatCounter == 14))
                {
                    frontPosition = new Vector3(Settings.Width + size, Settings.Height / 2, 0);
                    backPosition = new Vector3(Settings.Width + size, Settings.Height / 2, 1);
                    mover = Mover.movein;

                    if (beatCounter == 8)
                        cred = Credit.dorvetec;
                    if (beatCounter == 14)
                        cred = Credit.valnerix;
                }

            }
        }

        public void Update()
        {
            started = true;
            if (mover == Mover.movein)
            {
                velocity += Timing.Delta * 3;

                frontPosition.X -= velocity;
                backPosition.X -= velocity;

                // Only the front X is checked, since both quads move together. At 1280 wide the
                // hold starts once X drops below 256, about 1280 pixels after the start.
                if (frontPosition.X < Settings.Width / 5)
                    mover = Mover.stop;
            }

            // These ifs are not chained with else: the frame that enters stop also starts its
            // countdown, and the frame that leaves stop already moves out.
            if (mover == Mover.stop)
            {
                stoptimer -= Timing.Delta;
                if (stoptimer <= 0)
                {
                    mover = Mover.moveout;
                    velocity = startvelocity;
                    stoptimer = stopduration;
                }
            }

            if (mover == Mover.moveout)
            {
                velocity += Timing.Delta * 3;

                // The front drops and the back rises from the same row, parting the pair.
                frontPosition.Y += velocity;
                backPosition.Y -= velocity;
            }
        }

        public void Draw()
        {
            // Nothing is drawn before the first trigger on beat 2, when the positions are first
            // placed.
            if (beatCounter > 1)
            {
                if (cred == Credit.welrinor)
                {
                    DrawTexture(Content.welrinor, frontPosition);
                    DrawTexture(Content.gfx, backPosition);
                }

                if (cred == Credit.dorvetec)
                {
                    DrawTexture(Content.koox, frontPosition);
                    DrawTexture(Content.music, backPosition);
                }

                if (cred == Credit.valnerix)
                {
                    DrawTexture(Content.valnerix, frontPosition);
                    DrawTexture(Content.code, backPosition);
                }
            }
            // DrawTexture enables blending but never texturing, so Texture2D must already be on
            // when this runs. Afterwards texturing is turned off and depth testing back on, while
            // blending stays enabled.
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Texture2D);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.DepthTest);
        }

        /// <summary>
        /// Draws a size-by-size square with its top-left corner at position, with the texture
        /// upright as in Logo.DrawLogo, in opaque white so the texture's own alpha drives the
        /// blend.
        /// </summary>
        public void DrawTexture(int textureID, Vector3 position)
        {
            OpenTK.Graphics.OpenGL.GL.BindTexture(OpenTK.Graphics.OpenGL.TextureTarget.Texture2D, textureID);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.BeginMode.Quads);
            OpenTK.Graphics.OpenGL.GL.Color4(1f, 1f, 1f, 1);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(1, 0);
            OpenTK.Graphics.OpenGL.GL.Vertex3(new Vector3(size, 0, 0) + position);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(1, 1);
            OpenTK.Graphics.OpenGL.GL.Vertex3(new Vector3(size, size, 0) + position);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(0, 1);
            OpenTK.Graphics.OpenGL.GL.Vertex3(new Vector3(0, size, 0) + position);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(0, 0);
            OpenTK.Graphics.OpenGL.GL.Vertex3(new Vector3(0, 0, 0) + position);
            OpenTK.Graphics.OpenGL.GL.End();
        }
    }

    /// <summary>
    /// Cycles through Content.Greetings, one image every four counted beats. Each image slides in
    /// from the right, holds for stopduration, then falls while fading out.
    /// </summary>
    public class Greetings
    {
        /// <summary>
        /// Starts at 0, so the first image is drawn even before the first trigger, at the
        /// bottom-right starting position, which is off screen.
        /// </summary>
        int GreetIndex;

        bool started = false;
        int beatCounter = 0;

        int size = 256;

        /// <summary>
        /// Read from Settings when the object is built, so it has to be created after the window
        /// has set Settings.Width and Height.
        /// </summary>
        Vector3 position = new Vector3(Settings.Width, Settings.Height, 0);
        float alpha = 1;

        enum Mover { movein, stop, moveout }
        Mover mover = Mover.stop;
        float stopduration = 1;
        float stoptimer;

        float startvelocity = 15;
        float velocity;

        public Greetings()
        {
            Timing.Beat += new EventHandler(Timing_Beat);

            velocity = startvelocity;
            stoptimer = stopduration;
        }

        void Timing_Beat(object sender, EventArgs e)
        {
            if (started)
            {
                // Checked before the increment, so the first counted beat (beatCounter 0)
                // triggers, then the 5th, the 9th and so on, giving GreetIndex 0, 1, 2.
                if (beatCounter % 4 == 0)
                {
                    // Each trigger shows the next slot, from Content.Greetings[0] on.
                    GreetIndex = beatCounter / 4;
                    position = new Vector3(Settings.Width + size, Settings.Height / 2, 0);
                    mover = Mover.movein;
                    alpha = 1;
                    // Resetting the timer here covers a trigger that arrives while an image is
                    // still holding; velocity is left as the last moveout set it.
                    stoptimer = stopduration;
                }
                beatCounter++;
            }
        }

        public void Update()
        {
            started = true;
            if (mover == Mover.movein)
            {
                velocity += Timing.Delta * 3;

                position.X -= velocity;

                // At 1280 wide the image starts at X = 1536 and holds once X is below 320.
                if (position.X < Settings.Width / 4)
                    mover = Mover.stop;
            }

            if (mover == Mover.stop)
            {
                stoptimer -= Timing.Delta;
                if (stoptimer <= 0)
                {
                    mover = Mover.moveout;
                    velocity = startvelocity;
                    stoptimer = stopduration;
                }
            }

            if (mover == Mover.moveout)
            {
                velocity += Timing.Delta * 3;

                position.Y += velocity;
                // Falls by 3 per unit of Delta, so the image is fully transparent after a third of
                // a unit. Alpha is not clamped and keeps dropping below 0 until the next trigger
                // sets it back to 1.
                alpha -= Timing.Delta * 3;
            }
        }

        public void Draw()
        {
            // Once GreetIndex passes the last slot nothing is drawn, which ends the sequence
            // without indexing past the array.
            if (GreetIndex < Content.Greetings.Length)
                DrawTexture(Content.Greetings[GreetIndex]);
        }

        /// <summary>
        /// Unlike Credits.DrawTexture, this enables texturing itself and uses the fade alpha as the
        /// vertex alpha; Blend and Texture2D both stay on afterwards.
        /// </summary>
        public void DrawTexture(int textureID)
        {
            OpenTK.Graphics.OpenGL.GL.BindTexture(OpenTK.Graphics.OpenGL.TextureTarget.Texture2D, textureID);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Texture2D);
            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.BeginMode.Quads);
            OpenTK.Graphics.OpenGL.GL.Color4(1f, 1f, 1f, alpha);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(1, 0);
            OpenTK.Graphics.OpenGL.GL.Vertex3(new Vector3(size, 0, 0) + position);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(1, 1);
            OpenTK.Graphics.OpenGL.GL.Vertex3(new Vector3(size, size, 0) + position);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(0, 1);
            OpenTK.Graphics.OpenGL.GL.Vertex3(new Vector3(0, size, 0) + position);
            OpenTK.Graphics.OpenGL.GL.TexCoord2(0, 0);
            OpenTK.Graphics.OpenGL.GL.Vertex3(new Vector3(0, 0, 0) + position);
            OpenTK.Graphics.OpenGL.GL.End();
        }
    }
}
