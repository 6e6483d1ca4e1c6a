/*
 * Draws one textured quad of size 100, anchored at the screen centre and spun by the show time in
 * radians. DrawQuad rotates three of its corners about the anchor, and DrawParticles wraps that in
 * a matrix that rotates the result again about the point half a size past the anchor. The anchor
 * is read from Settings when the object is built, so Settings has to be filled first.
 */
using Un4seen.Bass;
using OpenTK.Graphics.OpenGL;
using OpenTK;

namespace dralaria
{
    public class Particle
    {
        int Texture;

        // attributes
        Vector3 position;
        int size = 100;

        public Particle()
        {
            position = new Vector3(Settings.Width/2, Settings.Height/2, 0);
        }

        public void Update()
        {

        }

        public void DrawParticles()
        {
            
            Matrix4 rotation = Matrix4.CreateFromAxisAngle(Vector3.UnitZ, Timing.Total);
            // In OpenTK's row-vector order the left factor applies first: move the pivot, position
            // plus (50, 50), to the origin, rotate, then move it back.
            Matrix4 translation = Matrix4.CreateTranslation(-position - new Vector3(size / 2, size / 2, 0));
            Matrix4 combination = translation * rotation * Matrix4.CreateTranslation(position + new Vector3(size / 2, size / 2, 0));
            GL.PushMatrix();
            GL.MultMatrix(ref combination);

            GL.Enable(EnableCap.Blend);
            GL.Enable(EnableCap.Texture2D);
            GL.BindTexture(TextureTarget.Texture2D, Content.KatseTexture);

            GL.Begin(BeginMode.Quads);
            GL.Color3(1f, 1f, 1f);
            DrawQuad();
            GL.End();

            GL.PopMatrix();
        }

        public void DrawQuad()
        {
            GL.TexCoord2(1, 0);
            GL.Vertex3(new Vector3(0, 0, 0) + position);
            GL.TexCoord2(1, 1);
            GL.Vertex3(Vector3.TransformNormal(new Vector3(0, size, 0), Matrix4.CreateRotationZ(Timing.Total)) + position);
            GL.TexCoord2(0, 1);
            GL.Vertex3(Vector3.TransformNormal(new Vector3(size, size, 0), Matrix4.CreateRotationZ(Timing.Total)) + position);
            GL.TexCoord2(0, 0);
            GL.Vertex3(Vector3.TransformNormal(new Vector3(size, 0, 0), Matrix4.CreateRotationZ(Timing.Total)) + position);
        }
    }
}
