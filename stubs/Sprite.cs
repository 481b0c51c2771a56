// Stand-in for MonoGame.Extended's Sprite (the package is not served here): only the members that
// the game calls, written from its callers.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended.Sprites
{
    public class TextureRegion
    {
        public Texture2D Texture { get; }
        public int Height => Texture.Height;

        public TextureRegion(Texture2D texture)
        {
            Texture = texture;
        }
    }

    public class Sprite
    {
        public TextureRegion TextureRegion { get; }
        public float Alpha { get; set; } = 1;

        /// <summary>
        /// The point the sprite is placed and turned about; the texture's centre unless set.
        /// </summary>
        public Vector2 Origin { get; set; }

        public Sprite(Texture2D texture)
        {
            TextureRegion = new TextureRegion(texture);
            Origin = new Vector2(texture.Width, texture.Height) / 2;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 position, float rotation, Vector2 scale)
        {
            spriteBatch.Draw(TextureRegion.Texture, position, null, Color.White * Alpha, rotation, Origin, scale, SpriteEffects.None, 0);
        }
    }
}
