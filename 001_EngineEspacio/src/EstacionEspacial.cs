using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
namespace EngineEspacio
{
    /// <summary>
    /// A station on one board cell, owned by a player, drawn on the board and opened to choose
    /// between credits and a technology upgrade.
    /// </summary>
    public class EstacionEspacial
    {
        /// <summary>
        /// Estructura con la que se forma las estacion espacial, que es una melloria dentro de una casilla, estacion espacial, que sirve
        /// bien sea para comprar mejoras o para engendrar mas unidades, y que es un tipo de punto para ganar la partida
        /// </summary>
        int selector; //para cuando estemos dentro de la estacino espacial manipulemos esta variable y podamos ver como cambia la imagen para comprar uno de los dos objetos

        Vector2 posicion;
        public Vector2 Posicion
        {
            get { return posicion; }
            set { posicion = value; }
        }

        Jugador propietario;
        public Jugador Propietario
        {
            get { return propietario; }
            set { propietario = value; }
        }

        Texture2D texturaColor;
        Texture2D texturaNoColor;
        Texture2D interiorSateliteCred;
        Texture2D interiorSateliteTec;

        /// <summary>
        /// Textures are taken from the resource manager once here, so drawing never loads anything.
        /// </summary>
        public EstacionEspacial(GestorRecursos g, Vector2 pos, Jugador p)
        {
            texturaColor = g.recursosEstacionEspacial.EstacionColor;
            texturaNoColor = g.recursosEstacionEspacial.EstacionNoColor;
            interiorSateliteCred = g.recursosEstacionEspacial.EstacionInteriorCred;
            interiorSateliteTec = g.recursosEstacionEspacial.EstacionInteriorTec;
            selector = 0;
            posicion = pos;
            propietario = p;
        }

        /// <summary>
        /// The position is in cells: each cell is 64 pixels and the sprite is shifted 16 pixels up
        /// and left and scaled 1.5, so a 64-pixel texture covers 96 pixels centred on the cell.
        /// Cell (2,3) draws at (112,176).
        /// </summary>
        public void DrawExterior(SpriteBatch spriteBatch)
        {
            // The tinted layer sits at depth 0.59, just in front of the white overlay at 0.60,
            // under a back-to-front sort.
            spriteBatch.Draw(texturaColor, new Vector2(posicion.X * 64 - 16, posicion.Y * 64 - 16), null, Propietario.Color, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 0.59f);
            spriteBatch.Draw(texturaNoColor, new Vector2(posicion.X * 64 - 16, posicion.Y * 64 - 16), null, Color.White, 0f, Vector2.Zero, 1.5f, SpriteEffects.None, 0.60f);
        }

        /// <summary>
        /// Opens and closes its own sprite batch, so it must not be called while another Begin is
        /// active on the same batch.
        /// </summary>
        public void DrawInterior(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            if (selector == 0)
            {
                // Centred on a 1280x720 screen, leaving 290 pixels on the right; a 400x300 texture
                // lands at (295,210).
                spriteBatch.Draw(interiorSateliteCred, new Vector2((1280 - interiorSateliteCred.Width - 290) / 2, (720 - interiorSateliteCred.Height) / 2), Color.White);
            }
            else
            {
                // The technology image is placed using the credits texture size, so both interiors
                // line up only if they are the same size.
                spriteBatch.Draw(interiorSateliteTec, new Vector2((1280 - interiorSateliteCred.Width - 290) / 2, (720 - interiorSateliteCred.Height) / 2), Color.White);
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Reads only the pad given by the index; left picks credits, right picks technology, and
        /// with both held right wins because it is checked last.
        /// </summary>
        public void UpdateInterior(GameTime gameTime, PlayerIndex indice)
        {
            if (GamePad.GetState(indice).IsButtonDown(Buttons.DPadLeft) || GamePad.GetState(indice).IsButtonDown(Buttons.LeftThumbstickLeft))
                selector = 0;

            if (GamePad.GetState(indice).IsButtonDown(Buttons.DPadRight) || GamePad.GetState(indice).IsButtonDown(Buttons.LeftThumbstickRight))
                selector = 1;
        }

        /// <summary>
        /// Applies whichever option is selected and does not reset the selector, so a second call
        /// grants the same reward again.
        /// </summary>
        public void ActualizarJugador()
        {
            if (selector == 0)
            {
                // No upper bound is checked; the sum is an unchecked int addition.
                propietario.Creditos += 1000;
            }
            else
            {
                propietario.TecnologiaDefensiva += 1;
                propietario.TecnologiaOfensiva += 1;
                propietario.TecnologiaVelocidad += 1;
            }
        }
    }
}
