/*
 * Runs one turn-based battle on an 8 by 7 grid between two players, each either a human with a
 * gamepad or computer-controlled. Update dispatches on estadoBatalla. Human turns go from free
 * cursor movement to moving a unit or picking a target, then to charging a power meter, then to an
 * animation phase that applies damage and hands control back through VolverMovLibre. Computer
 * turns run the staged IA method instead. Both paths share unidadActual, unidadEnemiga, tipoArma,
 * cargaArma and the tablero occupancy grid, which has to match every unit's PosicionBAT.
 * Inicializar must run before Update or Draw, and Update must end each frame by storing the pad
 * states that the Boto methods compare against.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace EngineEspacio
{
    /// <summary>
    /// Holds all per-battle state and is driven from outside by one Update and one Draw per frame.
    /// Estado lets a caller see when the battle has reached finalizada. Unidades returns the same
    /// list that kills and surrender remove units from.
    /// </summary>
    public class Batalla
    {
        /// <summary>
        /// Phases of a battle. movLibre, movUnidad, fijarBlanco, dispBlanco, atacarBlanco and
        /// pasaTurn are reached from human input, and IA is the state of a computer turn. animacion
        /// is shared by both and returns to movLibre or IA through VolverMovLibre, depending on who
        /// is playing.
        /// </summary>
        public enum EstadoBatalla { movLibre, movUnidad, fijarBlanco, dispBlanco, atacarBlanco, animacion, pasaTurn, finalizada, IA };
        /// <summary>
        /// Occupancy of one grid cell. tablero stores one per cell so that moves and targeting can
        /// test a cell without scanning the unit list.
        /// </summary>
        public enum EstadoCasillaBatalla { libre, unidad }
        /// <summary>
        /// Weapon chosen for an attack; nula means none chosen yet. The damage step uses the melee
        /// formula only for cuerpo and the ranged formula for every other value, nula included.
        /// </summary>
        public enum Arma { distancia, cuerpo, nula }
        /// <summary>
        /// Selects which animation UpdateAnimacion advances. A shot or a melee hit always leads to
        /// explosion. After that, control either goes back or, on a kill, passes to
        /// explosioMultiple.
        /// </summary>
        public enum Animacion { movimiento, disparo, golpe, explosion, explosioMultiple, ninguna}
        /// <summary>
        /// Movement plan the computer picks for each unit. huir has no handling in the destination
        /// step, so a fleeing unit keeps the cell it stands on.
        /// </summary>
        public enum MovimientoIA { mover, noMover, huir }
        /// <summary>
        /// The board is 8 columns by 7 rows. Cell (x, y) is drawn at pixel (x * 128, y * 90) plus
        /// per-sprite offsets. The CameraEspacio is built from the same sizes, so change these
        /// together.
        /// </summary>
        public static int alturaCasilla=90, anchuraCasilla=128, tamañoTableroX=8, tamañoTableroY=7;
        /// <summary>
        /// Current phase. Update, DrawMovimiento, DrawIconos and DrawMenu read it to choose what to
        /// run and what to draw.
        /// </summary>
        private EstadoBatalla estadoBatalla;

        /// <summary>
        /// Milliseconds collected by CargaArma between meter steps; set back to 0 after each step.
        /// </summary>
        private int timeSinceLastUpdate;
        private Animacion tipoAnimacion;
        /// <summary>
        /// Grid of cell states indexed [x, y], sized tamañoTableroX by tamañoTableroY. Every place
        /// that moves or removes a unit also writes this array. Move validity, the hint overlays
        /// and the computer's destination choice read it instead of unit positions.
        /// </summary>
        private EstadoCasillaBatalla[,] tablero;

        GestorRecursos gestorRecursos;
        FondoBatalla fondoBatalla;
        Texture2D tExplosion, tDisparo, tDisparoA, tGolpe, tGolpeA;
        /// <summary>
        /// Explosions on the target cell. A hit adds one and a kill adds three more; the list is
        /// cleared once all of them report ExplosioAcabada.
        /// </summary>
        List<ExplosionBatalla> listaExplosiones;
        /// <summary>
        /// Projectiles of the current ranged attack. All are created at the moment of firing, and
        /// the list is emptied when every one reports DisparoAcabat.
        /// </summary>
        List<DisparoBatalla> listaDisparo;
        /// <summary>
        /// Melee hit effect. It is non-null only from the moment of a melee attack until the hit
        /// finishes, which is what DrawMovimiento checks before drawing it.
        /// </summary>
        GolpeBatalla golpe;
        SoundEffect sExplosion, sAtaque;

        GestorTurnos gestorTurnos;
        /// <summary>
        /// jugadorIzquierda is the player whose turn came first at Inicializar; it gets column 0
        /// and padJ1. jugadorDerecha is the other player. jugadorActual switches between them on
        /// each turn pass.
        /// </summary>
        Jugador jugadorActual,jugadorIzquierda,jugadorDerecha;
        List<Unidad> listaUnidades;
        /// <summary>
        /// unidadActual is the unit acting now and unidadEnemiga is its target. Both are set by
        /// targeting or by IA and cleared by VolverMovLibre.
        /// </summary>
        Unidad unidadActual,unidadEnemiga;
        Arma tipoArma;
        /// <summary>
        /// Cell the moving unit started from, so UpdateMovimiento can mark it free once the move is
        /// accepted.
        /// </summary>
        Vector2 posicionOriginal;
        /// <summary>
        /// Power meter from 0 to 200. CargaArma fills it for humans and the computer draws it at
        /// random. It feeds the damage formula and the HUD bar width.
        /// </summary>
        int cargaArma;
        SelectorBatalla selector;
        Texture2D tTerrenoValido;
        CameraEspacio camera;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Gamepad states from the end of the previous Update, one per player. The Boto methods
        /// compare the live state against these to detect a fresh press.
        /// </summary>
        GamePadState padJ1, padJ2;
        /// <summary>
        /// Status text shown in the HUD, drawn in the current player's colour.
        /// </summary>
        String textoLCD;
        Texture2D tMenu, tMarco, tFondoLCD, tPotenciaDisparo, tVidaUnidad, tSelectorArma;
        SpriteFont fuenteLCD;
        Texture2D tPasarTurno;

        //IA
        int numeroUnidadesIA, numeroUnidadesEnemigo, numeroUnidadActual;
        /// <summary>
        /// Progress flags of a computer turn. IA runs its steps in order and each flag records that
        /// a step is done. A step that spans many frames, such as walking or attacking, resumes
        /// where it stopped.
        /// </summary>
        Boolean calcularNumeroUnidades,seleccionarUnidad,escojerMovimiento;
        MovimientoIA movimiento;
        /// <summary>
        /// cuerpoIA is true when the computer found an enemy on an adjacent cell and attacks it in
        /// melee.
        /// </summary>
        Boolean moverUnidad, cuerpoIA;
        /// <summary>
        /// posicionOrigenIA is where the computer's unit started, posicionDestinoIA is the enemy
        /// cell it heads for, and posicionValidaIA is the free reachable cell it will actually move
        /// to.
        /// </summary>
        Vector2 posicionOrigenIA, posicionDestinoIA,posicionValidaIA;
        /// <summary>
        /// distanciaValidaIA is the best distance to posicionDestinoIA found so far while scanning
        /// cells.
        /// </summary>
        int distanciaValidaIA,ataqueDistanciaIA;
        /// <summary>
        /// Milliseconds since the last computer pause. IA does nothing until this passes 1000,
        /// which spaces out the units' actions.
        /// </summary>
        int timeSinceLastUpdateIA;
        /// <summary>
        /// movimientoTerminado marks that the unit reached posicionValidaIA, and animacionEmpezada
        /// that its attack started. animacionTerminada is set by UpdateAnimacion when that attack
        /// is over.
        /// </summary>
        Boolean movimientoTerminado,animacionEmpezada,animacionTerminada;

        public EstadoBatalla Estado
        {
            get { return estadoBatalla; }
        }
        public List<Unidad> Unidades
        {
            get { return listaUnidades; }
        }

        /// <summary>
        /// Loads textures, sounds and the font from the resource manager and builds the selector
        /// and sprite batch once. Per-battle state is only created by Inicializar, so Update and
        /// Draw need that call first.
        /// </summary>
        public Batalla(Game g, GestorRecursos gr)
        {
            gestorRecursos = gr;
            //recursos batalla
            tExplosion = gr.recursosPartida.BatallaExplosion;
            tDisparo = gr.recursosPartida.BatallaDisparo;
            tDisparoA = gr.recursosPartida.BatallaDisparoAlien;
            tGolpe = gr.recursosPartida.BatallaGolpe;
            tGolpeA = gr.recursosPartida.BatallaGolpeAlien;
            sExplosion = gr.recursosPartida.BatallaSonidoExplosion;
            sAtaque = gr.recursosPartida.BatallaSonidoAtaque;

            selector = new SelectorBatalla(gr.recursosPartida.SelectorBatalla, gr.recursosPartida.SelectorFlecha, gr.recursosPartida.SelectorPuntoMira, new Vector2(tamañoTableroX, tamañoTableroY));
            tTerrenoValido = gr.recursosPartida.SelectorBatalla;
            spriteBatch = new SpriteBatch(g.GraphicsDevice);
            tMenu = gr.recursosMenu.MenuBatalla;
            tMarco = gr.recursosMenu.MenuBatallaMarcoUnidades;
            tFondoLCD = gr.recursosMenu.MenuBatallaLCDFondo;
            // The same plain texture serves for the power bar and the health bars. DrawMenu crops
            // it with a source rectangle and tints it.
            tPotenciaDisparo = gr.recursosMenu.MenuBlanco;
            tVidaUnidad = gr.recursosMenu.MenuBlanco;
            tSelectorArma = gr.recursosMenu.MenuBatallaSelectorArma;
            fuenteLCD = gr.recursosFuentes.Texto;
            tPasarTurno = gr.recursosPartida.PantallaPasarTurno;
        }

        /// <summary>
        /// Clears per-battle state and recreates the lists, turn manager and camera. It leaves
        /// tablero null and the players unset; Inicializar fills these right after calling it.
        /// </summary>
        private void Reset()
        {
            estadoBatalla = EstadoBatalla.movLibre;
            timeSinceLastUpdate = 0;
            tipoAnimacion = Animacion.ninguna;
            tablero = null;
            listaExplosiones = new List<ExplosionBatalla>();
            listaDisparo = new List<DisparoBatalla>();
            golpe = null;

            gestorTurnos = new GestorTurnos();
            jugadorActual = null;
            jugadorIzquierda = null;
            listaUnidades = null;
            unidadActual = null;
            unidadEnemiga = null;
            posicionOriginal = Vector2.Zero;
            camera = new CameraEspacio(tamañoTableroX, tamañoTableroY, anchuraCasilla);
            selector.Posicion = Vector2.Zero;
            textoLCD = "";
            tipoArma = Arma.nula;
            cargaArma = 0;
        }

        /// <summary>
        /// Manhattan distance in cells: |dx| + |dy| after truncating the coordinates to int. For
        /// (0,3) and (2,1) it gives 2 + 2 = 4. Movement range, melee and ranged limits and the
        /// computer's path choice all use this measure, so a diagonal neighbour counts as 2.
        /// </summary>
        private int Distancia(Vector2 a, Vector2 b)
        {
            int valorX=0,valorY=0;
            valorX = (int)a.X-(int)b.X;
            if (valorX < 0)
            {
                valorX = -valorX;
            }
            valorY = (int)a.Y-(int)b.Y;
            if (valorY < 0)
            {
                valorY = -valorY;
            }
            return valorX + valorY;
        }

        /// <summary>
        /// Advances the power meter in steps. Time builds up until it exceeds 60 ms, then cargaArma
        /// grows by a third of that time, capped at 200. With 16 ms frames a step comes every 4
        /// frames and adds 64 / 3 = 21. A step that starts at exactly 200 first drops to 0, so the
        /// meter climbs, holds the top for one step and restarts; the press has to be timed.
        /// </summary>
        private void CargaArma(GameTime gameTime)
        {
            timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;

            if (timeSinceLastUpdate > 60)
            {
                if (cargaArma == 200)
                {
                    cargaArma = 0;
                }
                cargaArma += (timeSinceLastUpdate / 3);
                if (cargaArma > 200)
                    cargaArma = 200;
                timeSinceLastUpdate = 0;
            }
        }

        /// <summary>
        /// Ends the current action and returns to the resting state for whoever is playing:
        /// movLibre for a human, IA for the computer. Every animation and every cancel hands
        /// control back through this method.
        /// </summary>
        private void VolverMovLibre()
        {
            // The choice is made from jugadorActual. After an animation during a computer turn,
            // the battle therefore goes back into IA, where the computer's loop can see
            // animacionTerminada.
            if (jugadorActual.Tipo == Jugador.TipoJugador.humano)
            {
                estadoBatalla = EstadoBatalla.movLibre;
            }
            else
            {
                estadoBatalla = EstadoBatalla.IA;
            }
            unidadEnemiga = null;
            // The selector is parked on the unit that just acted before unidadActual is cleared. A
            // cancel with no unit picked leaves the selector where it was.
            if (unidadActual != null)
            {
                unidadActual.Estado = Unidad.EstadoUnidad.Parada;
                selector.Posicion = unidadActual.PosicionBAT;
            }
            unidadActual = null;
            // Clearing tipoArma and cargaArma here means every new targeting starts with no weapon
            // and an empty meter.
            tipoArma = Arma.nula;
            cargaArma = 0;
            textoLCD = jugadorActual.Nombre.ToUpper() + " TURN";
        }

        //BOTONES Y PADS
        private Boolean BotoA(Jugador jug)
        {
            GamePadState pad;
            // padJ1 belongs to jugadorIzquierda and padJ2 to the other player, so the stored state
            // is taken from the player being asked about.
            if (jug == jugadorIzquierda)
            {
                pad = padJ1;
            }
            else
            {
                pad = padJ2;
            }
            // A press counts only on the frame the button goes down: down now and up in the stored
            // state, so holding it does not repeat. Every check in one frame compares against the
            // same stored state, because it is refreshed only at the end of Update.
            if ((GamePad.GetState(jug.IndiceJugador).IsButtonDown(Buttons.A)) && (pad.IsButtonUp(Buttons.A)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same edge test as BotoA, for the B button, which cancels an action or resumes from
        /// pause.
        /// </summary>
        private Boolean BotoB(Jugador jug)
        {
            GamePadState pad;
            if (jug == jugadorIzquierda)
            {
                pad = padJ1;
            }
            else
            {
                pad = padJ2;
            }
            if ((GamePad.GetState(jug.IndiceJugador).IsButtonDown(Buttons.B)) && (pad.IsButtonUp(Buttons.B)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Edge test for X, which picks a unit to attack with, confirms a target and fires.
        /// </summary>
        private Boolean BotoX(Jugador jug)
        {
            GamePadState pad;
            if (jug == jugadorIzquierda)
            {
                pad = padJ1;
            }
            else
            {
                pad = padJ2;
            }
            if ((GamePad.GetState(jug.IndiceJugador).IsButtonDown(Buttons.X)) && (pad.IsButtonUp(Buttons.X)))
            {
                return true;
            }
            return false;
        }
        private Boolean BotoY(Jugador jug)
        {
            GamePadState pad;
            if (jug == jugadorIzquierda)
            {
                pad = padJ1;
            }
            else
            {
                pad = padJ2;
            }
            if ((GamePad.GetState(jug.IndiceJugador).IsButtonDown(Buttons.Y)) && (pad.IsButtonUp(Buttons.Y)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Edge test for the right shoulder, which selects the ranged weapon while a target is
        /// being fixed.
        /// </summary>
        private Boolean BotoRB(Jugador jug)
        {
            GamePadState pad;
            if (jug == jugadorIzquierda)
            {
                pad = padJ1;
            }
            else
            {
                pad = padJ2;
            }
            if ((GamePad.GetState(jug.IndiceJugador).IsButtonDown(Buttons.RightShoulder)) && (pad.IsButtonUp(Buttons.RightShoulder)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Edge test for the left shoulder, which selects the melee weapon.
        /// </summary>
        private Boolean BotoLB(Jugador jug)
        {
            GamePadState pad;
            if (jug == jugadorIzquierda)
            {
                pad = padJ1;
            }
            else
            {
                pad = padJ2;
            }
            if ((GamePad.GetState(jug.IndiceJugador).IsButtonDown(Buttons.LeftShoulder)) && (pad.IsButtonUp(Buttons.LeftShoulder)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Edge test for Start, which opens the pause screen from movLibre.
        /// </summary>
        private Boolean BotoStart(Jugador jug)
        {
            GamePadState pad;
            if (jug == jugadorIzquierda)
            {
                pad = padJ1;
            }
            else
            {
                pad = padJ2;
            }
            if ((GamePad.GetState(jug.IndiceJugador).IsButtonDown(Buttons.Start)) && (pad.IsButtonUp(Buttons.Start)))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Edge test for Back, which surrenders from the pause screen.
        /// </summary>
        private Boolean BotoBack(Jugador jug)
        {
            GamePadState pad;
            if (jug == jugadorIzquierda)
            {
                pad = padJ1;
            }
            else
            {
                pad = padJ2;
            }
            if ((GamePad.GetState(jug.IndiceJugador).IsButtonDown(Buttons.Back)) && (pad.IsButtonUp(Buttons.Back)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the computer on to its next unit. It recounts enemies, advances numeroUnidadActual
        /// and clears the per-unit step flags and timer, so the next unit waits another second
        /// before acting. calcularNumeroUnidades stays set, so the own-unit count from the start of
        /// the turn is kept.
        /// </summary>
        private void SiguienteUnidadIA()
        {
            numeroUnidadesEnemigo = 0;
            foreach (Unidad u in listaUnidades)
            {
                if (u.Propietario != jugadorActual)
                    numeroUnidadesEnemigo++;
            }
            numeroUnidadActual++;
            seleccionarUnidad = false;
            escojerMovimiento = false;
            moverUnidad = false;
            timeSinceLastUpdateIA = 0;
            movimientoTerminado = false;
            animacionEmpezada = false;
            animacionTerminada = false;
        }
        /// <summary>
        /// Clears every computer step flag, calcularNumeroUnidades included, so the next IA call
        /// counts units again from scratch. It is called at each turn change.
        /// </summary>
        private void ResetIA()
        {
            calcularNumeroUnidades = false;
            seleccionarUnidad = false;
            escojerMovimiento = false;
            moverUnidad = false;
            timeSinceLastUpdateIA = 0;
            movimientoTerminado = false;
            animacionEmpezada = false;
            animacionTerminada = false;
        }

        //INICIALIZADOR
        public void Inicializar(List<Jugador> jugadores, List<Unidad> unidades, int localizacion)
        {
            // Reset must run first, because it creates the camera, lists and turn manager that the
            // rest of this method uses.
            Reset();

            ResetIA();
            fondoBatalla = new FondoBatalla(gestorRecursos, localizacion);
            gestorTurnos.Jugadores = jugadores;
            // The player whose turn comes first becomes the left side, and the first other player
            // in the list becomes the right side. That player's pad is read at the end of this
            // method, so the list needs a player besides the current one.
            jugadorActual = gestorTurnos.JugadorActual;
            jugadorIzquierda = jugadorActual;
            foreach (Jugador j in jugadores)
            {
                if (j != jugadorIzquierda)
                {
                    jugadorDerecha = j;
                    break;
                }
            }
            selector.Propietario = jugadorActual;
            listaUnidades = unidades;
            // Every cell starts libre; cells are then marked unidad as units are placed.
            tablero = new EstadoCasillaBatalla[tamañoTableroX, tamañoTableroY];
            for (int x = 0; x < tamañoTableroX; x++)
            {
                for (int y = 0; y < tamañoTableroY; y++)
                {
                    tablero[x, y] = EstadoCasillaBatalla.libre;
                }
            }
            // Each side's units are placed in list order on rows 3, 1, 5, 2 and 4 of its edge
            // column: the first player's on column 0 facing right, the other side's on column 7
            // facing left. A side with three units thus holds rows 3, 1 and 5. Move and attack
            // flags are cleared for all units.
            int contJug1 = 0, contJug2 = 0;
            foreach (Unidad u in unidades)
            {
                u.Estado = Unidad.EstadoUnidad.Parada;
                u.MovimientoUsadoBatalla = false;
                u.AtaqueUsado = false;
                if (u.Propietario == gestorTurnos.JugadorActual)
                {
                    u.MirarDerecha();
                    if (contJug1 == 0)
                    {
                        u.PosicionBAT = new Vector2(0, 3);
                    }
                    if (contJug1 == 1)
                    {
                        u.PosicionBAT = new Vector2(0, 1);
                    }
                    if (contJug1 == 2)
                    {
                        u.PosicionBAT = new Vector2(0, 5);
                    }
                    if (contJug1 == 3)
                    {
                        u.PosicionBAT = new Vector2(0, 2);
                    }
                    if (contJug1 == 4)
                    {
                        u.PosicionBAT = new Vector2(0, 4);
                    }
                    // The cell is marked from PosicionBAT after placement, keeping tablero in step
                    // with the units.
                    tablero[(int)u.PosicionBAT.X, (int)u.PosicionBAT.Y] = EstadoCasillaBatalla.unidad;
                    contJug1++;
                }
                else
                {
                    u.MirarIzquierda();
                    if (contJug2 == 0)
                    {
                        u.PosicionBAT = new Vector2(tamañoTableroX - 1, 3);
                    }
                    if (contJug2 == 1)
                    {
                        u.PosicionBAT = new Vector2(tamañoTableroX - 1, 1);
                    }
                    if (contJug2 == 2)
                    {
                        u.PosicionBAT = new Vector2(tamañoTableroX - 1, 5);
                    }
                    if (contJug2 == 3)
                    {
                        u.PosicionBAT = new Vector2(tamañoTableroX - 1, 2);
                    }
                    if (contJug2 == 4)
                    {
                        u.PosicionBAT = new Vector2(tamañoTableroX - 1, 4);
                    }
                    tablero[(int)u.PosicionBAT.X, (int)u.PosicionBAT.Y] = EstadoCasillaBatalla.unidad;
                    contJug2++;
                }
            }
            textoLCD = jugadorActual.Nombre.ToUpper() + " TURN";
            tipoArma = Arma.nula;
            cargaArma = 0;
            timeSinceLastUpdate = 0;
            // A computer player who starts goes straight into the IA state.
            if (jugadorActual.Tipo == Jugador.TipoJugador.humano)
            {
                estadoBatalla = EstadoBatalla.movLibre;
            }
            else
            {
                estadoBatalla = EstadoBatalla.IA;
            }
            fondoBatalla.SonidoFondo();
            // Seeding the stored pad states here stops a button held when the battle starts from
            // counting as a press on the first frame.
            padJ1 = GamePad.GetState(jugadorIzquierda.IndiceJugador);
            padJ2 = GamePad.GetState(jugadorDerecha.IndiceJugador);
        }

        /// <summary>
        /// Free cursor phase for a human. It first checks for victory, then handles Start for
        /// pause, A on a unit to move it and X on a unit to attack with it. Presses anywhere else
        /// do nothing.
        /// </summary>
        private void UpdateLibre(GameTime gameTime)
        {
            // Victory holds when no unit in the list belongs to anyone but the current player,
            // which includes an empty list.
            Boolean victoria=true;
            foreach (Unidad u in listaUnidades)
            {
                if (u.Propietario != jugadorActual)
                {
                    victoria = false;
                    break;
                }
            }
            if (!victoria)
            {
                if (BotoStart(jugadorActual))
                {
                    textoLCD = "PAUSE ";
                    estadoBatalla = EstadoBatalla.pasaTurn;
                    return;
                }
                // Only cells marked unidad react to A or X. The owner is then checked against the
                // unit list, so pointing at an enemy does nothing.
                EstadoCasillaBatalla casilla=tablero[(int)selector.Posicion.X,(int)selector.Posicion.Y];
                if(casilla==EstadoCasillaBatalla.unidad)
                {
                    // A alone, with no fresh B, X or Y this frame, picks the unit for moving if it
                    // has not moved yet. The start cell is saved for UpdateMovimiento.
                    if(BotoA(jugadorActual)&&!BotoB(jugadorActual)&&!BotoX(jugadorActual)&&!BotoY(jugadorActual))
                    {
                        foreach(Unidad u in listaUnidades)
                        {
                            if(u.PosicionBAT==selector.Posicion&&u.Propietario==jugadorActual)
                            {
                                if (!u.MovimientoUsadoBatalla)
                                {
                                    posicionOriginal = selector.Posicion;
                                    unidadActual = u;
                                    unidadActual.Estado = Unidad.EstadoUnidad.Moviendo;
                                    estadoBatalla = EstadoBatalla.movUnidad;
                                    textoLCD = "MOVING UNIT";
                                }
                                else
                                {
                                    textoLCD = "MOVED UNIT";
                                }
                                break;
                                
                            }
                        }
                    }

                    // X alone picks the unit as attacker if it has not attacked this turn; the
                    // weapon is chosen next, in fijarBlanco.
                    if (!BotoA(jugadorActual) && !BotoB(jugadorActual) && BotoX(jugadorActual) && !BotoY(jugadorActual))
                    {
                        foreach (Unidad u in listaUnidades)
                        {
                            if (u.PosicionBAT == selector.Posicion && u.Propietario == jugadorActual)
                            {
                                if (!u.AtaqueUsado)
                                {
                                    unidadActual = u;
                                    estadoBatalla = EstadoBatalla.fijarBlanco;
                                }
                                else
                                {
                                    textoLCD = "USED UNIT";
                                }
                                break;

                            }
                        }

                    }
                }
            }
            else
            {
                // Reached when the enemy has no units left; Update then keeps the battle in
                // finalizada.
                textoLCD = jugadorActual.Nombre + " VICTORY";
                estadoBatalla = EstadoBatalla.finalizada;
            }
        }

        /// <summary>
        /// Destination phase of a human move. B cancels. A on a free cell within the unit's
        /// Velocidad, in Manhattan distance, accepts the move, updates the grid at once and starts
        /// the walking animation. For Velocidad 3 from (0,3), (2,2) is distance 3 and accepted,
        /// while (3,2) is distance 4 and gets WRONG POSITION.
        /// </summary>
        private void UpdateMovimiento(GameTime gameTime)
        {
            EstadoCasillaBatalla casilla = tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y];
            // Cancel goes through VolverMovLibre, which clears unidadActual. The move check below
            // requires B not pressed, so it never runs after a cancel in the same frame.
            if (!BotoA(jugadorActual) && BotoB(jugadorActual) && !BotoX(jugadorActual) && !BotoY(jugadorActual))
            {
                VolverMovLibre();
            }
            if(BotoA(jugadorActual)&&!BotoB(jugadorActual)&&!BotoX(jugadorActual)&&!BotoY(jugadorActual)&&casilla==EstadoCasillaBatalla.libre)
            {
                if (Distancia(selector.Posicion, unidadActual.PosicionBAT) <= unidadActual.Velocidad)
                {
                    estadoBatalla = EstadoBatalla.animacion;
                    tipoAnimacion = Animacion.movimiento;
                    // The grid is updated before the animation runs, so the target cell is already
                    // taken and the start cell already free during the walk.
                    tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y] = EstadoCasillaBatalla.unidad;
                    tablero[(int)posicionOriginal.X, (int)posicionOriginal.Y] = EstadoCasillaBatalla.libre;
                    unidadActual.MovimientoUsadoBatalla = true;
                    textoLCD = "UNIT MOVED";
                }
                else
                {
                    textoLCD = "WRONG POSITION";
                }
            }
        }

        /// <summary>
        /// Target phase of a human attack. B cancels, LB picks melee and RB picks ranged, and
        /// nothing else happens until a weapon is set. Then X on an enemy cell checks the range for
        /// that weapon, turns the attacker towards the target and enters the charging state.
        /// </summary>
        private void UpdateFijarBlanco(GameTime gameTime)
        {
            EstadoCasillaBatalla casilla = tablero[(int)selector.Posicion.X, (int)selector.Posicion.Y];
            if (!BotoA(jugadorActual) && BotoB(jugadorActual) && !BotoX(jugadorActual) && !BotoY(jugadorActual))
            {
                VolverMovLibre();
            }
            if (BotoLB(jugadorActual) && !BotoRB(jugadorActual))
            {
                textoLCD = "MELEE WEAPON";
                tipoArma = Arma.cuerpo;
            }
            if (!BotoLB(jugadorActual) && BotoRB(jugadorActual))
            {
                tipoArma = Arma.distancia;
                textoLCD = "DISTANCE WEAPON";
            }
            // Returning here keeps X from confirming a target before a weapon is chosen.
            if (tipoArma == Arma.nula)
            {
                textoLCD = "SELECT WEAPON";
                return;
            }
            if(!BotoA(jugadorActual)&&!BotoB(jugadorActual)&&BotoX(jugadorActual)&&!BotoY(jugadorActual)&&casilla==EstadoCasillaBatalla.unidad)
            {
                foreach (Unidad u in listaUnidades)
                {
                    if (u.PosicionBAT == selector.Posicion&& u.Propietario != jugadorActual)
                    {
                        if (tipoArma == Arma.cuerpo)
                        {
                            // Melee needs a distance below 2. Since the two cells differ, that
                            // means an orthogonal neighbour.
                            if (Distancia(unidadActual.PosicionBAT, u.PosicionBAT) < 2)
                            {
                                if (unidadActual.PosicionBAT.X < u.PosicionBAT.X)
                                {
                                    unidadActual.MirarDerecha();
                                }
                                else
                                {
                                    unidadActual.MirarIzquierda();
                                }
                                unidadEnemiga = u;
                                estadoBatalla = EstadoBatalla.atacarBlanco;
                            }
                            else
                            {
                                textoLCD = "TOO FAR";
                            }
                        }
                        if (tipoArma == Arma.distancia)
                        {
                            // Ranged needs a distance above 1, so the two weapons cover separate
                            // ranges. An adjacent enemy can only be hit in melee, and any other
                            // enemy only at range.
                            if (Distancia(unidadActual.PosicionBAT, u.PosicionBAT) > 1)
                            {
                                if (unidadActual.PosicionBAT.X < u.PosicionBAT.X)
                                {
                                    unidadActual.MirarDerecha();
                                }
                                else
                                {
                                    unidadActual.MirarIzquierda();
                                }
                                unidadEnemiga = u;
                                estadoBatalla = EstadoBatalla.dispBlanco;
                                break;
                            }
                            else
                            {
                                textoLCD = "TOO NEAR";
                            }
                        }
                        // The first enemy on the selected cell ends the search, whether or not it
                        // was in range.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Charging phase of a ranged attack. The meter runs every frame, and X fires. Firing
        /// creates a volley whose size depends on the unit type and switches to animacion. The
        /// charge at the moment of firing is what the damage step reads later.
        /// </summary>
        private void UpdateDisparar(GameTime gameTime)
        {
            textoLCD = "LOADING WEAPON";
            if (!BotoA(jugadorActual) && BotoB(jugadorActual) && !BotoX(jugadorActual) && !BotoY(jugadorActual))
            {
                VolverMovLibre();
            }
            CargaArma(gameTime);
            if (!BotoA(jugadorActual) && !BotoB(jugadorActual) && BotoX(jugadorActual) && !BotoY(jugadorActual))
            {
                textoLCD = "SHOOTING";
                tipoAnimacion = Animacion.disparo;
                // Volley size per type: Defensivo and DefensivoN1 one shot, DefensivoN2 and N3
                // three, Normal one, Ofensivo and OfensivoN1 four, OfensivoN2 and N3 eight, Rapido
                // two, RapidoN1 and N2 four, RapidoN3 six. Any other type fires one shot with the
                // alien texture. Damage is computed once after the volley, so the number of shots
                // only changes what is shown.
                switch (unidadActual.Tipo)
                {
                    case Unidad.TipoUnidad.DefensivoN1:
                    case Unidad.TipoUnidad.Defensivo:
                        listaDisparo.Add(new DisparoBatalla(tDisparo,sAtaque,unidadActual.PosicionBAT,unidadEnemiga.PosicionBAT,new Vector2(0,25),1));
                    break;

                    case Unidad.TipoUnidad.DefensivoN2:
                    case Unidad.TipoUnidad.DefensivoN3:
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 25), 1));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 20), 0.75f, 250));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 30), 0.75f, 500));
                    break;

                    case Unidad.TipoUnidad.Normal:
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 40), 1));
                    break;

                    case Unidad.TipoUnidad.OfensivoN1:
                    case Unidad.TipoUnidad.Ofensivo:
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f,250));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 60), 0.25f,250));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 0.25f,500));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 80), 0.25f, 500));
                    break;

                    case Unidad.TipoUnidad.OfensivoN2:
                    case Unidad.TipoUnidad.OfensivoN3:
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 250));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 60), 0.25f, 250));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 0.25f, 500));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 80), 0.25f, 500));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 750));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 60), 0.25f, 750));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 0.25f, 1000));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 80), 0.25f, 1000));
                    break;

                    case Unidad.TipoUnidad.Rapido:
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 40), 0.25f, 250));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 400));
                    break;

                    case Unidad.TipoUnidad.RapidoN1:
                    case Unidad.TipoUnidad.RapidoN2:
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 40), 0.25f, 250));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 400));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 1f, 550));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 1f, 700));
                    break;

                    case Unidad.TipoUnidad.RapidoN3:
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 40), 0.25f, 250));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 400));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 40), 0.25f, 850));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 1000));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 1f, 550));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 1f, 700));
                    break;
                    default://alien
                        listaDisparo.Add(new DisparoBatalla(tDisparoA, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 0), 1));
                    break;
                }
                // AtaqueUsado is set only when the volley ends in UpdateAnimacion, so cancelling
                // before firing keeps the attack available.
                unidadActual.Estado = Unidad.EstadoUnidad.Atacando;
                estadoBatalla = EstadoBatalla.animacion;
                sAtaque.Play();
            }
        }

        /// <summary>
        /// Charging phase of a melee attack. It works like UpdateDisparar but creates one
        /// GolpeBatalla on the target cell instead of a volley.
        /// </summary>
        private void UpdateAtacar(GameTime gameTime)
        {
            textoLCD = "LOADING WEAPON";
            if (!BotoA(jugadorActual) && BotoB(jugadorActual) && !BotoX(jugadorActual) && !BotoY(jugadorActual))
            {
                VolverMovLibre();
            }
            CargaArma(gameTime);
            if (!BotoA(jugadorActual) && !BotoB(jugadorActual) && BotoX(jugadorActual) && !BotoY(jugadorActual))
            {
                textoLCD = "ATTACKING";
                tipoAnimacion = Animacion.golpe;
                // Every listed type uses tGolpe; any other type falls through to tGolpeA.
                switch (unidadActual.Tipo)
                {

                    case Unidad.TipoUnidad.Normal:
                    case Unidad.TipoUnidad.Rapido:
                    case Unidad.TipoUnidad.RapidoN1:
                    case Unidad.TipoUnidad.RapidoN2:
                    case Unidad.TipoUnidad.RapidoN3:
                    case Unidad.TipoUnidad.Ofensivo:
                    case Unidad.TipoUnidad.OfensivoN1:
                    case Unidad.TipoUnidad.OfensivoN2:
                    case Unidad.TipoUnidad.OfensivoN3:
                    case Unidad.TipoUnidad.Defensivo:
                    case Unidad.TipoUnidad.DefensivoN1:
                    case Unidad.TipoUnidad.DefensivoN2:
                    case Unidad.TipoUnidad.DefensivoN3:
                        golpe = new GolpeBatalla(tGolpe, unidadEnemiga.PosicionBAT);
                    break;

                    default://alienigena
                        golpe = new GolpeBatalla(tGolpeA,unidadEnemiga.PosicionBAT);
                    break;
                }
                unidadActual.Estado = Unidad.EstadoUnidad.Atacando;
                estadoBatalla = EstadoBatalla.animacion;
                sAtaque.Play();
            }
        }

        /// <summary>
        /// Pause screen. A passes the turn to the next player and B resumes. Back surrenders: it
        /// removes every unit of the current player and ends the battle. These are separate checks
        /// rather than one choice, so more than one can act in a frame.
        /// </summary>
        private void UpdatePasarTurn(GameTime gameTime)
        {
            if (BotoA(jugadorActual) && !BotoB(jugadorActual))
            {
                //reset
                gestorTurnos.PasarTurno();
                jugadorActual = gestorTurnos.JugadorActual;
                unidadActual = null;
                // The new player's units get their move and attack flags back. unidadActual ends
                // as the last of them in list order, so VolverMovLibre parks the selector on that
                // unit.
                foreach (Unidad u in listaUnidades)
                {
                    if (u.Propietario == jugadorActual)
                    {
                        unidadActual = u;
                        u.MovimientoUsadoBatalla = false;
                        u.AtaqueUsado = false;
                    }
                }
                selector.Propietario = jugadorActual;
                VolverMovLibre();
                ResetIA();
                // This sets again, from the new player's type, the state that VolverMovLibre just
                // chose.
                if (jugadorActual.Tipo == Jugador.TipoJugador.xbox)
                {
                    estadoBatalla = EstadoBatalla.IA;
                }
                else
                {
                    estadoBatalla = EstadoBatalla.movLibre;
                }
            }

            //resume
            if (!BotoA(jugadorActual) && BotoB(jugadorActual))
            {
                // Resuming returns to the resting state without touching any turn flags.
                VolverMovLibre();
            }

            // rendirse
            if (BotoBack(jugadorActual))
            {
                // Units to remove are gathered first, because removing from listaUnidades while a
                // foreach walks it would throw.
                List<Unidad> unidadesPerdidas = new List<Unidad>();
                foreach (Unidad u in listaUnidades)
                {
                    if (u.Propietario == jugadorActual)
                    {
                        unidadesPerdidas.Add(u);
                    }
                }
                foreach (Unidad u in unidadesPerdidas)
                {
                    listaUnidades.Remove(u);
                }
                // In finalizada, Update names the owner of the first remaining unit as the winner.
                estadoBatalla = EstadoBatalla.finalizada;
            }

        }

        /// <summary>
        /// Advances the current animation and chains it to the next one: shot or melee hit, then
        /// one explosion, then damage. After damage it either returns to the resting state or runs
        /// a three-explosion kill sequence that removes the target. Each branch finishes only when
        /// all its effects report done.
        /// </summary>
        private void UpdateAnimacion(GameTime gameTime)
        {
            switch (tipoAnimacion)
            {
                case Animacion.disparo:
                    // A shot is updated only while unfinished. The volley is over when no shot is
                    // left unfinished, which is also true of an empty list.
                    Boolean disparosAcabados = true;
                    foreach(DisparoBatalla d in listaDisparo)
                    {
                        if (!d.DisparoAcabat)
                        {
                            d.Update(gameTime);
                            disparosAcabados = false;
                        }
                    }
                    if (disparosAcabados)
                    {
                        listaDisparo.Clear();
                        // The attack is spent only here, once the animation has played.
                        unidadActual.AtaqueUsado = true;
                        listaExplosiones.Add(new ExplosionBatalla(tExplosion, unidadEnemiga.PosicionBAT));
                        tipoAnimacion = Animacion.explosion;
                        // SoundEffect.Play takes volume, pitch and pan, so this plays at half
                        // volume with no pitch shift, centred.
                        sExplosion.Play(0.5f,0,0);
                    }
                break;
                case Animacion.golpe:
                    golpe.Update(gameTime);
                    if (golpe.GolpeAcabat)
                    {
                        unidadActual.AtaqueUsado = true;
                        golpe = null;
                        listaExplosiones.Add(new ExplosionBatalla(tExplosion, unidadEnemiga.PosicionBAT));
                        tipoAnimacion = Animacion.explosion;
                        sExplosion.Play(0.5f, 0, 0);
                    }
                break;
                case Animacion.explosion:
                    Boolean explosionesAcabadas = true;
                    foreach (ExplosionBatalla e in listaExplosiones)
                    {
                        if (!e.ExplosioAcabada)
                        {
                            e.Update(gameTime);
                            explosionesAcabadas = false;
                        }
                    }
                    if (explosionesAcabadas)
                    {
                        listaExplosiones.Clear();
                        int ataque;
                        // Damage formula. Integer division makes cargaArma/130 equal 0 below 130
                        // and 1 from 130 to 200, so the charge acts as a threshold. Melee with
                        // charge 150, AtaqueCAC 4 and Blindaje 2 gives 1*4*10 - 2*5 = 30. With
                        // charge 100 it gives -10, which is raised to the floor of 4*2.5 = 10.
                        if (tipoArma == Arma.cuerpo)
                        {
                            ataque = (((cargaArma / 130) * unidadActual.AtaqueCAC * 10) - unidadEnemiga.Blindaje * 5);
                            if (ataque < unidadActual.AtaqueCAC * 2.5)
                            {
                                ataque = (int)(unidadActual.AtaqueCAC * 2.5);
                            }
                        }
                        else
                        {
                            // Ranged uses threshold 150, weighs armour by 8 and has a floor of
                            // AtaqueDIS*1.25. Charge 195, AtaqueDIS 3 and Blindaje 2 give 1*3*10 -
                            // 16 = 14, which is above the floor of 3.75; the bonus below makes it
                            // 21.
                            ataque = (((cargaArma / 150) * unidadActual.AtaqueDIS * 10) - unidadEnemiga.Blindaje * 8);
                            if (ataque < unidadActual.AtaqueDIS * 1.25)
                            {
                                ataque = (int)(unidadActual.AtaqueDIS * 1.25);
                            }
                        }

                        // A charge above 190 multiplies the result by 1.5, truncated to int, so
                        // the top of the meter pays extra.
                        if (cargaArma > 190)
                        {
                            ataque = (int)(ataque * 1.5f);
                        }
                        // When Dañar returns true, the target is handled as destroyed. Three
                        // explosion sounds play, the text shows UNIT DOWN and three extra
                        // explosions with different timing and offset arguments start. The unit is
                        // removed once they finish.
                        if (unidadEnemiga.Dañar(ataque))
                        {
                            sExplosion.Play(0.5f, 0, 0);
                            sExplosion.Play(0.5f, 0, 0);
                            sExplosion.Play(0.5f, 0, 0);
                        
                            textoLCD = "UNIT DOWN";
                            listaExplosiones.Add(new ExplosionBatalla(tExplosion, unidadEnemiga.PosicionBAT,500,Vector2.Zero));
                            listaExplosiones.Add(new ExplosionBatalla(tExplosion, unidadEnemiga.PosicionBAT,1110,new Vector2(20)));
                            listaExplosiones.Add(new ExplosionBatalla(tExplosion, unidadEnemiga.PosicionBAT, 20, new Vector2(50,0)));
                            tipoAnimacion = Animacion.explosioMultiple;
                        }
                        else
                        {
                            // animacionTerminada tells the computer's loop that this attack is
                            // over; no human path reads it.
                            animacionTerminada = true;
                            VolverMovLibre();
                        }

                        
                    }
                break;

                case Animacion.explosioMultiple:
                    Boolean explosionesMultiplesAcabadas = true;
                    foreach (ExplosionBatalla e in listaExplosiones)
                    {
                        if (!e.ExplosioAcabada)
                        {
                            explosionesMultiplesAcabadas = false;
                            e.Update(gameTime);
                        }
                    }
                    if (explosionesMultiplesAcabadas)
                    {
                        listaExplosiones.Clear();
                        // The destroyed unit's cell is freed before the unit leaves the list,
                        // keeping tablero in step.
                        tablero[(int)unidadEnemiga.PosicionBAT.X, (int)unidadEnemiga.PosicionBAT.Y]=EstadoCasillaBatalla.libre;
                        listaUnidades.Remove(unidadEnemiga);
                        animacionTerminada = true;
                        VolverMovLibre();
                    }
                break;
                // Walking animation of a human move. Mover is called each frame towards the
                // selector cell, and the battle returns to rest when it returns true. While
                // walking, the unit turns towards the side of the destination and does not turn
                // when only Y differs.
                case Animacion.movimiento:
                    
                    if (unidadActual.Mover(selector.Posicion,gameTime))
                    {
                        VolverMovLibre();
                    }
                    else
                    {
                        if (unidadActual.PosicionBAT.X < selector.Posicion.X)
                        {
                            unidadActual.MirarDerecha();
                        }
                        else if (unidadActual.PosicionBAT.X > selector.Posicion.X)
                        {
                            unidadActual.MirarIzquierda();
                        }
                    }
                break;
            }
        }

        /// <summary>
        /// Per-frame entry point. Human states update the selector with the current player's stored
        /// pad state, then the camera, then the phase logic. animacion, pasaTurn and finalizada
        /// skip the selector and camera. The pad snapshots are taken last, so next frame's Boto
        /// checks compare against this frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            switch (estadoBatalla)
            {
                case EstadoBatalla.movLibre:
                    // Each side's selector update receives that side's own stored pad state and
                    // controller index.
                    if (jugadorActual == jugadorIzquierda)
                    {
                        selector.UpdateBatallaLibre(gameTime, padJ1, jugadorIzquierda.IndiceJugador);
                    }
                    else
                    {
                        selector.UpdateBatallaLibre(gameTime, padJ2, jugadorDerecha.IndiceJugador);
                    }
                    camera.Update(gameTime, jugadorActual.IndiceJugador);
                    UpdateLibre(gameTime);
                break;

                case EstadoBatalla.movUnidad:
                    if (jugadorActual == jugadorIzquierda)
                    {
                        selector.UpdateBatallaMov(gameTime, padJ1, jugadorIzquierda.IndiceJugador);
                    }
                    else
                    {
                        selector.UpdateBatallaMov(gameTime, padJ2, jugadorDerecha.IndiceJugador);
                    }
                    camera.Update(gameTime, jugadorActual.IndiceJugador);
                    UpdateMovimiento(gameTime);
                break;

                case EstadoBatalla.fijarBlanco:
                    if (jugadorActual == jugadorIzquierda)
                    {
                        selector.UpdateBatallaMov(gameTime, padJ1, jugadorIzquierda.IndiceJugador);
                    }
                    else
                    {
                        selector.UpdateBatallaMov(gameTime, padJ2, jugadorDerecha.IndiceJugador);
                    }
                    camera.Update(gameTime, jugadorActual.IndiceJugador);
                    UpdateFijarBlanco(gameTime);
                break;

                case EstadoBatalla.dispBlanco:
                    camera.Update(gameTime, jugadorActual.IndiceJugador);
                    UpdateDisparar(gameTime);
                break;

                case EstadoBatalla.atacarBlanco:
                    camera.Update(gameTime, jugadorActual.IndiceJugador);
                    UpdateAtacar(gameTime);
                break;

                case EstadoBatalla.animacion:
                    UpdateAnimacion(gameTime);
                break;

                case EstadoBatalla.pasaTurn:
                        UpdatePasarTurn(gameTime);
                break;

                // Runs every frame while the battle is over: the music is stopped, and the first
                // unit left in the list names the winner.
                case EstadoBatalla.finalizada:
                    MediaPlayer.Stop();
                    foreach (Unidad u in listaUnidades)
                    {
                        textoLCD = u.Propietario.Nombre.ToUpper() + " VICTORY";
                        break;
                    }
                break;

                // During a computer turn the camera is updated with both controllers' indices.
                case EstadoBatalla.IA:
                    IA(gameTime);
                    camera.Update(gameTime, jugadorIzquierda.IndiceJugador);
                    camera.Update(gameTime, jugadorDerecha.IndiceJugador);
                   break;
            }
            // These must stay the last statements. Taken earlier, the live state would already
            // equal the stored one, and no Boto check could ever see a fresh press.
            padJ1 = GamePad.GetState(jugadorIzquierda.IndiceJugador);
            padJ2 = GamePad.GetState(jugadorDerecha.IndiceJugador);
        }

        /// <summary>
        /// Button hints drawn in board space. In movLibre, with the cursor on one of the current
        /// player's units, A shows if it can still move and X if it can still attack. In
        /// fijarBlanco the LB and RB hints, or an X on a valid target, appear. While charging, an X
        /// sits on the target.
        /// </summary>
        private void DrawIconos()
        {
            //ATacar o mover
            switch (estadoBatalla)
            {

                case EstadoBatalla.movLibre:
                    foreach (Unidad u in listaUnidades)
                    {
                        if (u.PosicionBAT == selector.Posicion)
                        {
                            if (u.Propietario != jugadorActual)
                            {
                                break;
                            }
                            if (!u.MovimientoUsadoBatalla)
                            {
                                // Layer depth falls by 0.01 per row from 0.798, so a unit on row 3
                                // gets 0.768. The X hint uses the cell's left edge at the same
                                // height as this A hint at +80.
                                spriteBatch.Draw(gestorRecursos.recursosMando.A, new Vector2(u.PosicionBAT.X * anchuraCasilla + 80, u.PosicionBAT.Y * alturaCasilla + 90), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.800f-u.PosicionBAT.Y*0.01f-0.002f);
                                
                            }
                            if (!u.AtaqueUsado)
                            {
                                spriteBatch.Draw(gestorRecursos.recursosMando.X, new Vector2(u.PosicionBAT.X * anchuraCasilla, u.PosicionBAT.Y * alturaCasilla + 90), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.800f - u.PosicionBAT.Y * 0.01f - 0.002f);
                            }
                            break;
                        }
                    }
                break;

                case EstadoBatalla.fijarBlanco:
                    switch (tipoArma)
                    {
                        case Arma.nula:
                            spriteBatch.Draw(gestorRecursos.recursosMando.RB, new Vector2(selector.Posicion.X * anchuraCasilla + 70, selector.Posicion.Y * alturaCasilla + 90), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.001f);
                            spriteBatch.Draw(gestorRecursos.recursosMando.LB, new Vector2(selector.Posicion.X * anchuraCasilla - 10, selector.Posicion.Y * alturaCasilla + 90), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.001f);
                        break;
                        case Arma.cuerpo:
                            foreach (Unidad u in listaUnidades)
                            {
                                // The X hint appears only where UpdateFijarBlanco would accept the
                                // target: an enemy under the cursor at distance 1 for melee and
                                // above 1 for ranged.
                                if (u.Propietario != jugadorActual &&u.PosicionBAT == selector.Posicion&& Distancia(unidadActual.PosicionBAT, u.PosicionBAT) == 1)
                                {
                                    spriteBatch.Draw(gestorRecursos.recursosMando.X, new Vector2(u.PosicionBAT.X * anchuraCasilla, u.PosicionBAT.Y * alturaCasilla + 90), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.001f);
                                }
                            }
                        break;
                        case Arma.distancia:
                            foreach (Unidad u in listaUnidades)
                            {
                                if (u.Propietario != jugadorActual && u.PosicionBAT == selector.Posicion && Distancia(unidadActual.PosicionBAT, u.PosicionBAT) > 1)
                                {
                                    spriteBatch.Draw(gestorRecursos.recursosMando.X, new Vector2(u.PosicionBAT.X * anchuraCasilla, u.PosicionBAT.Y * alturaCasilla + 90), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.001f);
                                }
                            }
                            break;
                    }
                break;

                case EstadoBatalla.dispBlanco:
                    spriteBatch.Draw(gestorRecursos.recursosMando.X, new Vector2(selector.Posicion.X * anchuraCasilla, selector.Posicion.Y * alturaCasilla + 90), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.001f);
                break;

                case EstadoBatalla.atacarBlanco:
                    spriteBatch.Draw(gestorRecursos.recursosMando.X, new Vector2(selector.Posicion.X * anchuraCasilla, selector.Posicion.Y * alturaCasilla + 90), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.001f);
                break;
            }
        }

        /// <summary>
        /// Highlights every cell within the moving unit's Velocidad by Manhattan distance. A cell
        /// is green if free and red if taken, including the unit's own cell at distance 0. A free
        /// highlighted cell under the cursor also gets the A hint. The test matches
        /// UpdateMovimiento, so green cells are exactly the accepted destinations.
        /// </summary>
        private void DrawPosicionesValidas()
        {
            Color colorValido;
            for (int x = 0; x < tamañoTableroX; x++)
            {
                for (int y = 0; y < tamañoTableroY; y++)
                {
                    if (this.Distancia(new Vector2(x, y), unidadActual.PosicionBAT) <= unidadActual.Velocidad)
                    {
                        if (tablero[x, y] == EstadoCasillaBatalla.libre)
                        {
                            colorValido = Color.Green;
                            if (selector.Posicion == new Vector2(x, y))
                            {
                                spriteBatch.Draw(gestorRecursos.recursosMando.A, new Vector2(x * anchuraCasilla+80, y * alturaCasilla + 90), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.800f-0.002f);
                            }
                        }
                        else
                        {
                            colorValido = Color.Red;
                        }
                        // Tiles are drawn with layer depth 0.97 and a 20-pixel vertical offset
                        // within the cell.
                        spriteBatch.Draw(tTerrenoValido, new Vector2(x * anchuraCasilla, y * alturaCasilla + 20), null, colorValido, 0, Vector2.Zero, 1, SpriteEffects.None, 0.97f);
                    }
                }
            }
            
        }

        /// <summary>
        /// Draws the HUD in screen space, without the camera transform, laid out for 1280 by 720.
        /// It shows the menu panel at the bottom, the status text, the power bar, the weapon
        /// highlight, the pause overlay, and a portrait with a health bar for each unit.
        /// </summary>
        private void DrawMenu()
        {
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);
            spriteBatch.Draw(tMenu, new Vector2(0, 720-tMenu.Height), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.96f);
            spriteBatch.Draw(tFondoLCD, new Vector2(439,538), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.98f);
            // The bar is cropped from the plain texture to cargaArma*319/200 pixels, so a charge
            // of 100 gives 159 and 200 gives the full 319.
            spriteBatch.Draw(tPotenciaDisparo, new Vector2(465, 599), new Rectangle(157, 607, (cargaArma*319)/200, 15), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.9f);
            spriteBatch.DrawString(fuenteLCD, textoLCD,new Vector2(450, 550), jugadorActual.Color,0,Vector2.Zero,1,SpriteEffects.None,0.97f);
            // The weapon highlight sits at x 483 for melee and 534 for ranged; none is drawn while
            // tipoArma is nula.
            if (tipoArma == Arma.cuerpo)
            {
                spriteBatch.Draw(tSelectorArma, new Vector2(483, 618), null, Color.White,0,Vector2.Zero, 1, SpriteEffects.None,0.9f);
            }
            if(tipoArma==Arma.distancia){
                spriteBatch.Draw(tSelectorArma, new Vector2(534, 618), null, Color.White,0,Vector2.Zero, 1, SpriteEffects.None,0.9f);
            }
            if (estadoBatalla == EstadoBatalla.pasaTurn)
            {
               // The pause image is centred on the 1280 by 720 screen.
               spriteBatch.Draw(tPasarTurno, new Vector2((1280 - tPasarTurno.Width)/2,(720- tPasarTurno.Height) / 2), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.10f);
            }
            // Portraits are laid out in list order, 42 pixels apart. The left player's run
            // leftwards from x 308, so the third sits at 224; the other player's run rightwards
            // from 927.
            int cJug1=0;
            int cJug2=0;
            foreach(Unidad u in listaUnidades)
            {
                if (u.Propietario == jugadorIzquierda)
                {
                    spriteBatch.Draw(tMarco, new Vector2(308 - cJug1 * 42, 579), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.8f);
                    u.DibujarCaraMiniaturaBatalla(spriteBatch, new Vector2(310 - cJug1 * 42, 581));
                    // Health bar: a white strip 0.31*Vida pixels wide and a 31-pixel red strip at
                    // the same spot, at depths 0.9 and 0.91. A Vida of 100 makes both strips the
                    // same width.
                    spriteBatch.Draw(tPotenciaDisparo, new Vector2(310 - cJug1 * 42, 625), new Rectangle(1, 1, (int)(0.31f * u.Vida), 5), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.9f);
                    spriteBatch.Draw(tPotenciaDisparo, new Vector2(310 - cJug1*42, 625), new Rectangle(1, 1, 31, 5), Color.Red, 0, Vector2.Zero, 1, SpriteEffects.None, 0.91f);
                    cJug1++;
                }
                else
                {
                    spriteBatch.Draw(tMarco, new Vector2(927 + cJug2 * 42, 579), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.8f);
                    u.DibujarCaraMiniaturaBatalla(spriteBatch, new Vector2(929 + cJug2 * 42, 581));
                    spriteBatch.Draw(tPotenciaDisparo, new Vector2(929 + cJug2 * 42, 625), new Rectangle(1, 1, (int)(0.31f * u.Vida), 5), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.9f);
                    spriteBatch.Draw(tPotenciaDisparo, new Vector2(929 + cJug2 * 42, 625), new Rectangle(1, 1, 31, 5), Color.Red, 0, Vector2.Zero, 1, SpriteEffects.None, 0.91f);
                    cJug2++;
                }
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Draws the board in world space through the camera transform: background, units,
        /// explosions, shots and any melee hit. It then draws the selector style for the current
        /// state and the button hints, all in one batch sorted by layer depth.
        /// </summary>
        public void DrawMovimiento()
        {
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, camera.Transformacion);
            
            this.fondoBatalla.Draw(spriteBatch);
            
            foreach (Unidad u in listaUnidades)
            {
                u.DrawBatalla(spriteBatch);
            }
            foreach (ExplosionBatalla e in listaExplosiones)
            {
                e.Draw(spriteBatch);
            }
            foreach (DisparoBatalla d in listaDisparo)
            {
                d.Draw(spriteBatch);
            }
            if (golpe != null)
            {
                golpe.Draw(spriteBatch);
            }
            // Only movLibre, movUnidad, fijarBlanco and dispBlanco draw a selector. movUnidad also
            // draws the reachable cells, which needs unidadActual to be set, as it always is in
            // that state.
            switch (estadoBatalla)
            {
                
                case EstadoBatalla.movLibre:
                    selector.DrawBatalla(spriteBatch);
                break;

                case EstadoBatalla.movUnidad:
                    selector.DrawBatalla(spriteBatch);
                    DrawPosicionesValidas();
                break;

                case EstadoBatalla.fijarBlanco:
                    selector.DrawFijarBlanco(spriteBatch);
                break;

                case EstadoBatalla.dispBlanco:
                        selector.DrawDisparar(spriteBatch);
                break;

                case EstadoBatalla.atacarBlanco:
                break;

                case EstadoBatalla.animacion:
                break;

                case EstadoBatalla.pasaTurn:
                break;

                case EstadoBatalla.finalizada:
                break;
            }
            DrawIconos();
            spriteBatch.End();
            
        }

        /// <summary>
        /// The world is drawn first, then the HUD in its own batch; each method opens and closes
        /// its own Begin and End.
        /// </summary>
        public void Draw()
        {
                DrawMovimiento();
                DrawMenu();
        }

        /// <summary>
        /// Runs a computer turn as a chain of flag-gated steps, acting only once
        /// timeSinceLastUpdateIA passes 1000 ms. It counts units once, picks the next own unit,
        /// chooses a plan and a destination, walks there over several frames and attacks. When
        /// UpdateAnimacion signals the end, it moves on to the next unit. Setting the state to
        /// animacion stops these calls until VolverMovLibre switches back to IA, and the turn
        /// passes once every own unit has acted.
        /// </summary>
        public void IA(GameTime gameTime)
        {
            timeSinceLastUpdateIA += gameTime.ElapsedGameTime.Milliseconds;
            if (timeSinceLastUpdateIA > 1000)
            {
                // First step of a turn: count own and enemy units, start at the first own unit and
                // restart the one-second wait. The steps below still run in this same call if
                // their flags allow.
                if (!calcularNumeroUnidades)
                {
                    numeroUnidadesEnemigo = 0;
                    numeroUnidadesIA = 0;
                    foreach (Unidad u in listaUnidades)
                    {
                        if (u.Propietario == jugadorActual)
                        {
                            numeroUnidadesIA++;
                        }
                        else
                        {
                            numeroUnidadesEnemigo++;
                        }
                    }
                    calcularNumeroUnidades = true;
                    seleccionarUnidad = false;
                    numeroUnidadActual = 1;
                    timeSinceLastUpdateIA = 0;
                }

                // The unit is picked by its position among the player's own units in list order,
                // counting from 1. No unit is picked once the count is passed or no enemy is left.
                if (!seleccionarUnidad && numeroUnidadActual <= numeroUnidadesIA && numeroUnidadesEnemigo > 0)
                {
                    int contUnidad = 1;
                    cargaArma = 0;
                    foreach (Unidad u in listaUnidades)
                    {
                        if (u.Propietario == jugadorActual)
                        {
                            if (contUnidad == numeroUnidadActual)
                            {
                                unidadActual = u;
                                posicionOrigenIA = unidadActual.PosicionBAT;
                                posicionValidaIA = unidadActual.PosicionBAT;
                                posicionDestinoIA = unidadActual.PosicionBAT;
                                seleccionarUnidad = true;
                                break;
                            }
                            contUnidad++;
                        }

                    }
                    selector.Posicion = unidadActual.PosicionBAT;
                }

                // Plan choice. A unit whose melee value is at least its ranged value advances,
                // unless an enemy already stands next to it. Otherwise it flees if any enemy could
                // reach it, meaning within that enemy's Velocidad + 1, and stays put if none can.
                if (seleccionarUnidad && !escojerMovimiento)
                {
                    Boolean cercaEnemigo=false;
                    if (unidadActual.AtaqueCAC >= unidadActual.AtaqueDIS)
                    {

                        movimiento = MovimientoIA.mover;
                        foreach (Unidad u in listaUnidades)
                        {
                            if (u.Propietario != jugadorActual && Distancia(unidadActual.PosicionBAT, u.PosicionBAT) == 1)
                            {
                                movimiento = MovimientoIA.noMover;
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (Unidad u in listaUnidades)
                        {
                            if (u.Propietario != jugadorActual && Distancia(u.PosicionBAT, unidadActual.PosicionBAT) <= u.Velocidad + 1)
                            {
                                cercaEnemigo = true;
                                break;
                            }
                        }
                        if (cercaEnemigo)
                        {
                            movimiento = MovimientoIA.huir;
                        }
                        else
                        {
                            movimiento = MovimientoIA.noMover;
                        }
                    }
                    escojerMovimiento = true;
                }

                if (escojerMovimiento && !moverUnidad)
                {
                    switch (movimiento)
                    {

                        case MovimientoIA.noMover:
                            posicionValidaIA = unidadActual.PosicionBAT;
                            posicionOrigenIA = unidadActual.PosicionBAT;
                        break;

                        // Target choice. The first enemy in the list is the default. A later enemy
                        // within the unit's Velocidad + 1 is taken at once and ends the search;
                        // otherwise a strictly closer enemy replaces the current choice.
                        case MovimientoIA.mover:
                            Boolean escogido = false;
                            foreach (Unidad u in listaUnidades)
                            {
                                if (u.Propietario != jugadorActual)
                                {
                                    if (!escogido)
                                    {
                                        escogido = true;
                                        ataqueDistanciaIA = u.AtaqueDIS;
                                        posicionDestinoIA = u.PosicionBAT;
                                    }
                                    else
                                    {
                                        if (Distancia(u.PosicionBAT, unidadActual.PosicionBAT) <= unidadActual.Velocidad + 1)
                                        {
                                            posicionDestinoIA = u.PosicionBAT;
                                            break;
                                        }
                                        else if (Distancia(u.PosicionBAT, unidadActual.PosicionBAT) < Distancia(posicionDestinoIA, unidadActual.PosicionBAT))
                                        {
                                            posicionDestinoIA = u.PosicionBAT;
                                        }
                                    }
                                }
                            }
                            // Destination: the free cell within Velocidad nearest to the target,
                            // scanning x then y and keeping the first cell on ties. 90 is above
                            // any distance on this board, which is at most 7 + 6 = 13. With no
                            // free cell in range the unit stays on its start cell. A unit at (7,3)
                            // with Velocidad 2 heading for (0,3) ends on (5,3), at distance 5.
                            posicionValidaIA = posicionOrigenIA;
                            distanciaValidaIA = 90;
                            for (int x = 0; x < tamañoTableroX; x++)
                            {
                                for (int y = 0; y < tamañoTableroY; y++)
                                {
                                    if (tablero[x,y] == EstadoCasillaBatalla.libre && Distancia(new Vector2(x,y), unidadActual.PosicionBAT) <= unidadActual.Velocidad)
                                    {
                                        if (Distancia(new Vector2(x,y), posicionDestinoIA) < distanciaValidaIA)
                                        {
                                            posicionValidaIA = new Vector2(x, y);
                                            distanciaValidaIA = Distancia(new Vector2(x,y), posicionDestinoIA);
                                        }
                                        // Setting x and y to 10 leaves both loops, since 10 is
                                        // past both board sizes.
                                        if (distanciaValidaIA == 0)
                                        {
                                            x = y = 10;
                                        }
                                    }
                                }
                            }
                        break;

                        // huir sets nothing, so posicionValidaIA keeps the unit's own cell from
                        // the selection step.
                        case MovimientoIA.huir:
                        break;
                    }
                    movimientoTerminado = false;
                    moverUnidad = true;
                }

                // Mover is called each frame until it returns true on arrival. Freeing the start
                // cell before marking the current one keeps a unit that did not move on an
                // occupied cell, because the two are then the same cell.
                if (moverUnidad&&!movimientoTerminado)
                {
                    unidadActual.Estado = Unidad.EstadoUnidad.Moviendo;
                    if (unidadActual.Mover(posicionValidaIA, gameTime))
                    {
                        tablero[(int)posicionOrigenIA.X, (int)posicionOrigenIA.Y] = EstadoCasillaBatalla.libre;
                        tablero[(int)unidadActual.PosicionBAT.X, (int)unidadActual.PosicionBAT.Y] = EstadoCasillaBatalla.unidad;
                        movimientoTerminado = true;
                        unidadActual.Estado = Unidad.EstadoUnidad.Parada;
                        animacionEmpezada = false;

                    }
                }

                // Attack step. An enemy on a neighbouring cell is attacked in melee; otherwise the
                // unit shoots. A target chosen by the fallback below is never adjacent, which
                // matches the rule that ranged attacks need distance above 1.
                if (movimientoTerminado && !animacionEmpezada)
                {
                    cuerpoIA = false;
                    foreach (Unidad u in listaUnidades)
                    {
                        if (u.Propietario != jugadorActual)
                        {
                            // Same row or column and one step apart, the same as Distancia equal
                            // to 1.
                            if ((u.PosicionBAT.X == unidadActual.PosicionBAT.X && (u.PosicionBAT.Y == unidadActual.PosicionBAT.Y + 1 || u.PosicionBAT.Y == unidadActual.PosicionBAT.Y - 1)) || ((u.PosicionBAT.Y == unidadActual.PosicionBAT.Y && (u.PosicionBAT.X == unidadActual.PosicionBAT.X + 1 || u.PosicionBAT.X == unidadActual.PosicionBAT.X - 1))))
                            {
                                unidadEnemiga = u;
                                if (unidadEnemiga.PosicionBAT.X < unidadActual.PosicionBAT.X)
                                {
                                    unidadActual.MirarIzquierda();
                                }
                                else if (unidadEnemiga.PosicionBAT.X > unidadActual.PosicionBAT.X)
                                {
                                    unidadActual.MirarDerecha();
                                }
                                cuerpoIA = true;
                                break;
                            }
                        }
                    }
                    if (!cuerpoIA)
                    {
                        // With no neighbour, the enemy with the lowest Vida is chosen. Ties keep
                        // the earlier unit in list order, since only a strictly lower Vida
                        // replaces it.
                        Boolean primeraUnidad = true;
                        foreach (Unidad u in listaUnidades)
                        {
                            if (u.Propietario != jugadorActual)
                            {
                                if (primeraUnidad)
                                {
                                    unidadEnemiga = u;
                                    primeraUnidad = false;
                                }
                                else
                                {
                                    if (unidadEnemiga.Vida > u.Vida)
                                    {
                                        unidadEnemiga = u;
                                    }
                                }
                            }
                        }
                    }

                    estadoBatalla = EstadoBatalla.animacion;

                    // The charge is drawn from 100 to 199. Melee reaches its threshold from 130
                    // and ranged from 150, and the 1.5 bonus applies from 191.
                    Random random = new Random();
                    if (!cuerpoIA)//units are far
                    {
                        
                        // tipoArma is not set for shots: VolverMovLibre left it at nula, and
                        // UpdateAnimacion treats nula as ranged. Volleys follow the same per-type
                        // table as UpdateDisparar.
                        tipoAnimacion = Animacion.disparo;
                        switch (unidadActual.Tipo)
                        {
                            case Unidad.TipoUnidad.DefensivoN1:
                            case Unidad.TipoUnidad.Defensivo:
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 25), 1));
                                break;

                            case Unidad.TipoUnidad.DefensivoN2:
                            case Unidad.TipoUnidad.DefensivoN3:
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 25), 1));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 20), 0.75f, 250));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 30), 0.75f, 500));
                                break;

                            case Unidad.TipoUnidad.Normal:
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 40), 1));
                                break;

                            case Unidad.TipoUnidad.OfensivoN1:
                            case Unidad.TipoUnidad.Ofensivo:
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 250));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 60), 0.25f, 250));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 0.25f, 500));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 80), 0.25f, 500));
                                break;

                            case Unidad.TipoUnidad.OfensivoN2:
                            case Unidad.TipoUnidad.OfensivoN3:
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 250));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 60), 0.25f, 250));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 0.25f, 500));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 80), 0.25f, 500));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 750));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 60), 0.25f, 750));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 0.25f, 1000));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 80), 0.25f, 1000));
                                break;

                            case Unidad.TipoUnidad.Rapido:
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 40), 0.25f, 250));
                                listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 400));
                        break;

                    case Unidad.TipoUnidad.RapidoN1:
                    case Unidad.TipoUnidad.RapidoN2:
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 40), 0.25f, 250));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 400));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 1f, 550));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 1f, 700));
                        break;

                    case Unidad.TipoUnidad.RapidoN3:
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 40), 0.25f, 250));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 400));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 40), 0.25f, 850));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 50), 0.25f, 1000));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 1f, 550));
                        listaDisparo.Add(new DisparoBatalla(tDisparo, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 70), 1f, 700));
                        break;
                    default://alien
                        listaDisparo.Add(new DisparoBatalla(tDisparoA, sAtaque, unidadActual.PosicionBAT, unidadEnemiga.PosicionBAT, new Vector2(0, 0), 1));
                        break;
                        }
                        if (unidadActual.PosicionBAT.X > unidadEnemiga.PosicionBAT.X)
                        {
                            unidadActual.MirarIzquierda();
                        }
                        else
                        {
                            unidadActual.MirarDerecha();
                        }
                        unidadActual.Estado = Unidad.EstadoUnidad.Atacando;
                        cargaArma = random.Next(100, 200);
                        sAtaque.Play();
                    }
                    else
                    {
                        tipoAnimacion = Animacion.golpe;
                        // Melee sets tipoArma to cuerpo so that the damage step uses the melee
                        // formula.
                        tipoArma = Arma.cuerpo;
                        switch (unidadActual.Tipo)
                        {

                            case Unidad.TipoUnidad.Normal:
                            case Unidad.TipoUnidad.Rapido:
                            case Unidad.TipoUnidad.RapidoN1:
                            case Unidad.TipoUnidad.RapidoN2:
                            case Unidad.TipoUnidad.RapidoN3:
                            case Unidad.TipoUnidad.Ofensivo:
                            case Unidad.TipoUnidad.OfensivoN1:
                            case Unidad.TipoUnidad.OfensivoN2:
                            case Unidad.TipoUnidad.OfensivoN3:
                            case Unidad.TipoUnidad.Defensivo:
                            case Unidad.TipoUnidad.DefensivoN1:
                            case Unidad.TipoUnidad.DefensivoN2:
                            case Unidad.TipoUnidad.DefensivoN3:
                                golpe = new GolpeBatalla(tGolpe, unidadEnemiga.PosicionBAT);
                            break;

                            default://alienigena
                                golpe = new GolpeBatalla(tGolpeA, unidadEnemiga.PosicionBAT);
                            break;
                        }
                        if (unidadActual.PosicionBAT.X > unidadEnemiga.PosicionBAT.X)
                        {
                            unidadActual.MirarIzquierda();
                        }
                        else
                        {
                            unidadActual.MirarDerecha();
                        }
                        unidadActual.Estado = Unidad.EstadoUnidad.Atacando;
                        cargaArma = random.Next(100, 200);
                        sAtaque.Play();
                    }
                    // From here the state is animacion. UpdateAnimacion marks AtaqueUsado and sets
                    // animacionTerminada, and VolverMovLibre returns the state to IA.
                    animacionEmpezada=true;
                }

                // After the attack, the loop stops at the first enemy found, so
                // numeroUnidadesEnemigo is only 0 or 1 here. A 0 ends the battle, and a 1 moves on
                // to the next unit, whose selection SiguienteUnidadIA prepares with a full
                // recount.
                if (animacionTerminada&&animacionEmpezada)
                {
                    numeroUnidadesEnemigo = 0;
                    foreach (Unidad u in listaUnidades)
                    {
                        if (u.Propietario != jugadorActual)
                        {
                            numeroUnidadesEnemigo++;
                            break;
                        }
                    }
                    if (numeroUnidadesEnemigo == 0)
                    {
                        estadoBatalla = EstadoBatalla.finalizada;
                    }
                    else
                    {
                        SiguienteUnidadIA();
                    }
                }

                //fin turno
                if (numeroUnidadActual > numeroUnidadesIA&&numeroUnidadesEnemigo>0)
                {
                    // The end of the turn mirrors the human pass in UpdatePasarTurn. The next
                    // player's units get their flags back and the step flags are cleared.
                    // VolverMovLibre then picks movLibre or IA from the new player's type.
                    gestorTurnos.PasarTurno();
                    jugadorActual = gestorTurnos.JugadorActual;
                    unidadActual = null;
                    foreach (Unidad u in listaUnidades)
                    {
                        if (u.Propietario == jugadorActual)
                        {
                            unidadActual = u;
                            u.MovimientoUsadoBatalla = false;
                            u.AtaqueUsado = false;
                        }
                    }
                    selector.Propietario = jugadorActual;
                    ResetIA();
                    timeSinceLastUpdateIA = 0;
                    VolverMovLibre();
                }

            }
        }
    }
}
