using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EngineEspacio
{
    /// <summary>
    /// Esta clase me representa la explosion de batalla, me guarda el area donde esta la explosion la animacion que esta ejecutando la explosion y si la explosion ha terminado ya.
    /// </summary>
    class ExplosionBatalla
    {
        /// <summary>
        /// Variable con el area de texta de la explosion de batalla
        /// </summary>
        private Texture2D explosion;
        /// <summary>
        /// Variable con la animacion de la explosion
        /// </summary>
        private int filaAnimacion;
        /// <summary>
        /// Variable con la posicion de la explosion
        /// </summary>
        private Vector2 posicion;
        /// <summary>
        /// Variable con las pixeles que se tiene que desplazar la explosion, para que se alinee al centro exacto del objetivo atacado
        /// </summary>
        private Vector2 desplazamiento;
        /// <summary>
        /// Variable con un retardo en milisegundos antes de empezar a realizar la animacion de la explosion.
        /// </summary>
        private int retardo;
        /// <summary>
        /// Variable que dice si la explosion ha empezado a ejecutar la animacion o no
        /// </summary>
        private bool empezar;

        /// <summary>
        /// Milliseconds accumulated since the last frame step, or since the delay started.
        /// </summary>
        private int timeSinceLastUpdate;

        /// <summary>
        /// Once true it is never reset, and Draw stops drawing.
        /// </summary>
        private bool explosioAcabada;
        

        /// <summary>
        /// Constructora de clase
        /// </summary>
        /// <param name="exp">Texture2D con el area de texta de la explosion de batalla</param>
        /// <param name="pos">Vector2 con la posicion de la explosion</param>
        public ExplosionBatalla(Texture2D exp, Vector2 pos)
        {
            // This constructor starts the animation at once: no delay and no offset.
            this.explosion = exp;
            this.posicion = pos;
            timeSinceLastUpdate = 0;
            this.filaAnimacion = 0;
            this.explosioAcabada = false;
            retardo = 0;
            empezar = true;
            this.desplazamiento = Vector2.Zero;
        }

        /// <summary>
        /// Segunda constructor de clase, un poco mas complejo que el primero por si quieres al explosion retardada y/o desplazada
        /// </summary>
        /// <param name="exp">Texture2D con el area de texta de la explosion de batalla</param>
        /// <param name="pos">Vector2 con la posicion de la explosion</param>
        /// <param name="ret">Int con un retardo minimo en milisegudos antes de empezar a ejecutar la animacion de la explosion</param>
        /// <param name="desp">Vector2 con el desplazamiento en pixeles que se realizara el aliniado de la explosion</param>
        public ExplosionBatalla(Texture2D exp, Vector2 pos, int ret, Vector2 desp)
        {
            this.explosion = exp;
            this.posicion = pos;
            timeSinceLastUpdate = 0;
            this.filaAnimacion = 0;
            this.explosioAcabada = false;
            this.retardo = ret;
            this.desplazamiento = desp;
            // The delayed constructor waits for ret milliseconds before the first frame is shown.
            this.empezar = false;
        }
        /// <summary>
        /// Propiedad que devuelve si la explosion ha terminado o no de ejecutar la animacion de explosion.
        /// </summary>
        public bool ExplosioAcabada
        {
            get { return explosioAcabada; }
        }

        /// <summary>
        /// Metodo que ejecuta la animaion de la explosion
        /// </summary>
        /// <param name="gameTime">Me sirve para regular la velocidad de la animacion, me da el tiempo de update asi poder ejecutar o no el frame de la animacion</param>
        public void Update(GameTime gameTime) 
        {
            //primero actualizamos la cuenta del tiempo de update
            this.timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;

            //si estamos empezados
            if (empezar)
            {
                //si es update pasa del tiempo necesario reseteamos la cuenta y actualizamos la animacion
                if (timeSinceLastUpdate > 80)
                {
                    // Frames advance once more than 80 ms have built up, so the five frames 0 to 4
                    // last about 400 ms or more.
                    filaAnimacion++;
                    //si el frame de la animacion es mayor que 4 es que ha acabado la animacion.
                    if (filaAnimacion > 4)
                    {
                        // When finished, the frame goes back to 0, but Draw checks
                        // explosioAcabada, so frame 0 is not shown again.
                        filaAnimacion = 0;
                        explosioAcabada = true;
                    }
                    // Resetting to 0 drops any extra time beyond 80 ms, so slow frames stretch the
                    // animation.
                    timeSinceLastUpdate = 0;
                }
            }
            else
            {
                // The check is strictly greater, so a delay of 0 still needs one update with
                // elapsed time above 0 before starting.
                if (timeSinceLastUpdate > retardo)
                {
                    // Resetting here makes the first frame step count from the start, not from the
                    // time already spent waiting.
                    timeSinceLastUpdate = 0;
                    empezar = true;
                }
            }
        }

        /// <summary>
        /// Metodo que se encarga de pintar la explosion en el sitio adecuado y con el desplazamiento adecuado.
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch que me ayuda a pintar la explosion en pantalla</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            //si la explosion se ha acabado o no estamos listos para empezar no pintamos nada
            if (!explosioAcabada && empezar)
            {
                //pintamos la explosion
                spriteBatch.Draw(
                    //la textura de la explosion
                    explosion,
                    //la posicion de la pantalla en la que se va a pintar la explosion
                    new Vector2(
                    //el eje X se calcula haciendo la anchura de una casilla de batalla por la posicion X de la explosion
                    posicion.X * Batalla.anchuraCasilla,
                    //el eje Y se calcula haciendo la altura de una casilla de batalla por la posicion Y de la explosion
                    posicion.Y * Batalla.alturaCasilla)
                    //ademas le aplicamos el desplazamiento de la explosion
                    + desplazamiento,
                    //el explosion rectangle, es el area de la textura a pintar
                    new Rectangle(filaAnimacion * 128, 0, 128, 128),
                    // el color que le aplicamos a la textura
                    Color.White,
                    //la rotacion de la textura
                    0,
                    //el origen de la textura
                    Vector2.Zero,
                    //la escala de la textura que se va pintar en pantalla
                    1,
                    //los efectos que le aplicamos a la textura ninguno
                    SpriteEffects.None,
                    //profundidad
                    0);
            }
        }
    }
}
