// Stand-in for MonoGame.Extended's OrthographicCamera (the package is not served here): only the
// members that the game calls, written from its callers.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended
{
    public class OrthographicCamera
    {
        public float Zoom { get; set; } = 1;
        public Vector2 Origin { get; set; }
        public Vector2 Position { get; set; }

        public OrthographicCamera(GraphicsDevice graphicsDevice)
        {
        }

        /// <summary>
        /// Moves the world so the view follows Position, then zooms by Zoom about Origin.
        /// </summary>
        public Matrix GetViewMatrix()
        {
            return Matrix.CreateTranslation(new Vector3(-Position - Origin, 0))
                 * Matrix.CreateScale(Zoom, Zoom, 1)
                 * Matrix.CreateTranslation(new Vector3(Origin, 0));
        }
    }
}
