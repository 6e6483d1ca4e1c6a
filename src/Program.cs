using OpenTK;
using OpenTK.Graphics.OpenGL;
using OpenTK.OpenAL;
using OpenTK.Platform;
using OpenTK.Input;

using Un4seen.Bass;
using Un4seen.Bass.AddOn.Mix;


namespace dralaria
{
    /// <summary>
    /// Values read and written through the global dralaria.scene field.
    /// </summary>
    public enum Scenes
    {
        Loader, Logo, WayOfLife, Kats
    }
}
