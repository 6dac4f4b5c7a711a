using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace EngineEspacio
{
    /// <summary>
    /// Grid cursor for one player: stays within 0..limite-1 on each axis and can draw an arrow
    /// bouncing above its cell.
    /// </summary>
    public class SelectorBatalla
    {
        private Vector2 posicion;
        private Vector2 limite; // (Para limitar el desplazamiento)

        private int altura;
        private int sentido;

        private Texture2D batallaFondo;
        private Texture2D batallaFlecha;
        private Texture2D fijarBlanco;
        private Texture2D dispBlanco;

        private Jugador jugador; // (Para que al dibujar pueda saber el color del selector)
        private int timeSinceLastUpdate;
        private int timeAnimacio;

        public Vector2 Posicion // (Para que la pantalla pueda obtener la posicion del selector)
        {
            get { return posicion; }
            set { posicion = value; }
        }
        public Jugador Propietario // (Para especificar el jugador que sera propietario del selector)
        {
            set { jugador = value; }
        }

        public SelectorBatalla(Texture2D fon, Texture2D fle, Texture2D disp, Vector2 max)
        {
            posicion = Vector2.Zero;
            limite = max;
            batallaFondo = fon;
            batallaFlecha = fle;
            // The same texture serves both the target and the shoot marker.
            fijarBlanco = dispBlanco = disp;

            altura = -1; // Inicie a -1 per no fer-lo visible abans de usar l'Update.

            sentido = -1; // -1 Amunt; 1 Eball.

            timeSinceLastUpdate = 0;
        }

        public void Especificar(Vector2 pos) // (Para mover el selector de casilla len manualmente, en el caso de un ataque fijo o si el usuario marca la casilla manualmente).
        {
            posicion = pos;
        }

        public void DrawBatalla(SpriteBatch spriteBatch)
        {
            // The base is tinted with the owner's colour, so Propietario must be set before
            // drawing or jugador is null.
            spriteBatch.Draw(batallaFondo, new Vector2(posicion.X * Batalla.anchuraCasilla, posicion.Y * Batalla.alturaCasilla + 20), null, jugador.Color, 0, Vector2.Zero, 1, SpriteEffects.None, 0.97f);

            // altura of -1 means the arrow is hidden; UpdateBatallaLibre forces that value every
            // frame.
            if (altura != -1) // (Modo flecha animada)
            {
                // altura is kept in tenths of a pixel: 0..200 gives an offset of 0..20 pixels
                // above the cell's base.
                spriteBatch.Draw(batallaFlecha, new Vector2(posicion.X * Batalla.anchuraCasilla + 32, posicion.Y * Batalla.alturaCasilla + altura / 10), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
            }
        }

        public void DrawFijarBlanco(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(fijarBlanco, new Vector2(posicion.X * Batalla.anchuraCasilla, posicion.Y * Batalla.alturaCasilla), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.1f);
        }

        public void DrawDisparar(SpriteBatch spriteBatch)
        {

            spriteBatch.Draw(dispBlanco, new Vector2(posicion.X * Batalla.anchuraCasilla, posicion.Y * Batalla.alturaCasilla), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.1f);
        }

        /// <summary>
        /// Moves altura by the time gathered, so after 160 ms a step adds or subtracts 160, about
        /// 16 pixels.
        /// </summary>
        private void UpdateSelector(GameTime gameTime) // Antigua actualizacion del progreso del selector | (Actualmente solo se hace servir en el Update de mov, pq el de libre no lo aplica).
        {
            timeAnimacio += gameTime.ElapsedGameTime.Milliseconds;

            // The first call after construction starts from -1 going up, drops below 0 and is
            // reset to 0 moving down, making the arrow visible.
            if (timeAnimacio > 150) // Comienza la animacion de la flecha
            {
                altura += sentido * timeAnimacio;

                if (altura > 200)
                {
                    sentido = -1; // Llego al maximo, cambio el sentido haCi ArriBa.
                    altura = 200;
                }

                if (altura < 0) // Inicio reinicia la variable para cambiar sus propiedades
                {
                    altura = 0;
                    sentido = 1;
                }

                timeAnimacio = 0;
            } // Termina la animacion de la flecha
        }

        /// <summary>
        /// Movement repeats while a direction is held, at most one cell per axis every 100 ms; the
        /// pad argument is unused here.
        /// </summary>
        public void UpdateBatallaLibre(GameTime gameTime , GamePadState pad, PlayerIndex indice)
        {
            // Refrescarem el selector amb una diferencia de tiempo, cuando el tiempo, pasado sea mayor a 100 milisegundos, se permitira un movimiento.

            altura = -1; // Per desactivar la flecha.

            timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;
            // Up and down are checked separately, so holding both, or a diagonal, can move on both
            // axes in one step.
            if (timeSinceLastUpdate > 100)
            {
                if (GamePad.GetState(indice).IsButtonDown(Buttons.DPadUp) || GamePad.GetState(indice).IsButtonDown(Buttons.LeftThumbstickUp))
                {
                    if (posicion.Y > 0)
                    {
                        posicion.Y--;
                    }
                }

                if (GamePad.GetState(indice).IsButtonDown(Buttons.DPadDown) || GamePad.GetState(indice).IsButtonDown(Buttons.LeftThumbstickDown))
                {
                    // limite holds the grid size, so the last valid index is limite-1.
                    if (posicion.Y < limite.Y - 1)
                    {
                        posicion.Y++;
                    }
                }

                if (GamePad.GetState(indice).IsButtonDown(Buttons.DPadLeft) || GamePad.GetState(indice).IsButtonDown(Buttons.LeftThumbstickLeft))
                {
                    if (posicion.X > 0)
                    {
                        posicion.X--;
                    }
                }

                if (GamePad.GetState(indice).IsButtonDown(Buttons.DPadRight) || GamePad.GetState(indice).IsButtonDown(Buttons.LeftThumbstickRight))
                {
                    if (posicion.X < limite.X - 1)
                    {
                        posicion.X++;
                    }
                }

                timeSinceLastUpdate = 0;
            }
        }

        /// <summary>
        /// Moves exactly one cell per press: current state down and previous state pad up detects
        /// the fresh press, so pad must be last frame's state.
        /// </summary>
        public void UpdateBatallaMov(GameTime gameTime, GamePadState pad, PlayerIndex indice)
        {
            // The arrow animation advances before the move, so it keeps bouncing even when the
            // cursor stays put.
            UpdateSelector(gameTime); // Activem l'animacio de la flecha

            if ((GamePad.GetState(indice).IsButtonDown(Buttons.DPadUp) && pad.IsButtonUp(Buttons.DPadUp)) || (GamePad.GetState(indice).IsButtonDown(Buttons.LeftThumbstickUp) && pad.IsButtonUp(Buttons.LeftThumbstickUp)))
            {
                if (posicion.Y > 0)
                {
                    posicion.Y--;
                }
            }

            if ((GamePad.GetState(indice).IsButtonDown(Buttons.DPadDown) && pad.IsButtonUp(Buttons.DPadDown)) || (GamePad.GetState(indice).IsButtonDown(Buttons.LeftThumbstickDown) && pad.IsButtonUp(Buttons.LeftThumbstickDown)))
            {
                if (posicion.Y < limite.Y - 1)
                {
                    posicion.Y++;
                }
            }

            if ((GamePad.GetState(indice).IsButtonDown(Buttons.DPadLeft) && pad.IsButtonUp(Buttons.DPadLeft)) || (GamePad.GetState(indice).IsButtonDown(Buttons.LeftThumbstickLeft) && pad.IsButtonUp(Buttons.LeftThumbstickLeft)))
            {
                if (posicion.X > 0)
                {
                    posicion.X--;
                }
            }

            if ((GamePad.GetState(indice).IsButtonDown(Buttons.DPadRight) && pad.IsButtonUp(Buttons.DPadRight)) || (GamePad.GetState(indice).IsButtonDown(Buttons.LeftThumbstickRight) && pad.IsButtonUp(Buttons.LeftThumbstickRight)))
            {
                if (posicion.X < limite.X - 1)
                {
                    posicion.X++;
                }
            }
        }
    }
}
