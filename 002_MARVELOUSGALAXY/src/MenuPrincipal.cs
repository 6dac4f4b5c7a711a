/*
 * Holds which main-menu option is highlighted and draws the matching full-screen background. Game1
 * changes estadoMenuPrincipal directly with ++ and --, and wraps it using the enum's numeric range
 * of 0 to 3.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace MARVELOUS_GALAXY
{
    class MenuPrincipal
    {
        /// <summary>
        /// Game1's wraparound checks (greater than 3, less than 0) depend on this order and count;
        /// adding an option means changing those bounds.
        /// </summary>
        public enum EstadoMenuPrincipal { singlePlayer, multiPlayer, fightNow, returnXbox }
        /// <summary>
        /// Starts at the default, singlePlayer, and is never reset, so returning to the menu keeps
        /// the last highlighted option.
        /// </summary>
        public EstadoMenuPrincipal estadoMenuPrincipal;
        Texture2D fondoSinglePlayer;
        Texture2D fondoMultiPlayer;
        Texture2D fondoFightNow;
        Texture2D fondoExit;

        /// <summary>
        /// Loads one background per option; each texture shows its option as the selected one.
        /// </summary>
        public MenuPrincipal(Game g)
        {
            fondoSinglePlayer = g.Content.Load<Texture2D>("Pantallas/mpSinglePlayer");
            fondoMultiPlayer = g.Content.Load<Texture2D>("Pantallas/mpMultiplayer");
            fondoFightNow = g.Content.Load<Texture2D>("Pantallas/mpFightNow");
            fondoExit = g.Content.Load<Texture2D>("Pantallas/mpSalir");
        }

        /// <summary>
        /// Exactly one case matches any valid value, so each frame draws a single background at the
        /// origin.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            switch (estadoMenuPrincipal)
            {
                case EstadoMenuPrincipal.singlePlayer:
                    spriteBatch.Draw(fondoSinglePlayer, Vector2.Zero, Color.White);
                    break;
                case EstadoMenuPrincipal.multiPlayer:
                    spriteBatch.Draw(fondoMultiPlayer, Vector2.Zero, Color.White);
                    break;
                case EstadoMenuPrincipal.fightNow:
                    spriteBatch.Draw(fondoFightNow, Vector2.Zero, Color.White);
                    break;
                case EstadoMenuPrincipal.returnXbox:
                    spriteBatch.Draw(fondoExit, Vector2.Zero, Color.White);
                    break;
            }
            spriteBatch.End();
        }
    }
}
