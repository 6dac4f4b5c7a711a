/*
 * Holds one texture for each controller button icon: the four face buttons and both shoulder
 * buttons. All six load in the constructor, so callers read the fields directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace EngineEspacio
{
    /// <summary>
    /// Esta clase me guarda los recursos para el mando
    /// </summary>
    public class RecursosMando
    {
        public Texture2D A;
        public Texture2D B;
        public Texture2D X;
        public Texture2D Y;
        public Texture2D RB;
        public Texture2D LB;

        /// <summary>
        /// Asset names are relative to the content root and have no extension. If an asset is
        /// missing, the load throws here.
        /// </summary>
        public RecursosMando(Game g)
        {
            A= g.Content.Load<Texture2D>("Mando/a");
            B = g.Content.Load<Texture2D>("Mando/b");
            X = g.Content.Load<Texture2D>("Mando/x");
            Y = g.Content.Load<Texture2D>("Mando/y");
            RB = g.Content.Load<Texture2D>("Mando/rb");
            LB = g.Content.Load<Texture2D>("Mando/lb");
        }
    }
}
