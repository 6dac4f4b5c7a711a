/*
 * Plays a short slash animation on a battle grid cell: Update builds up elapsed milliseconds and
 * steps through frames 0 to 2 of a horizontal sprite strip, then sets GolpeAcabat, after which
 * both Update and Draw do nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace EngineEspacio
{
    class GolpeBatalla
    {
        private Texture2D corte;
        // El vector de posicion no lo uso para dibujarlo, sino para calcular la posicion de dibujo ↓
        private Vector2 posicionDestino;
        private int frame;
        private int timeSinceLastUpdate;
        private bool golpeAcabat;

        public bool GolpeAcabat
        {
            get { return golpeAcabat; }
        }

        public GolpeBatalla(Texture2D cort, Vector2 posD)
        {
            corte = cort;
            posicionDestino = posD;
            frame = 0;
            timeSinceLastUpdate = 0;
            golpeAcabat = false;
        }

        public void Update(GameTime gameTime)
        {
            if (!golpeAcabat)
            {
                timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;
                // Past 100 ms the frame advances and the counter restarts at 0, dropping the
                // surplus; 130 ms gives one step with nothing carried over.
                if (timeSinceLastUpdate > 100)
                {
                    frame++;
                    timeSinceLastUpdate = 0;
                }
                // Checked right after the step, so frame 3 is never drawn.
                if (frame > 2)
                {
                    golpeAcabat = true;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!golpeAcabat)
            {
                // Each frame is a 128-pixel column; cell coordinates scale to pixels, shifted 16
                // left and 16 down.
                spriteBatch.Draw(corte, new Vector2(posicionDestino.X * Batalla.anchuraCasilla - 16, posicionDestino.Y * Batalla.alturaCasilla + 16), new Rectangle(frame * 128, 0, 128, corte.Height), Color.White);
            }
        }
    }
}
