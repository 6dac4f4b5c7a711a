using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
namespace EngineEspacio
{
    /// <summary>
    /// Player data: name, colour, pad index, type, resources and three technology levels that
    /// stations raise by one each.
    /// </summary>
    public class Jugador
    {
        /// <summary>
        /// Estructura con la que guardamos los datos del jugador, su nombre, color, el indice del jugador
        /// para saber de que mando viene la pulsacion, y el tipo de jugador.
        /// 
        /// Tambien guardamos los datos de la Tecnologia y de los recursos que según evolucionen podran modificar los
        /// parámetros de los objetos que estan bajo su control. 
        /// </summary>
        public enum TipoJugador
        {
            humano,
            xbox
        }
        TipoJugador tipo;
        public TipoJugador Tipo
        {
            get { return tipo; }
            set { tipo = value; }
        }

        string nombre;
        public string Nombre
        {
            get { return nombre; }
            set { nombre = value; }
        }

        Color color;
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Read-only after construction because it decides which pad's input belongs to this
        /// player.
        /// </summary>
        PlayerIndex indiceJugador;
        public PlayerIndex IndiceJugador
        {
            get { return indiceJugador; }
        }

        int creditos;
        public int Creditos
        {
            get { return creditos; }
            set { creditos = value; }
        }

        int metal;
        public int Metal
        {
            get { return metal; }
            set { metal = value; }
        }

        int tecOfensiva;
        public int TecnologiaOfensiva
        {
            get { return tecOfensiva; }
            set { tecOfensiva = value; }
        }

        int tecDefensiva;
        public int TecnologiaDefensiva
        {
            get { return tecDefensiva; }
            set { tecDefensiva = value; }
        }

        int tecVelocidad;
        public int TecnologiaVelocidad
        {
            get { return tecVelocidad; }
            set { tecVelocidad = value; }
        }

        /// <summary>
        /// Every player starts with 10000 credits, 2000 metal and all technology at 0.
        /// </summary>
        public Jugador(string n, PlayerIndex i, Color c, TipoJugador t)
        {
            nombre = n;
            indiceJugador = i;
            color = c;
            tipo = t;
            creditos = 10000;
            metal = 2000;
            tecOfensiva = 0;
            tecDefensiva = 0;
            tecVelocidad = 0;
        }
    }
}
