/*
 * Shows one of three full-screen help pages and steps through them with wraparound. Game1 calls
 * Next and Previous on shoulder-button presses and calls Draw each frame while the help screen is
 * active.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace MARVELOUS_GALAXY
{
    public class Ayuda
    {
        Texture2D man1;
        Texture2D man2;
        Texture2D man3;
        Estado estadoMenu;

        /// <summary>
        /// The order of these members matters: Next and Previous do arithmetic on the values 0 to 2
        /// and wrap at both ends.
        /// </summary>
        private enum Estado
        {
            man1, man2, man3
        }

        public Ayuda(Game g)
        {
            man1 = g.Content.Load<Texture2D>("Pantallas/Ayuda/man1");
            man2 = g.Content.Load<Texture2D>("Pantallas/Ayuda/man2");
            man3 = g.Content.Load<Texture2D>("Pantallas/Ayuda/man3");
            estadoMenu = Estado.man1;
        }

        public void Next()
        {
            // For example, from man3 (2) this gives 3, which the check below turns back into man1.
            estadoMenu = estadoMenu + 1;
            if ((int)estadoMenu > 2)
            {
                estadoMenu = Estado.man1;
            }
        }

        public void Previous()
        {
            // For example, from man1 (0) this gives -1, which wraps to man3.
            estadoMenu = estadoMenu - 1;
            if ((int)estadoMenu < 0)
            {
                estadoMenu = Estado.man3;
            }
        }

        /// <summary>
        /// Draws the current page at the top-left corner inside its own Begin/End pair.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            switch (estadoMenu)
            {
                case Estado.man1:
                    spriteBatch.Draw(man1, Vector2.Zero, Color.White);
                    break;
                case Estado.man2:
                    spriteBatch.Draw(man2, Vector2.Zero, Color.White);
                    break;
                case Estado.man3:
                    spriteBatch.Draw(man3, Vector2.Zero, Color.White);
                    break;
            }
            spriteBatch.End();
        }
    }
}
