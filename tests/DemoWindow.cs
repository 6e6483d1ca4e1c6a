using System;
using System.Reflection;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dralaria.Tests
{
    /// <summary>
    /// The demo's own window, loaded, with a clock that the test sets: each Step is one update
    /// and one frame of the given length.
    /// </summary>
    class DemoWindow : dralaria
    {
        public DemoWindow()
        {
            // Timing, the scene and the Beat subscribers are static; each test starts from none.
            typeof(Timing).GetField("Beat", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Timing.BeatCount = 0;
            Timing.Reset();
            scene = Scenes.Loader;
            OnLoad(EventArgs.Empty);
        }

        public void Step(double seconds)
        {
            OnUpdateFrame(new FrameEventArgs(seconds));
            OnRenderFrame(new FrameEventArgs(seconds));
        }

        /// <summary>
        /// The texture that the last frame bound last.
        /// </summary>
        public int BoundTexture
        {
            get { return GL.GetInteger(GetPName.TextureBinding2D); }
        }

        public static object Get(object owner, string field)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
                if (info != null)
                    return info.GetValue(owner);
            }
        }
    }
}
