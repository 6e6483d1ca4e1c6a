/*
 * Drives the demo window through its scenes on a clock the test sets, and checks how each scene
 * hands over to the next. Private state such as the Way of Life grid, its sceneCount and the
 * credits card position is read through DemoWindow.Get. Each test builds a fresh DemoWindow and
 * forces the static scene field before stepping. A short Step(0.1) runs one frame before beats are
 * counted. BoundTexture is read straight after the Step it describes, because it reflects the last
 * bind of the last frame.
 */
using System.Reflection;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace dralaria.Tests
{
    /// <summary>
    /// The scenes as the window joins them; Step(2) is one beat, since Beat fires every 2 s at
    /// 120 BPM.
    /// </summary>
    public class SceneTests
    {
        [Fact]
        public void LogoDrawsTheBlurAndHandsOverToWayOfLifeOnceOnItsEighthCountedBeat()
        {
            using (var window = new DemoWindow())
            {
                // Setting the scene directly skips the Loader, and the short step shows that a
                // Logo frame ends with the blur texture bound.
                dralaria.scene = Scenes.Logo;
                window.Step(0.1);
                Assert.Equal(Content.LogoBlurTexture, window.BoundTexture);
                // Seven full beats after the short step leave Logo in place, and the eighth must
                // switch to WayOfLife.
                for (int beat = 1; beat < 8; beat++)
                    window.Step(2);
                Assert.Equal(Scenes.Logo, dralaria.scene);
                window.Step(2);
                Assert.Equal(Scenes.WayOfLife, dralaria.scene);

                // Forcing Kats and stepping four more beats checks that Logo hands over only once:
                // the scene is not pulled back to WayOfLife.
                dralaria.scene = Scenes.Kats;
                for (int beat = 0; beat < 4; beat++)
                    window.Step(2);
                Assert.Equal(Scenes.Kats, dralaria.scene);
            }
        }

        [Fact]
        public void WayOfLifeSpellsThenRunsTheLifeRuleThenHandsOverToKats()
        {
            using (var window = new DemoWindow())
            {
                dralaria.scene = Scenes.WayOfLife;
                // The Cell[,,] is the live grid array, so later Alive checks see each stamp and
                // generation as it happens.
                object wayOfLife = DemoWindow.Get(window, "wayOfLife");
                var cells = (Cell[,,])DemoWindow.Get(wayOfLife, "cells");
                window.Step(0.1);

                // The first scene switch comes on the twelfth beat and stamps B.
                for (int beat = 1; beat < 12; beat++)
                    window.Step(2);
                // Before the switch beat (3,3,3) is still dead. After it the stamped letter sets
                // (3,3,3) and (6,4,3), leaves (6,3,3) clear, and sceneCount is still 0.
                Assert.False(cells[3, 3, 3].Alive);
                window.Step(2);
                Assert.Equal(0, (int)DemoWindow.Get(wayOfLife, "sceneCount"));
                Assert.True(cells[3, 3, 3].Alive && cells[6, 4, 3].Alive && !cells[6, 3, 3].Alive);

                // The loop waits for scene 11 one beat at a time, so it does not depend on how
                // long each earlier scene lasts.
                while ((int)DemoWindow.Get(wayOfLife, "sceneCount") < 11)
                    window.Step(2);
                // A beat with no scene switch runs one generation on this grid: a lone cell counts
                // 1 and dies; the dead cell at (2,2,2) counts 6 and comes alive.
                foreach (Cell cell in cells)
                    cell.Alive = false;
                // The six cells are at x 2 and 3, y 3, z 1 to 3, each within one step of (2,2,2).
                // The cell at (7,7,7) is far from all of them.
                cells[7, 7, 7].Alive = true;
                for (int k = 1; k <= 3; k++)
                    cells[2, 3, k].Alive = cells[3, 3, k].Alive = true;
                window.Step(2);
                Assert.False(cells[7, 7, 7].Alive);
                Assert.True(cells[2, 2, 2].Alive);

                // From scene 11 a beat speeds the camera's spin up from where it stands.
                window.Step(1.99);
                Vector3 before = Camera(wayOfLife);
                window.Step(0.02);
                Assert.True((Camera(wayOfLife) - before).Length < 0.5f);

                // At most 40 beats, stopping once the scene changes, so a missing hand-over fails
                // the assert instead of looping forever.
                for (int beat = 0; beat < 40 && dralaria.scene == Scenes.WayOfLife; beat++)
                    window.Step(2);
                Assert.Equal(Scenes.Kats, dralaria.scene);
                Assert.Equal(28, (int)DemoWindow.Get(wayOfLife, "sceneCount"));
            }
        }

        /// <summary>
        /// Calls the private UpdateCamera to load the view matrix, then inverts it. In OpenTK's
        /// row-major matrices, row 3 of the inverse is the camera's position.
        /// </summary>
        static Vector3 Camera(object wayOfLife)
        {
            wayOfLife.GetType().GetMethod("UpdateCamera", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(wayOfLife, null);
            Matrix4 view;
            GL.GetFloat(GetPName.ModelviewMatrix, out view);
            return view.Inverted().Row3.Xyz;
        }

        [Fact]
        public void CreditCardsMoveInHoldAndMoveOut()
        {
            using (var window = new DemoWindow())
            {
                dralaria.scene = Scenes.WayOfLife;
                object wayOfLife = DemoWindow.Get(window, "wayOfLife");
                object credits = DemoWindow.Get(wayOfLife, "cred");
                window.Step(0.1);
                // Credits run from scene 15, and their first card comes on their second beat.
                while ((int)DemoWindow.Get(credits, "beatCounter") < 2)
                    window.Step(2);
                var entered = (Vector3)DemoWindow.Get(credits, "frontPosition");
                // The arriving card starts right of a fifth of the width. Ninety frames of 1/60 s,
                // 1.5 s in all, bring it left of that line, and it then stays still for 0.5 s.
                Assert.True(entered.X > Settings.Width / 5);

                for (int frame = 0; frame < 90; frame++)
                    window.Step(1 / 60.0);
                var held = (Vector3)DemoWindow.Get(credits, "frontPosition");
                Assert.True(held.X < Settings.Width / 5);
                window.Step(0.5);
                Assert.Equal(held, (Vector3)DemoWindow.Get(credits, "frontPosition"));

                // The next beat moves the card out vertically only: same X, larger Y.
                window.Step(2);
                var left = (Vector3)DemoWindow.Get(credits, "frontPosition");
                Assert.Equal(held.X, left.X);
                Assert.True(left.Y > held.Y);
            }
        }

        [Fact]
        public void KatsShowsTheGreetingsFromSlotZeroThenOnlyTheLogo()
        {
            using (var window = new DemoWindow())
            {
                dralaria.scene = Scenes.Kats;
                window.Step(0.1);
                // A card is triggered on every fourth beat from the first: slots 0 to 7, then none.
                for (int beat = 1; beat < 36; beat++)
                {
                    window.Step(2);
                    // Beats 1, 5, … 29 give beat / 4 = 0 to 7. Beat 33 expects KatseTexture, and
                    // beat 36 expects the blur logo.
                    if (beat % 4 == 1)
                        Assert.Equal(beat < 33 ? Content.Greetings[beat / 4] : Content.KatseTexture, window.BoundTexture);
                }
                window.Step(2);
                Assert.Equal(Content.LogoBlurTexture, window.BoundTexture);
            }
        }
    }
}
