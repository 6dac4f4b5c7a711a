using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace EngineEspacio
{
    /// <summary>
    /// Map camera that pans with the right stick and turns its position into a translation matrix
    /// for drawing.
    /// </summary>
    public class CameraEspacio
    {
        #region  Atributos
        /// <summary>
        /// Posición actual en el espacio de la cámara
        /// </summary>
        private Vector2 posicionActual;

        /// <summary>
        /// La posición mínima en horizontal y vertical que puede llegar a alcanzar la cámara
        /// </summary>
        private Vector2 posicionMinima;

        /// <summary>
        /// La posición máxima en horizontal y vertical que puede llegar a alcanzar la cámara
        /// </summary>
        private Vector2 posicionMaxima;

        /// <summary>
        /// La velocidad a la que se moverá la cámara
        /// </summary>
        private float velocidad;

        /// <summary>
        /// Una matriz de transformacion
        /// </summary>
        private Matrix matrizTransformacion;

        #endregion

        public Vector2 PosicionActual { get => posicionActual; set => posicionActual = value; }

        /// <summary>
        /// Constructora sleccionando el tamaño del mapa y de las casillas que lo componen
        /// </summary>
        /// <param name="nFilas"></param>
        /// <param name="nColumnas"></param>
        /// <param name="tamañoCasilla"></param>
        public CameraEspacio(int nFilas, int nColumnas, float tamañoCasilla)
        {
            // The start position equals the maximum, so the camera opens at its upper-left limit
            // and can only pan towards negative offsets.
            posicionActual = new Vector2(72, 72);
            // The limits are negative offsets: a map of 20 rows of 64 gives X = -20*64 + 800 =
            // -480. Rows set the X limit and columns the Y limit, with 800 and 600 as the visible
            // area.
            posicionMinima = new Vector2(-nFilas * tamañoCasilla + 800, -nColumnas * tamañoCasilla + 600);
            posicionMaxima = new Vector2(72, 72);
            velocidad = 1;

        }

        /// <summary>
        /// Only meaningful after the first Update, because the constructor never builds the matrix.
        /// </summary>
        public Matrix Transformacion { get => matrizTransformacion; set => matrizTransformacion = value; }

        /// <summary>
        /// Speed is 1 per millisecond, so a 16 ms frame pans 16 units whatever the frame rate.
        /// </summary>
        public void Update(GameTime gameTime, PlayerIndex indice)
        {
            if (GamePad.GetState(indice).IsButtonDown(Buttons.RightThumbstickRight)) //stick derecho hacia la derecha
            {
                // Pushing right lowers X because the value is a world translation, so the map
                // slides left.
                posicionActual.X -= velocidad * gameTime.ElapsedGameTime.Milliseconds;
            }
            if (GamePad.GetState(indice).IsButtonDown(Buttons.RightThumbstickLeft)) //stick derecho hacia la izquierda
            {
                posicionActual.X += velocidad * gameTime.ElapsedGameTime.Milliseconds;
            }
            if (GamePad.GetState(indice).IsButtonDown(Buttons.RightThumbstickUp)) //stick derecho hacia arriba
            {
                posicionActual.Y += velocidad * gameTime.ElapsedGameTime.Milliseconds;
            }
            if (GamePad.GetState(indice).IsButtonDown(Buttons.RightThumbstickDown)) //stick derecho hacia abajo
            {
                posicionActual.Y -= velocidad * gameTime.ElapsedGameTime.Milliseconds;
            }


            //control de limites de camara
            if (posicionActual.Y > posicionMaxima.Y)
            {
                posicionActual.Y = posicionMaxima.Y;
            }
            if (posicionActual.Y < posicionMinima.Y)
            {
                posicionActual.Y = posicionMinima.Y;
            }
            if (posicionActual.X > posicionMaxima.X)
            {
                posicionActual.X = posicionMaxima.X;
            }
            if (posicionActual.X < posicionMinima.X)
            {
                posicionActual.X = posicionMinima.X;
            }

            //update matriz transformacion
            matrizTransformacion = Matrix.CreateTranslation(new Vector3(posicionActual.X, posicionActual.Y, 0));
        }
    }
}
