using System.Collections.Generic;
using Microsoft.Xna.Framework.Media;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace EngineEspacio
{
    /// <summary>
    /// Recursos relacionados con los planetas, de momento no se usa para todos
    /// </summary>
    public class RecursosPlaneta
    {
        #region Atributos
        public Texture2D PlanetaSelectorUnidades;
        public Texture2D PlanetaInterrogante;

        public Texture2D PlanetaCreditosFondo;
        public Texture2D PlanetaCreditosPlaneta;
        public Texture2D PlanetaMetalFondo;
        public Texture2D PlanetaMetalPlaneta;
        public Texture2D PlanetaTecnologiaFondo;
        public Texture2D PlanetaTecnologiaPlaneta;
        public Texture2D SateliteColor;
        public Texture2D SateliteNoColor;

        public Texture2D BancoColor;
        public Texture2D LaboratorioColor;
        public Texture2D MinaColor;
        public Texture2D TallerColor;
        public Texture2D FabricaColor;

        public Texture2D BancoNoColor;
        public Texture2D LaboratorioNoColor;
        public Texture2D MinaNoColor;
        public Texture2D TallerNoColor;
        public Texture2D FabricaNoColor;

        public Texture2D BancoHolograma;
        public Texture2D LaboratorioHolograma;
        public Texture2D MinaHolograma;
        public Texture2D TallerHolograma;
        public Texture2D FabricaHolograma;

        public Texture2D BancoMenu;
        
        //laboratorio tiene varios menus porque son sensibles al nivel del laboratorio 
        public Texture2D LaboratorioMenu;
        public Texture2D LaboratorioMenu2;

        public Texture2D MinaMenu;
        public Texture2D TallerMenu;
        public Texture2D TallerMenu2;
        public Texture2D TallerUnitInNo;       
        public Texture2D TallerLevel0;

        public Texture2D FabricaMenu;
        public Texture2D FabricaMenu2;
        public Texture2D FabricaUnitIn;
        #endregion

        /// <summary>
        /// Loads every texture at once. A missing content path throws here and stops construction.
        /// </summary>
        public RecursosPlaneta(Game g)
        {        
            //carga de assets Planetas
            PlanetaCreditosFondo = g.Content.Load<Texture2D>("Planetas/RecursoCredito/fondo");
            PlanetaCreditosPlaneta = g.Content.Load<Texture2D>("Planetas/RecursoCredito/planeta");

            PlanetaMetalFondo = g.Content.Load<Texture2D>("Planetas/RecursoMetal/fondo");
            PlanetaMetalPlaneta = g.Content.Load<Texture2D>("Planetas/RecursoMetal/planeta");

            PlanetaTecnologiaFondo = g.Content.Load<Texture2D>("Planetas/RecursoTecnologia/fondo");
            PlanetaTecnologiaPlaneta = g.Content.Load<Texture2D>("Planetas/RecursoTecnologia/planeta");

            //carga de assets Edificios
            // banco
            BancoColor = g.Content.Load<Texture2D>("Planetas/Edificios/Banco/bancoC");
            BancoNoColor = g.Content.Load<Texture2D>("Planetas/Edificios/Banco/bancoNC");
            BancoHolograma = g.Content.Load<Texture2D>("Planetas/Edificios/Banco/holograma");
            BancoMenu = g.Content.Load<Texture2D>("Planetas/Edificios/Banco/bancoM");

            // laboratorio 
            LaboratorioColor = g.Content.Load<Texture2D>("Planetas/Edificios/Laboratorio/laboratorioC");
            LaboratorioNoColor = g.Content.Load<Texture2D>("Planetas/Edificios/Laboratorio/laboratorioNC");
            LaboratorioHolograma = g.Content.Load<Texture2D>("Planetas/Edificios/Laboratorio/holograma");
            LaboratorioMenu = g.Content.Load<Texture2D>("Planetas/Edificios/Laboratorio/laboratorioM");
            LaboratorioMenu2 = g.Content.Load<Texture2D>("Planetas/Edificios/Laboratorio/laboratorioM2");

            // mina
            MinaColor = g.Content.Load<Texture2D>("Planetas/Edificios/Mina/minaC");
            MinaNoColor = g.Content.Load<Texture2D>("Planetas/Edificios/Mina/minaNC");
            MinaHolograma = g.Content.Load<Texture2D>("Planetas/Edificios/Mina/holograma");
            MinaMenu = g.Content.Load<Texture2D>("Planetas/Edificios/Mina/minaM");

            // taller 
            TallerColor = g.Content.Load<Texture2D>("Planetas/Edificios/Taller/tallerC");
            TallerNoColor = g.Content.Load<Texture2D>("Planetas/Edificios/Taller/tallerNC");
            TallerHolograma = g.Content.Load<Texture2D>("Planetas/Edificios/Taller/holograma");
            TallerMenu = g.Content.Load<Texture2D>("Planetas/Edificios/Taller/tallerM");
            TallerMenu2 = g.Content.Load<Texture2D>("Planetas/Edificios/Taller/tallerM2");
            TallerUnitInNo = g.Content.Load<Texture2D>("Planetas/Edificios/Taller/tallerNoUnit");
            TallerLevel0 = g.Content.Load<Texture2D>("Planetas/Edificios/Taller/taller0");

            // fabrica 
            FabricaColor = g.Content.Load<Texture2D>("Planetas/Edificios/Fabrica/fabricaC");
            FabricaNoColor = g.Content.Load<Texture2D>("Planetas/Edificios/Fabrica/fabricaNC");
            FabricaHolograma = g.Content.Load<Texture2D>("Planetas/Edificios/Fabrica/holograma");
            FabricaMenu = g.Content.Load<Texture2D>("Planetas/Edificios/Fabrica/fabricaM");
            FabricaMenu2 = g.Content.Load<Texture2D>("Planetas/Edificios/Fabrica/fabricaM2");
            FabricaUnitIn = g.Content.Load<Texture2D>("Planetas/Edificios/Fabrica/fabricaUnit");


            SateliteColor = g.Content.Load<Texture2D>("Planetas/Satelite/sateliteC");
            SateliteNoColor = g.Content.Load<Texture2D>("Planetas/Satelite/sateliteNC");

            PlanetaSelectorUnidades = g.Content.Load<Texture2D>("Planetas/Varios/selectorPlanetaUnidades");
            PlanetaInterrogante = g.Content.Load<Texture2D>("Planetas/Varios/interrogante");

        }
    }

    /// <summary>
    /// Selector Espacio que contiene una posición, una posición anterior, un tope, una textura pequeña y otra grande, también tiene un jugador que lo propietario
    /// Cambia su posición aplicando el gamePad tambien libre
    /// </summary>
    public class SelectorEspacio
    {
        #region atributos
        private Vector2 posicion;
        private Vector2 posicionAnterior;

        private Vector2 limite; // el tope que vale tanto vertical como horizontalmente
        private int tamaño; //el tamaño de la textura en memoria

        private Texture2D texturaPequeña; //textura que usarà si el mapa es grande
        private Texture2D texturaGrande; //textura que usará si el mapa es pequeño

        private Jugador jugador; //jugador propietario del selector, hereda el color del jugador
        private GamePadState pad; //el pad que manejara el jugador que poya el selector


        private int timeSinceLastUpdate; 
        #endregion
        public Vector2 Posicion { get => posicion; set => posicion = value; }
        public Vector2 PosicionAnterior { get => posicionAnterior; set => posicionAnterior = value; }
        public Jugador Propietario { get => jugador; set => jugador = value; }

        /// <summary>
        /// Only PlayerIndex.One is read here, whatever pad later drives the selector.
        /// </summary>
        public SelectorEspacio(Texture2D tp, Texture2D tg, Vector2 max)
        {
            pad = GamePad.GetState(PlayerIndex.One);
            posicion = Vector2.Zero;
            limite = max;
            // The cell size is taken from the small texture and used for both draws, so the large
            // texture is drawn on the same grid.
            tamaño = tp.Width;
            texturaPequeña = tp;
            texturaGrande = tg;
            timeSinceLastUpdate = 0;
        }

        /// <summary>
        /// Establece la posición del selecto
        /// </summary>
        /// <param name="pos"></param>
        public void Especificar(Vector2 pos)
        {
            posicion = pos;
        }

        /// <summary>
        /// Pinta el selector en la posición y color del jugador a partir de la textura pequeña
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void DrawPequeño(SpriteBatch spriteBatch)
        {
            // Position is in cells and is multiplied by the cell size. Cell (3,2) with size 32 is
            // drawn at (96,64). It throws if Propietario was never set.
            spriteBatch.Draw(this.texturaPequeña, new Vector2(posicion.X * tamaño, posicion.Y * tamaño), null, jugador.Color, 0, Vector2.Zero, 1, SpriteEffects.None, 0.7f);
        }

        /// <summary>
        /// Pinta el selector en la posición y color del jugador a partir de la textura grande
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void DrawGrande(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(this.texturaGrande, new Vector2(posicion.X * tamaño, posicion.Y * tamaño), null, jugador.Color, 0, Vector2.Zero, 1, SpriteEffects.None, 0.7f);
        }

        /// <summary>
        /// UpdateLibre, es otra posiblidad de actualizar el selector en partidas multijugador,
        /// con una rápidez especificada
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="pad"></param>
        /// <param name="indice"></param>
        public void UpdateLibre(GameTime gameTime, GamePadState pad, PlayerIndex indice)
        {
            timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;
            // It is refreshed on every frame even without a step, so it only differs from the
            // current position on the frame a step happens.
            posicionAnterior = posicion;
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
                    // Valid cells run from 0 to limite - 1. With a limit of 10 the last reachable
                    // row is 9.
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
                // The counter resets after the check window even if no button was pressed, so the
                // first press may wait up to 100 ms.
                timeSinceLastUpdate = 0;
            }

        }

        /// <summary>
        /// Actualiza la posición del selector a partir del pad y el índice especificados,
        /// el pad guarda los botones pulsados en el frame anterior 
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="pad"></param>
        /// <param name="indice"></param>
        public void UpdateMov(GameTime gameTime, GamePadState pad, PlayerIndex indice)
        {
            posicionAnterior = posicion;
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
            // This only overwrites the parameter copy. The caller's previous-frame state and the
            // field are left unchanged.
            pad = GamePad.GetState(PlayerIndex.One);
        }
    }

    /// <summary>
    /// Gestor Turnos para controlar los turnos de los jugadores, les añade una lista jugadores
    /// y controla quien es el siguiente, el anterior y en que turno están.
    /// </summary>
    public class GestorTurnos
    {
        /// <summary>
        /// Lista de jugadores de la partida
        /// </summary>
        private List<Jugador> jugadores;

        /// <summary>
        /// Jugador al que le toca jugar, el que tenga el turno
        /// </summary>
        private Jugador jugadorActual;

        /// <summary>
        /// Jugador que jugó antes que el actualmente
        /// </summary>
        private Jugador jugadorAnterior;

        /// <summary>
        /// Número global de turnos en la partida.
        /// Instanciado en 1
        /// </summary>
        private int numeroTurno;
        /// <summary>
        /// Setting the list restarts the rotation: the first player takes the turn, there is no
        /// previous player and the count returns to 1. An empty list leaves the current player
        /// unchanged, and a null list throws.
        /// </summary>
        public List<Jugador> Jugadores
        {
            get
            {
                return jugadores;
            }
            set
            {
                jugadores = value;
                foreach (Jugador j in jugadores)
                {
                    jugadorActual = j;
                    break;
                }
                jugadorAnterior = null;
                numeroTurno = 1;
            }
        }

        public int NumeroTurno
        {
            get
            {
                return numeroTurno;
            }
        }

        /// <summary>
        /// The count stays 0 until Jugadores is set, and PasarTurno throws while the list is null.
        /// </summary>
        public GestorTurnos()
        {
            numeroTurno = 0;
            jugadores = null;
        }

        public Jugador JugadorActual
        {
            get
            {
                return jugadorActual;
            }
        }

        /// <summary>
        /// Pasa el turno al jugador siguiente teniendo en cuenta que hay un turno anterior y que ha aumentado el turno global de la partida.
        /// Actualiza el jugador anterior y el jugador actual con ello
        /// </summary>
        public void PasarTurno()
        {
            bool jugadorActualMuerto = true;
            foreach (Jugador j in jugadores)
            {
                if (j == jugadorActual)
                {
                    jugadorActualMuerto = false;
                    break;
                }
            }

            if (jugadorActualMuerto)//si el jugador actual ya no está en la lista se parte del jugador anterior
            {
                // With no previous player, or none left after it, the turn goes to the first in
                // the list. An empty list keeps the previous player as current.
                jugadorActual = jugadorAnterior;
                if (jugadorAnterior == null)
                {
                    foreach (Jugador j in jugadores) //si no hay jugador anterior se pasa al primero de la lista
                    {
                        jugadorActual = j;
                        break;
                    }
                }
                else
                {
                    // If the previous player was also removed, nothing matches, the current player
                    // stays as the previous one and the fallback below picks the first in the
                    // list.
                    bool b = false; //si hay jugador anterior, se busca el siguiente a él
                    foreach (Jugador j in jugadores)
                    {
                        if (b)
                        {
                            jugadorActual = j;
                            break;
                        }
                        if (j == jugadorAnterior)
                        {
                            b = true;
                        }
                    }
                    // In this branch the previous player is not updated; it still names the player
                    // the search started from. When the rotation wraps to the start the turn count
                    // increases.
                    if (jugadorActual == jugadorAnterior)//si al buscar el siguiente no hay más que salen de la lista, el siguiente es el primero de la lista, pero como hemos eliminado el que estaba al principio,
                                                         //el nuevo primero es el de más arriba de los antiguos segundos.
                    {
                        foreach (Jugador j in jugadores)
                        {
                            jugadorActual = j;
                            this.numeroTurno++;
                            break;
                        }
                    }
                }
            }
            else//En caso de que el jugador actual siga vivo se pasa el turno y se actualiza el anterior y el actual.
            {
                bool b = false; //se pone el boleano a false y se empiezan a recorrer los jugadores
                bool x = false; // el boleano x pretende controlar si después de que b == true, se ha actualizado el jugador actual o no, ya que no se encontrará a true en el bucle foreach
                // With the list [A,B,C] and B current, the turn goes to C. With C current nobody
                // follows, so the loop below wraps to A.
                foreach (Jugador j in jugadores)
                {
                    if (b)// si b está a true significa que el jugador anterior era el actual y por lo tanto el jugador actual es el que cumple este if
                    {
                        jugadorAnterior = jugadorActual;
                        jugadorActual = j;
                        x = true;
                        break;
                    }
                    if (j == jugadorActual) // b se pone a true cuando el jugador de la lista es igual al actual.
                    {
                        b = true;
                    }
                }

                // The global turn only grows when the rotation wraps back to the first player in
                // the list.
                if (!x) // en caso de que x siga a false, significa que el jugador actual es el último de la lista, por lo tanto el siguiente es el primero y el número de turno debe aumentar
                {
                    foreach (Jugador j in jugadores)
                    {
                        jugadorAnterior = jugadorActual;
                        jugadorActual = j;
                        this.numeroTurno++;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gestor recursos que une toda la gestión de texturas en una sola clase, con todos los recursos de las texturas necesarias en objetos a parte
    /// </summary>
    public class GestorRecursos
    {
        public RecursosPlaneta recursosPlaneta; //objeto recursosPlaneta que contiene todas las texturas de Planetas
        public RecursosUnidad recursosUnidad; //objeto recursosUnidad que contiene todas las texturas de Unidades
        public RecursosAsteroide recursosAsteroide; //objeto recursosAsteroide que contiene todas las texturas de Asteroides
        public RecursosFuentes recursosFuentes; //objeto recursosFuentes que contiene todas las Fuentes
        public RecursosMenu recursosMenu; //objeto recursosMenu que contiene todas las texturas de Menu
        public RecursosPartida recursosPartida; //objeto recursosPartida que contiene todas las texturas de Partida
        public RecursosEstacionEspacial recursosEstacionEspacial;// objeto que contiene las texturas de la estación espacial 
        public RecursosAgujeroNegro recursosAgujeroNegro; //objeto recursosAgujeroNegro que contiene todas las texturas de Agujero Negro
        public RecursosMando recursosMando;// objeto que contiene las texturas de la selección del tipo de mando

        public RecursosSonido recursosSonido;// objeto que contiene los recursos de sonido de las partidas/menu
        /// <summary>
        /// Builds every resource group in order. A load failure in any of them stops the whole
        /// manager from being created.
        /// </summary>
        public GestorRecursos(Game game)
        {
            recursosPlaneta = new RecursosPlaneta(game);
            recursosUnidad = new RecursosUnidad(game);
            recursosAsteroide = new RecursosAsteroide(game);
            recursosFuentes = new RecursosFuentes(game);
            recursosMenu = new RecursosMenu(game);
            recursosPartida = new RecursosPartida(game);
            recursosEstacionEspacial = new RecursosEstacionEspacial(game);
            recursosAgujeroNegro = new RecursosAgujeroNegro(game);
            recursosMando = new RecursosMando(game);
            recursosSonido = new RecursosSonido(game);
        }
    }

    /// <summary>
    /// Fondo y música de la batalla, elegidos según el lugar donde se libra
    /// </summary>
    class FondoBatalla
    {
        //declaración de texturas y música
        private Texture2D fondo;
        private Song sonido;
        /// <summary>
        /// Constructor para seleccionar que asset utilizar y que canción poner.
        /// </summary>
        /// <param name="gr"></param>
        /// <param name="localizacion"></param>
        public FondoBatalla(GestorRecursos gr, int localizacion)
        {
            // The defaults cover location 0 and any value without a case.
            fondo = gr.recursosPartida.BatallaFondo;
            sonido = gr.recursosSonido.Batalla1;
            switch (localizacion) //depeniendo de la partida se eligen distintos assets
            {
                default:
                    break;
                case 1:
                    fondo = gr.recursosAsteroide.FondoAsteroide;
                    sonido = gr.recursosSonido.Batalla3;
                    break;
                case 2:
                    fondo = gr.recursosPartida.BatallaFondoPlanetaCreditos;
                    sonido = gr.recursosSonido.Batalla2;
                    break;
                case 3:
                    fondo = gr.recursosPartida.BatallaFondoPlanetaMetal;
                    sonido = gr.recursosSonido.Batalla2;
                    break;
                case 4:
                    fondo = gr.recursosPartida.BatallaFondoPlanetaTecnologia;
                    sonido = gr.recursosSonido.Batalla2;
                    break;
            }
        }

        /// <summary>
        /// Canción de batalla y configuración de esta
        /// </summary>
        public void SonidoFondo()
        {
            MediaPlayer.IsRepeating = true;
            // MediaPlayer clamps volume to the range 0 to 1, so 5 plays at full volume.
            MediaPlayer.Volume = 5;
            MediaPlayer.Play(sonido);
        }

        /// <summary>
        /// Pintar el fondo, lo dibujamos en la posición -128.-72 para que no se pinte sólo en el cuarto de la pantalla, esto se hace con todos los fondos
        /// que no se pintan en la posición 0,0
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Depth 0.99 puts the background behind the other sprites when the batch sorts by
            // depth.
            spriteBatch.Draw(fondo, new Vector2(-128, -72), null, new Color(255, 255, 255, 255), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.99f);
        }
    }


    /// <summary>
    /// Disparo de una unidad durante la batalla, que viaja desde el origen hasta el destino
    /// </summary>
    class DisparoBatalla
    {
        //atributos
        private Texture2D disparo;
        private SoundEffect disparoS;
        private Vector2 posicionOrigen;
        private Vector2 posicionDestino;
        private Vector2 incremento;
        private Vector2 desplazamiento;
        private float escala;
        private int timeSinceLastUpdate;
        private int retardo;
        private bool empezar;
        private bool disparoAcabat;
        public bool DisparoAcabat { get => disparoAcabat;}

        /// <summary>
        /// Constructora de la clase disparoBatalla para el disparo de las unidades externas, se puede pasar un desplazamiento para poder especificar distintas posiciones del disparo
        /// También se le pasa una textura, un sonido, la posición de los disparos y la escala que tendrán
        /// </summary>
        /// <param name="disp"></param>
        /// <param name="s"></param>
        /// <param name="posO"></param>
        /// <param name="posD"></param>
        /// <param name="d"></param>
        /// <param name="e"></param>
        public DisparoBatalla(Texture2D disp, SoundEffect s, Vector2 posO, Vector2 posD, Vector2 d, float e)
        {
            this.disparo = disp;
            this.disparoS = s;
            this.posicionOrigen = posO;
            this.posicionDestino = posD;
            this.escala = e;
            desplazamiento = d;
            incremento = posicionDestino - posicionOrigen;
            timeSinceLastUpdate = 0;
            retardo = 0;
            empezar = true;
            disparoAcabat = false;
        }

        /// <summary>
        /// Constructora de la clase disparoBatalla parea el disparo de las unidades de la estación espacial,
        /// mismos atributos que la constructora anterior con la excepción de que no tiene desplazamiento pues la parte
        /// de la estación espacial ya lo lleva y el retardo de este para la secuencia de disparos
        /// </summary>
        /// <param name="disp"></param>
        /// <param name="s"></param>
        /// <param name="posO"></param>
        /// <param name="posD"></param>
        /// <param name="desplazamiento"></param>
        /// <param name="e"></param>
        /// <param name="r"></param>
        public DisparoBatalla(Texture2D disp, SoundEffect s, Vector2 posO, Vector2 posD, Vector2 desplazamiento, float e, int r)
        {
            this.disparo = disp;
            this.disparoS = s;
            // The offset is in pixels and is divided by 128 to become cells. An offset of (256,0)
            // moves the shot by 2 cells.
            this.posicionOrigen = posO + desplazamiento / 128; //suma el desplazamiento para poder designar cualquier posición
            this.posicionDestino = posD + desplazamiento / 128;
            this.escala = e;

            incremento = posicionDestino - posicionOrigen;
            timeSinceLastUpdate = 0;
            // The delay lets a sequence of shots fire in turn. The sound plays when the delay
            // ends.
            retardo = r;
            empezar = false;
            disparoAcabat = false;
        }

        /// <summary>
        /// Actualización del disparo, mueve los disparos hasta que estén en la posición designada por las unidades, acabando el disparo
        /// mueve hasta la posición destino si se aleja menos de la diferencia de 0.1
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            if (empezar)
            {
                if (!disparoAcabat)
                {
                    timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;
                    // The step grows with the elapsed time: each frame moves incremento * ms /
                    // 500, about 2% of the path per 10 ms. It snaps to the target within 0.1 cells,
                    // or within this frame's step, so the shot can finish and never passes it.
                    if (MathHelper.Distance(posicionOrigen.X, posicionDestino.X) > MathHelper.Max(0.1f, System.Math.Abs(timeSinceLastUpdate * incremento.X / 500)))
                        posicionOrigen.X += timeSinceLastUpdate * incremento.X / 500;
                    else
                        posicionOrigen.X = posicionDestino.X; //si se aleja menos de 0.1 se cambia la ponsición de X directamente

                    if (MathHelper.Distance(posicionOrigen.Y, posicionDestino.Y) > MathHelper.Max(0.1f, System.Math.Abs(timeSinceLastUpdate * incremento.Y / 500)))
                        posicionOrigen.Y += timeSinceLastUpdate * incremento.Y / 500;
                    else
                        posicionOrigen.Y = posicionDestino.Y; // si se aleja menos de 0.1 se cambia la posición de Y directamente

                    // Exact equality only holds after both axes have snapped.
                    if (posicionOrigen == posicionDestino)//si la posición del disparo es la misma que la posición destino el disparo habrá acabado.
                    {
                        disparoAcabat = true;
                    }
                    timeSinceLastUpdate = 0;
                }
            }
            else
            {
                timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;
                // Only shots built with a delay wait here. The first constructor starts with
                // empezar set and skips this branch.
                if (timeSinceLastUpdate > retardo)//la unidad esperará hasta q el retardo pasado por parámetro se cumpla para empezar a disparar.
                {
                    timeSinceLastUpdate = 0;
                    empezar = true;
                    disparoS.Play();
                }
            }
            
        }

        /// <summary>
        /// Pintar el disparo sólo si el disparo no ha acabado i ya ha llevat el retardo acabado (si lo tiene)
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch)
        {
            if(!disparoAcabat && empezar)
                spriteBatch.Draw(disparo, new Vector2(posicionOrigen.X * Batalla.anchuraCasilla + 64, posicionOrigen.Y * Batalla.alturaCasilla + desplazamiento.Y), null, Color.White, 0, Vector2.Zero, escala, SpriteEffects.None, 0);
        }
    }
}
