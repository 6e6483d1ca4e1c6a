/*
 * Plays a beat-driven 9 by 9 by 9 cube automaton. Once Timing.BeatCount passes 10, every second
 * beat advances sceneCount and calls SwitchScene: scenes 0 to 9 clear the grid and seed one fixed
 * flat pattern each, scene 10 keeps the last one, and from scene 11 on each switch adds a further
 * seed and lets the automaton run, stepping once per beat inside DrawCubes. Update applies beat
 * kicks to the camera spin and runs the credits from scene 15. Draw fades the colours from scene
 * 25, stops drawing cubes from 26 and sets the Kats scene at 28.
 */
using System;
using System.Linq;

namespace dralaria
{
    class WayOfLife
    {
        Credits cred;
        /// <summary>
        /// Set on each beat and cleared at the end of DrawCubes, so the automaton advances at most
        /// one generation per beat however many frames are drawn.
        /// </summary>
        bool updateWOL;
        bool started = false;
        float distance = 8f;
        /// <summary>
        /// 729 cells indexed [x, y, z] from 0 to 8; the static range is set before this instance
        /// initializer runs.
        /// </summary>
        Cell[,,] cells = new Cell[range,range,range];
        int sceneCount = 0;
        /// <summary>
        /// Stays false until scene 11; before that the seeds are drawn but never evolved.
        /// </summary>
        bool StartWayOfLife;
        float rotationAcceleration = 1f;
        /// <summary>
        /// Extra yaw in radians built up from beat kicks; UpdateCamera adds it to the base spin.
        /// </summary>
        float rotationKick = 0f;
        float counter = 0f;
        int beatCounter = 0;

        float r = 1f;
        float g = 0.349f;
        float b = 0f;

        static int range = 9;

        
        public WayOfLife()
        {
            for (int i = 0; i < range; i++)
                for (int j = 0; j < range; j++)
                    for (int k = 0; k < range; k++)
                        cells[i, j, k] = new Cell();
            // Sets counter four seconds past the current show time; nothing else here reads it.
            counter = Timing.Total + 4;
            // Starts at -1 so that the first switch lands on scene 0.
            sceneCount = -1;
            Timing.Beat += new EventHandler(Timing_Beat);
            cred = new Credits();
        }

        void Timing_Beat(object sender, EventArgs e)
        {
            if (started)
            {
                beatCounter++;
                // Timing.BeatCount is the global count and beatCounter this scene's own, so scenes
                // change only once the global count exceeds 10, and then on every second beat
                // counted here.
                if (Timing.BeatCount > 10)
                    if (beatCounter % 2 == 0)
                    {
                        sceneCount++;
                        SwitchScene();
                    }
                updateWOL = true;
                // From scene 11 on, each beat kicks the camera spin to 1.5 times speed; Update
                // decays it back to 1 at 3 per second, so about a sixth of a second, and adds the
                // extra turn to rotationKick.
                if (sceneCount > 10)
                    rotationAcceleration = 1.5f;
            }
        }

        public void Update()
        {
            started = true;
            // Decays the kick at 3 per second; the else branch snaps it back to exactly 1.
            if (rotationAcceleration > 1f)
                rotationAcceleration -= Timing.Delta * 3;
            else rotationAcceleration = 1f;
            // The base yaw rate is BeatTime radians per second, so adding Delta times BeatTime
            // times the excess makes the spin run rotationAcceleration times faster; one kick from
            // 1.5 adds BeatTime/24 radians, about 0.02 if BeatTime is 0.5.
            rotationKick += Timing.Delta * Timing.BeatTime * (rotationAcceleration - 1f);

            if (sceneCount > 14)
                cred.Update();
        }

        void UpdateCamera()
        {
            // Vertical field of view of 0.9424779 radians, the window's aspect ratio, near plane 1
            // and far plane 64.
            var proj = OpenTK.Matrix4.CreatePerspectiveFieldOfView(0.9424779f, (float)Settings.Width / Settings.Height, 1, 64f);
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Projection);
            OpenTK.Graphics.OpenGL.GL.LoadMatrix(ref proj);

            // The camera orbits the Y axis at Total times BeatTime radians, plus the turn the kicks
            // added, with a radius swinging between 7 and 9 and a height of sin(Total).
            var campos = OpenTK.Vector3.TransformNormal(OpenTK.Vector3.UnitZ,
                OpenTK.Matrix4.CreateRotationY(Timing.Total * Timing.BeatTime + rotationKick)) *
                (distance + (float)Math.Sin(Timing.Total));
            campos.Y = (float)Math.Sin(Timing.Total);
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Projection);
            // Looks at (0, 1, 0), one unit above the grid centre, with +Y as up.
            var view = OpenTK.Matrix4.LookAt(campos, OpenTK.Vector3.UnitY, OpenTK.Vector3.UnitY);
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Modelview);
            OpenTK.Graphics.OpenGL.GL.LoadMatrix(ref view);
        }

        public void SwitchScene()
        {
            // Only scenes 0 to 9 clear the grid; scene 10 keeps scene 9's pattern, and later
            // scenes add seeds on top of whatever the automaton has left.
            if (sceneCount <= 9)
                KillAll();
            switch (sceneCount)
            {
                case 0:
                    B();
                    break;
                case 1:
                    R();
                    break;
                case 2:
                    E();
                    break;
                case 3:
                    A();
                    break;
                case 4:
                    K();
                    break;
                case 5:
                    P();
                    break;
                case 6:
                    O();
                    break;
                case 7:
                    I();
                    break;
                case 8:
                    N();
                    break;
                case 9:
                    T();
                    break;
                case 10 :
                    break;
                default:
                    // Every switch from scene 11 on marks the InitWayOfLife cells alive again
                    // without clearing, so any of them that died come back.
                    StartWayOfLife = true;
                    InitWayOfLife();
                    break;
            }
        }

        /// <summary>
        /// Seeds two 3 by 2 blocks at z 4 and z 6, plus lines along the main diagonal, the three
        /// axes and two face diagonals from the corner [0, 0, 0], and rows along x at y 1 and 2 on
        /// z 0.
        /// </summary>
        void InitWayOfLife()
        {
            cells[4, 4, 4].Alive = true;
            cells[5, 4, 4].Alive = true;
            cells[6, 4, 4].Alive = true;

            cells[4, 5, 4].Alive = true;
            cells[5, 5, 4].Alive = true;
            cells[6, 5, 4].Alive = true;

            cells[4, 5, 6].Alive = true;
            cells[5, 5, 6].Alive = true;
            cells[6, 5, 6].Alive = true;

            cells[4, 6, 6].Alive = true;
            cells[5, 6, 6].Alive = true;
            cells[6, 6, 6].Alive = true;

            for (int i = 0; i < range; i++)
            {
                cells[i, i, i].Alive = true;
                cells[i, 0, 0].Alive = true;
                cells[i, 1, 0].Alive = true;
                cells[i, 2, 0].Alive = true;
                cells[0, i, 0].Alive = true;
                cells[0, 0, i].Alive = true;
                cells[i, 0, i].Alive = true;
                cells[0, i, i].Alive = true;
                cells[0, 0, 0].Alive = true;
            }
        }

        void KillAll()
        {
            for (int i = 0; i < range; i++)
                for (int j = 0; j < range; j++)
                    for (int k = 0; k < range; k++)
                        cells[i, j, k].Alive = false;
        }

        public void Draw()
        {
            // After scene 24 green and blue climb at 0.4 and 0.5 per second; after 25 all three
            // fall at 1.55 per second, so red goes from 1 to 0 in about 0.65 s.
            if (sceneCount > 24)
            {
                g += Timing.Delta * 0.4f;
                b += Timing.Delta * 0.5f;
            }

            if (sceneCount > 25)
            {
                r -= Timing.Delta * 1.55f;
                g -= Timing.Delta * 1.55f;
                b -= Timing.Delta * 1.55f;
            }

            OpenTK.Graphics.OpenGL.GL.ClearColor(r, g, b, 0.5f);
            DrawCubes();
            DrawFrame();
            cred.Draw();
            // Checked after drawing, so the frame at scene 28 is still drawn by this class before
            // the scene field changes.
            if(sceneCount >= 28)
                dralaria.scene = Scenes.Kats;
        }

        void DrawFrame()
        {
            OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.DepthTest);
            // UpdateCamera left the modelview matrix current, so this first LoadIdentity clears
            // the camera view before the projection is replaced by a y-down ortho.
            OpenTK.Graphics.OpenGL.GL.LoadIdentity();
            OpenTK.Graphics.OpenGL.GL.MatrixMode(OpenTK.Graphics.OpenGL.MatrixMode.Projection);
            OpenTK.Graphics.OpenGL.GL.LoadIdentity();
            OpenTK.Graphics.OpenGL.GL.Ortho(0, Settings.Width, Settings.Height, 0, -1, 1);

            // From scene 26 the frame takes the fading colour and uses red as its alpha, so it
            // dims together with the background.
            if (sceneCount > 25)
                OpenTK.Graphics.OpenGL.GL.Color4(r, g, b, r);
            else OpenTK.Graphics.OpenGL.GL.Color4(1f, 1f, 1f, 1f);

            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Blend);
            OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Texture2D);
            OpenTK.Graphics.OpenGL.GL.BindTexture(OpenTK.Graphics.OpenGL.TextureTarget.Texture2D, Content.FrameTexture);
            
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

        void DrawCubes()
        {
            UpdateCamera();
            // One Begin/End pair spans the whole grid, so each Cell.Draw call has to emit only
            // calls that GL allows between Begin and End.
            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.BeginMode.Quads);
            // Each count covers the full 3 by 3 by 3 block including the cell itself, so an alive
            // cell survives when 5 or 6 others are alive and a dead one is born when 6 or 7 are.
            int minNeighbors = 6;
            int maxNeighbors = 7;
            for (int i = 0; i < range; i++)
                for (int j = 0; j < range; j++)
                    for (int k = 0; k < range; k++)
                    {
                        if (updateWOL && StartWayOfLife)
                        {
                            int neighbors = 0;
                            for (int c = -1; c <= 1; c++)
                                for (int d = -1; d <= 1; d++)
                                    for (int e = -1; e <= 1; e++)
                                    {
                                        // Out-of-range indexes are clamped to the border, so edge
                                        // cells count border cells more than once; an alive corner
                                        // cell at [0, 0, 0] counts itself 8 times and so dies on
                                        // the next step.
                                        if (cells[Math.Min(Math.Max(i + c, 0), range - 1), Math.Min(Math.Max(j + d, 0), range - 1), Math.Min(Math.Max(k + e, 0), range - 1)].Alive)
                                            neighbors++;
                                    }
                            // The grid is updated in place during the scan, so cells later in i,
                            // j, k order count neighbours that already hold their new state.
                            if (cells[i, j, k].Alive)
                            {
                                if (neighbors < minNeighbors || neighbors > maxNeighbors)
                                    cells[i, j, k].Alive = false;
                            }
                            else
                            {
                                if (neighbors >= minNeighbors && neighbors <= maxNeighbors)
                                    cells[i, j, k].Alive = true;
                            }
                        }
                        if (sceneCount < 26)
                            cells[i, j, k].Draw(new OpenTK.Vector3(i - range / 2, j - range / 2, k - range / 2));
                    }
            OpenTK.Graphics.OpenGL.GL.End();
            updateWOL = false;
        }

        /// <summary>
        /// B through T each set one fixed pattern of cells alive in the plane z = 3, within x 3 to
        /// 6 and y 3 to 7, without clearing; SwitchScene clears before calling them.
        /// </summary>
        public void B()
        {
            cells[3, 3, 3].Alive = true;
            cells[3, 4, 3].Alive = true;
            cells[3, 5, 3].Alive = true;
            cells[3, 6, 3].Alive = true;
            cells[3, 7, 3].Alive = true;

            cells[4, 3, 3].Alive = true;
            cells[4, 5, 3].Alive = true;
            cells[4, 7, 3].Alive = true;

            cells[5, 3, 3].Alive = true;
            cells[5, 5, 3].Alive = true;
            cells[5, 6, 3].Alive = true;

            cells[6, 4, 3].Alive = true;
        }
        public void R()
        {
            cells[3, 3, 3].Alive = true;
            cells[3, 4, 3].Alive = true;
            cells[3, 5, 3].Alive = true;
            cells[3, 6, 3].Alive = true;
            cells[3, 7, 3].Alive = true;

            cells[4, 5, 3].Alive = true;
            cells[4, 7, 3].Alive = true;

            cells[5, 6, 3].Alive = true;
            cells[5, 4, 3].Alive = true;
            cells[5, 3, 3].Alive = true;
        }
        public void E()
        {
            cells[3, 3, 3].Alive = true;
            cells[3, 4, 3].Alive = true;
            cells[3, 5, 3].Alive = true;
            cells[3, 6, 3].Alive = true;
            cells[3, 7, 3].Alive = true;

            cells[4, 3, 3].Alive = true;
            cells[4, 5, 3].Alive = true;
            cells[4, 7, 3].Alive = true;

            cells[5, 3, 3].Alive = true;
            cells[5, 5, 3].Alive = true;

        }
        public void A()
        {
            cells[3, 3, 3].Alive = true;
            cells[3, 4, 3].Alive = true;
            cells[3, 5, 3].Alive = true;
            cells[3, 6, 3].Alive = true;
            cells[3, 7, 3].Alive = true;

            cells[4, 5, 3].Alive = true;
            cells[4, 7, 3].Alive = true;

            cells[5, 3, 3].Alive = true;
            cells[5, 4, 3].Alive = true;
            cells[5, 5, 3].Alive = true;
            cells[5, 6, 3].Alive = true;

        } 
        public void K()
        {
            cells[3, 3, 3].Alive = true;
            cells[3, 4, 3].Alive = true;
            cells[3, 5, 3].Alive = true;
            cells[3, 6, 3].Alive = true;
            cells[3, 7, 3].Alive = true; 

            cells[4, 5, 3].Alive = true;

            cells[5, 3, 3].Alive = true;
            cells[5, 4, 3].Alive = true;
            cells[5, 6, 3].Alive = true;
        }
        public void P()
        {
            cells[3, 3, 3].Alive = true;
            cells[3, 4, 3].Alive = true;
            cells[3, 5, 3].Alive = true;
            cells[3, 6, 3].Alive = true;
            cells[3, 7, 3].Alive = true;

            cells[4, 5, 3].Alive = true;
            cells[4, 7, 3].Alive = true;

            cells[5, 6, 3].Alive = true; 
        }
        public void O()
        {
            cells[3, 3, 3].Alive = true;
            cells[3, 4, 3].Alive = true;
            cells[3, 5, 3].Alive = true;
            cells[3, 6, 3].Alive = true;

            cells[4, 3, 3].Alive = true;
            cells[4, 7, 3].Alive = true;

            cells[5, 4, 3].Alive = true;
            cells[5, 5, 3].Alive = true;
            cells[5, 6, 3].Alive = true;
            cells[5, 7, 3].Alive = true; 
        }
        /// <summary>
        /// Only four cells, in a column at x 4 from y 3 to 6.
        /// </summary>
        public void I()
        {
            cells[4, 3, 3].Alive = true;
            cells[4, 4, 3].Alive = true;
            cells[4, 5, 3].Alive = true;
            cells[4, 6, 3].Alive = true; 
        }
        public void N()
        {
            cells[3, 3, 3].Alive = true;
            cells[3, 4, 3].Alive = true;
            cells[3, 5, 3].Alive = true;
            cells[3, 6, 3].Alive = true;
            cells[3, 7, 3].Alive = true;

            cells[4, 6, 3].Alive = true;

            cells[5, 5, 3].Alive = true;
            cells[5, 4, 3].Alive = true;

            cells[6, 3, 3].Alive = true;
            cells[6, 4, 3].Alive = true;
            cells[6, 5, 3].Alive = true;
            cells[6, 6, 3].Alive = true;
            cells[6, 7, 3].Alive = true; 
        }
        /// <summary>
        /// Eight cells: a column at x 5 from y 3 to 7 plus cells at [3, 6], [4, 7] and [6, 7].
        /// </summary>
        public void T()
        {
            cells[3, 6, 3].Alive = true;

            cells[4, 7, 3].Alive = true;

            cells[5, 7, 3].Alive = true;
            cells[5, 6, 3].Alive = true;
            cells[5, 5, 3].Alive = true;
            cells[5, 4, 3].Alive = true;
            cells[5, 3, 3].Alive = true;

            cells[6, 7, 3].Alive = true; 
        }
    }
}
