/*
 * Runs one match on a grid-based space map for an XNA Framework game. Inicializar fills a
 * cell-type grid (tablero) from the planets, stations, black holes and units it receives and
 * scatters asteroids; after that, Update and Draw are called each frame and both switch on
 * estadoPartida. Input is edge-triggered: each Boto method compares the live gamepad of the
 * selector's owner with a snapshot that Update refreshes last. Moving, capturing, battles handed
 * to Batalla, planet and station interiors, turn passing with black-hole pull and CPU moves, and
 * end-of-match checks all edit the shared lists and tablero, which must keep matching unit
 * positions.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace EngineEspacio
{
    /// <summary>
    /// Holds the whole match state. Inicializar must run before the first Update or Draw, because
    /// tablero, selector, camera and the object lists are only created there.
    /// </summary>
    public class Partida
    {
        /// <summary>
        /// Public flag for pending CPU battles. PasarTurno sets it when a CPU unit moves onto a
        /// cell held by another owner. While it is true, UpdateMovLibre ignores input and opens the
        /// next such battle instead, setting the flag true again each time one is found, so the
        /// scan repeats after that battle ends.
        /// </summary>
        public bool MASBATALLAS;

        /// <summary>
        /// Update and Draw both switch on these values and neither has a branch for off, so once
        /// the end screen sets off the match updates and draws nothing. Each state also decides
        /// which Update helper reads the gamepad.
        /// </summary>
        public enum EstadoPartida { movLibre, movUnidad, modoPlaneta , modoAsteroide, modoEstacion, modoMapa, modoPremioAsteroide, seleccionBatalla, modoBatalla, modoPasTurno, modoTerminado, off };
        
        /// <summary>
        /// Chooses the enemy spawn period in Inicializar and the win rule in ComprobarFinalPartida.
        /// </summary>
        public enum TipoPartida { singlePlayer, multiPlayer };
       
        /// <summary>
        /// The values that combine unidad with planeta or estacion mark a unit standing on a planet
        /// or station cell; ResetPosicion turns them back into the bare value when the unit leaves.
        /// A planet marks only its top-left anchor cell, even though it is drawn over 2x2 cells.
        /// </summary>
        public enum TipoCasilla { libre, unidad, unidadplaneta, planeta, asteroide, estacion, unidadestacion, agujeroNegro };

        /// <summary>
        /// Cell size in pixels. Camera centring multiplies a cell coordinate by the negated size
        /// and adds (400, 300), so cell (10, 4) gives camera position (-240, 44).
        /// </summary>
        public static int alturaCasilla = 64;
        public static int anchuraCasilla = 64;
        public static int maxMovimiento = 5;

        private TipoPartida tipoPartida;

        /// <summary>
        /// Read only by Draw in modoTerminado: true shows the image of a remaining player, false
        /// shows the CPU image.
        /// </summary>
        bool partidaGanada;
                
        /// <summary>
        /// Filled in the order of gest.Jugadores by Inicializar; Draw compares against these to
        /// pick one of the Player1Win to Player4Win images. Every player after the third is written
        /// into jugador4, so the last of them is the one kept there.
        /// </summary>
        private Jugador jugador1;
        private Jugador jugador2;
        private Jugador jugador3;
        private Jugador jugador4;

        /// <summary>
        /// Asteroid target count, half the shorter board side. PasarTurno uses it again to top the
        /// field back up.
        /// </summary>
        public int numeroAsteroides;
        /// <summary>
        /// Spawn period in turn numbers: PasarTurno adds CPU units when gestor.NumeroTurno is a
        /// multiple of this value.
        /// </summary>
        public int turnosEnemigos;

        /// <summary>
        /// Public state of the match; the private handlers move it between values and Update and
        /// Draw dispatch on it.
        /// </summary>
        public EstadoPartida estadoPartida;
        /// <summary>
        /// Indexed [x, y] with the board size given to Inicializar. Every read casts a Vector2
        /// position to int, so positions must stay whole numbers inside the board.
        /// </summary>
        private TipoCasilla[,] tablero;
        /// <summary>
        /// Board size in cells, kept as a Vector2 and cast to int wherever it is used.
        /// </summary>
        private Vector2 tamañoTablero;

        /// <summary>
        /// Starfield background, rebuilt by Inicializar for each board size.
        /// </summary>
        private FondoEspacio fondo;

        /// <summary>
        /// Overlay opened with X; Draw passes it tablero, the board size and the selector cell.
        /// </summary>
        private Mapa mapa;

        private SpriteFont fuenteMenu;

        /// <summary>
        /// The width of menu fixes the x position of the side panel and the centring of every
        /// pop-up.
        /// </summary>
        private Texture2D menu;
        private Texture2D pasarTurno;
        private Texture2D premioAsteroide;
        private Texture2D seleccionSI;
        private Texture2D seleccionNO;

        /// <summary>
        /// Looping map song and the two selection sounds played by MoverUnidad.
        /// </summary>
        private Song fondoSonido;
        private SoundEffect robot1;
        private SoundEffect robot2;

        /// <summary>
        /// One texture, cut by a source rectangle into the 10-pixel-wide strip used for health
        /// bars.
        /// </summary>
        private Texture2D pixelBlanco;

        /// <summary>
        /// Owns the player list, the current player and the turn number. ComprobarFinalPartida
        /// removes eliminated players from its list.
        /// </summary>
        private GestorTurnos gestor;

        /// <summary>
        /// Player whose turn it is; refreshed from gestor at the end of each PasarTurno.
        /// </summary>
        private Jugador jugadorActual;

        /// <summary>
        /// Created in the constructor with PlayerIndex.One and Color.Gray as arguments. Ownership
        /// is compared by reference, which keeps it distinct from a human on pad one. Inicializar
        /// gives it every ownerless unit and planet, every station and all asteroid guards.
        /// </summary>
        private Jugador jugadorCPU;

        /// <summary>
        /// Every unit on the map outside a battle. UpdateSeleccionBatalla takes fighters out of
        /// this list and UpdateModoBatalla adds the survivors back.
        /// </summary>
        private List<Unidad> listaUnidades;
        /// <summary>
        /// unidadActual is the unit being moved or leading an attack. unidadEnemiga is the
        /// defending unit; it is not set for asteroid battles, which UpdateSeleccionBatalla reads
        /// as having no second side to choose.
        /// </summary>
        private Unidad unidadActual;
        private Unidad unidadEnemiga;

        private Vector2 posicionBatalla;
        /// <summary>
        /// Cell the moving unit started from. It bounds the move distance, is where a cancel
        /// returns the unit, and is the cell cleared from tablero when a move is confirmed.
        /// </summary>
        private Vector2 posicionOriginal;

        private List<Planeta> listaPlanetas;
        /// <summary>
        /// Planet tied to the current action: either the interior being shown, or the planet a
        /// battle is fought over, which sets the arena type and whose owner changes with the
        /// result.
        /// </summary>
        private Planeta planetaActual;

        private List<Asteroide> listaAsteroides;
        /// <summary>
        /// Asteroid being entered. It is kept through the reward screen, because Update and Draw
        /// read its Creditos and Metal there.
        /// </summary>
        private Asteroide asteroideActual;

        private List<EstacionEspacial> listaEstaciones;
        private EstacionEspacial estacionActual;

        private List<AgujeroNegro> listaAgujeros;

        /// <summary>
        /// Grid cursor. Its Propietario decides which pad every Boto method reads, and that is how
        /// control passes between the two sides during battle selection.
        /// </summary>
        private SelectorEspacio selector;

        /// <summary>
        /// Camera whose PosicionActual is set directly to centre on cells; DrawPartida draws
        /// through its Transformacion.
        /// </summary>
        private CameraEspacio camera;

        /// <summary>
        /// Resource holder passed on to the background, the selector, asteroids and spawned enemy
        /// units.
        /// </summary>
        private GestorRecursos gestorRecursos;

        /// <summary>
        /// Batch created in the constructor and reused by every Draw call.
        /// </summary>
        SpriteBatch spriteBatch;

        /// <summary>
        /// Gamepad snapshots from the end of the previous Update, one per PlayerIndex. The Boto
        /// methods compare live state against them so that a press is reported only on the frame it
        /// begins.
        /// </summary>
        GamePadState pad1;
        GamePadState pad2;
        GamePadState pad3;
        GamePadState pad4;

        /// <summary>
        /// Built once in the constructor with a GestorRecursos of its own, then reused for every
        /// battle through Inicializar.
        /// </summary>
        private Batalla batalla;
        /// <summary>
        /// Fighters and the two sides handed to batalla.Inicializar; rebuilt at the start of each
        /// battle.
        /// </summary>
        private List<Unidad> unidadesBatalla;
        private List<Jugador> jugadoresBatalla;
        /// <summary>
        /// Whether each side has confirmed its fighters with Start. Both are reset when the battle
        /// starts.
        /// </summary>
        private bool jugador1seleccionado;
        private bool jugador2seleccionado;
        /// <summary>
        /// Fighters chosen per side. The count starts at 1 for the leading unit, which cannot be
        /// toggled off, so with the cap of 5 a human side can add up to four more.
        /// </summary>
        private int unidadesJugador1 = 1;
        private int unidadesJugador2 = 1;

        /// <summary>
        /// Returns true only on the frame A goes down: the live state of the pad belonging to the
        /// selector's owner must show A pressed while that pad's previous-frame snapshot shows it
        /// released. The switch picks the snapshot that matches the owner's PlayerIndex and falls
        /// back to pad1. Because the snapshots refresh at the end of Update, holding A gives one
        /// true, and two calls in the same frame both see the same press.
        /// </summary>
        private bool BotoA()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            if (GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.A) && padAnter.IsButtonUp(Buttons.A))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same edge test as BotoA, for B; used to cancel a move, close the map or leave the
        /// pass-turn screen.
        /// </summary>
        private bool BotoB()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            if (GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.B) && padAnter.IsButtonUp(Buttons.B))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same edge test for X, which opens the map during free movement.
        /// </summary>
        private bool BotoX()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            if (GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.X) && padAnter.IsButtonUp(Buttons.X))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same edge test for Y, which enters an owned planet or station.
        /// </summary>
        private bool BotoY()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            if (GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.Y) && padAnter.IsButtonUp(Buttons.Y))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same edge test for the right shoulder, which jumps to the current player's next unit.
        /// </summary>
        private bool BotoRB()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            if (GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.RightShoulder) && padAnter.IsButtonUp(Buttons.RightShoulder))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same edge test for the left shoulder, which jumps to the current player's previous unit.
        /// </summary>
        private bool BotoLB()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            if (GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.LeftShoulder) && padAnter.IsButtonUp(Buttons.LeftShoulder))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same edge test for the right trigger read as a digital button; it jumps to the next
        /// owned planet.
        /// </summary>
        private bool BotoRT()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            if (GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.RightTrigger) && padAnter.IsButtonUp(Buttons.RightTrigger))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same edge test for the left trigger, which jumps to the previous owned planet.
        /// </summary>
        private bool BotoLT()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            if (GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.LeftTrigger) && padAnter.IsButtonUp(Buttons.LeftTrigger))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same edge test for pressing the right stick in; UpdatePosCamera uses it to recentre the
        /// camera on the selector.
        /// </summary>
        private bool BotoR()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            if (GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.RightStick) && padAnter.IsButtonUp(Buttons.RightStick))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same edge test for Start, which opens the pass-turn screen in free movement and confirms
        /// a side during battle selection.
        /// </summary>
        private bool BotoStart()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            if (GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.Start) && padAnter.IsButtonUp(Buttons.Start))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same edge test for Back, which surrenders from the pass-turn screen.
        /// </summary>
        private bool BotoBack()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            if (GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.Back) && padAnter.IsButtonUp(Buttons.Back))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when either the D-pad left or the left stick pushed left begins this frame.
        /// Each input is compared with its own button bit in the snapshot, so either one alone is
        /// enough.
        /// </summary>
        private bool BotoLeft()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            GamePadState pad = GamePad.GetState(selector.Propietario.IndiceJugador);
            if (pad.IsButtonDown(Buttons.DPadLeft) && padAnter.IsButtonUp(Buttons.DPadLeft) || GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickLeft) && padAnter.IsButtonUp(Buttons.LeftThumbstickLeft))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as BotoLeft, for the right direction on the D-pad or the left stick.
        /// </summary>
        private bool BotoRight()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            GamePadState pad = GamePad.GetState(selector.Propietario.IndiceJugador);
            if (pad.IsButtonDown(Buttons.DPadRight) && padAnter.IsButtonUp(Buttons.DPadRight) || GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickRight) && padAnter.IsButtonUp(Buttons.LeftThumbstickRight))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as BotoLeft, for up.
        /// </summary>
        private bool BotoUp()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            GamePadState pad = GamePad.GetState(selector.Propietario.IndiceJugador);
            if (pad.IsButtonDown(Buttons.DPadUp) && padAnter.IsButtonUp(Buttons.DPadUp) || GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickUp) && padAnter.IsButtonUp(Buttons.LeftThumbstickUp))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as BotoLeft, for down.
        /// </summary>
        private bool BotoDown()
        {
            GamePadState padAnter = pad1;
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    padAnter = pad1;
                    break;
                case PlayerIndex.Two:
                    padAnter = pad2;
                    break;
                case PlayerIndex.Three:
                    padAnter = pad3;
                    break;
                case PlayerIndex.Four:
                    padAnter = pad4;
                    break;
            }
            GamePadState pad = GamePad.GetState(selector.Propietario.IndiceJugador);
            if (pad.IsButtonDown(Buttons.DPadDown) && padAnter.IsButtonUp(Buttons.DPadDown) || GamePad.GetState(selector.Propietario.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickDown) && padAnter.IsButtonUp(Buttons.LeftThumbstickDown))
            {
                return true;
            }
            return false;
        }

        #region Métodos

        /// <summary>
        /// Manhattan distance in whole cells: each coordinate is truncated to int, and the two axis
        /// gaps are made non-negative and added. For (2, 5) and (6, 3) that is 4 + 2 = 6. Movement
        /// range, asteroid spacing, the battle selection radius and the CPU's choice of target all
        /// use it.
        /// </summary>
        private int Distancia(Vector2 a, Vector2 b)
        {
            int distanciaX = 0;
            int distanciaY = 0;

            distanciaX = (int)a.X - (int)b.X;
            if (distanciaX < 0)
            {
                distanciaX = -distanciaX;
            }

            distanciaY = (int)a.Y - (int)b.Y;
            if (distanciaY < 0)
            {
                distanciaY = -distanciaY;
            }

            return distanciaX + distanciaY;
        }

        #endregion Métodos

        /// <summary>
        /// Loads the textures, font, song and sound effects from the shared GestorRecursos and
        /// builds the map overlay and the Batalla. The board itself is only created later, by
        /// Inicializar.
        /// </summary>
        public Partida(Game g, GestorRecursos gr)
        {
            spriteBatch = new SpriteBatch(g.GraphicsDevice);
            gestorRecursos = gr;
            // The battle receives a new GestorRecursos of its own rather than gr.
            batalla = new Batalla(g, new GestorRecursos(g));
            mapa = new Mapa(gr);
            fuenteMenu = gr.recursosFuentes.TextoLCD;
            menu = gr.recursosMenu.MenuPartida;
            pasarTurno = gr.recursosPartida.PantallaPasarTurno;
            premioAsteroide = gr.recursosPartida.PantallaPremioAsteroide;
            seleccionNO = gr.recursosPartida.EspacioMenuUnidadNoOK;
            seleccionSI = gr.recursosPartida.EspacioMenuUnidadOK;
            fondoSonido = gr.recursosSonido.Espacio;
            robot1 = gr.recursosSonido.RobotSeleccion1;
            robot2 = gr.recursosSonido.RobotSeleccion2;
            pixelBlanco = gr.recursosMenu.MenuBlanco;
            // The CPU player shares PlayerIndex.One with a human on pad one; the code tells them
            // apart only by reference.
            jugadorCPU = new Jugador("Enemy", PlayerIndex.One, Color.Gray, Jugador.TipoJugador.xbox);
        }

        /// <summary>
        /// Resets the match for the given players and map. Null lists become empty ones, while
        /// non-null lists are kept as the same objects, so later changes made here also show up in
        /// the caller's lists. It sets the asteroid count and spawn period, builds tablero from
        /// planets, stations, black holes and then units, places asteroids, snapshots the pads,
        /// centres on the current player's first planet or unit, and starts the song.
        /// </summary>
        public void Inicializar(GestorTurnos gest, List<Planeta> planetas, List<Unidad> unidades, List<EstacionEspacial> estaciones,List<AgujeroNegro> agujeros ,Vector2 tam, TipoPartida tipo) 
        {
            // The background is rebuilt for the new board size.
            fondo = new FondoEspacio(gestorRecursos, tam);
            jugador1 = null;
            jugador2 = null;
            jugador3 = null;
            jugador4 = null;

            //Asignación de jugadores según el indice
            foreach (Jugador j in gest.Jugadores)
            {
                // The first three players fill jugador1 to jugador3; every later one overwrites
                // jugador4.
                if (jugador1 == null)
                {
                    jugador1 = j;
                }
                else if (jugador2 == null)
                {
                    jugador2 = j;
                }
                else if (jugador3 == null)
                {
                    jugador3 = j;
                }
                else
                {
                    jugador4 = j;
                }
            }

            // Half the shorter board side: a 20 x 15 board gives min(20, 15) / 2 = 7 asteroids.
            numeroAsteroides = (int)tam.X;
            if (numeroAsteroides > (int)tam.Y)
            {   numeroAsteroides = (int)tam.Y;   }
            numeroAsteroides /= 2;
            // The 5 is replaced in both cases. Single player spawns every 8 turns, multiplayer
            // every 7 minus the player count, so 3 players give a period of 4.
            turnosEnemigos = 5;

            switch (tipo)
            {
                case TipoPartida.singlePlayer:
                    turnosEnemigos = 8;
                    break;
                case TipoPartida.multiPlayer:
                    turnosEnemigos = 7 - gest.Jugadores.Count;
                    break;
            }

            //Carga de los datos recibidos del alumno
            tablero = new TipoCasilla[(int)tam.X, (int)tam.Y];
            tamañoTablero = tam;
            gestor = gest;
            jugadorActual = gest.JugadorActual;
            if (unidades != null)
            {
                listaUnidades = unidades;
            }
            else
            {
                listaUnidades = new List<Unidad>();
            }
            // Units that arrive without an owner are handed to the CPU, so the ownership
            // comparisons treat them as enemies.
            foreach (Unidad u in listaUnidades)
            {
                if (u.Propietario == null)
                {
                    u.Propietario = jugadorCPU;
                }
            }
            // No unit, planet or station is selected when the match starts.
            unidadActual = null;
            posicionOriginal = Vector2.Zero;
            if (planetas != null)
            {
                listaPlanetas = planetas;
            }
            else
            {
                listaPlanetas = new List<Planeta>();
            }
            foreach (Planeta p in listaPlanetas)
            {
                if (p.Propietario == null)
                {
                    p.Propietario = jugadorCPU;
                }
            }
            planetaActual = null;
            if (agujeros != null)
            {
                listaAgujeros = agujeros;
            }
            else
            {
                listaAgujeros = new List<AgujeroNegro>();
            }
            if (estaciones != null)
            {
                listaEstaciones = estaciones;
                // Every station starts as the CPU's, whatever owner it arrived with.
                foreach (EstacionEspacial e in listaEstaciones)
                {
                    e.Propietario = jugadorCPU;
                }
            }
            else 
            {
                listaEstaciones = new List<EstacionEspacial>();
            }
            estacionActual = null;
            camera = new CameraEspacio((int)tam.X,(int)tam.Y,Partida.alturaCasilla);
            // The selector gets a small and a large cursor texture; DrawPartida uses the large one
            // on planet cells.
            selector = new SelectorEspacio(gestorRecursos.recursosPartida.SelectorEspacioPequeño, gestorRecursos.recursosPartida.SelectorEspacioGrande, tam);
            // Giving the selector the current player makes every Boto method read that player's
            // pad.
            selector.Propietario = jugadorActual;

            //Creación de un tablero con todo libre 
            for (int i = 0; i < (int)tam.X; i++)
            {
                for (int j = 0; j < (int)tam.Y; j++)
                {
                    tablero[i, j] = Partida.TipoCasilla.libre;
                }
            }

            //Colocación de los planetas en el array
            foreach (Planeta p in listaPlanetas)
            {
                // Each planet marks only its anchor cell. The rest of its 2x2 footprint stays
                // libre and is handled by UpdateSelector, DrawPosicionesValidas and the CPU
                // landing check in PasarTurno.
                tablero[(int)p.Posicion.X, (int)p.Posicion.Y] = Partida.TipoCasilla.planeta;
            }
            // Stations and black holes are marked after planets, so either one would overwrite a
            // planet placed on the same cell.
            foreach (EstacionEspacial est in listaEstaciones)
            {
                tablero[(int)est.Posicion.X, (int)est.Posicion.Y] = Partida.TipoCasilla.estacion;
            }
            foreach (AgujeroNegro agu in listaAgujeros)
            {
                tablero[(int)agu.Posicion.X, (int)agu.Posicion.Y] = Partida.TipoCasilla.agujeroNegro;
            }

            //Colocación de las unidades en el array
            foreach (Unidad u in listaUnidades)
            {
                // Units are placed last, so a unit that starts on a planet or station turns that
                // cell into the combined value instead of hiding it.
                if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == Partida.TipoCasilla.planeta)
                {
                    tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = Partida.TipoCasilla.unidadplaneta;
                }
                else if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == Partida.TipoCasilla.estacion)
                {
                    tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = Partida.TipoCasilla.unidadestacion;
                }
                else
                {
                    tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = Partida.TipoCasilla.unidad;
                }
            }

            //Generación de Asteroides
            listaAsteroides = new List<Asteroide>();
            Random ranAsteroides = new Random();
            int posRX, posRY;
            bool colocar;
            // i advances only when a cell is accepted, so the loop runs until numeroAsteroides
            // asteroids are placed. The upper bound of Random.Next is exclusive, so the last
            // column and the last row are never chosen.
            for (int i = 0; i < numeroAsteroides; )
            {
                posRX = ranAsteroides.Next(0, (int)tamañoTablero.X - 1);
                posRY = ranAsteroides.Next(0, (int)tamañoTablero.Y - 1);

                colocar = true;

                // A candidate must be libre, at Manhattan distance 3 or more from every planet
                // anchor, and 4 or more from every black hole. For a planet at (5, 5), cell (6, 6)
                // is 2 away and is rejected.
                if (tablero[posRX, posRY] == Partida.TipoCasilla.libre)
                {
                    foreach (Planeta p in listaPlanetas)
                    {
                        if (this.Distancia(p.Posicion, new Vector2(posRX, posRY)) < 3)
                        {
                            colocar = false;
                            break;
                        }
                    }
                    if (colocar)
                    {
                        foreach (AgujeroNegro agu in listaAgujeros)
                        {
                            if (this.Distancia(agu.Posicion, new Vector2(posRX, posRY)) < 4)
                            {
                                colocar = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    colocar = false;
                }

                if (colocar)
                {
                    listaAsteroides.Add(new Asteroide(gestorRecursos, new Vector2(posRX, posRY), ranAsteroides));
                    tablero[posRX, posRY] = Partida.TipoCasilla.asteroide;
                    i++;
                }
            }
            // Asteroid guards belong to the CPU; UpdateModoBatalla relies on this when it sorts
            // the survivors of an asteroid battle.
            foreach (Asteroide a in listaAsteroides)
            {
                if (a.Enemigos.Count > 0)
                {
                    foreach (Unidad u in a.Enemigos)
                    {
                        u.Propietario = jugadorCPU;
                    }
                }
            }
            asteroideActual = null;

            //Carga de los datos de los pads
            pad1 = GamePad.GetState(PlayerIndex.One);
            pad2 = GamePad.GetState(PlayerIndex.Two);
            pad3 = GamePad.GetState(PlayerIndex.Three);
            pad4 = GamePad.GetState(PlayerIndex.Four);
            //Colocar Seleccion de partida
            Vector2 selectorStart = new Vector2(-10f);
            foreach (Planeta p in listaPlanetas)
            {
                if (p.Propietario == jugadorActual)
                {
                    selectorStart = p.Posicion;
                    break;
                }
            }
            if (selectorStart == new Vector2(-10f))
            {
                foreach (Unidad u in listaUnidades)
                {
                    if (u.Propietario == jugadorActual)
                    {
                        selectorStart = u.PosicionEXT;
                        break;
                    }
                }
            }
            camera.PosicionActual = new Vector2(selectorStart.X * -Partida.anchuraCasilla + 400f, selectorStart.Y * -Partida.alturaCasilla + 300f);
            selector.Posicion = selectorStart;
            
            //Carga inicial de los datos de la partida
            estadoPartida = EstadoPartida.movLibre;
            // The match type is stored for ComprobarFinalPartida.
            tipoPartida = tipo;
                        
            //Sonidos Partida
            MediaPlayer.Volume = 5;
            // The background song loops for the whole match; UpdateModoBatalla starts it again
            // after each battle.
            MediaPlayer.Play(fondoSonido);
            MediaPlayer.IsRepeating = true;
        }

        #region Comprobadores de final de partida
        /// <summary>
        /// Checks whether the match has ended and, if so, sets modoTerminado and partidaGanada.
        /// Callers test estadoPartida afterwards to decide whether to carry on, for example into a
        /// planet they just captured.
        /// </summary>
        private void ComprobarFinalPartida()
        {
            bool CPUGana, jugadorGana;
            switch (tipoPartida)
            {
                case TipoPartida.singlePlayer:   
                    // Single player. CPUGana survives only if every planet is the CPU's and, in
                    // the check below, every unit is too; jugadorGana survives only if no planet
                    // is the CPU's. With an empty planet list neither flag is cleared in this
                    // loop, and because the player's check runs last, it decides.
                    CPUGana = true;
                    jugadorGana = true;
                    foreach (Planeta p in listaPlanetas)
                    {
                        if (p.Propietario != jugadorCPU)
                        {
                            CPUGana = false;
                        }
                        else
                        {
                            jugadorGana = false;
                        }
                    }
                    if (CPUGana)
                    {
                        foreach (Unidad u in listaUnidades)
                        {
                            if (u.Propietario != jugadorCPU)
                            {
                                CPUGana = false;
                                break;
                            }
                        }
                    }
                    if (CPUGana)
                    {
                        partidaGanada = false;
                        estadoPartida = EstadoPartida.modoTerminado;                        
                    }
                    // The player wins as soon as the CPU holds no planet, even while CPU units
                    // remain on the map.
                    if (jugadorGana)
                    {
                        partidaGanada = true;
                        estadoPartida = EstadoPartida.modoTerminado;
                        return;
                    }
                    break;

                case TipoPartida.multiPlayer:
                    // Multiplayer. hayPlanetasMios stays true only for a player who owns no planet
                    // and no unit. Such players are collected first and removed after the loop,
                    // because gestor.Jugadores cannot change while it is being enumerated.
                    List<Jugador> listaAux = new List<Jugador>();
                    bool hayPlanetasMios;
                    foreach (Jugador j in gestor.Jugadores)
                    {
                        hayPlanetasMios = true;
                        foreach (Planeta p in listaPlanetas)
                        {
                            if (p.Propietario == j)
                            {
                                hayPlanetasMios = false;
                                break;
                            }
                        }
                        if (hayPlanetasMios)
                        {
                            foreach (Unidad u in listaUnidades)
                            {
                                if (u.Propietario == j)
                                {
                                    hayPlanetasMios = false;
                                    break;
                                }
                            }
                        }
                        if (hayPlanetasMios)
                        {
                            listaAux.Add(j);
                        }
                    }

                    foreach (Jugador j2 in listaAux)
                    {
                        gestor.Jugadores.Remove(j2);
                    }

                    // jugadorCPU is not added to gestor.Jugadores here, so only human players are
                    // counted. One player left wins; none left shows the CPU image.
                    if (gestor.Jugadores.Count == 1)
                    {
                        partidaGanada = true;
                        estadoPartida = EstadoPartida.modoTerminado;

                    }
                    if (gestor.Jugadores.Count == 0)
                    {
                        partidaGanada = false;
                        estadoPartida = EstadoPartida.modoTerminado;
                    }
                    break;
            }
        } 
        #endregion
        #region Funciones de controles
        /// <summary>
        /// On a fresh Y press, opens the interior of the planet whose anchor is under the selector,
        /// if the current player owns it; Entrar receives that player's pad index. UpdateMovLibre
        /// calls this only on planeta and unidadplaneta cells.
        /// </summary>
        private void EntrarPlaneta()
        {
            if (BotoY())
            {
                foreach (Planeta p in listaPlanetas)
                {
                    if (p.Posicion == selector.Posicion && p.Propietario == jugadorActual)
                    {
                        estadoPartida = EstadoPartida.modoPlaneta;
                        planetaActual = p;
                        planetaActual.Entrar(jugadorActual.IndiceJugador);
                    }
                }
            }
        }
        /// <summary>
        /// Same as EntrarPlaneta for an owned station, but with no Entrar call. UpdateModoEstacion
        /// then drives the interior until A is pressed.
        /// </summary>
        private void EntrarEstacion()
        {
            if (BotoY())
            {
                foreach (EstacionEspacial est in listaEstaciones)
                {
                    if (est.Posicion == selector.Posicion && est.Propietario == jugadorActual)
                    {
                        estadoPartida = EstadoPartida.modoEstacion;
                        estacionActual = est;
                    }
                }
            }
        }
        /// <summary>
        /// On a fresh A press, picks up the current player's unit under the selector if it still
        /// has movement left. It plays one of two selection sounds, switches to movUnidad and
        /// records the starting cell in posicionOriginal.
        /// </summary>
        private void MoverUnidad()
        {
            if (BotoA())
            {
                foreach (Unidad u in listaUnidades)
                {
                    if (u.PosicionEXT == selector.Posicion && u.Propietario == jugadorActual && u.MovimientoRestante > 0)
                    {
                        // Next(0, 2) returns 0 or 1, choosing between the two sounds.
                        Random r = new Random();
                        switch (r.Next(0, 2))
                        {
                            case 0:
                                robot1.Play();
                                break;
                            case 1:
                                robot2.Play();
                                break;
                        }
                        estadoPartida = EstadoPartida.movUnidad;
                        unidadActual = u;
                        posicionOriginal = selector.Posicion;
                    }
                }
            }
        }
        /// <summary>
        /// On RB, moves the selector and camera to the current player's unit that follows, in list
        /// order, the one under the selector. If the selector is on no own unit, it goes to the
        /// first own unit. On the last own unit it stays put, because ultima is then that same
        /// unit. With own units A, B, C: on B it goes to C, on C it stays on C, and on an empty
        /// cell it goes to A.
        /// </summary>
        private void SiguienteUnidad()
        {
            if (this.BotoRB())
            {
                Unidad siguiente = null;
                Unidad ultima = null;
                bool elegir = false;
                foreach (Unidad u in listaUnidades)
                {
                    if (u.Propietario == jugadorActual)
                    {
                        ultima = u;
                        if (elegir)
                        {
                            siguiente = u;
                            break;
                        }
                        if (u.PosicionEXT == selector.Posicion)
                        {
                            elegir = true;
                        }
                    }
                }
                if (!elegir)
                {
                    foreach (Unidad u in listaUnidades)
                    {
                        if (u.Propietario == jugadorActual)
                        {
                            siguiente = u;
                            break;
                        }
                    }
                }
                if (siguiente != null)
                {
                    selector.Posicion = siguiente.PosicionEXT;
                    camera.PosicionActual = new Vector2(siguiente.PosicionEXT.X * -Partida.anchuraCasilla + 400f, siguiente.PosicionEXT.Y * -Partida.alturaCasilla + 300f);
                }
                else
                {
                    if (ultima != null)
                    {
                        selector.Posicion = ultima.PosicionEXT;
                        camera.PosicionActual = new Vector2(ultima.PosicionEXT.X * -Partida.anchuraCasilla + 400f, ultima.PosicionEXT.Y * -Partida.alturaCasilla + 300f);
                    }
                }
            }
        }
        /// <summary>
        /// On LB, moves to the own unit seen just before the one under the selector. On the first
        /// own unit, ultima is null and anterior keeps the selector where it is. If the selector is
        /// on no own unit, the loop never breaks, so ultima is the last own unit. With A, B, C: on
        /// B it goes to A, on A it stays, and on an empty cell it goes to C.
        /// </summary>
        private void AnteriorUnidad()
        {
            if (this.BotoLB())
            {
                Unidad anterior = null;
                Unidad ultima = null;
                foreach (Unidad u in listaUnidades)
                {
                    if (u.Propietario == jugadorActual)
                    {
                        if (u.PosicionEXT == selector.Posicion)
                        {
                            anterior = u;
                            break;
                        }
                        ultima = u;
                    }
                }
                if (ultima != null)
                {
                    selector.Posicion = ultima.PosicionEXT;
                    camera.PosicionActual = new Vector2(ultima.PosicionEXT.X * -Partida.anchuraCasilla + 400f, ultima.PosicionEXT.Y * -Partida.alturaCasilla + 300f);
                }
                else
                {
                    if (anterior != null)
                    {
                        selector.Posicion = anterior.PosicionEXT;
                        camera.PosicionActual = new Vector2(anterior.PosicionEXT.X * -Partida.anchuraCasilla + 400f, anterior.PosicionEXT.Y * -Partida.alturaCasilla + 300f);
                    }
                }
            }
        }
        /// <summary>
        /// RT version of SiguienteUnidad over the current player's planets, comparing anchors; it
        /// stops on the last owned planet in the same way.
        /// </summary>
        private void SiguientePlaneta()
        {
            if (this.BotoRT())
            {
                Planeta siguiente = null;
                Planeta ultima = null;
                bool elegir = false;
                foreach (Planeta p in listaPlanetas)
                {
                    if (p.Propietario == jugadorActual)
                    {
                        ultima = p;
                        if (elegir)
                        {
                            siguiente = p;
                            break;
                        }
                        if (p.Posicion == selector.Posicion)
                        {
                            elegir = true;
                        }
                    }
                }
                if (!elegir)
                {
                    foreach (Planeta p in listaPlanetas)
                    {
                        if (p.Propietario == jugadorActual)
                        {
                            siguiente = p;
                            break;
                        }
                    }
                }
                if (siguiente != null)
                {
                    selector.Posicion = siguiente.Posicion;
                    camera.PosicionActual = new Vector2(siguiente.Posicion.X * -Partida.anchuraCasilla + 400f, siguiente.Posicion.Y * -Partida.alturaCasilla + 300f);
                }
                else
                {
                    if (ultima != null)
                    {
                        selector.Posicion = ultima.Posicion;
                        camera.PosicionActual = new Vector2(ultima.Posicion.X * -Partida.anchuraCasilla + 400f, ultima.Posicion.Y * -Partida.alturaCasilla + 300f);
                    }
                }
            }
        }
        /// <summary>
        /// LT version of AnteriorUnidad over owned planets: it goes to the previous one, stays on
        /// the first, and goes to the last owned planet when the selector is on none.
        /// </summary>
        private void AnteriorPlaneta()
        {
            if (this.BotoLT())
            {
                Planeta anterior = null;
                Planeta ultima = null;
                foreach (Planeta p in listaPlanetas)
                {
                    if (p.Propietario == jugadorActual)
                    {
                        if (p.Posicion == selector.Posicion)
                        {
                            anterior = p;
                            break;
                        }
                        ultima = p;
                    }
                }
                if (ultima != null)
                {
                    selector.Posicion = ultima.Posicion;
                    camera.PosicionActual = new Vector2(ultima.Posicion.X * -Partida.anchuraCasilla + 400f, ultima.Posicion.Y * -Partida.alturaCasilla + 300f);
                }
                else
                {
                    if (anterior != null)
                    {
                        selector.Posicion = anterior.Posicion;
                        camera.PosicionActual = new Vector2(anterior.Posicion.X * -Partida.anchuraCasilla + 400f, anterior.Posicion.Y * -Partida.alturaCasilla + 300f);
                    }
                }
            }
        }
#endregion

        /// <summary>
        /// Handles free cursor movement. While MASBATALLAS is set, it opens the next pending CPU
        /// battle instead of reading input.
        /// </summary>
        private void UpdateMovLibre(GameTime gameTime)
        {
            if (MASBATALLAS == false)
            {
                camera.Update(gameTime, this.jugadorActual.IndiceJugador);
                // Each case passes the previous-frame snapshot of the pad that belongs to the
                // selector's owner.
                switch (selector.Propietario.IndiceJugador)
                {
                    case PlayerIndex.One:
                        selector.UpdateLibre(gameTime, pad1, selector.Propietario.IndiceJugador);
                        break;

                    case PlayerIndex.Two:
                        selector.UpdateLibre(gameTime, pad2, selector.Propietario.IndiceJugador);
                        break;

                    case PlayerIndex.Three:
                        selector.UpdateLibre(gameTime, pad3, selector.Propietario.IndiceJugador);
                        break;

                    case PlayerIndex.Four:
                        selector.UpdateLibre(gameTime, pad4, selector.Propietario.IndiceJugador);
                        break;
                }

                // The cell type is read before the jump handlers below can move the selector. The
                // action switch therefore follows this frame's starting cell, while EntrarPlaneta
                // and the other handlers compare against the selector's position at the moment
                // they are called.
                TipoCasilla select = tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y];

                // Start and X only change the state; the rest of this method still runs for this
                // frame.
                if (this.BotoStart())
                {
                    estadoPartida = EstadoPartida.modoPasTurno;
                }
                if (this.BotoX())
                {
                    // The map starts in its cargando phase; UpdateModoMapa waits for it to reach
                    // parado before B can close it.
                    mapa.EstadoMapa = Mapa.Estado.cargando;
                    estadoPartida = EstadoPartida.modoMapa;
                }

                SiguienteUnidad();
                AnteriorUnidad();
                SiguientePlaneta();
                AnteriorPlaneta();

                // A cell holding both a unit and a planet or station offers both actions, Y to
                // enter and A to move, since each handler checks its own button.
                switch (select)
                {
                    case Partida.TipoCasilla.planeta:
                        EntrarPlaneta();
                        break;
                    case Partida.TipoCasilla.unidad:
                        MoverUnidad();
                        break;
                    case Partida.TipoCasilla.unidadplaneta:
                        EntrarPlaneta();
                        MoverUnidad();
                        break;
                    case Partida.TipoCasilla.estacion:
                        EntrarEstacion();
                        break;
                    case Partida.TipoCasilla.unidadestacion:
                        EntrarEstacion();
                        MoverUnidad();
                        break;
                }
            }
            else if (MASBATALLAS == true)
            {
                // The flag is cleared and every battle mark reset first. The flag becomes true
                // again only if a CPU unit is found sharing a cell with another owner's unit.
                MASBATALLAS = false;
                foreach (Unidad u in listaUnidades)
                {
                    u.EntrarBatalla = false;
                }
                // The first CPU unit in list order that shares a cell with another owner's unit
                // starts a battle: the CPU unit leads, the other unit defends, and the selector
                // and camera jump to that cell.
                foreach (Unidad u in listaUnidades)
                {
                    if (u.Propietario == jugadorCPU)
                    {
                        foreach (Unidad u2 in listaUnidades)
                        {
                            if (u.PosicionEXT == u2.PosicionEXT && u.Propietario != u2.Propietario)
                            {
                                MASBATALLAS = true;

                                camera.PosicionActual = new Vector2(u.PosicionEXT.X * -Partida.anchuraCasilla + 400f, u.PosicionEXT.Y * -Partida.alturaCasilla + 300f);
                                selector.Posicion = u.PosicionEXT;
                                unidadActual = u;
                                unidadActual.EntrarBatalla = true;
                                unidadEnemiga = u2;
                                unidadEnemiga.EntrarBatalla = true;
                                estadoPartida = EstadoPartida.seleccionBatalla;

                                // When the shared cell is a planet or a station, it is recorded so
                                // that the arena type (for planets) and the ownership change after
                                // the battle can use it.
                                if (this.tablero[(int)unidadActual.PosicionEXT.X, (int)unidadActual.PosicionEXT.Y] == Partida.TipoCasilla.unidadplaneta)
                                {
                                    foreach (Planeta p in listaPlanetas)
                                    {
                                        if (p.Posicion == unidadActual.PosicionEXT)
                                        {
                                            planetaActual = p;
                                            break;
                                        }
                                    }
                                }

                                if (this.tablero[(int)unidadActual.PosicionEXT.X, (int)unidadActual.PosicionEXT.Y] == Partida.TipoCasilla.unidadestacion)
                                {
                                    foreach (EstacionEspacial p in listaEstaciones)
                                    {
                                        if (p.Posicion == unidadActual.PosicionEXT)
                                        {
                                            estacionActual = p;
                                            break;
                                        }
                                    }
                                }

                                // Leaves the inner loop; the check below leaves the outer one, so
                                // only one battle is set up per call.
                                break;
                            }
                        }
                        if (estadoPartida == EstadoPartida.seleccionBatalla)
                        {
                            break;
                        }
                    }
                }
            }
        }

        #region Movimiento unidad
        /// <summary>
        /// Removes the unit mark from a cell, restoring libre, planeta or estacion; a planet also
        /// loses its UnidadActual. Any other cell type is left as it is. It must run on the old
        /// cell before a unit's new cell is marked, since tablero holds a single value per cell.
        /// </summary>
        private void ResetPosicion(Vector2 pos)
        {
            TipoCasilla casillaActual = tablero[(int)pos.X, (int)pos.Y];
            switch (casillaActual)
            {
                case Partida.TipoCasilla.unidad:
                    tablero[(int)pos.X, (int)pos.Y] = Partida.TipoCasilla.libre;
                    break;
                case Partida.TipoCasilla.unidadplaneta:
                    tablero[(int)pos.X, (int)pos.Y] = Partida.TipoCasilla.planeta;
                    foreach (Planeta p in listaPlanetas)
                    {
                        if (p.Posicion == pos)
                        {
                            p.UnidadActual = null;
                        }
                    }
                    break;
                case Partida.TipoCasilla.unidadestacion:
                    tablero[(int)pos.X, (int)pos.Y] = Partida.TipoCasilla.estacion;
                    break;
            }
        }
        /// <summary>
        /// Drags the held unit along with the selector each frame and turns it to face the
        /// direction of horizontal movement. tablero is not touched until the move is confirmed
        /// with A; B puts the unit and the selector back at posicionOriginal.
        /// </summary>
        private void UpdateMovUnidad(GameTime gameTime)
        {
            camera.Update(gameTime, this.jugadorActual.IndiceJugador);

            Vector2 tempPos= selector.Posicion;
            // UpdateMov, rather than UpdateLibre, moves the cursor while a unit is held.
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    selector.UpdateMov(gameTime, pad1, selector.Propietario.IndiceJugador);
                    break;

                case PlayerIndex.Two:
                    selector.UpdateMov(gameTime, pad2, selector.Propietario.IndiceJugador);
                    break;

                case PlayerIndex.Three:
                    selector.UpdateMov(gameTime, pad3, selector.Propietario.IndiceJugador);
                    break;

                case PlayerIndex.Four:
                    selector.UpdateMov(gameTime, pad4, selector.Propietario.IndiceJugador);
                    break;
            }
            // The unit's position follows the selector live, so its sprite moves before the move
            // is confirmed.
            unidadActual.PosicionEXT = selector.Posicion;
            // Facing changes only with horizontal movement; a purely vertical step keeps the last
            // facing.
            if (tempPos.X != selector.Posicion.X)
            {
                if (tempPos.X < selector.Posicion.X)
                {
                    unidadActual.MirarDerechaEspacio();
                }
                else
                {
                    unidadActual.MirarIzquierdaEspacio();
                }
            }

            // casilla is the cell after this frame's cursor movement, and it is the cell that A
            // acts on.
            Vector2 casilla = selector.Posicion;
            TipoCasilla casillaActual = tablero[(int)casilla.X, (int)casilla.Y];

            // On cancel, the draw offset is reapplied for the original cell: 32 pixels on a planet
            // cell, none elsewhere.
            if (this.BotoB())
            {
                estadoPartida = EstadoPartida.movLibre;
                unidadActual.PosicionEXT = posicionOriginal;
                selector.Posicion = posicionOriginal;
                if (tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] != TipoCasilla.planeta && tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] != TipoCasilla.unidadplaneta)
                {
                    unidadActual.DesfasePlaneta = Vector2.Zero;
                }
                else
                {
                    unidadActual.DesfasePlaneta = new Vector2(32f);
                }
                unidadActual = null; 
            }
            else if (this.BotoA())
            {
                // Within range. Moving from (3, 3) to (5, 4) costs 3 cells, so a unit with 5 left
                // keeps 2. The target cell type picks the outcome; a cell holding only the
                // player's own unit finds no enemy, and nothing happens.
                if (Distancia(posicionOriginal, casilla) <= unidadActual.MovimientoRestante)
                {
                    switch (casillaActual)
                    {
                        case Partida.TipoCasilla.libre:
                            // Plain move: clear the old cell, mark the new one, spend the distance
                            // and return to free movement.
                            ResetPosicion(posicionOriginal);
                            tablero[(int)casilla.X, (int)casilla.Y] = Partida.TipoCasilla.unidad;
                            unidadActual.MovimientoRestante -= Distancia(posicionOriginal, casilla);
                            unidadActual = null;
                            estadoPartida = EstadoPartida.movLibre;
                            break;
                        // Landing on a planet captures it for the unit's owner and stations the
                        // unit there. The end check runs before entering, so a capture that ends
                        // the match goes straight to the end screen instead of into the planet.
                        case Partida.TipoCasilla.planeta:
                            ResetPosicion(posicionOriginal);
                            tablero[(int)casilla.X, (int)casilla.Y] = Partida.TipoCasilla.unidadplaneta;
                            foreach (Planeta p in listaPlanetas)
                            {
                                if (p.Posicion == selector.Posicion)
                                {
                                    planetaActual = p;
                                    planetaActual.Propietario = unidadActual.Propietario;
                                    planetaActual.UnidadActual = unidadActual;
                                    break;
                                }
                            }
                            unidadActual.MovimientoRestante -= Distancia(posicionOriginal, casilla);
                            unidadActual = null;
                            ComprobarFinalPartida();
                            if (estadoPartida != EstadoPartida.modoTerminado)
                            {
                                // The planet interior is opened with the current player's pad
                                // index.
                                planetaActual.Entrar(jugadorActual.IndiceJugador);
                                estadoPartida = EstadoPartida.modoPlaneta;
                            }
                            break;
                        // Attacking a unit cell: the mover's old cell is cleared, the distance is
                        // spent and both leaders are marked for battle. The mover now shares the
                        // defender's cell, which stays marked only for the defender until the
                        // battle ends.
                        case Partida.TipoCasilla.unidad:
                            foreach (Unidad u in listaUnidades)
                            {
                                if (u.PosicionEXT == selector.Posicion && u.Propietario != unidadActual.Propietario)
                                {
                                    ResetPosicion(posicionOriginal);
                                    unidadActual.MovimientoRestante -= Distancia(posicionOriginal, casilla);
                                    unidadEnemiga = u;
                                    unidadActual.EntrarBatalla = true;
                                    unidadEnemiga.EntrarBatalla = true;
                                    posicionBatalla = unidadEnemiga.PosicionEXT;
                                    estadoPartida = EstadoPartida.seleccionBatalla;
                                    break;
                                }
                            }
                            break;
                        // Same attack as on a unit cell, but against a unit standing on a planet.
                        case Partida.TipoCasilla.unidadplaneta:
                            foreach (Unidad u in listaUnidades)
                            {
                                if (u.PosicionEXT == selector.Posicion && u.Propietario != unidadActual.Propietario)
                                {
                                    ResetPosicion(posicionOriginal);
                                    unidadActual.MovimientoRestante -= Distancia(posicionOriginal, casilla);
                                    unidadEnemiga = u;
                                    unidadActual.EntrarBatalla = true;
                                    unidadEnemiga.EntrarBatalla = true;
                                    posicionBatalla = unidadEnemiga.PosicionEXT;
                                    estadoPartida = EstadoPartida.seleccionBatalla;
                                    break;
                                }
                            }
                            // The planet is recorded only if an enemy was found, so the battle
                            // arena and the post-battle capture use it.
                            foreach (Planeta p in listaPlanetas)
                            {
                                if (p.Posicion == selector.Posicion && estadoPartida == EstadoPartida.seleccionBatalla)
                                {
                                    planetaActual = p;
                                    break;
                                }
                            }                                                      
                            break;
                        // Landing on a station captures it and opens its interior straight away
                        // through modoEstacion; unlike the planet case, no end check runs.
                        case Partida.TipoCasilla.estacion:
                            ResetPosicion(posicionOriginal);
                            tablero[(int)casilla.X, (int)casilla.Y] = Partida.TipoCasilla.unidadestacion;
                            foreach (EstacionEspacial e in listaEstaciones)
                            {
                                if (e.Posicion == selector.Posicion)
                                {
                                    estacionActual = e;
                                    estacionActual.Propietario = unidadActual.Propietario;
                                    break;
                                }
                            }
                            unidadActual.MovimientoRestante -= Distancia(posicionOriginal, casilla);
                            unidadActual = null;
                            estadoPartida = EstadoPartida.modoEstacion;
                            break;
                        // Attack on a unit standing on a station; the station is recorded only if
                        // a battle was started.
                        case Partida.TipoCasilla.unidadestacion:
                            foreach (Unidad u in listaUnidades)
                            {
                                if (u.PosicionEXT == selector.Posicion && u.Propietario != unidadActual.Propietario)
                                {
                                    ResetPosicion(posicionOriginal);
                                    unidadActual.MovimientoRestante -= Distancia(posicionOriginal, casilla);
                                    unidadEnemiga = u;
                                    unidadActual.EntrarBatalla = true;
                                    unidadEnemiga.EntrarBatalla = true;
                                    posicionBatalla = unidadEnemiga.PosicionEXT;
                                    estadoPartida = EstadoPartida.seleccionBatalla;
                                    break;
                                }
                            }
                            foreach (EstacionEspacial e in listaEstaciones)
                            {
                                if (e.Posicion == selector.Posicion && estadoPartida == EstadoPartida.seleccionBatalla)
                                {
                                    estacionActual = e;
                                    break;
                                }
                            }
                            break;
                        // The asteroid on the target cell is found by position. Without guards it
                        // is removed from the list, the unit takes its cell and the reward screen
                        // shows its Creditos and Metal, with asteroideActual kept set for that
                        // screen.
                        case Partida.TipoCasilla.asteroide:
                            foreach (Asteroide a in listaAsteroides)
                            {
                                if (casilla == a.Posicion)
                                {
                                    asteroideActual = a;
                                    break;
                                }
                            }
                            if (asteroideActual.Enemigos.Count == 0)
                            {
                                listaAsteroides.Remove(asteroideActual);
                                ResetPosicion(posicionOriginal);
                                tablero[(int)casilla.X, (int)casilla.Y] = Partida.TipoCasilla.unidad;
                                unidadActual.MovimientoRestante -= Distancia(posicionOriginal, casilla);
                                unidadActual = null;
                                estadoPartida = EstadoPartida.modoPremioAsteroide;
                            }
                            else
                            {
                                // With guards, only the attacker is marked and unidadEnemiga is
                                // not assigned, so battle selection sees no defender and the
                                // guards fight as the CPU side. The cell stays marked asteroide
                                // until the battle resolves.
                                ResetPosicion(posicionOriginal);
                                unidadActual.MovimientoRestante -= Distancia(posicionOriginal, casilla);
                                unidadActual.EntrarBatalla = true;
                                posicionBatalla = casilla;
                                estadoPartida = EstadoPartida.seleccionBatalla;
                            }
                            break;
                    }
                }
                else
                {
                    // One cell beyond the range is allowed, but only for planet targets approached
                    // from the right or from below. Planets are 2x2 with the anchor at the
                    // top-left, so a footprint cell can be in range while the anchor the selector
                    // snaps to is one cell farther. From (8, 5) with 1 move left, footprint cell
                    // (7, 5) of a planet anchored at (6, 5) is 1 away, but the anchor is 2.
                    if (Distancia(posicionOriginal, casilla) <= unidadActual.MovimientoRestante + 1)
                    {
                        // When approaching from the left or above, the origin's X and Y are both
                        // at most the target's, so the anchor is already the nearest footprint
                        // cell and no extra reach is given.
                        if (!(posicionOriginal.X <= casilla.X && posicionOriginal.Y <= casilla.Y))
                        {
                            // Capture and attack then run as in the in-range planeta and
                            // unidadplaneta cases.
                            if (casillaActual == Partida.TipoCasilla.planeta)
                            {
                                ResetPosicion(posicionOriginal);
                                tablero[(int)casilla.X, (int)casilla.Y] = Partida.TipoCasilla.unidadplaneta;
                                foreach (Planeta p in listaPlanetas)
                                {
                                    if (p.Posicion == selector.Posicion)
                                    {
                                        planetaActual = p;
                                        planetaActual.Propietario = unidadActual.Propietario;
                                        planetaActual.UnidadActual = unidadActual;
                                        break;
                                    }
                                }
                                unidadActual.MovimientoRestante -= Distancia(posicionOriginal, casilla);
                                unidadActual = null;
                                ComprobarFinalPartida();
                                if (estadoPartida != EstadoPartida.modoTerminado)
                                {
                                    planetaActual.Entrar(jugadorActual.IndiceJugador);
                                    estadoPartida = EstadoPartida.modoPlaneta;
                                }
                            }
                            if (casillaActual == Partida.TipoCasilla.unidadplaneta)
                            {
                                foreach (Unidad u in listaUnidades)
                                {
                                    if (u.PosicionEXT == selector.Posicion && u.Propietario != unidadActual.Propietario)
                                    {
                                        ResetPosicion(posicionOriginal);
                                        unidadActual.MovimientoRestante -= Distancia(posicionOriginal, casilla);
                                        unidadEnemiga = u;
                                        unidadActual.EntrarBatalla = true;
                                        unidadEnemiga.EntrarBatalla = true;
                                        posicionBatalla = unidadEnemiga.PosicionEXT;
                                        estadoPartida = EstadoPartida.seleccionBatalla;
                                        break;
                                    }
                                }
                                foreach (Planeta p in listaPlanetas)
                                {
                                    if (p.Posicion == selector.Posicion && estadoPartida == EstadoPartida.seleccionBatalla)
                                    {
                                        planetaActual = p;
                                        break;
                                    }
                                }
                            }
                        }
                    }                    
                }
            }
        } 
        #endregion

        /// <summary>
        /// Runs the planet interior until it sets SalirPlaneta. A unit built inside becomes
        /// planetaActual.UnidadActual; it is added to the map list and the anchor is marked
        /// unidadplaneta. Both flags are cleared so the next visit starts fresh.
        /// </summary>
        private void UpdateModoPlaneta(GameTime gameTime)
        {
            //Update del estado dentro del planeta
            planetaActual.UpdateInterior(gameTime);
            if (planetaActual.SalirPlaneta)
            {
                if (planetaActual.UnidadFabricada)
                {
                    listaUnidades.Add(planetaActual.UnidadActual);
                    tablero[(int)planetaActual.Posicion.X, (int)planetaActual.Posicion.Y] = Partida.TipoCasilla.unidadplaneta;
                    planetaActual.UnidadFabricada = false;
                }
                estadoPartida = EstadoPartida.movLibre;
                planetaActual.SalirPlaneta = false;
                planetaActual = null;
            }
        }

        /// <summary>
        /// Runs the station interior with the current player's pad index; a fresh A press returns
        /// to free movement.
        /// </summary>
        private void UpdateModoEstacion(GameTime gameTime)
        {
            estacionActual.UpdateInterior(gameTime, this.jugadorActual.IndiceJugador);
            if (BotoA())
            {
                estadoPartida = EstadoPartida.movLibre;
                estacionActual = null;
            }            
        }

        /// <summary>
        /// The selector keeps moving under the map overlay. B is read only while the map reports
        /// parado, and switches it to descargando. Once the map reports terminado, it is reset to
        /// parado, ready for the next X, and play returns to free movement.
        /// </summary>
        private void UpdateModoMapa(GameTime gameTime)
        {
            mapa.Update(gameTime);
            camera.Update(gameTime, this.jugadorActual.IndiceJugador);
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    selector.UpdateLibre(gameTime, pad1, selector.Propietario.IndiceJugador);
                    break;

                case PlayerIndex.Two:
                    selector.UpdateLibre(gameTime, pad2, selector.Propietario.IndiceJugador);
                    break;

                case PlayerIndex.Three:
                    selector.UpdateLibre(gameTime, pad3, selector.Propietario.IndiceJugador);
                    break;

                case PlayerIndex.Four:
                    selector.UpdateLibre(gameTime, pad4, selector.Propietario.IndiceJugador);
                    break;
            }
            if (mapa.EstadoMapa == Mapa.Estado.parado)
            {
                if (this.BotoB())
                {
                    mapa.EstadoMapa = Mapa.Estado.descargando;
                }
            }
            if (mapa.EstadoMapa == Mapa.Estado.terminado)
            {
                mapa.EstadoMapa = Mapa.Estado.parado;
                estadoPartida = EstadoPartida.movLibre;
            }
        }

        /// <summary>
        /// Lets each side choose its fighters from units within 5 cells of the leaders, then builds
        /// the battle. The attacker chooses first and confirms with Start; the selector then passes
        /// to the defender's owner for the same step. A CPU side is filled automatically. With no
        /// defender unit, as against asteroid guards, only the attacker chooses and the CPU becomes
        /// the second side.
        /// </summary>
        private void UpdateSeleccionBatalla(GameTime gameTime)
        {
            // Whoever owns the selector steers it here, so each side moves the cursor in turn.
            switch (selector.Propietario.IndiceJugador)
            {
                case PlayerIndex.One:
                    selector.UpdateMov(gameTime, pad1, selector.Propietario.IndiceJugador);
                    break;

                case PlayerIndex.Two:
                    selector.UpdateMov(gameTime, pad2, selector.Propietario.IndiceJugador);
                    break;

                case PlayerIndex.Three:
                    selector.UpdateMov(gameTime, pad3, selector.Propietario.IndiceJugador);
                    break;

                case PlayerIndex.Four:
                    selector.UpdateMov(gameTime, pad4, selector.Propietario.IndiceJugador);
                    break;
            }

            camera.Update(gameTime, this.jugadorActual.IndiceJugador);

            // Human attacker: A toggles an own unit under the selector, as long as it is not the
            // leader. unidadesJugador1 starts at 1, so with the cap of 5 up to four more units can
            // join, and toggling one off frees a place.
            if (!jugador1seleccionado && unidadActual.Propietario != jugadorCPU)
            {
                if (BotoA())
                {
                    // A acts only on cells marked as holding a unit.
                    if (tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] == TipoCasilla.unidad || tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] == TipoCasilla.unidadplaneta || tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] == TipoCasilla.unidadestacion)
                    {
                        foreach (Unidad u in listaUnidades)
                        {
                            // Besides standing under the selector, the unit must belong to the
                            // current player, be within 5 cells of the leader, and not be the
                            // leader itself.
                            if (u.Propietario == jugadorActual && this.Distancia(u.PosicionEXT, unidadActual.PosicionEXT) <= 5 && u != unidadActual && u.PosicionEXT == selector.Posicion)
                            {
                                if (u.EntrarBatalla)
                                {
                                    unidadesJugador1--;
                                    u.EntrarBatalla = false;
                                }
                                else if (!u.EntrarBatalla && unidadesJugador1 < 5)
                                {
                                    unidadesJugador1++;
                                    u.EntrarBatalla = true;
                                }
                            }
                        }
                    }
                }
                // Start confirms the attacker and hands the selector to the defender's owner. The
                // snapshots are retaken and the method returns, so this Start press is not seen as
                // a new press by the defender's check; this matters when both sides read the same
                // pad.
                if (BotoStart())
                {
                    jugador1seleccionado = true;
                    // unidadEnemiga is null in asteroid battles, and then the selector stays with
                    // the attacker.
                    if (unidadEnemiga != null)
                    {
                        selector.Propietario = unidadEnemiga.Propietario;
                    }
                    pad1 = GamePad.GetState(PlayerIndex.One);
                    pad2 = GamePad.GetState(PlayerIndex.Two);
                    pad3 = GamePad.GetState(PlayerIndex.Three);
                    pad4 = GamePad.GetState(PlayerIndex.Four);
                    return;
                }
            }
            else if (unidadActual.Propietario == jugadorCPU)
            {
                // CPU attacker: the first four CPU units in list order within 5 cells of the
                // leader are marked, the leader counting if it is among them. This branch runs
                // again on every frame until the battle starts, marking the same units each time.
                int Cuenta = 0;
                foreach (Unidad u in listaUnidades)
                {
                    if (this.Distancia(u.PosicionEXT, unidadActual.PosicionEXT) <= 5 && u.Propietario == unidadActual.Propietario && Cuenta < 4)
                    {
                        u.EntrarBatalla = true;
                        Cuenta++;
                    }
                }
                jugador1seleccionado = true;
                selector.Propietario = unidadEnemiga.Propietario;
            }

            // Defender side, once the attacker has confirmed: the same toggling for the defender's
            // owner. Distance is still measured from the attacking leader, which stands on the
            // defender's cell.
            if (!jugador2seleccionado && jugador1seleccionado && unidadEnemiga != null)
            {
                if (BotoA())
                {
                    if (tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] == TipoCasilla.unidad || tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] == TipoCasilla.unidadplaneta || tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] == TipoCasilla.unidadestacion)
                    {
                        foreach (Unidad u in listaUnidades)
                        {
                            if (u.Propietario == unidadEnemiga.Propietario && this.Distancia(u.PosicionEXT, unidadActual.PosicionEXT) <= 5 && u != unidadEnemiga && u.PosicionEXT == selector.Posicion)
                            {
                                if (u.EntrarBatalla)
                                {
                                    unidadesJugador2--;
                                    u.EntrarBatalla = false;
                                }
                                else if (!u.EntrarBatalla && unidadesJugador2 < 5)
                                {
                                    unidadesJugador2++;
                                    u.EntrarBatalla = true;
                                }
                            }
                        }
                    }
                }
                if (BotoStart())
                {
                    // Start confirms the defender and gives the selector back to the current
                    // player; the snapshots are retaken for the same reason as above.
                    jugador2seleccionado = true;
                    selector.Propietario = jugadorActual;
                    pad1 = GamePad.GetState(PlayerIndex.One);
                    pad2 = GamePad.GetState(PlayerIndex.Two);
                    pad3 = GamePad.GetState(PlayerIndex.Three);
                    pad4 = GamePad.GetState(PlayerIndex.Four);
                }
            }
            else if (unidadEnemiga != null)
            {
                // Otherwise, when the defender is the CPU, its first four units within 5 cells of
                // the defending leader are marked automatically. This branch is also taken while a
                // human attacker is still choosing, so a CPU defender is ready before the attacker
                // confirms; the snapshots are retaken on every such frame.
                if (unidadEnemiga.Propietario == jugadorCPU)
                {
                    int Cuenta = 0;
                    foreach (Unidad u in listaUnidades)
                    {
                        if (this.Distancia(u.PosicionEXT, unidadEnemiga.PosicionEXT) <= 5 && u.Propietario == unidadEnemiga.Propietario && Cuenta < 4)
                        {
                            u.EntrarBatalla = true;
                            Cuenta++;
                        }
                    }
                    jugador2seleccionado = true;
                    selector.Propietario = jugadorActual;
                }
                pad1 = GamePad.GetState(PlayerIndex.One);
                pad2 = GamePad.GetState(PlayerIndex.Two);
                pad3 = GamePad.GetState(PlayerIndex.Three);
                pad4 = GamePad.GetState(PlayerIndex.Four);
            }

            // The battle starts once both sides have confirmed, or once the attacker alone has
            // confirmed when there is no defender unit, in which case the CPU is the second side.
            if ((jugador1seleccionado && jugador2seleccionado) || (jugador1seleccionado && unidadEnemiga == null))
            {
                // The attacker's owner is listed first, then the defender's owner or the CPU.
                jugadoresBatalla = new List<Jugador>();
                jugadoresBatalla.Add(unidadActual.Propietario);
                if (unidadEnemiga != null)
                {
                    jugadoresBatalla.Add(unidadEnemiga.Propietario);
                }
                else
                {
                    jugadoresBatalla.Add(jugadorCPU);
                }
                unidadesBatalla = new List<Unidad>();
                // Marked units are collected and their marks cleared.
                foreach (Unidad u in listaUnidades)
                {
                    if (u.EntrarBatalla == true)
                    {
                        u.EntrarBatalla = false;
                        unidadesBatalla.Add(u);
                    }                    
                }
                // Removal happens in a second loop because listaUnidades cannot change while it is
                // enumerated above. Each fighter's cell mark is cleared too, so UpdateModoBatalla
                // must place every survivor back.
                foreach (Unidad u in unidadesBatalla)
                {
                    listaUnidades.Remove(u);
                    this.ResetPosicion(u.PosicionEXT);
                }
                // Arena type: 0 in open space, 1 for an asteroid, whose guards join the fighters,
                // and 2 to 4 for credit, metal and technology planets. A planet overrides the
                // asteroid value; any other planet type keeps the earlier value.
                int tipoB = 0;
                // The guards are not in the map list, so they are added to the fighters directly.
                if (asteroideActual != null)
                {
                    tipoB = 1;
                    foreach (Unidad u in asteroideActual.Enemigos)
                    {
                        unidadesBatalla.Add(u);
                    }
                }
                if (planetaActual != null)
                {
                    switch (planetaActual.Tipo)
                    {
                        case (Planeta.TipoPlaneta.recursoCredito):
                            tipoB = 2;
                            break;
                        case (Planeta.TipoPlaneta.recursoMetal):
                            tipoB = 3;
                            break;
                        case (Planeta.TipoPlaneta.recursoTecnologia):
                            tipoB = 4;
                            break;
                            
                    }
                }

                batalla.Inicializar(jugadoresBatalla, unidadesBatalla, tipoB);
                // Counters and confirmations are reset for the next battle.
                unidadesJugador1 = 1;
                unidadesJugador2 = 1;
                jugador1seleccionado = false;
                jugador2seleccionado = false;
                estadoPartida = EstadoPartida.modoBatalla;
            }
        }

        /// <summary>
        /// Advances the battle. Once it reports finalizada, a fresh A press puts the survivors back
        /// on the map, hands over the contested planet, station or asteroid, clears the battle
        /// pointers, checks for the end of the match and restarts the song.
        /// </summary>
        private void UpdateModoBatalla(GameTime gameTime)
        {
            batalla.Update(gameTime);
            if (batalla.Estado == Batalla.EstadoBatalla.finalizada)
            {
                if (BotoA())
                {
                    estadoPartida = EstadoPartida.movLibre;
                    // batalla.Unidades is read as the list of survivors once the battle has
                    // finished.
                    List<Unidad> listaAux = batalla.Unidades;
                    foreach (Unidad u in listaAux)
                    {
                        // A non-CPU survivor is re-added and its cell marked again, with a bare
                        // planet or station cell becoming the combined value. The contested planet
                        // and station pass to the survivor's owner, so when there are several
                        // survivors the last one in the list decides.
                        if (u.Propietario != jugadorCPU)
                        {
                            if (planetaActual != null)
                            {
                                planetaActual.Propietario = u.Propietario;
                            }
                            listaUnidades.Add(u);
                            // These checks run one after another on the updated value, so a libre
                            // cell that was just turned into unidad is not matched again by the
                            // later checks.
                            if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.libre)
                            {
                                this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidad;
                            }
                            if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.planeta)
                            {
                                this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidadplaneta;
                            }
                            if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.estacion)
                            {
                                this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidadestacion;
                            }
                            if (planetaActual != null)
                            {
                                planetaActual.Propietario = u.Propietario;
                                if (u.PosicionEXT == planetaActual.Posicion)
                                {
                                    planetaActual.UnidadActual = u;
                                }
                            }
                            if (estacionActual != null)
                            {
                                estacionActual.Propietario = u.Propietario;
                            }
                            // A survivor still standing on an asteroid cell means the guards lost:
                            // the cell becomes the unit's, the asteroid leaves the list and the
                            // reward screen follows.
                            if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.asteroide)
                            {
                                tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidad;
                                listaAsteroides.Remove(asteroideActual);
                                estadoPartida = EstadoPartida.modoPremioAsteroide;
                            }
                        }
                        else
                        {
                            // CPU survivors of an asteroid battle become the asteroid's guard list
                            // again; anywhere else they return to the map and take the planet or
                            // station under them.
                            if (asteroideActual != null)
                            {
                                asteroideActual.Enemigos = batalla.Unidades;
                            }
                            else
                            {
                                listaUnidades.Add(u);
                                if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.libre)
                                {
                                    this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidad;
                                }
                                if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.planeta)
                                {
                                    this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidadplaneta;
                                    foreach (Planeta p in listaPlanetas)
                                    {
                                        if (u.PosicionEXT == p.Posicion)
                                        {
                                            p.Propietario = u.Propietario;
                                            p.UnidadActual = u;
                                        }
                                    }
                                }
                                if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.estacion)
                                {
                                    this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidadestacion;
                                    foreach (EstacionEspacial e in listaEstaciones)
                                    {
                                        if (u.PosicionEXT == e.Posicion)
                                        {
                                            e.Propietario = u.Propietario;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Control returns to the current player, and the planet and station pointers
                    // are cleared so the next action has no leftover target.
                    selector.Propietario = jugadorActual;
                    planetaActual = null;
                    estacionActual = null;
                    // asteroideActual stays set only for the reward screen, which reads its
                    // Creditos and Metal.
                    if (estadoPartida != EstadoPartida.modoPremioAsteroide)
                    {
                        asteroideActual = null;
                    }
                    // The end check runs after every survivor is placed, so ownership is up to
                    // date when it is judged.
                    ComprobarFinalPartida();
                    unidadActual = null;
                    unidadEnemiga = null;
                    //Sonidos Partida
                    MediaPlayer.Volume = 5;
                    // The map song starts again from the beginning once the battle screen closes.
                    MediaPlayer.Play(fondoSonido);
                    MediaPlayer.IsRepeating = true;
                }
            }
        }

        /// <summary>
        /// Ends the current player's turn. Their planets and stations are updated and their
        /// resources capped, then gestor.PasarTurno advances. Only if the turn number changed does
        /// the world step run: black-hole pull, CPU moves, CPU spawns and asteroid top-up. Finally
        /// the next player gets the selector, every unit on the map gets 5 moves back, and the
        /// state returns to free movement.
        /// </summary>
        private void PasarTurno()
        {
            //Update de los planetas del jugador para que recuperen salud y créditos
            foreach (Planeta p in listaPlanetas)
            {
                if (p.Propietario == jugadorActual)
                {
                    p.ActualizarJugador();
                }
            }
            foreach (EstacionEspacial p in listaEstaciones)
            {
                if (p.Propietario == jugadorActual)
                {
                    p.ActualizarJugador();
                }
            }
            // Credits and metal are capped at 999999 before the turn is handed over.
            if (jugadorActual.Creditos > 999999)
            {
                jugadorActual.Creditos = 999999;
            }
            if (jugadorActual.Metal > 999999)
            {
                jugadorActual.Metal = 999999;
            }

            int turnoAnterior = gestor.NumeroTurno;
            
            gestor.PasarTurno();
            // Comparing NumeroTurno before and after the call means the world step runs only on
            // the calls where gestor.PasarTurno changed the turn number.
            if (turnoAnterior != gestor.NumeroTurno)
            {
                List<Unidad> eliminar = new List<Unidad>();
                foreach (AgujeroNegro agu in listaAgujeros)
                {
                    foreach (Unidad u in listaUnidades)
                    {
                        // A unit is pulled when it lies in the 7 x 7 square around the hole, at
                        // most 3 cells away on each axis. For a hole at (10, 10) and a unit at
                        // (12, 9): X is larger, so it tries (11, 9); Y is smaller, so it then
                        // tries (11, 10). Each step needs a libre cell or the hole itself.
                        if (agu.Posicion.X - 3 <= u.PosicionEXT.X && agu.Posicion.X + 3 >= u.PosicionEXT.X && agu.Posicion.Y - 3 <= u.PosicionEXT.Y && agu.Posicion.Y + 3 >= u.PosicionEXT.Y)
                        {
                            // The unit's cell mark is cleared before the pull and set again below
                            // at whatever cell it ends up on.
                            this.ResetPosicion(u.PosicionEXT);
                            if (u.PosicionEXT.X > agu.Posicion.X)
                            {
                                if (this.tablero[(int)u.PosicionEXT.X - 1, (int)u.PosicionEXT.Y] == TipoCasilla.libre || this.tablero[(int)u.PosicionEXT.X - 1, (int)u.PosicionEXT.Y] == TipoCasilla.agujeroNegro)
                                {
                                    u.PosicionEXT = new Vector2(u.PosicionEXT.X - 1, u.PosicionEXT.Y);
                                }
                            }
                            if (u.PosicionEXT.Y > agu.Posicion.Y)
                            {
                                if (this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y - 1] == TipoCasilla.libre || this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y - 1] == TipoCasilla.agujeroNegro)
                                {
                                    u.PosicionEXT = new Vector2(u.PosicionEXT.X, u.PosicionEXT.Y - 1);
                                }
                            }
                            if (u.PosicionEXT.X < agu.Posicion.X)
                            {
                                if (this.tablero[(int)u.PosicionEXT.X + 1, (int)u.PosicionEXT.Y] == TipoCasilla.libre || this.tablero[(int)u.PosicionEXT.X + 1, (int)u.PosicionEXT.Y] == TipoCasilla.agujeroNegro)
                                {
                                    u.PosicionEXT = new Vector2(u.PosicionEXT.X + 1, u.PosicionEXT.Y);
                                }
                            }
                            if (u.PosicionEXT.Y < agu.Posicion.Y)
                            {
                                if (this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y + 1] == TipoCasilla.libre || this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y + 1] == TipoCasilla.agujeroNegro)
                                {
                                    u.PosicionEXT = new Vector2(u.PosicionEXT.X, u.PosicionEXT.Y + 1);
                                }
                            }
                            // A unit pulled onto the hole cell is collected and removed after the
                            // loops, since a list cannot change during a foreach. Any other pulled
                            // unit marks its new cell as unidad, or keeps the planet or station it
                            // could not leave under it.
                            if (u.PosicionEXT == agu.Posicion)
                            {
                                eliminar.Add(u);
                            }
                            else if (this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.planeta)
                            {
                                this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidadplaneta;
                                foreach (Planeta p in listaPlanetas)
                                {
                                    if (p.Posicion == u.PosicionEXT)
                                    {
                                        p.UnidadActual = u;
                                    }
                                }
                            }
                            else if (this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.estacion)
                            {
                                this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidadestacion;
                            }
                            else
                            {
                                this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidad;
                            }
                        }
                    }
                }
                foreach (Unidad u in eliminar)
                {
                    listaUnidades.Remove(u);
                }
                //IA Colocación unidades enemigas
                Random ranEnemigos = new Random();
                // A numMinimo of -1 means no target was found; enemigoCercana is read only after a
                // target has been found for the current unit.
                Unidad enemigoCercana = null;
                int numMinimo;
                bool hayEnemigos;
                // Cleared so that MASBATALLAS ends up true only if some CPU unit moves onto a
                // target this turn.
                this.MASBATALLAS = false;
                foreach (Unidad u in listaUnidades)
                {
                    numMinimo = -1;
                    Vector2 pos = u.PosicionEXT;
                    // Each CPU unit picks the nearest non-CPU unit by Manhattan distance, skipping
                    // any that already shares its cell with another owner's unit; on a tie the
                    // earlier unit in the list wins. Units of other owners get no target and stay
                    // where they are.
                    if (u.Propietario == jugadorCPU)
                    {
                        foreach (Unidad enemigos in listaUnidades)
                        {
                            if (u.Propietario != enemigos.Propietario)
                            {
                                hayEnemigos = false;
                                foreach (Unidad enemigos2 in listaUnidades)
                                {
                                    if (enemigos2.PosicionEXT == enemigos.PosicionEXT && enemigos2.Propietario != enemigos.Propietario)
                                    {
                                        hayEnemigos = true;
                                        break;
                                    }
                                }
                                if (!hayEnemigos)
                                {
                                    if (numMinimo == -1)
                                    {
                                        numMinimo = this.Distancia(u.PosicionEXT, enemigos.PosicionEXT);
                                        enemigoCercana = enemigos;
                                    }
                                    else if (numMinimo > this.Distancia(u.PosicionEXT, enemigos.PosicionEXT))
                                    {
                                        numMinimo = this.Distancia(u.PosicionEXT, enemigos.PosicionEXT);
                                        enemigoCercana = enemigos;
                                    }
                                }
                            }
                        }
                    }
                    if (numMinimo != -1)
                    {
                        // The CPU unit's own cell is cleared first. The approach path below marks
                        // whatever cell the unit ends on, while a jump lands on a cell the target
                        // already marks.
                        this.ResetPosicion(u.PosicionEXT);
                        // Within 5 cells, the unit jumps straight onto the target's cell and
                        // leaves the fight to UpdateMovLibre through MASBATALLAS.
                        if (numMinimo <= 5)
                        {
                            u.PosicionEXT = enemigoCercana.PosicionEXT;
                            this.MASBATALLAS = true;
                        }
                        else
                        {
                            bool asaltoPlaneta = false;
                            // At exactly 6 cells, a unit on a planet can still be reached from the
                            // right or from below, the same one-extra-cell rule players get for
                            // the 2x2 footprint.
                            if (tablero[(int)enemigoCercana.PosicionEXT.X, (int)enemigoCercana.PosicionEXT.Y] == TipoCasilla.unidadplaneta && numMinimo == 6)
                            {
                                if (!(u.PosicionEXT.X <= enemigoCercana.PosicionEXT.X && u.PosicionEXT.Y <= enemigoCercana.PosicionEXT.Y))
                                {
                                    u.PosicionEXT = enemigoCercana.PosicionEXT;
                                    this.MASBATALLAS = true;
                                    asaltoPlaneta = true;
                                }
                            }
                            if (!asaltoPlaneta)
                            {
                                // Otherwise the unit moves 5 cells toward the target. It first
                                // covers the whole X gap when that gap is under 5, then spends the
                                // rest of the 5 on Y. Since the total gap is over 5 here, neither
                                // axis overshoots. From (2, 2) toward (5, 12): the X gap of 3
                                // gives (5, 2), then 2 on Y gives (5, 4). From (20, 3) toward (8,
                                // 4), the X gap of 12 gives (15, 3).
                                int moverX = this.Distancia(new Vector2(u.PosicionEXT.X, 0), new Vector2(enemigoCercana.PosicionEXT.X, 0));
                                int moverY = this.Distancia(new Vector2(u.PosicionEXT.Y, 0), new Vector2(enemigoCercana.PosicionEXT.Y, 0));
                                // copiaPos keeps the starting cell so an invalid landing can be
                                // undone.
                                Vector2 copiaPos = u.PosicionEXT;

                                if (moverX < 5)
                                {
                                    if (u.PosicionEXT.X > enemigoCercana.PosicionEXT.X)
                                    {
                                        u.PosicionEXT = new Vector2(u.PosicionEXT.X - moverX, u.PosicionEXT.Y);                                    
                                    }
                                    else
                                    {
                                        u.PosicionEXT = new Vector2(u.PosicionEXT.X + moverX, u.PosicionEXT.Y);
                                    }
                                    if (u.PosicionEXT.Y > enemigoCercana.PosicionEXT.Y)
                                    {
                                        u.PosicionEXT = new Vector2(u.PosicionEXT.X, u.PosicionEXT.Y - (5 - moverX));
                                    }
                                    else
                                    {
                                        u.PosicionEXT = new Vector2(u.PosicionEXT.X, u.PosicionEXT.Y + (5 - moverX));
                                    }
                                }
                                else
                                {
                                    if (u.PosicionEXT.X > enemigoCercana.PosicionEXT.X)
                                    {
                                        u.PosicionEXT = new Vector2(u.PosicionEXT.X - 5, u.PosicionEXT.Y);
                                    }
                                    else
                                    {
                                        u.PosicionEXT = new Vector2(u.PosicionEXT.X + 5, u.PosicionEXT.Y);
                                    }
                                }
                                // The move is undone when the landing cell has X or Y below 2, or
                                // when a planet anchor sits to its left, above it or above-left of
                                // it. In that last case the cell lies inside a planet's 2x2
                                // footprint rather than on its anchor.
                                if (u.PosicionEXT.X - 1 > 0 && u.PosicionEXT.Y - 1 > 0)
                                {
                                    if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y - 1] == TipoCasilla.planeta || tablero[(int)u.PosicionEXT.X - 1, (int)u.PosicionEXT.Y - 1] == TipoCasilla.planeta || tablero[(int)u.PosicionEXT.X - 1, (int)u.PosicionEXT.Y] == TipoCasilla.planeta || tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y - 1] == TipoCasilla.unidadplaneta || tablero[(int)u.PosicionEXT.X - 1, (int)u.PosicionEXT.Y - 1] == TipoCasilla.unidadplaneta || tablero[(int)u.PosicionEXT.X - 1, (int)u.PosicionEXT.Y] == TipoCasilla.unidadplaneta)
                                    {
                                        u.PosicionEXT = copiaPos;
                                    }
                                }
                                else
                                {
                                    u.PosicionEXT = copiaPos;
                                }
                                // The move is undone if the landing cell already holds a unit (also on
                                // a planet or station), an asteroid or a black hole.
                                if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.unidad || tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.unidadplaneta || tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.unidadestacion || tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.asteroide || tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.agujeroNegro)
                                {
                                    u.PosicionEXT = copiaPos;
                                }
                                // Whether the unit moved or was put back, its cell is marked
                                // again. Landing on a bare planet or station anchor captures it
                                // for the CPU.
                                if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.libre)
                                {
                                    this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidad;
                                }
                                if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.planeta)
                                {
                                    this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidadplaneta;
                                    foreach (Planeta p in listaPlanetas)
                                    {
                                        if (p.Posicion == u.PosicionEXT)
                                        {
                                            p.Propietario = u.Propietario;
                                            p.UnidadActual = u;
                                        }
                                    }
                                }
                                if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.estacion)
                                {
                                    this.tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] = TipoCasilla.unidadestacion;
                                    foreach (EstacionEspacial e in listaEstaciones)
                                    {
                                        if (e.Posicion == u.PosicionEXT)
                                        {
                                            e.Propietario = u.Propietario;
                                        }
                                    }
                                }
                            }
                        }
                        // Draw offset: 32 pixels on a planet anchor cell and none elsewhere,
                        // matching the player-move code.
                        if (tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.planeta || tablero[(int)u.PosicionEXT.X, (int)u.PosicionEXT.Y] == TipoCasilla.unidadplaneta)
                        {
                            u.DesfasePlaneta = new Vector2(32f);
                        }
                        else
                        {
                            u.DesfasePlaneta = Vector2.Zero;
                        }
                    }
                }
                // On every turnosEnemigos-th turn number, each CPU planet without a stationed unit
                // gets a new random enemy, as long as contador - 1 is below twice the planet
                // count. contador is not raised inside the loop, so the check either passes for
                // every planet or stops at the first one. With 3 planets, 6 CPU units give 5 < 6
                // and spawning goes ahead; 7 units give 6 < 6 and nothing spawns.
                if (gestor.NumeroTurno % turnosEnemigos == 0)
                {
                    int contador = 0;
                    foreach (Unidad u in listaUnidades)
                    {
                        if (u.Propietario == jugadorCPU)
                        {
                            contador++;
                        }
                    }
                    // The break leaves the loop at the first planet once the limit check fails.
                    foreach (Planeta p in listaPlanetas)
                    {
                        if (contador - 1 < listaPlanetas.Count * 2)
                        {
                            if (p.Propietario == jugadorCPU)
                            {
                                if (p.UnidadActual == null)
                                {
                                    // Next(5) returns 0 to 4, which is passed to
                                    // Unidad.ObtenerEnemigo as the enemy kind.
                                    Unidad u = Unidad.ObtenerEnemigo(gestorRecursos, ranEnemigos.Next(5));
                                    u.Propietario = p.Propietario;
                                    u.PosicionEXT = p.Posicion;
                                    u.DesfasePlaneta = new Vector2(32f);
                                    p.UnidadActual = u;
                                    listaUnidades.Add(u);
                                    this.tablero[(int)p.Posicion.X, (int)p.Posicion.Y] = TipoCasilla.unidadplaneta;
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                List<Asteroide> asteroidesNuevos = new List<Asteroide>();
                int posRX, posRY;
                bool colocar;
                // New asteroids go into a separate list, so listaAsteroides.Count stays fixed
                // during the loop and numeroAsteroides - Count new ones are placed; a target of 7
                // with 4 left adds 3.
                for (int i = 0; i < numeroAsteroides - listaAsteroides.Count; )
                {
                    posRX = ranEnemigos.Next(0, (int)tamañoTablero.X - 1);
                    posRY = ranEnemigos.Next(0, (int)tamañoTablero.Y - 1);

                    colocar = true;

                    // Placement follows the rules of Inicializar, except that the black-hole
                    // margin here is 5, one more than at setup.
                    if (tablero[posRX, posRY] == TipoCasilla.libre)
                    {
                        foreach (Planeta p in listaPlanetas)
                        {
                            if (this.Distancia(p.Posicion, new Vector2(posRX, posRY)) < 3)
                            {
                                colocar = false;
                                break;
                            }
                        }
                        if (colocar)
                        {
                            foreach (AgujeroNegro agu in listaAgujeros)
                            {
                                if (this.Distancia(agu.Posicion, new Vector2(posRX, posRY)) < 5)
                                {
                                    colocar = false;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        colocar = false;
                    }

                    if (colocar)
                    {
                        asteroidesNuevos.Add(new Asteroide(gestorRecursos, new Vector2(posRX, posRY), ranEnemigos));
                        this.tablero[posRX, posRY] = TipoCasilla.asteroide;
                        i++;
                    }
                }
                // New guards are handed to the CPU before their asteroids join the main list.
                foreach (Asteroide a in asteroidesNuevos)
                {
                    if (a.Enemigos.Count > 0)
                    {
                        foreach (Unidad u in a.Enemigos)
                        {
                            u.Propietario = jugadorCPU;
                        }
                    }
                    listaAsteroides.Add(a);
                }
            }
            // The next player takes the selector, and every unit's moves are reset to 5, whoever
            // owns it.
            jugadorActual = gestor.JugadorActual;
            selector.Propietario = jugadorActual;
            selector.Posicion = Vector2.Zero;
            foreach (Unidad u in listaUnidades)
            {
                u.MovimientoRestante = 5;
                // The loop does not stop at a match, so the selector ends on the new player's last
                // unit in list order. Vector2.Zero stands for "none found", and in that case their
                // first planet is used.
                if (u.Propietario == jugadorActual)
                {
                    selector.Posicion = u.PosicionEXT;
                }
            }
            if (selector.Posicion == Vector2.Zero)
            {
                foreach (Planeta p in listaPlanetas)
                {
                    if (p.Propietario == jugadorActual)
                    {
                        selector.Posicion = p.Posicion;
                        break;
                    }
                }
            }
            // The camera centres on the new player's selector cell.
            camera.PosicionActual = new Vector2(selector.Posicion.X * -Partida.anchuraCasilla + 400f, selector.Posicion.Y * -Partida.alturaCasilla + 300f);
            // Free movement resumes, whichever state called this method.
            estadoPartida = EstadoPartida.movLibre;          
        }

        /// <summary>
        /// Confirmation screen: B returns to the map, A ends the turn and Back surrenders.
        /// </summary>
        private void UpdateModoPasTurno(GameTime gameTime)
        {
            if (this.BotoB())
            {
                estadoPartida = EstadoPartida.movLibre;
            }
            if (this.BotoA())
            {
                this.PasarTurno();
            }
            // Surrender: the current player's units leave the map and their planets and stations
            // go to the CPU. The end check then runs; in multiplayer the player now owns nothing
            // and is dropped from gestor.Jugadores. If the match goes on, the turn passes as
            // usual.
            if (this.BotoBack())
            {
                //Borrar todas las unidades del jugador actual para CPU
                List<Unidad> eliminar = new List<Unidad>();
                foreach (Unidad u in listaUnidades)
                {
                    if (u.Propietario == jugadorActual)
                    {
                        eliminar.Add(u);
                    }
                }
                //Borrar todos los planetas del jugador actual para CPU
                foreach (Planeta p in listaPlanetas)
                {
                    if (p.Propietario == this.jugadorActual)
                    {
                        p.Propietario = this.jugadorCPU;
                    }
                }
                foreach (EstacionEspacial p in listaEstaciones)
                {
                    if (p.Propietario == this.jugadorActual)
                    {
                        p.Propietario = this.jugadorCPU;
                    }
                }
                // Units are removed after the collecting loop, because listaUnidades cannot change
                // while it is enumerated, and each one's cell mark is cleared.
                foreach (Unidad u in eliminar)
                {
                    listaUnidades.Remove(u);
                    this.ResetPosicion(u.PosicionEXT);
                }
                this.ComprobarFinalPartida();
                if (this.estadoPartida != EstadoPartida.modoTerminado)
                {
                    this.PasarTurno();
                }
            }

        }

        /// <summary>
        /// Runs each planet's map-view update once per frame in the states that show the map.
        /// </summary>
        private void UpdatePlanetas(GameTime gameTime)
        {
            //Loop de los Planetas
            foreach (Planeta p in listaPlanetas)
            {
                p.UpdateExterior(gameTime);
            }
        }
        /// <summary>
        /// Runs each black hole's update once per frame in the same states.
        /// </summary>
        private void UpdateAgujeros(GameTime gameTime)
        {
            foreach (AgujeroNegro agu in listaAgujeros)
            {
                agu.Update(gameTime);
            }
        }

        /// <summary>
        /// Keeps the selector on planet anchors. Leaving a planet right or down skips its second
        /// cell. Entering any of the other three cells of a 2x2 planet snaps to the top-left
        /// anchor. The moving unit follows, and its draw offset changes with the cell type. There
        /// is no skip past the board edge when a planet touches it.
        /// </summary>
        private void UpdateSelector(GameTime gameTime)
        {
            // Runs only on a frame where the selector has changed cell; PosicionAnterior is
            // updated at the end so it catches up.
            if (selector.Posicion != selector.PosicionAnterior)
            {
                if (tablero[(int)selector.PosicionAnterior.X, (int)selector.PosicionAnterior.Y] == TipoCasilla.planeta || tablero[(int)selector.PosicionAnterior.X, (int)selector.PosicionAnterior.Y] == TipoCasilla.unidadplaneta)
                {
                    // Leaving a planet anchor to the right or downward adds one more step, so a
                    // move of one from anchor (6, 5) lands on (8, 5), past the footprint cell (7,
                    // 5).
                    if (selector.Posicion.X == selector.PosicionAnterior.X + 1 && selector.Posicion.X + 1 < tamañoTablero.X)
                    {
                        selector.Posicion = new Vector2(selector.Posicion.X + 1, selector.Posicion.Y);
                    }
                    if (selector.Posicion.Y == selector.PosicionAnterior.Y + 1 && selector.Posicion.Y + 1 < tamañoTablero.Y)
                    {
                        selector.Posicion = new Vector2(selector.Posicion.X, selector.Posicion.Y + 1);
                    }
                    // The held unit follows the skip, but not during battle selection, when
                    // unidadEnemiga is set.
                    if (unidadActual != null && unidadEnemiga == null)
                    {
                        unidadActual.PosicionEXT = selector.Posicion;
                    }
                }

                // A cell one step right of or below an anchor snaps back to that anchor, and so
                // does the lower-right diagonal cell; a neighbour to the left of or above an
                // anchor is passed over by continue. With anchor (6, 5), cells (7, 5), (6, 6) and
                // (7, 6) snap to it, but (5, 5) does not.
                foreach (Planeta p in listaPlanetas)
                {
                    if (Distancia(p.Posicion, selector.Posicion) == 1)
                    {
                        if (!(p.Posicion.X <= selector.Posicion.X && p.Posicion.Y <= selector.Posicion.Y))
                        {
                            continue;
                        }
                        selector.Posicion = p.Posicion;
                        break;
                    }
                    else if (p.Posicion.X + 1 == selector.Posicion.X && p.Posicion.Y + 1 == selector.Posicion.Y)
                    {
                        selector.Posicion = p.Posicion;
                        break;
                    }
                }

                // 32 pixels is the offset used for units on planet cells throughout the class.
                if (tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] == TipoCasilla.planeta || tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] == TipoCasilla.unidadplaneta)
                {
                    if (unidadActual != null)
                    {
                        unidadActual.DesfasePlaneta = new Vector2(32f);
                    }
                }
                else
                {
                    if (unidadActual != null)
                    {
                        unidadActual.DesfasePlaneta = new Vector2(0f);
                    }
                }

                selector.PosicionAnterior = selector.Posicion;
            }

        }
        /// <summary>
        /// Pressing the right stick in recentres the camera on the selector. Both axes use
        /// anchuraCasilla, which has the same value as alturaCasilla.
        /// </summary>
        private void UpdatePosCamera(GameTime gameTime)
        {
            if (this.BotoR())
            {
                camera.PosicionActual = selector.Posicion * -Partida.anchuraCasilla + new Vector2(400f,300f);
            }
        }
        /// <summary>
        /// Per-frame dispatcher on estadoPartida. The pad snapshots are taken last on every path,
        /// which lets the Boto methods detect new presses on the next frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            switch (estadoPartida)
            {
                case EstadoPartida.movLibre:
                    this.UpdatePlanetas(gameTime);
                    this.UpdateAgujeros(gameTime);
                    this.UpdateMovLibre(gameTime);
                    // UpdateSelector runs after input, so a move made this frame is snapped to
                    // planet anchors before drawing.
                    this.UpdateSelector(gameTime);
                    this.UpdatePosCamera(gameTime);
                    break;

                case EstadoPartida.movUnidad:
                    this.UpdatePlanetas(gameTime);
                    this.UpdateAgujeros(gameTime);
                    this.UpdateMovUnidad(gameTime);
                    // UpdateMovUnidad clears unidadActual when a move ends or is cancelled, and
                    // then the snap is skipped.
                    if (unidadActual != null)
                    {
                        this.UpdateSelector(gameTime);
                    }
                    this.UpdatePosCamera(gameTime);
                    break;

                case EstadoPartida.modoPlaneta:
                    this.UpdateModoPlaneta(gameTime);
                    break;

                case EstadoPartida.modoMapa:
                    this.UpdatePlanetas(gameTime);
                    this.UpdateAgujeros(gameTime);
                    this.UpdateModoMapa(gameTime);
                    this.UpdatePosCamera(gameTime);
                    // While the map is open, the jump buttons still move the selector.
                    this.SiguienteUnidad();
                    this.AnteriorUnidad();
                    this.SiguientePlaneta();
                    this.AnteriorPlaneta();
                    break;

                case EstadoPartida.seleccionBatalla:
                    this.UpdatePlanetas(gameTime);
                    this.UpdateAgujeros(gameTime);
                    this.UpdateSeleccionBatalla(gameTime);
                    break;

                case EstadoPartida.modoBatalla:
                    this.UpdateModoBatalla(gameTime);
                    break;

                case EstadoPartida.modoPremioAsteroide:
                    this.UpdatePlanetas(gameTime);
                    this.UpdateAgujeros(gameTime);
                    // Collecting the reward adds the asteroid's Creditos and Metal to the current
                    // player; the 999999 cap is applied only at the next turn pass.
                    if (this.BotoA())
                    {
                        jugadorActual.Creditos += asteroideActual.Creditos;
                        jugadorActual.Metal += asteroideActual.Metal;
                        asteroideActual = null;
                        estadoPartida = EstadoPartida.movLibre;
                    }
                    break;

                case EstadoPartida.modoEstacion:
                    this.UpdateModoEstacion(gameTime);
                    break;

                case EstadoPartida.modoPasTurno:
                    this.UpdateModoPasTurno(gameTime);
                    break;

                case EstadoPartida.modoTerminado:
                    // The end screen waits for a fresh Start, A or B on any of the four pads. Each
                    // empty branch means such a press was found, and control falls through to set
                    // off; only when none is found does the innermost break leave the switch
                    // first.
                    GamePadState padFinal = GamePad.GetState(PlayerIndex.One);
                    if (padFinal.IsButtonDown(Buttons.Start) && pad1.IsButtonUp(Buttons.Start))
                    {
                    }
                    else
                    {
                        padFinal = GamePad.GetState(PlayerIndex.Two);
                        if (padFinal.IsButtonDown(Buttons.Start) && pad2.IsButtonUp(Buttons.Start))
                        {
                        }
                        else
                        {
                            padFinal = GamePad.GetState(PlayerIndex.Three);
                            if (padFinal.IsButtonDown(Buttons.Start) && pad3.IsButtonUp(Buttons.Start))
                            {
                            }
                            else
                            {
                                padFinal = GamePad.GetState(PlayerIndex.Four);
                                if (padFinal.IsButtonDown(Buttons.Start) && pad4.IsButtonUp(Buttons.Start))
                                {
                                }
                                else
                                {
                                    padFinal = GamePad.GetState(PlayerIndex.One);
                                    if (padFinal.IsButtonDown(Buttons.A) && pad1.IsButtonUp(Buttons.A))
                                    {
                                    }
                                    else
                                    {
                                        padFinal = GamePad.GetState(PlayerIndex.Two);
                                        if (padFinal.IsButtonDown(Buttons.A) && pad2.IsButtonUp(Buttons.A))
                                        {

                                        }
                                        else
                                        {
                                            padFinal = GamePad.GetState(PlayerIndex.Three);
                                            if (padFinal.IsButtonDown(Buttons.A) && pad3.IsButtonUp(Buttons.A))
                                            {
                                            }
                                            else
                                            {
                                                if (GamePad.GetState(PlayerIndex.Four).IsButtonDown(Buttons.A) && pad4.IsButtonUp(Buttons.A))
                                                {
                                                }
                                                else
                                                {
                                                    padFinal = GamePad.GetState(PlayerIndex.One);
                                                    if (padFinal.IsButtonDown(Buttons.B) && pad1.IsButtonUp(Buttons.B))
                                                    {
                                                    }
                                                    else
                                                    {
                                                        padFinal = GamePad.GetState(PlayerIndex.Two);
                                                        if (padFinal.IsButtonDown(Buttons.B) && pad2.IsButtonUp(Buttons.B))
                                                        {
                                                        }
                                                        else
                                                        {
                                                            padFinal = GamePad.GetState(PlayerIndex.Three);
                                                            if (padFinal.IsButtonDown(Buttons.B) && pad3.IsButtonUp(Buttons.B))
                                                            {
                                                            }
                                                            else
                                                            {
                                                                if (GamePad.GetState(PlayerIndex.Four).IsButtonDown(Buttons.B) && pad4.IsButtonUp(Buttons.B))
                                                                {
                                                                }
                                                                else
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    estadoPartida = EstadoPartida.off;
                    break;                
            }
            pad1 = GamePad.GetState(PlayerIndex.One);
            pad2 = GamePad.GetState(PlayerIndex.Two);
            pad3 = GamePad.GetState(PlayerIndex.Three);
            pad4 = GamePad.GetState(PlayerIndex.Four);
        }

        #region Draws
        /// <summary>
        /// Draws every map unit. During battle selection, each unit within 5 cells of the attacking
        /// leader also gets a chosen or not-chosen marker on its cell, at 64 pixels per cell and
        /// depth 0.4.
        /// </summary>
        private void DrawUnits(SpriteBatch spriteBatch)
        {
            foreach (Unidad u in listaUnidades)
            {
                u.DrawExterior(spriteBatch);

                if (estadoPartida == EstadoPartida.seleccionBatalla)
                {
                    // The same 5-cell radius from the leader that UpdateSeleccionBatalla uses.
                    if (this.Distancia(u.PosicionEXT, unidadActual.PosicionEXT) <= 5)
                    {
                        if (u.EntrarBatalla)
                        {
                            spriteBatch.Draw(seleccionSI, new Vector2(64f * u.PosicionEXT.X, 64f * u.PosicionEXT.Y), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.4f);
                        }
                        else
                        {
                            spriteBatch.Draw(seleccionNO, new Vector2(64f * u.PosicionEXT.X, 64f * u.PosicionEXT.Y), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.4f);
                        }
                    }
                }
            }
        }

        private void DrawPlanets(SpriteBatch spriteBatch)
        {
            foreach (Planeta p in listaPlanetas)
            {
                p.DrawExterior(spriteBatch);
            }
        }
        private void DrawEstaciones(SpriteBatch spriteBatch)
        {
            foreach (EstacionEspacial p in listaEstaciones)
            {
                p.DrawExterior(spriteBatch);
            }
        }
        private void DrawAsteroides(SpriteBatch spriteBatch)
        {
            foreach (Asteroide a in listaAsteroides)
            {
                a.Draw(spriteBatch);
            }
        }
        private void DrawAgujeros(SpriteBatch spriteBatch)
        {
            foreach (AgujeroNegro agu in listaAgujeros)
            {
                agu.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Draws the side panel in screen space, with a batch that has no camera transform, aligned
        /// to the right edge of a 1280-pixel-wide screen. It shows the current player's credits and
        /// metal, then the stats of the unit being moved or of the unit under the selector; enemy
        /// units show only their portrait and health.
        /// </summary>
        private void DrawMenu(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
            // The panel uses depth 0.9 so the text drawn at 0.8 appears over it in this
            // BackToFront batch.
            spriteBatch.Draw(menu, new Vector2(1280 - menu.Width, 0), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);

            spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, jugadorActual.Creditos.ToString(), new Vector2(1280 - menu.Width + 50, 460), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.8f);
            spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, jugadorActual.Metal.ToString(), new Vector2(1280 - menu.Width + 50, 492), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.8f);

            // Only unidad and unidadplaneta cells show a unit panel here; a unit on a station
            // shows nothing while it is not being moved.
            if (unidadActual == null)
            {
                if (tablero[(int)this.selector.Posicion.X, (int)this.selector.Posicion.Y] == TipoCasilla.unidad || tablero[(int)this.selector.Posicion.X, (int)this.selector.Posicion.Y] == TipoCasilla.unidadplaneta)
                {
                    foreach (Unidad u in this.listaUnidades)
                    {
                        if (u.Propietario == this.jugadorActual && u.PosicionEXT == selector.Posicion)
                        {
                            u.DibujarCaraMiniatura(spriteBatch, new Vector2(1280- menu.Width+30, 190));
                            // Health bar: 10 pixels wide and 64 * Vida / 100 tall, shifted down by
                            // the missing part so it grows from the bottom. Vida 75 gives an
                            // offset of 16 and a height of 48, ending at 190 + 64.
                            spriteBatch.Draw(this.pixelBlanco, new Vector2(1280 - menu.Width + 100, 190 + 64 * (100 - u.Vida) / 100), new Rectangle(0, 0, 10, 64 * (u.Vida) / 100), Color.GreenYellow);
                            spriteBatch.DrawString(this.fuenteMenu, "DST - " + u.AtaqueDIS.ToString(), new Vector2(1280 - menu.Width + 30, 280), Color.White);
                            spriteBatch.DrawString(this.fuenteMenu, "MEL - " + u.AtaqueCAC.ToString(), new Vector2(1280 - menu.Width + 30, 300), Color.White);
                            spriteBatch.DrawString(this.fuenteMenu, "SHD - " + u.Blindaje.ToString(), new Vector2(1280 - menu.Width + 30, 320), Color.White);
                            spriteBatch.DrawString(this.fuenteMenu, "SPD - " + u.Velocidad.ToString(), new Vector2(1280 - menu.Width + 30, 340), Color.White);
                            spriteBatch.DrawString(this.fuenteMenu, "MOV - " + u.MovimientoRestante.ToString(), new Vector2(1280 - menu.Width + 30, 360), Color.White);
                        }
                        // Enemy stats are shown as question marks, and their remaining movement is
                        // not listed.
                        if (u.Propietario != this.jugadorActual && u.PosicionEXT == selector.Posicion)
                        {
                            u.DibujarCaraMiniatura(spriteBatch, new Vector2(1280 - menu.Width + 30, 190));
                            spriteBatch.Draw(this.pixelBlanco, new Vector2(1280 - menu.Width + 100, 190 + 64 * (100 - u.Vida) / 100), new Rectangle(0, 0, 10, 64 * (u.Vida) / 100), Color.GreenYellow);
                            spriteBatch.DrawString(this.fuenteMenu, "DST - ?", new Vector2(1280 - menu.Width + 30, 280), Color.White);
                            spriteBatch.DrawString(this.fuenteMenu, "MEL - ?", new Vector2(1280 - menu.Width + 30, 300), Color.White);
                            spriteBatch.DrawString(this.fuenteMenu, "SHD - ?", new Vector2(1280 - menu.Width + 30, 320), Color.White);
                            spriteBatch.DrawString(this.fuenteMenu, "SPD - ?", new Vector2(1280 - menu.Width + 30, 340), Color.White);
                        }
                    }
                }
            }
            else
            {
                // While a unit is moving, the panel shows that unit, including the moves it has
                // left.
                unidadActual.DibujarCaraMiniatura(spriteBatch, new Vector2(1280 - menu.Width + 30, 190));
                spriteBatch.Draw(this.pixelBlanco, new Vector2(1280 - menu.Width + 100, 190 + 64 * (100 - unidadActual.Vida) / 100), new Rectangle(0, 0, 10, 64 * (unidadActual.Vida) / 100), Color.GreenYellow);
                spriteBatch.DrawString(this.fuenteMenu, "DST - " + unidadActual.AtaqueDIS.ToString(), new Vector2(1280 - menu.Width + 30, 280), Color.White);
                spriteBatch.DrawString(this.fuenteMenu, "MEL - " + unidadActual.AtaqueCAC.ToString(), new Vector2(1280 - menu.Width + 30, 300), Color.White);
                spriteBatch.DrawString(this.fuenteMenu, "SHD - " + unidadActual.Blindaje.ToString(), new Vector2(1280 - menu.Width + 30, 320), Color.White);
                spriteBatch.DrawString(this.fuenteMenu, "SPD - " + unidadActual.Velocidad.ToString(), new Vector2(1280 - menu.Width + 30, 340), Color.White);
                spriteBatch.DrawString(this.fuenteMenu, "MOV - " + unidadActual.MovimientoRestante.ToString(), new Vector2(1280 - menu.Width + 30, 360), Color.White);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// Centres the A icon on the lower-right corner of the highlighted area: 128 * escala is 64
        /// pixels for one cell at scale 0.5 and 128 for a 2x2 planet at scale 1. Half the icon's
        /// scaled width is subtracted on both axes to centre it.
        /// </summary>
        private void DrawBotonA(SpriteBatch spriteBatch, Vector2 posicion, float escala)
        {
            spriteBatch.Draw(gestorRecursos.recursosMando.A, new Vector2(posicion.X * 64f + (128f * escala) - ((gestorRecursos.recursosMando.A.Width * escala) / 2f), posicion.Y * 64f + 128f * escala - ((gestorRecursos.recursosMando.A.Width * escala) / 2f)), null, Color.White, 0f, Vector2.Zero, escala, SpriteEffects.None, 0.2f);
        }

        /// <summary>
        /// Same centring for Y, but on the upper-right corner; it measures with A's width, so the
        /// two icons line up when their textures are the same size.
        /// </summary>
        private void DrawBotonY(SpriteBatch spriteBatch, Vector2 posicion, float escala)
        {
            spriteBatch.Draw(gestorRecursos.recursosMando.Y, new Vector2(posicion.X * 64f + (128f * escala) - ((gestorRecursos.recursosMando.A.Width * escala) / 2f), posicion.Y * 64f - ((gestorRecursos.recursosMando.A.Width * escala) / 2f)), null, Color.White, 0f, Vector2.Zero, escala, SpriteEffects.None, 0.2f);
        }

        /// <summary>
        /// Draws the map through the camera transform: background, the large or small cursor, a
        /// button hint for the action available at the cursor, then units, planets, asteroids,
        /// stations, black holes and, while moving or choosing fighters, the reachable cells. With
        /// BackToFront sorting, lower depth values end up on top.
        /// </summary>
        private void DrawPartida(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, camera.Transformacion);
            fondo.Draw(spriteBatch, camera.PosicionActual);
            // The large cursor covers a planet's 2x2 footprint; every other cell uses the small
            // one.
            if (this.tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] == TipoCasilla.planeta || this.tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] == TipoCasilla.unidadplaneta)
            {
                selector.DrawGrande(spriteBatch);
            }
            else
            {
                selector.DrawPequeño(spriteBatch);
            }
            // While a unit is moving, A is hinted only on cells the move could act on within
            // range: free cells, enemy units, planets, stations and asteroids. Planet cells use
            // scale 1 to fit the 2x2 sprite.
            if (unidadActual != null)
            {
                if (this.Distancia(posicionOriginal, selector.Posicion) <= unidadActual.MovimientoRestante)
                {
                    switch (this.tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y])
                    {
                        case TipoCasilla.libre:
                            DrawBotonA(spriteBatch, selector.Posicion, 0.5f);
                            break;
                        case TipoCasilla.unidad:
                            foreach (Unidad u in this.listaUnidades)
                            {
                                if (u.PosicionEXT == selector.Posicion && u.Propietario != unidadActual.Propietario)
                                {
                                    DrawBotonA(spriteBatch, selector.Posicion, 0.5f);
                                    break;
                                }
                            }
                            break;
                        case TipoCasilla.planeta:
                            DrawBotonA(spriteBatch, selector.Posicion, 1f);
                            break;
                        case TipoCasilla.unidadplaneta:
                            foreach (Unidad u in this.listaUnidades)
                            {
                                if (u.PosicionEXT == selector.Posicion && u.Propietario != unidadActual.Propietario)
                                {
                                    DrawBotonA(spriteBatch, selector.Posicion, 1f);
                                    break;
                                }
                            }
                            break;
                        case TipoCasilla.estacion:
                            DrawBotonA(spriteBatch, selector.Posicion, 0.5f);
                            break;
                        case TipoCasilla.unidadestacion:
                            foreach (Unidad u in this.listaUnidades)
                            {
                                if (u.PosicionEXT == selector.Posicion && u.Propietario != unidadActual.Propietario)
                                {
                                    DrawBotonA(spriteBatch, selector.Posicion, 0.5f);
                                    break;
                                }
                            }
                            break;
                        case TipoCasilla.asteroide:
                            DrawBotonA(spriteBatch, selector.Posicion, 0.5f);
                            break;
                    }
                }
            }
            else
            {
                // Otherwise Y is hinted on owned planets and stations, A on the player's own
                // units, and both where one of the player's units stands on a planet or station.
                switch (this.tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y])
                {
                    case Partida.TipoCasilla.estacion:
                        foreach (EstacionEspacial e in listaEstaciones)
                        {
                            if (e.Posicion == selector.Posicion)
                            {
                                if (e.Propietario == jugadorActual)
                                {
                                    DrawBotonY(spriteBatch, selector.Posicion, 0.5f);
                                }
                                break;
                            }
                        }
                        break;
                    case Partida.TipoCasilla.planeta:
                        foreach (Planeta p in listaPlanetas)
                        {
                            if (p.Posicion == selector.Posicion)
                            {
                                if (p.Propietario == jugadorActual)
                                {
                                    DrawBotonY(spriteBatch, selector.Posicion, 1f);
                                }
                                break;
                            }
                        }
                        break;
                    case Partida.TipoCasilla.unidad:
                        foreach (Unidad u in listaUnidades)
                        {
                            if (u.PosicionEXT == selector.Posicion)
                            {
                                if (u.Propietario == jugadorActual)
                                {
                                    DrawBotonA(spriteBatch, selector.Posicion, 0.5f);
                                }
                                break;
                            }
                        }
                        break;
                    case Partida.TipoCasilla.unidadestacion:
                        foreach (Unidad u in listaUnidades)
                        {
                            if (u.PosicionEXT == selector.Posicion)
                            {
                                if (u.Propietario == jugadorActual)
                                {
                                    DrawBotonA(spriteBatch, selector.Posicion, 0.5f);
                                    DrawBotonY(spriteBatch, selector.Posicion, 0.5f);
                                }
                                break;
                            }
                        }
                        break;
                    case Partida.TipoCasilla.unidadplaneta:
                        foreach (Unidad u in listaUnidades)
                        {
                            if (u.PosicionEXT == selector.Posicion)
                            {
                                if (u.Propietario == jugadorActual)
                                {
                                    DrawBotonA(spriteBatch, selector.Posicion, 1f);
                                    DrawBotonY(spriteBatch, selector.Posicion, 1f);
                                }
                                break;
                            }
                        }
                        break;
                }
            }
            DrawUnits(spriteBatch);
            this.DrawPlanets(spriteBatch);
            this.DrawAsteroides(spriteBatch);
            this.DrawEstaciones(spriteBatch);
            this.DrawAgujeros(spriteBatch);

            // Reachable cells are measured from the starting cell while moving, and from the
            // attacking leader while choosing fighters.
            if (estadoPartida == EstadoPartida.movUnidad)
            {
                DrawPosicionesValidas(spriteBatch, posicionOriginal);
            }
            if (estadoPartida == EstadoPartida.seleccionBatalla)
            {
                DrawPosicionesValidas(spriteBatch, unidadActual.PosicionEXT);
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Tints each cell within reach of posicion. Only a window running from 6 cells before to 5
        /// cells after posicion on each axis, clamped to the board, is scanned, which covers a
        /// reach of up to 5.
        /// </summary>
        private void DrawPosicionesValidas(SpriteBatch spriteBatch, Vector2 posicion)
        {
            int posMinX;
            // Lower bounds clamp to 0 and upper bounds to the board size; the loops treat the
            // upper bounds as exclusive.
            if (posicion.X - 6 > 0)
            {
                posMinX = (int)posicion.X - 6;
            }
            else
            {
                posMinX = 0;
            }

            int posMinY;
            if (posicion.Y - 6 > 0)
            {
                posMinY = (int)posicion.Y - 6;
            }
            else
            {
                posMinY = 0;
            }

            int posMaxX;
            if (posicion.X + 6 < this.tamañoTablero.X)
            {
                posMaxX = (int)posicion.X + 6;
            }
            else
            {
                posMaxX = (int)this.tamañoTablero.X;
            }

            int posMaxY;
            if (posicion.Y + 6 < this.tamañoTablero.Y)
            {
                posMaxY = (int)posicion.Y + 6;
            }
            else
            {
                posMaxY = (int)this.tamañoTablero.Y;
            }
            int maxMov = unidadActual.MovimientoRestante;
            // Battle selection shows the 5-cell radius used to pick fighters, instead of the
            // remaining moves.
            if (this.estadoPartida == EstadoPartida.seleccionBatalla)
            {
                maxMov = 5;
            }
            for (int x = posMinX; x < posMaxX; x++)
            {
                for (int y = posMinY; y < posMaxY; y++)
                {
                    if (Distancia(new Vector2(x, y), posicion) <= maxMov)
                    {
                        bool dibujarBase = false;
                        // A planet anchor, or a cell whose anchor lies above, left or above-left
                        // of it, gets the 2x-scaled tint drawn at the anchor, so the whole 2x2
                        // footprint lights up; any other cell gets a single-cell tint.
                        if (tablero[x, y] == TipoCasilla.planeta || tablero[x, y] == TipoCasilla.unidadplaneta)
                        {
                            spriteBatch.Draw(gestorRecursos.recursosPartida.SelectorPosicionesValidas, new Vector2(x * 64, y * 64), new Rectangle(0, 0, 64, 64), new Color(100, 255, 100, 128), 0f, Vector2.Zero, 2f, SpriteEffects.None, 0.8f);
                            dibujarBase = true;
                        }
                        if (y - 1 > 0)
                        {
                            if (tablero[x, y - 1] == TipoCasilla.planeta || tablero[x, y - 1] == TipoCasilla.unidadplaneta)
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPartida.SelectorPosicionesValidas, new Vector2(x * 64, (y - 1) * 64), new Rectangle(0, 0, 64, 64), new Color(100, 255, 100, 128), 0f, Vector2.Zero, 2f, SpriteEffects.None, 0.8f);
                                dibujarBase = true;
                            }
                        }
                        if (x - 1 > 0 && y - 1 > 0)
                        {
                            if (tablero[x - 1, y - 1] == TipoCasilla.planeta || tablero[x - 1, y - 1] == TipoCasilla.unidadplaneta)
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPartida.SelectorPosicionesValidas, new Vector2((x - 1) * 64, (y - 1) * 64), new Rectangle(0, 0, 64, 64), new Color(100, 255, 100, 128), 0f, Vector2.Zero, 2f, SpriteEffects.None, 0.8f);
                                dibujarBase = true;
                            }
                        }
                        if (x - 1 > 0)
                        {
                            if (tablero[x - 1, y] == TipoCasilla.planeta || tablero[x - 1, y] == TipoCasilla.unidadplaneta)
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPartida.SelectorPosicionesValidas, new Vector2((x - 1) * 64, y * 64), new Rectangle(0, 0, 64, 64), new Color(100, 255, 100, 128), 0f, Vector2.Zero, 2f, SpriteEffects.None, 0.8f);
                                dibujarBase = true;
                            }
                        }
                        if (!dibujarBase)
                        {
                            spriteBatch.Draw(gestorRecursos.recursosPartida.SelectorPosicionesValidas, new Vector2(x * 64, y * 64), new Rectangle(0, 0, 64, 64), new Color(100, 255, 100, 128), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.8f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the current state with the class's own SpriteBatch. Each helper begins and ends
        /// its own batch, so the map, overlays and side panel are layered in call order.
        /// </summary>
        public void Draw()
        {
            switch (estadoPartida)
            {
                case EstadoPartida.movLibre:
                    DrawPartida(spriteBatch);
                    DrawMenu(spriteBatch);
                    break;

                case EstadoPartida.movUnidad:
                    DrawPartida(spriteBatch);
                    DrawMenu(spriteBatch);
                    break;

                case EstadoPartida.seleccionBatalla:
                    DrawPartida(spriteBatch);
                    DrawMenu(spriteBatch); 
                    break;

                case EstadoPartida.modoMapa:
                    DrawPartida(spriteBatch);
                    this.mapa.Draw(spriteBatch, tablero,tamañoTablero,selector.Posicion);
                   DrawMenu(spriteBatch);
                    break;

                case EstadoPartida.modoPremioAsteroide:
                    DrawPartida(spriteBatch);
                    // Pop-ups use a plain batch without the camera and are centred in the area
                    // left of the side panel: (1280 - width - panel width) / 2 horizontally and
                    // (720 - height) / 2 vertically.
                    spriteBatch.Begin();
                    spriteBatch.Draw(premioAsteroide, new Vector2((1280 - premioAsteroide.Width - menu.Width) / 2, (720 - premioAsteroide.Height) / 2), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.1f);
                    spriteBatch.DrawString(gestorRecursos.recursosFuentes.Texto, asteroideActual.Creditos.ToString() + " $", new Vector2((1280 - premioAsteroide.Width - menu.Width) / 2, (720 - premioAsteroide.Height) / 2) + new Vector2(95, 185), Color.Yellow);
                    spriteBatch.DrawString(gestorRecursos.recursosFuentes.Texto, asteroideActual.Metal.ToString() + " METAL", new Vector2((1280 - premioAsteroide.Width - menu.Width) / 2, (720 - premioAsteroide.Height) / 2) + new Vector2(95, 155), Color.Yellow);
                    spriteBatch.End();
                    DrawMenu(spriteBatch);
                    break;

                case EstadoPartida.modoPasTurno:
                    DrawPartida(spriteBatch);
                    spriteBatch.Begin();
                    spriteBatch.Draw(pasarTurno, new Vector2((1280 - pasarTurno.Width - menu.Width) / 2, (720 - pasarTurno.Height)/2), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.1f);
                    spriteBatch.End();
                    DrawMenu(spriteBatch);
                    break;

                case EstadoPartida.modoBatalla:
                    // The battle draws itself; nothing of the map is drawn in this state.
                    batalla.Draw();
                    break;

                case EstadoPartida.modoPlaneta:
                    // The planet interior also replaces the map view entirely.
                    this.planetaActual.DrawInterior(spriteBatch);
                    break;

                case EstadoPartida.modoEstacion:
                    // Station interiors are drawn over the map, with the side panel on top.
                    DrawPartida(spriteBatch);
                    this.estacionActual.DrawInterior(spriteBatch);
                    DrawMenu(spriteBatch);
                    break;

                case EstadoPartida.modoTerminado:
                    DrawPartida(spriteBatch);
                    spriteBatch.Begin();
                    // On a win, the image shown belongs to the first remaining player in
                    // gestor.Jugadores who matches one of jugador1 to jugador4; otherwise the CPU
                    // image is shown.
                    if (partidaGanada)
                    {
                        foreach (Jugador j in gestor.Jugadores)
                        {
                            if (j == jugador1)
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPartida.Player1Win, new Vector2((1280 - gestorRecursos.recursosPartida.Player1Win.Width) / 2, (720 - gestorRecursos.recursosPartida.Player1Win.Height) / 2), Color.White);
                                break;
                            }
                            if (j == jugador2)
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPartida.Player2Win, new Vector2((1280 - gestorRecursos.recursosPartida.Player2Win.Width) / 2, (720 - gestorRecursos.recursosPartida.Player2Win.Height) / 2), Color.White);
                                break;
                            }
                            if (j == jugador3)
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPartida.Player3Win, new Vector2((1280 - gestorRecursos.recursosPartida.Player3Win.Width) / 2, (720 - gestorRecursos.recursosPartida.Player3Win.Height) / 2), Color.White);
                                break;
                            }
                            if (j == jugador4)
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPartida.Player4Win, new Vector2((1280 - gestorRecursos.recursosPartida.Player4Win.Width) / 2, (720 - gestorRecursos.recursosPartida.Player4Win.Height) / 2), Color.White);
                                break;
                            }
                        }
                    }
                    else
                    {
                        spriteBatch.Draw(gestorRecursos.recursosPartida.CPUWin, new Vector2((1280 - gestorRecursos.recursosPartida.CPUWin.Width) / 2, (720 - gestorRecursos.recursosPartida.CPUWin.Height) / 2), Color.White);
                    }
                    spriteBatch.End();
                    break;
            }
        }
        #endregion
    }
}
