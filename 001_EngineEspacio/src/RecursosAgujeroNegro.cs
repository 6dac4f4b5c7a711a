/*
 * Loads the two black hole textures, the hole itself and its background, from the game's content
 * as soon as an instance is built; callers then read the public fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace EngineEspacio
{
    public class RecursosAgujeroNegro
    {
        public Texture2D Agujero;
        public Texture2D AgujeroFondo;

        public RecursosAgujeroNegro(Game g)
        {
            Agujero = g.Content.Load<Texture2D>("AgujeroNegro/agujeronegro");
            AgujeroFondo = g.Content.Load<Texture2D>("AgujeroNegro/fondoagujero");
        }
    }
}
