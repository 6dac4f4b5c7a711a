/*
 * Loads the game's fonts and asteroid textures through the Game's ContentManager, with one holder
 * class per group. Each constructor fills its public fields straight away, so the assets must
 * already be built into the content directory when it runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace EngineEspacio
{
    public class RecursosFuentes
    {
        public SpriteFont Titulo;
        public SpriteFont Texto;
        public SpriteFont TextoLCD, LCDEspacio;

        /// <summary>
        /// ContentManager caches assets by name, so building this class again returns the same
        /// SpriteFont objects.
        /// </summary>
        public RecursosFuentes(Game g)
        {
            Titulo = g.Content.Load<SpriteFont>("Fuentes/Titulo");
            Texto = g.Content.Load<SpriteFont>("Fuentes/Texto");
            TextoLCD = g.Content.Load<SpriteFont>("Fuentes/LCD");
            LCDEspacio = g.Content.Load<SpriteFont>("Fuentes/LCDEspacio");
        }
    }
    public class RecursosAsteroide
    {
        public Texture2D Asteroide1, Asteroide2, Asteroide3, Asteroide4, FondoAsteroide;

        /// <summary>
        /// Paths are relative to the content root. A missing asset makes Load throw, and the object
        /// is never created.
        /// </summary>
        public RecursosAsteroide(Game g)
        {
            Asteroide1 = g.Content.Load<Texture2D>("Asteroides/creditos");
            Asteroide2 = g.Content.Load<Texture2D>("Asteroides/metal");
            Asteroide3 = g.Content.Load<Texture2D>("Asteroides/duo");
            Asteroide4 = g.Content.Load<Texture2D>("Asteroides/base");
            FondoAsteroide = g.Content.Load<Texture2D>("Asteroides/fondo");
        }
    }
}
