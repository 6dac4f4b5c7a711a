using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace EngineEspacio
{
    /// <summary>
    /// Esta clase me representa un asteroide.
    /// Me guarda la posicion del asteroide, los enemigos que lo pueblan y los recursos que me da cuando lo ganas.
    /// </summary>
    public class Asteroide
    {
        /// <summary>
        /// Variable con la posicion del asteroide.
        /// </summary>
        private Vector2 posicion;
        /// <summary>
        /// Variable con la textura del asteroide.
        /// </summary>
        private Texture2D textura;

        private Jugador propietario;

        /// <summary>
        /// Variables que representan los recurso del asteroide.
        /// </summary>
        private int metal;
        private int creditos;

        /// <summary>
        /// Variable que representa los enemigos del asteroide.
        /// </summary>
        private List<Unidad> unidadesEnemigas;

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="gr">GestorRecursos con el gestor de reecursos del juego.</param>
        /// <param name="pos">Vector2 con la posicion a la que se quiere meter el asteroide.</param>
        /// <param name="rand">Random con el generador de numeros aleatorios</param>
        public Asteroide(GestorRecursos gr, Vector2 pos, Random rand)
        {
            posicion = pos;
            // Random.Next has an exclusive upper bound, so this rolls 0 to 3 and every case below
            // is reached; a texture is always set.
            int dadoTextura = rand.Next(0, 4);
            switch (dadoTextura)
            {
                case 0:
                    textura = gr.recursosAsteroide.Asteroide1;
                    // Rewards a case does not assign stay 0: case 0 gives only credits and case 1
                    // only metal.
                    creditos = rand.Next(1000, 10000);
                    break;
                case 1:
                    textura = gr.recursosAsteroide.Asteroide2;
                    metal = rand.Next(500, 5000);
                    break;
                case 2:
                    textura = gr.recursosAsteroide.Asteroide3;
                    creditos = rand.Next(800, 8000);
                    metal = rand.Next(300, 3000);
                    break;
                case 3:
                    textura = gr.recursosAsteroide.Asteroide4;
                    // Case 3 can give 0 of both rewards, since both ranges start at 0.
                    creditos = rand.Next(0, 10000);
                    metal = rand.Next(0, 5000);
                    break;
            }
            unidadesEnemigas = new List<Unidad>();
            // From 0 to 3 enemies; with 0 the list stays empty. All enemies on one asteroid share
            // a single type from 0 to 4.
            int cantidadEnemigos = rand.Next(0, 4);
            int tipoEnemigo = rand.Next(0, 5);
            for(int i = 0; i < cantidadEnemigos; i++)
            {
                unidadesEnemigas.Add(Unidad.ObtenerEnemigo(gr, tipoEnemigo));
            }
        }

        #region propiedades
        public Vector2 Posicion
        {
            get { return posicion; }
            set { posicion = value; }
        }
        public Jugador Propietario
        {
            get { return propietario; }
            set { propietario = value; }
        }
        public int Metal { get { return metal; } }
        public int Creditos { get { return creditos; } }
        public List<Unidad> Enemigos { get { return unidadesEnemigas; } set { unidadesEnemigas = value; } }
        #endregion
        #region metodos
        /// <summary>
        /// Metodo con el pintado del asteroide.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // The position is in 64-pixel cells, plus a 10-pixel drop in Y. For example, cell
            // (2,3) draws at (128,202) with layer depth 0.6.
            spriteBatch.Draw( textura, new Vector2(posicion.X * 64, posicion.Y * 64 + 10), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None,.6f);
        }
        #endregion
    }
}
