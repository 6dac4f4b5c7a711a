/*
 * Animates a six-frame sprite over a larger background image: Update advances the frame about
 * every 100 ms, and Draw places both images from a grid position scaled by 64 pixels.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace EngineEspacio
{
    public class AgujeroNegro
    {
        private Vector2 posicion;
        private Texture2D textura;
        private Texture2D fondo;
        private int frame;
        private int timeSinceLastUpdate;
        public Vector2 Posicion { get { return posicion; } set { posicion = value; } }
        public int Frame { set { frame = value; } }

        public AgujeroNegro(GestorRecursos g, Vector2 pos)
        {
            textura = g.recursosAgujeroNegro.Agujero;
            fondo = g.recursosAgujeroNegro.AgujeroFondo;
            posicion = pos;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The source rectangle picks a 192-pixel column per frame, so frame 3 reads from x
            // 576; the 0.6 layer depth against the background's 0.85 separates the two layers.
            spriteBatch.Draw(textura, new Vector2(posicion.X * 64f - 64f, posicion.Y * 64f - 64f), new Rectangle(192 * frame, 0, 192, 192), Color.White, 0f, Vector2.Zero, 1, SpriteEffects.None, 0.6f);
            spriteBatch.Draw(fondo, new Vector2(posicion.X * 64f - 128f, posicion.Y * 64f - 128f), null, Color.White, 0f, Vector2.Zero, 1, SpriteEffects.None, 0.85f);
        }

        public void Update(GameTime gameTime)
        {
            timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;
            if (timeSinceLastUpdate > 100)
            {
                // Frames run 0 to 5, then wrap.
                frame++;
                if (frame > 5)
                {
                    frame = 0;
                }
                // Resetting to zero drops any time past 100 ms, so frames advance slightly slower
                // than that.
                timeSinceLastUpdate = 0;
            }
        }
    }
}
