using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace dralaria
{
    /// <summary>
    /// One cube of the WayOfLife grid. Draw adds its six faces to the Quads batch that the caller
    /// has open, and nothing when the cell is dead.
    /// </summary>
    public class Cell
    {
        public bool Alive;

        // Corner n has x from bit 0, y from bit 1 and z from bit 2; four corners a face, in the
        // order -X, +X, -Y, +Y, -Z, +Z, and one plain colour an axis.
        static readonly int[] faces = { 0, 2, 6, 4, 1, 5, 7, 3, 0, 1, 5, 4, 2, 6, 7, 3, 0, 1, 3, 2, 4, 6, 7, 5 };
        static readonly Vector3[] colours = { new Vector3(1f, 1f, 1f), new Vector3(0.75f, 0.75f, 0.75f), new Vector3(0.5f, 0.5f, 0.5f) };

        public void Draw(Vector3 position)
        {
            if (!Alive)
                return;
            for (int i = 0; i < faces.Length; i++)
            {
                if (i % 8 == 0)
                    GL.Color3(colours[i / 8]);
                int n = faces[i];
                GL.Vertex3(position + new Vector3((n & 1) - 0.5f, ((n >> 1) & 1) - 0.5f, ((n >> 2) & 1) - 0.5f));
            }
        }
    }
}
