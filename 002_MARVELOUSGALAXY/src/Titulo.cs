/*
 * Loads the title texture once through the game's content manager and draws it untinted at the
 * top-left corner, inside its own sprite batch, on every Draw call.
 */
namespace MARVELOUS_GALAXY
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Media;
    using Microsoft.Xna.Framework.Audio;

    public class Titulo
    {
        Texture2D fondo;

        public Titulo(Game g)
        {
            fondo = g.Content.Load<Texture2D>("Pantallas/titulo");
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Begin throws if this batch is already begun, so call Draw outside any Begin/End pair
            // on the same batch.
            spriteBatch.Begin();
            spriteBatch.Draw(fondo, Vector2.Zero, Color.White);
            spriteBatch.End();
        }
    }
}
