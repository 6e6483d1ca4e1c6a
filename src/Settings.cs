/*
 * Shared width and height used by every ortho projection and full-screen quad.
 */
namespace dralaria
{
    public class Settings
    {

        public static int Width;
        public static int Height;

    }
}
