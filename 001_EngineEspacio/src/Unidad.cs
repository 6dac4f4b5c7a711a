using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EngineEspacio
{
    /// <summary>
    /// A ship of a player, or an alien group: its type and stats, its cell on the map and on the
    /// battle board, and the two texture layers it is drawn with.
    /// </summary>
    public class Unidad
    {
        /// <summary>
        /// Tipos de unidad en el orden de la rejilla de la fabrica del planeta (casillas 0 a 12),
        /// despues los cinco grupos alienigenas. Los nombres que usa el juego son alias.
        /// </summary>
        public enum TipoUnidad
        {
            Normal,
            Ofensivo,
            OfensivoN1,
            OfensivoN2,
            OfensivoN3,
            Defensivo,
            DefensivoN1,
            DefensivoN2,
            DefensivoN3,
            Rapido,
            RapidoN1,
            RapidoN2,
            RapidoN3,
            Alien1,
            Alien2,
            Alien3,
            Alien4,
            Alien5,
            NAVE1 = Normal,
            BerserkImpioILogico_Mejorado = RapidoN3,
            Explorador = Normal,
            Celebro = Defensivo,
            Centauro = Rapido,
            Crematorio = Ofensivo,
            Hacha = Ofensivo,
            Mortangs = Defensivo
        }

        public enum EstadoUnidad { Parada, Moviendo, Atacando }

        TipoUnidad tipo;
        public TipoUnidad Tipo
        {
            get { return tipo; }
        }

        Jugador propietario;
        public Jugador Propietario
        {
            get { return propietario; }
            set { propietario = value; }
        }

        int ataqueDIS, ataqueCAC, blindaje, velocidad;
        public int AtaqueDIS { get { return ataqueDIS; } }
        public int AtaqueCAC { get { return ataqueCAC; } }
        public int Blindaje { get { return blindaje; } }
        /// <summary>
        /// Alcance de movimiento en casillas del tablero de batalla.
        /// </summary>
        public int Velocidad { get { return velocidad; } }

        int vida;
        public int Vida
        {
            get { return vida; }
            set { vida = value; }
        }

        /// <summary>
        /// Casillas que le quedan por mover en el mapa este turno.
        /// </summary>
        int movimientoRestante;
        public int MovimientoRestante
        {
            get { return movimientoRestante; }
            set { movimientoRestante = value; }
        }

        Vector2 posicionEXT, posicionBAT, desfasePlaneta;
        public Vector2 PosicionEXT { get { return posicionEXT; } set { posicionEXT = value; } }
        public Vector2 PosicionBAT { get { return posicionBAT; } set { posicionBAT = value; } }
        /// <summary>
        /// Desfase en pixeles mientras la unidad esta en un planeta (32) o fuera (0).
        /// </summary>
        public Vector2 DesfasePlaneta { get { return desfasePlaneta; } set { desfasePlaneta = value; } }

        EstadoUnidad estado;
        public EstadoUnidad Estado { get { return estado; } set { estado = value; } }

        bool entrarBatalla, ataqueUsado, movimientoUsadoBatalla;
        public bool EntrarBatalla { get { return entrarBatalla; } set { entrarBatalla = value; } }
        public bool AtaqueUsado { get { return ataqueUsado; } set { ataqueUsado = value; } }
        public bool MovimientoUsadoBatalla { get { return movimientoUsadoBatalla; } set { movimientoUsadoBatalla = value; } }

        Texture2D texturaColor, texturaBase;
        public Texture2D TexturaColor { get { return texturaColor; } }
        public Texture2D TexturaBase { get { return texturaBase; } }

        /// <summary>
        /// Las texturas se dibujan con volteo horizontal cuando la unidad mira a la izquierda,
        /// una orientacion para la batalla y otra para el mapa.
        /// </summary>
        SpriteEffects efectoBatalla, efectoEspacio;

        private Unidad(TipoUnidad t, Jugador j, Texture2D color, Texture2D tBase, int dis, int cac, int bli, int vel)
        {
            tipo = t;
            propietario = j;
            texturaColor = color;
            texturaBase = tBase;
            ataqueDIS = dis;
            ataqueCAC = cac;
            blindaje = bli;
            velocidad = vel;
            vida = 100;
            movimientoRestante = 5;
            estado = EstadoUnidad.Parada;
        }

        /// <summary>
        /// Nueva unidad del tipo dado para el jugador dado, con las estadisticas de su tipo.
        /// Los niveles N1 a N3 cuestan mas en la fabrica y crecen con el nivel.
        /// </summary>
        public static Unidad ObtenerTipoBase(GestorRecursos gr, TipoUnidad t, Jugador j)
        {
            RecursosUnidad r = gr.recursosUnidad;
            switch (t)
            {
                case TipoUnidad.Ofensivo: return new Unidad(t, j, r.OfensivoColor, r.OfensivoNoColor, 5, 5, 2, 3);
                case TipoUnidad.OfensivoN1: return new Unidad(t, j, r.OfensivoN1C, r.OfensivoN1NC, 6, 6, 2, 3);
                case TipoUnidad.OfensivoN2: return new Unidad(t, j, r.OfensivoN2C, r.OfensivoN2NC, 7, 7, 2, 4);
                case TipoUnidad.OfensivoN3: return new Unidad(t, j, r.OfensivoN3C, r.OfensivoN3NC, 8, 8, 3, 4);
                case TipoUnidad.Defensivo: return new Unidad(t, j, r.DefensivoColor, r.DefensivoNoColor, 5, 3, 3, 3);
                case TipoUnidad.DefensivoN1: return new Unidad(t, j, r.DefensivoN1C, r.DefensivoN1NC, 6, 4, 3, 3);
                case TipoUnidad.DefensivoN2: return new Unidad(t, j, r.DefensivoN2C, r.DefensivoN2NC, 7, 4, 4, 3);
                case TipoUnidad.DefensivoN3: return new Unidad(t, j, r.DefensivoN3C, r.DefensivoN3NC, 8, 5, 4, 4);
                case TipoUnidad.Rapido: return new Unidad(t, j, r.RapidoColor, r.RapidoNoColor, 4, 4, 2, 4);
                case TipoUnidad.RapidoN1: return new Unidad(t, j, r.RapidoN1C, r.RapidoN1NC, 5, 5, 2, 5);
                case TipoUnidad.RapidoN2: return new Unidad(t, j, r.RapidoN2C, r.RapidoN2NC, 5, 5, 3, 5);
                case TipoUnidad.RapidoN3: return new Unidad(t, j, r.RapidoN3C, r.RapidoN3NC, 6, 6, 3, 6);
                default: return new Unidad(TipoUnidad.Normal, j, r.NormalColor, r.NormalNoColor, 4, 4, 2, 3);
            }
        }

        /// <summary>
        /// Grupo alienigena 0 a 4, sin propietario: la partida se lo da a la CPU. La capa que se
        /// tine es la textura en blanco y el grupo se dibuja sin tinte.
        /// </summary>
        public static Unidad ObtenerEnemigo(GestorRecursos gr, int n)
        {
            RecursosUnidad r = gr.recursosUnidad;
            Texture2D[] grupos = { r.Enemigo1, r.Enemigo2, r.Enemigo3, r.Enemigo4, r.Enemigo5 };
            return new Unidad(TipoUnidad.Alien1 + n, null, r.EnemigoBase, grupos[n], 3 + n / 2, 4 + n / 2, 2 + n / 3, 3 + n / 3);
        }

        /// <summary>
        /// Resta el daño a la vida; devuelve true cuando la unidad queda destruida.
        /// </summary>
        public bool Dañar(int daño)
        {
            vida -= daño;
            if (vida <= 0)
            {
                vida = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Avanza PosicionBAT hacia la casilla destino a 5 casillas por segundo; devuelve true
        /// cuando la unidad esta en ella.
        /// </summary>
        public bool Mover(Vector2 destino, GameTime gameTime)
        {
            Vector2 resto = destino - posicionBAT;
            float paso = gameTime.ElapsedGameTime.Milliseconds / 200f;
            if (resto.Length() <= paso)
            {
                posicionBAT = destino;
                return true;
            }
            posicionBAT += Vector2.Normalize(resto) * paso;
            return false;
        }

        public void MirarDerecha() { efectoBatalla = SpriteEffects.None; }
        public void MirarIzquierda() { efectoBatalla = SpriteEffects.FlipHorizontally; }
        public void MirarDerechaEspacio() { efectoEspacio = SpriteEffects.None; }
        public void MirarIzquierdaEspacio() { efectoEspacio = SpriteEffects.FlipHorizontally; }

        /// <summary>
        /// Dibuja las dos capas escaladas a un ancho dado: la capa de color con el color del
        /// propietario justo delante de la base, como en EstacionEspacial.
        /// </summary>
        private void Dibujar(SpriteBatch spriteBatch, Vector2 pos, float ancho, SpriteEffects efecto, float profundidad)
        {
            Color color = propietario != null ? propietario.Color : Color.White;
            spriteBatch.Draw(texturaColor, pos, null, color, 0f, Vector2.Zero, ancho / texturaColor.Width, efecto, profundidad - 0.001f);
            spriteBatch.Draw(texturaBase, pos, null, Color.White, 0f, Vector2.Zero, ancho / texturaBase.Width, efecto, profundidad);
        }

        /// <summary>
        /// En el mapa: casillas de 64 pixeles mas el desfase del planeta, delante de planetas y
        /// estaciones.
        /// </summary>
        public void DrawExterior(SpriteBatch spriteBatch)
        {
            Dibujar(spriteBatch, posicionEXT * 64 + desfasePlaneta, 64, efectoEspacio, 0.5f);
        }

        /// <summary>
        /// En el tablero de batalla: casilla x*128, y*90, con la profundidad de su fila.
        /// </summary>
        public void DrawBatalla(SpriteBatch spriteBatch)
        {
            Dibujar(spriteBatch, new Vector2(posicionBAT.X * Batalla.anchuraCasilla, posicionBAT.Y * Batalla.alturaCasilla), Batalla.anchuraCasilla, efectoBatalla, 0.800f - posicionBAT.Y * 0.01f);
        }

        public void DibujarCaraMiniatura(SpriteBatch spriteBatch, Vector2 pos)
        {
            Dibujar(spriteBatch, pos, 64, SpriteEffects.None, 0.5f);
        }

        public void DibujarCaraMiniaturaBatalla(SpriteBatch spriteBatch, Vector2 pos)
        {
            Dibujar(spriteBatch, pos, 38, SpriteEffects.None, 0.85f);
        }

        public void DibujarUnidadMiniatura(SpriteBatch spriteBatch, Vector2 pos)
        {
            Dibujar(spriteBatch, pos, 64, SpriteEffects.None, 0.5f);
        }
    }
}
