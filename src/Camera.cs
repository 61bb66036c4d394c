/*
 * Holds a 2D camera position and zoom, builds the view matrix used for drawing from them, and
 * inverts that matrix to map screen points back to world coordinates. The position set through
 * SetPos or AddPos is the world point that the matrix places at half of ScrW() and ScrH().
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using BrimeRio.Gamestate;

namespace BrimeRio
{
    public class Camera
    {
        Vector2 _Pos;
        float _Zoom;
        GraphicsDevice _device;

        public Vector3 Rotation { get; set; }
        public Camera(GraphicsDevice device)
        {
            _device = device;
            _Pos = Vector2.Zero;
            _Zoom = 16;
        }
        public void SetPos(float X, float Y)
        {
            _Pos = new Vector2(X, Y);
        }
        public void AddPos(float X, float Y)
        {
            _Pos = new Vector2(X + _Pos.X, Y + _Pos.Y);
        }
        public void AddRotation(float X, float Y , float Z)
        {
            Rotation += new Vector3(X, Y, Z);
        }
        public void SetZoom(float Zoom)
        {
            _Zoom = Zoom;
        }
        public float GetZoom()
        {
            return _Zoom;
        }
        public Vector2 GetPos()
        {
            return _Pos;
        }
        /// <summary>
        /// Converts an Screen Position to a Game World Position
        /// </summary>
        /// <param name="P">Screen Position</param>
        /// <returns>World Position</returns>
        public Vector2 ToWorld(Vector2 P)
        {
            Matrix inverseView = Matrix.Invert(BuildViewMatrix());
            Vector2 v = P;

            Vector2 r = Vector2.Transform(v, inverseView);

            // The inverse-view result is shifted by half a world unit on each axis before it is
            // returned.
            return new Vector2(r.X + 0.5f, r.Y + 0.5f);
        }
        public Matrix BuildViewMatrix()
        {
            Matrix ret = Matrix.Identity;

            ret = Matrix.Multiply(Matrix.CreateScale(_Zoom), ret);

            var x = Global_Core.ScrW() / _Zoom;
            var y = Global_Core.ScrH() / _Zoom;
            // The translation is applied before the scale, so a world point p becomes (p +
            // half-screen-in-world-units - _Pos) * _Zoom. With ScrW() at 800 and zoom 16, x is 50,
            // so _Pos.X lands at 25 * 16 = 400.
            ret = Matrix.Multiply(Matrix.CreateTranslation(x * 0.5f - _Pos.X, y * 0.5f - _Pos.Y, 0), ret);

            return ret;
        }

    }
}
