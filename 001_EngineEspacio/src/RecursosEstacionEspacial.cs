using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EngineEspacio
{
    /// <summary>
    /// Holds the station textures: the satellite outside (tinted layer and base) and its two
    /// interiors, credits and technology.
    /// </summary>
    public class RecursosEstacionEspacial
    {
        public Texture2D EstacionColor;
        public Texture2D EstacionNoColor;
        public Texture2D EstacionInteriorCred;
        public Texture2D EstacionInteriorTec;

        /// <summary>
        /// All four textures load when the object is built.
        /// </summary>
        public RecursosEstacionEspacial(Game g)
        {
            EstacionColor = g.Content.Load<Texture2D>("Planetas/Satelite/sateliteC");
            EstacionNoColor = g.Content.Load<Texture2D>("Planetas/Satelite/sateliteNC");
            EstacionInteriorCred = g.Content.Load<Texture2D>("Planetas/Satelite/interiorCred");
            EstacionInteriorTec = g.Content.Load<Texture2D>("Planetas/Satelite/interiorTec");
        }
    }
}
