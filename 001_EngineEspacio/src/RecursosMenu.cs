/*
 * Loads every menu background, frame and selector texture once, in the constructor, and exposes
 * them as public fields that drawing code reads directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace EngineEspacio
{
    /// <summary>
    /// Esta clase me guarda todos los recursos de los menus.
    /// </summary>
    public class RecursosMenu
    {
        /// <summary>
        /// Recursos de menu.
        /// </summary>
        public Texture2D MenuPlaneta;
        /// <summary>
        /// The fields are public and writable, so replacing one changes it for every holder of this
        /// instance.
        /// </summary>
        public Texture2D MenuPartida;
        public Texture2D FondoMapa;
        public Texture2D MenuBatalla;
        public Texture2D MenuBatallaLCDFondo;
        public Texture2D MenuBatallaMarcoUnidades;
        public Texture2D MenuBatallaSelectorArma;
        /// <summary>
        /// Loaded straight from the Menu folder rather than from a screen subfolder such as
        /// Partida, Planeta or Batalla.
        /// </summary>
        public Texture2D MenuBlanco;

        /// <summary>
        /// The load order differs from the field order, but each of the eight fields gets exactly
        /// one load. The content manager caches by asset name, so loading the same path elsewhere
        /// returns the same texture.
        /// </summary>
        public RecursosMenu(Game g)
        {
            MenuPartida = g.Content.Load<Texture2D>("Menu/Partida/menu");
            FondoMapa = g.Content.Load<Texture2D>("Menu/Partida/fondoMapa");
            MenuPlaneta = g.Content.Load<Texture2D>("Menu/Planeta/menu");
            MenuBatalla = g.Content.Load<Texture2D>("Menu/Batalla/menu");
            MenuBatallaLCDFondo = g.Content.Load<Texture2D>("Menu/Batalla/fondoLCD");
            MenuBatallaMarcoUnidades = g.Content.Load<Texture2D>("Menu/Batalla/marco");
            MenuBatallaSelectorArma = g.Content.Load<Texture2D>("Menu/Batalla/selectorarma");
            MenuBlanco = g.Content.Load<Texture2D>("Menu/blanco");
        }
    }
}
