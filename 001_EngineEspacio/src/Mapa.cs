using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace EngineEspacio
{
    /// <summary>
    /// Minimap panel that slides in from the right edge and back out, drawing the board cells as
    /// coloured rectangles.
    /// </summary>
    class Mapa
    {
        /// <summary>
        /// Estructura del Mapa usada como botón que despliega un mapa, que es una replica de la estrutura del tablero
        /// que funciona como apoyo al jugador para manejar las unidades de manera mas eficiente para incrementar las 
        /// probabilidades de victoria.
        /// 
        /// También recoge el efecto de animación de cargar o descargar dependiendo del if del estado
        /// </summary>
        static Vector2 posicion = new Vector2(1280, 76);

        public enum Estado
        {
            cargando,
            descargando,
            parado,
            terminado
        }
        /// <summary>
        /// The panel begins idle.
        /// </summary>
        Estado estado = Estado.parado;
        public Estado EstadoMapa
        {
            get { return estado; }
            set { estado = value; }
        }
        /// <summary>
        /// Milliseconds gathered between steps; the panel only moves once more than 60 have passed.
        /// </summary>
        int timeSinceLastUpdate;
        Vector2 posfinal;
        Texture2D mapa, fondo;

        public Mapa(GestorRecursos gr)
        {
            mapa = gr.recursosMenu.MenuBlanco;
            fondo = gr.recursosMenu.FondoMapa;
        }

        /// <summary>
        /// simple animación de carga y descarga a pestaña, cuando se pulse el botón el mapa ira apareciendo por la parte derecha y 
        /// ocupandola, y cuando se vuelva a pulsar ira desapareciendo hacia la parte derecha, todo distancia/tiempo transcurrido.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (estado == Estado.cargando)
            {
                timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;
                if (timeSinceLastUpdate > 60)
                {
                    posicion.X -= timeSinceLastUpdate;
                    timeSinceLastUpdate = 0;
                }
                // Clamped to 128 so the last step cannot overshoot; it returns to idle.
                if (posicion.X < 128)
                {
                    posicion.X = 128;
                    estado = Estado.parado;
                }
            }
            if (estado == Estado.descargando)
            {
                timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;
                if (timeSinceLastUpdate > 60)
                {
                    posicion.X += timeSinceLastUpdate;
                    timeSinceLastUpdate = 0;
                }
                // Clamped to 1280 (fully off screen); terminado tells the caller it has closed.
                if (posicion.X > 1280)
                {
                    posicion.X = 1280;
                    estado = Estado.terminado;
                }
            }
        }

        /// <summary>
        /// Mediante los datos del tablero de partida, pinta el tablero en modo mini directamente desde texturas para no aplicar ningun 
        /// coste de recursos, un ejemplo para un tablero 9x9 sería 800/9 y 400/9 para pintar tanto planetas , estaciones espaciales,
        /// el selector del tablero y las unidades
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Partida.TipoCasilla[,] tablero, Vector2 tamañoTablero, Vector2 posicionSelector)
        {
            int anchura, altura;
            anchura = (int)(800 / tamañoTablero.X);
            altura = (int)(400 / tamañoTablero.Y);
            // The grid starts 36,74 inside the panel background.
            posfinal = posicion + new Vector2(36, 74);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
            spriteBatch.Draw(fondo, posicion, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.2f);
            for (int x = 0; x < tamañoTablero.X; x++)
            {
                for (int y = 0; y < tamañoTablero.Y; y++)
                {
                    switch (tablero[x, y])
                    {
                        case Partida.TipoCasilla.agujeroNegro:
                            // Black holes are drawn as a 5x5-cell square centred on their cell,
                            // which is why the origin moves back two cells.
                            spriteBatch.Draw(mapa, new Vector2((x - 2) * anchura, (y - 2) * altura) + posfinal, new Rectangle(0, 0, anchura * 5, altura * 5), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.19f);
                            break;
                        case Partida.TipoCasilla.asteroide:
                            // The source rectangle sets the rectangle size and assumes the texture
                            // is at least as large as the drawn area.
                            spriteBatch.Draw(mapa, new Vector2(x * anchura, y * altura) + posfinal, new Rectangle(0, 0, anchura, altura), Color.Gray, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.1f);
                            break;
                        case Partida.TipoCasilla.estacion:
                            spriteBatch.Draw(mapa, new Vector2(x * anchura, y * altura) + posfinal, new Rectangle(0, 0, anchura, altura), Color.Goldenrod, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.1f);
                            break;
                        case Partida.TipoCasilla.planeta:
                            // Planets fill 2x2 cells from their own cell at depth 0.19, behind
                            // single cells at 0.1.
                            spriteBatch.Draw(mapa, new Vector2(x * anchura, y * altura) + posfinal, new Rectangle(0, 0, anchura * 2, altura * 2), new Color(0, 255, 0), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.19f);
                            break;
                        case Partida.TipoCasilla.unidad:
                            spriteBatch.Draw(mapa, new Vector2(x * anchura, y * altura) + posfinal, new Rectangle(0, 0, anchura, altura), Color.Red, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.1f);
                            break;
                        case Partida.TipoCasilla.unidadestacion:
                            spriteBatch.Draw(mapa, new Vector2(x * anchura, y * altura) + posfinal, new Rectangle(0, 0, anchura, altura), Color.Red, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.1f);
                            break;
                        case Partida.TipoCasilla.unidadplaneta:
                            spriteBatch.Draw(mapa, new Vector2(x * anchura, y * altura) + posfinal, new Rectangle(0, 0, anchura * 2, altura * 2), new Color(0, 255, 0), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.19f);
                            // The unit on a planet is moved half a cell right and down so it stays
                            // visible over the planet.
                            spriteBatch.Draw(mapa, new Vector2(x * anchura, y * altura) + posfinal + new Vector2(800 / tamañoTablero.X / 2, 400 / tamañoTablero.Y / 2), new Rectangle(0, 0, anchura, altura), Color.Red, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.1f);
                            break;
                    }
                }
            }
            // Drawn last with no depth, so the selector appears over the cells.
            spriteBatch.Draw(mapa, new Vector2((int)posicionSelector.X * anchura, (int)posicionSelector.Y * altura) + posfinal, new Rectangle(0, 0, anchura, altura), Color.HotPink);
            spriteBatch.End();
        }
    }
}
