/*
 * Drives a battle setup screen as a state machine: Update advances it and Draw renders it, and
 * both switch on the public Estado field. Inicializar must run first, because it creates player 1
 * and five default ships that both methods dereference from the first state onward. The flow goes
 * from choosing a human or CPU opponent, to binding player 2 to a pad, to each side editing five
 * ship slots, and then to running the shared Batalla until a button is pressed after it ends.
 * Presses count only when the live pad state differs from the gamePad1 or gamePad2 snapshot that
 * each state refreshes at its end.
 */
using EngineEspacio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace MARVELOUS_GALAXY
{
    /// <summary>
    /// Holds one setup session at a time. Textures and the Batalla instance are built once in the
    /// constructor and reused, while Inicializar resets players, slots, cursors and state for each
    /// new session.
    /// </summary>
    class CreadorBatalla
    {
        /// <summary>
        /// Player 1 is rebuilt by every Inicializar and is never null once that has run, so every
        /// state reads its pad through jugador1.IndiceJugador.
        /// </summary>
        Jugador jugador1;
        /// <summary>
        /// Starts each session as null. It is created in elegirAdversario for a CPU opponent or in
        /// elegirControl for a human, so code that runs before elegirJugadores must not assume it
        /// exists.
        /// </summary>
        Jugador jugador2;
        /// <summary>
        /// Placeholder drawn in each of player 2's five slots until player 2's units exist. It
        /// comes from the shared planet resources rather than from this screen's content folder.
        /// </summary>
        Texture2D enemigo;
        /// <summary>
        /// The cursor drawn over the focused slot and tinted with the owning player's colour.
        /// selector2 is drawn untinted in its place once that side has confirmed with Start.
        /// </summary>
        Texture2D selector;
        Texture2D selector2;
        /// <summary>
        /// Overlay centred on screen in elegirControl while no pad has yet claimed player 2.
        /// </summary>
        Texture2D pulsaStart;

        /// <summary>
        /// Player 1's five slots, in screen order from left to right. A type change never edits a
        /// unit in place: the slot is replaced by a new unit from Unidad.ObtenerTipoBase.
        /// </summary>
        Unidad jugador1U1;
        Unidad jugador1U2;
        Unidad jugador1U3;
        Unidad jugador1U4;
        Unidad jugador1U5;

        /// <summary>
        /// Player 2's slots stay null until elegirControl sees jugador2 set. The elegirJugadores
        /// branch of Draw and the battle start both dereference all five.
        /// </summary>
        Unidad jugador2U1;
        Unidad jugador2U2;
        Unidad jugador2U3;
        Unidad jugador2U4;
        Unidad jugador2U5;

        /// <summary>
        /// Created once in the constructor and given new players and units through Inicializar
        /// every time both sides finish choosing.
        /// </summary>
        Batalla batalla;
        GestorRecursos gestor;

        /// <summary>
        /// Player 1's pad as it was at the end of the previous processed frame. A press counts only
        /// when the live state shows the button down and this snapshot shows it up, so a held
        /// button acts once rather than on every frame.
        /// </summary>
        GamePadState gamePad1;
        /// <summary>
        /// The same snapshot for player 2's pad, first taken in elegirControl. When both players
        /// share a pad index, both snapshots read the same controller.
        /// </summary>
        GamePadState gamePad2;
        /// <summary>
        /// Public, so code outside this class can read or set it. Update and Draw do nothing in
        /// terminado and have no case at all for volver, so neither state is ever left from inside
        /// this class.
        /// </summary>
        public EstadoCreadorBatalla Estado;

        /// <summary>
        /// The opponent choice shown in elegirAdversario, where true means human. It also selects
        /// the background in elegirJugadores and which banner appears when the opponent wins.
        /// </summary>
        bool jugadorHumano;
        Texture2D jugadorHumanoImagen;
        Texture2D jugadorCPUImagen;
        /// <summary>
        /// Banners for the end of the battle. Each comes from the shared match resources and is
        /// centred horizontally, 100 pixels above the vertical centre.
        /// </summary>
        Texture2D jugador1Win;
        Texture2D jugador2Win;
        Texture2D CPUWin;

        /// <summary>
        /// fondoInt is the background while the opponent is being chosen. fondoCPU and fondoHum are
        /// used afterwards, picked by different conditions in different states.
        /// </summary>
        Texture2D fondoInt;
        Texture2D fondoCPU;
        Texture2D fondoHum;
        /// <summary>
        /// Drawn at a fixed spot for each side whose cursor has reached terminado.
        /// </summary>
        Texture2D done;
        /// <summary>
        /// Shoulder-button hints, drawn only when both players share one pad and must switch sides
        /// with LB and RB.
        /// </summary>
        Texture2D LB;
        Texture2D RB;
        /// <summary>
        /// Font used by DibujarEstadisticas for the stat lines.
        /// </summary>
        SpriteFont fuente;

        /// <summary>
        /// Each side's cursor. unidad1 to unidad5 name the slot being edited, and terminado means
        /// the side confirmed with Start. Stepping with Left or Right can never produce terminado;
        /// B returns either value to unidad1.
        /// </summary>
        EstadoSeleccion jugador1Seleccion;
        EstadoSeleccion jugador2Seleccion;
        /// <summary>
        /// Matters only when both players share one pad index. True routes that pad's input to
        /// player 1's side and false to player 2's side. The same flag hides the cursor and stats
        /// of the side without focus.
        /// </summary>
        bool jugador;

        /// <summary>
        /// Names handed to the Jugador constructor for a human or a CPU opponent.
        /// </summary>
        string jugador2Nombre = "Player2";
        string jugador2CPU = "CPU";

        /// <summary>
        /// Loads this screen's own textures through game.Content and takes the rest from the
        /// resource groups in gestorRecursos. It sets no session state, so Inicializar must follow
        /// before the first Update or Draw.
        /// </summary>
        public CreadorBatalla(Game game, GestorRecursos gestorRecursos)
        {
            gestor = gestorRecursos;
            batalla = new Batalla(game, gestor);
            enemigo = gestor.recursosPlaneta.PlanetaInterrogante;
            selector = game.Content.Load<Texture2D>("Pantallas/FightNow/selector");
            selector2 = game.Content.Load<Texture2D>("Pantallas/FightNow/selector2");
            jugadorHumanoImagen = game.Content.Load<Texture2D>("Pantallas/FightNow/adversarioHumano");
            jugadorCPUImagen = game.Content.Load<Texture2D>("Pantallas/FightNow/adversarioCPU");
            pulsaStart = game.Content.Load<Texture2D>("Pantallas/FightNow/jugador2pulsaStart");
            jugador1Win = gestor.recursosPartida.Player1Win;
            jugador2Win = gestor.recursosPartida.Player2Win;
            CPUWin = gestor.recursosPartida.CPUWin;

            fondoInt = game.Content.Load<Texture2D>("Pantallas/FightNow/fondoInterrogante");
            fondoCPU = game.Content.Load<Texture2D>("Pantallas/FightNow/fondoCPU");
            fondoHum = game.Content.Load<Texture2D>("Pantallas/FightNow/fondoPlayer2");
            done = game.Content.Load<Texture2D>("Pantallas/FightNow/done");
            LB = game.Content.Load<Texture2D>("Pantallas/FightNow/LB");
            RB = game.Content.Load<Texture2D>("Pantallas/FightNow/RB");

            fuente = gestorRecursos.recursosFuentes.Texto;
        }

        /// <summary>
        /// Starts a new session with p1 as player 1's pad. It can be called again on the same
        /// instance to reset the screen, because every per-session field is reassigned here.
        /// </summary>
        public void Inicializar(PlayerIndex p1)
        {
            // The opponent menu opens with human highlighted.
            jugadorHumano = true;

            // Player 1 is always human. This colour tints player 1's cursor and, through
            // Propietario, the colour of player 1's stat text.
            jugador1 = new Jugador("Player1", p1, new Color(253, 46, 65), Jugador.TipoJugador.humano);
            // Clearing jugador2 matters. elegirControl waits for a Start press only while it is
            // null, so an opponent left over from a previous session would skip that wait.
            jugador2 = null;

            // Player 1 gets five default NAVE1 ships right away, so Draw can show player 1's row
            // from the first state onward.
            jugador1U1 = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.NAVE1, jugador1);
            jugador1U2 = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.NAVE1, jugador1);
            jugador1U3 = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.NAVE1, jugador1);
            jugador1U4 = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.NAVE1, jugador1);
            jugador1U5 = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.NAVE1, jugador1);

            // Taking the snapshot here makes a button still held on entering the screen, such as
            // the A that confirmed a previous menu, count as already down. The first Update
            // therefore does not read it as a fresh press.
            gamePad1 = GamePad.GetState(jugador1.IndiceJugador);

            // Both cursors start on the first slot. jugador starts true, so a shared pad begins by
            // editing player 1's side.
            Estado = EstadoCreadorBatalla.elegirAdversario;
            jugador1Seleccion = EstadoSeleccion.unidad1;
            jugador2Seleccion = EstadoSeleccion.unidad1;
            jugador = true;
        }

        /// <summary>
        /// Runs one step of the current state each frame. Each state reads fresh presses and then
        /// refreshes its snapshots. The early breaks for LB, RB and Back leave the case before that
        /// refresh.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            switch (Estado)
            {
                // Down, on the D-pad or the left stick, picks the CPU, and Up picks a human. If
                // both are fresh in the same frame, Up is checked second and wins. A confirms the
                // current choice.
                case EstadoCreadorBatalla.elegirAdversario:
                    if ((GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.DPadDown) && gamePad1.IsButtonUp(Buttons.DPadDown)) ||
                        (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickDown) && gamePad1.IsButtonUp(Buttons.LeftThumbstickDown)))
                    {

                        jugadorHumano = false;
                    }
                    if ((GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.DPadUp) && gamePad1.IsButtonUp(Buttons.DPadUp)) ||
                        (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickUp) && gamePad1.IsButtonUp(Buttons.LeftThumbstickUp)))
                    {

                        jugadorHumano = true;
                    }
                    if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.A) && gamePad1.IsButtonUp(Buttons.A))
                    {
                        // A CPU opponent is created with player 1's own pad index and
                        // TipoJugador.xbox. From then on the game runs in shared-pad mode, where
                        // one controller edits both sides and switches between them with the
                        // shoulder buttons.
                        if (!jugadorHumano)
                        {
                            jugador2 = new Jugador(jugador2CPU, jugador1.IndiceJugador, new Color(178, 227, 241), Jugador.TipoJugador.xbox);
                        }
                        // For a human opponent, jugador2 is still null here, and elegirControl
                        // waits for a controller to claim it.
                        Estado = EstadoCreadorBatalla.elegirControl;
                    }
                    gamePad1 = GamePad.GetState(jugador1.IndiceJugador);
                    break;
                case EstadoCreadorBatalla.elegirControl:
                    // While jugador2 is null, Start held on any connected pad claims player 2.
                    // These checks use the live state only, with no edge test. The four checks run
                    // from One to Four, so if several pads hold Start in one frame, the last one
                    // checked wins. Player 1's own pad counts too, which gives a human opponent
                    // sharing player 1's controller.
                    if (jugador2 == null)
                    {
                        if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed && GamePad.GetState(PlayerIndex.One).IsConnected)
                        {
                            jugador2 = new Jugador(jugador2Nombre, PlayerIndex.One, new Color(178, 227, 241), Jugador.TipoJugador.humano);
                        }
                        if (GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed && GamePad.GetState(PlayerIndex.Two).IsConnected)
                        {
                            jugador2 = new Jugador(jugador2Nombre, PlayerIndex.Two, new Color(178, 227, 241), Jugador.TipoJugador.humano);
                        }
                        if (GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed && GamePad.GetState(PlayerIndex.Three).IsConnected)
                        {
                            jugador2 = new Jugador(jugador2Nombre, PlayerIndex.Three, new Color(178, 227, 241), Jugador.TipoJugador.humano);
                        }
                        if (GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed && GamePad.GetState(PlayerIndex.Four).IsConnected)
                        {
                            jugador2 = new Jugador(jugador2Nombre, PlayerIndex.Four, new Color(178, 227, 241), Jugador.TipoJugador.humano);
                        }
                    }
                    else
                    {
                        // Reached once jugador2 exists, either from the CPU choice before this
                        // state or from a Start on an earlier frame. Every path therefore spends
                        // at least one frame here with jugador2 set before player 2's five default
                        // ships are made and the state moves on.
                        jugador2U1 = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.NAVE1, jugador2);
                        jugador2U2 = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.NAVE1, jugador2);
                        jugador2U3 = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.NAVE1, jugador2);
                        jugador2U4 = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.NAVE1, jugador2);
                        jugador2U5 = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.NAVE1, jugador2);
                        Estado = EstadoCreadorBatalla.elegirJugadores;
                    }
                    gamePad1 = GamePad.GetState(jugador1.IndiceJugador);
                    // Player 2's pad is snapshotted in the same frame its Start was detected. That
                    // Start is then already recorded as down when elegirJugadores begins, so it
                    // does not instantly mark player 2's side as finished.
                    if (jugador2 != null)
                    {
                        gamePad2 = GamePad.GetState(jugador2.IndiceJugador);
                    }
                    break;
                case EstadoCreadorBatalla.elegirJugadores:
                    // Shared-pad mode, entered with a CPU opponent or when player 1's pad claimed
                    // player 2. All input is read from player 1's pad against gamePad1 and is
                    // applied to whichever side jugador points at.
                    if (jugador1.IndiceJugador == jugador2.IndiceJugador)
                    {
                        // RB moves focus to player 2 and LB moves it back. The break leaves the
                        // whole case, so that frame skips the Back check, the battle start and the
                        // snapshot refresh. Because gamePad1 still shows the shoulder as up, the
                        // press matches again on each later frame until it is released, and other
                        // input is not read meanwhile.
                        if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.RightShoulder) && gamePad1.IsButtonUp(Buttons.RightShoulder))
                        {
                            jugador = false;
                            break;
                        }
                        if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftShoulder) && gamePad1.IsButtonUp(Buttons.LeftShoulder))
                        {
                            jugador = true;
                            break;
                        }
                        // Left and Right move the focused side's cursor by one slot. A side
                        // already at terminado ignores them, so a confirmed side is left
                        // untouched.
                        if ((GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.DPadLeft) && gamePad1.IsButtonUp(Buttons.DPadLeft)) ||
                            (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickLeft) && gamePad1.IsButtonUp(Buttons.LeftThumbstickLeft)))
                        {
                            if (jugador)
                            {
                                if (jugador1Seleccion != EstadoSeleccion.terminado)
                                {
                                    // Stepping below the first slot is clamped instead of
                                    // wrapping. unidad1 has value 0, so decrementing gives -1,
                                    // which is below unidad1 and is set back to unidad1.
                                    jugador1Seleccion--;
                                    if (jugador1Seleccion < EstadoSeleccion.unidad1)
                                    {
                                        jugador1Seleccion = EstadoSeleccion.unidad1;
                                    }
                                }
                            }
                            else
                            {
                                if (jugador2Seleccion != EstadoSeleccion.terminado)
                                {
                                    jugador2Seleccion--;
                                    if (jugador2Seleccion < EstadoSeleccion.unidad1)
                                    {
                                        jugador2Seleccion = EstadoSeleccion.unidad1;
                                    }
                                }
                            }
                        }
                        if ((GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.DPadRight) && gamePad1.IsButtonUp(Buttons.DPadRight)) ||
                            (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickRight) && gamePad1.IsButtonUp(Buttons.LeftThumbstickRight)))
                        {
                            if (jugador)
                            {
                                if (jugador1Seleccion != EstadoSeleccion.terminado)
                                {
                                    // The clamp also keeps stepping from ever confirming a side.
                                    // unidad5 has value 4, incrementing gives 5, which is
                                    // terminado and greater than unidad5, so the cursor is put
                                    // back on unidad5.
                                    jugador1Seleccion++;
                                    if (jugador1Seleccion > EstadoSeleccion.unidad5)
                                    {
                                        jugador1Seleccion = EstadoSeleccion.unidad5;
                                    }
                                }
                            }
                            else
                            {
                                if (jugador2Seleccion != EstadoSeleccion.terminado)
                                {
                                    jugador2Seleccion++;
                                    if (jugador2Seleccion > EstadoSeleccion.unidad5)
                                    {
                                        jugador2Seleccion = EstadoSeleccion.unidad5;
                                    }
                                }
                            }
                        }


                        // Up moves the focused slot to the previous ship type by rebuilding it
                        // from the base unit of that type. The switch has no terminado case, so a
                        // confirmed side ignores Up even without the explicit check that Down
                        // makes.
                        if ((GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.DPadUp) && gamePad1.IsButtonUp(Buttons.DPadUp)) ||
                            (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickUp) && gamePad1.IsButtonUp(Buttons.LeftThumbstickUp)))
                        {
                            if (jugador)
                            {
                                switch (jugador1Seleccion)
                                {
                                    case EstadoSeleccion.unidad1:
                                        // Tipo - 1 is enum arithmetic, and the literal 0 converts
                                        // to the enum. The step is taken only while the result is
                                        // not below zero, so the type whose value is 0 is the
                                        // lowest reachable.
                                        if (jugador1U1.Tipo - 1 >= 0)
                                        {
                                            jugador1U1 = Unidad.ObtenerTipoBase(gestor, jugador1U1.Tipo - 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad2:
                                        if (jugador1U2.Tipo - 1 >= 0)
                                        {
                                            jugador1U2 = Unidad.ObtenerTipoBase(gestor, jugador1U2.Tipo - 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad3:
                                        if (jugador1U3.Tipo - 1 >= 0)
                                        {
                                            jugador1U3 = Unidad.ObtenerTipoBase(gestor, jugador1U3.Tipo - 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad4:
                                        if (jugador1U4.Tipo - 1 >= 0)
                                        {
                                            jugador1U4 = Unidad.ObtenerTipoBase(gestor, jugador1U4.Tipo - 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad5:
                                        if (jugador1U5.Tipo - 1 >= 0)
                                        {
                                            jugador1U5 = Unidad.ObtenerTipoBase(gestor, jugador1U5.Tipo - 1, jugador1);
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // Same stepping for player 2's side. The rebuilt unit is given
                                // jugador2 as owner, which decides the colour of its stats.
                                switch (jugador2Seleccion)
                                {
                                    case EstadoSeleccion.unidad1:
                                        if (jugador2U1.Tipo - 1 >= 0)
                                        {
                                            jugador2U1 = Unidad.ObtenerTipoBase(gestor, jugador2U1.Tipo - 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad2:
                                        if (jugador2U2.Tipo - 1 >= 0)
                                        {
                                            jugador2U2 = Unidad.ObtenerTipoBase(gestor, jugador2U2.Tipo - 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad3:
                                        if (jugador2U3.Tipo - 1 >= 0)
                                        {
                                            jugador2U3 = Unidad.ObtenerTipoBase(gestor, jugador2U3.Tipo - 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad4:
                                        if (jugador2U4.Tipo - 1 >= 0)
                                        {
                                            jugador2U4 = Unidad.ObtenerTipoBase(gestor, jugador2U4.Tipo - 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad5:
                                        if (jugador2U5.Tipo - 1 >= 0)
                                        {
                                            jugador2U5 = Unidad.ObtenerTipoBase(gestor, jugador2U5.Tipo - 1, jugador2);
                                        }
                                        break;
                                }
                            }
                        }
                        if ((GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.DPadDown) && gamePad1.IsButtonUp(Buttons.DPadDown)) ||
                            (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickDown) && gamePad1.IsButtonUp(Buttons.LeftThumbstickDown)))
                        {
                            if (jugador)
                            {
                                // A confirmed side is skipped here before the switch, which also
                                // has no terminado case.
                                if (jugador1Seleccion != EstadoSeleccion.terminado)
                                {
                                    switch (jugador1Seleccion)
                                    {
                                        case EstadoSeleccion.unidad1:
                                            // Down steps the ship type up by one.
                                            // BerserkImpioILogico_Mejorado is the highest type
                                            // that can be reached. ObtenerTipoBase builds a fresh
                                            // unit for the new type, owned by the same player.
                                            if (jugador1U1.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                            {
                                                jugador1U1 = Unidad.ObtenerTipoBase(gestor, jugador1U1.Tipo + 1, jugador1);
                                            }
                                            break;
                                        case EstadoSeleccion.unidad2:
                                            if (jugador1U2.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                            {
                                                jugador1U2 = Unidad.ObtenerTipoBase(gestor, jugador1U2.Tipo + 1, jugador1);
                                            }
                                            break;
                                        case EstadoSeleccion.unidad3:
                                            if (jugador1U3.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                            {
                                                jugador1U3 = Unidad.ObtenerTipoBase(gestor, jugador1U3.Tipo + 1, jugador1);
                                            }
                                            break;
                                        case EstadoSeleccion.unidad4:
                                            if (jugador1U4.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                            {
                                                jugador1U4 = Unidad.ObtenerTipoBase(gestor, jugador1U4.Tipo + 1, jugador1);
                                            }
                                            break;
                                        case EstadoSeleccion.unidad5:
                                            if (jugador1U5.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                            {
                                                jugador1U5 = Unidad.ObtenerTipoBase(gestor, jugador1U5.Tipo + 1, jugador1);
                                            }
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                if (jugador2Seleccion != EstadoSeleccion.terminado)
                                {
                                    switch (jugador2Seleccion)
                                    {
                                        case EstadoSeleccion.unidad1:
                                            if (jugador2U1.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                            {
                                                jugador2U1 = Unidad.ObtenerTipoBase(gestor, jugador2U1.Tipo + 1, jugador2);
                                            }
                                            break;
                                        case EstadoSeleccion.unidad2:
                                            if (jugador2U2.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                            {
                                                jugador2U2 = Unidad.ObtenerTipoBase(gestor, jugador2U2.Tipo + 1, jugador2);
                                            }
                                            break;
                                        case EstadoSeleccion.unidad3:
                                            if (jugador2U3.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                            {
                                                jugador2U3 = Unidad.ObtenerTipoBase(gestor, jugador2U3.Tipo + 1, jugador2);
                                            }
                                            break;
                                        case EstadoSeleccion.unidad4:
                                            if (jugador2U4.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                            {
                                                jugador2U4 = Unidad.ObtenerTipoBase(gestor, jugador2U4.Tipo + 1, jugador2);
                                            }
                                            break;
                                        case EstadoSeleccion.unidad5:
                                            if (jugador2U5.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                            {
                                                jugador2U5 = Unidad.ObtenerTipoBase(gestor, jugador2U5.Tipo + 1, jugador2);
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        // Start confirms the focused side. If the other side is still open, focus
                        // is handed to it so the same pad can edit it next. For example, player 1
                        // confirms while player 2 is on unidad3: jugador becomes false, and player
                        // 2's later Start finishes both sides while focus stays on player 2.
                        if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.Start) && gamePad1.IsButtonUp(Buttons.Start))
                        {
                            if (jugador)
                            {
                                jugador1Seleccion = EstadoSeleccion.terminado;
                                if (jugador2Seleccion != EstadoSeleccion.terminado)
                                {
                                    jugador = !jugador;
                                }
                            }
                            else
                            {
                                jugador2Seleccion = EstadoSeleccion.terminado;
                                if (jugador1Seleccion != EstadoSeleccion.terminado)
                                {
                                    jugador = !jugador;
                                }
                            }
                        }
                        // B reopens the focused side by putting its cursor back on unidad1, even
                        // from terminado. Focus does not change, so after player 1 has confirmed
                        // and focus has moved to player 2, LB is needed before B can reopen player
                        // 1.
                        if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.B) && gamePad1.IsButtonUp(Buttons.B))
                        {
                            if (jugador)
                            {
                                jugador1Seleccion = EstadoSeleccion.unidad1;
                            }
                            else
                            {
                                jugador2Seleccion = EstadoSeleccion.unidad1;
                            }
                        }
                    }

                    else
                    {
                        // Separate-pad mode. Each player's own pad drives only that player's side,
                        // tested against that player's own snapshot, so both sides can be edited
                        // at the same time. There is no LB or RB switching and no hand-over of
                        // focus.
                        if ((GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.DPadLeft) && gamePad1.IsButtonUp(Buttons.DPadLeft)) ||
                            (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickLeft) && gamePad1.IsButtonUp(Buttons.LeftThumbstickLeft)))
                        {
                            if (jugador1Seleccion != EstadoSeleccion.terminado)
                            {
                                jugador1Seleccion--;
                                if (jugador1Seleccion < EstadoSeleccion.unidad1)
                                {
                                    jugador1Seleccion = EstadoSeleccion.unidad1;
                                }
                            }
                        }

                        // Player 2's presses are read from player 2's index and compared with
                        // gamePad2 rather than gamePad1.
                        if ((GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.DPadLeft) && gamePad2.IsButtonUp(Buttons.DPadLeft)) ||
                            (GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickLeft) && gamePad2.IsButtonUp(Buttons.LeftThumbstickLeft)))
                        {
                            if (jugador2Seleccion != EstadoSeleccion.terminado)
                            {
                                jugador2Seleccion--;
                                if (jugador2Seleccion < EstadoSeleccion.unidad1)
                                {
                                    jugador2Seleccion = EstadoSeleccion.unidad1;
                                }
                            }
                        }

                        if ((GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.DPadRight) && gamePad1.IsButtonUp(Buttons.DPadRight)) ||
                            (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickRight) && gamePad1.IsButtonUp(Buttons.LeftThumbstickRight)))
                        {
                            if (jugador1Seleccion != EstadoSeleccion.terminado)
                            {
                                jugador1Seleccion++;
                                if (jugador1Seleccion > EstadoSeleccion.unidad5)
                                {
                                    jugador1Seleccion = EstadoSeleccion.unidad5;
                                }
                            }
                        }

                        if ((GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.DPadRight) && gamePad2.IsButtonUp(Buttons.DPadRight)) ||
                            (GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickRight) && gamePad2.IsButtonUp(Buttons.LeftThumbstickRight)))
                        {
                            if (jugador2Seleccion != EstadoSeleccion.terminado)
                            {
                                jugador2Seleccion++;
                                if (jugador2Seleccion > EstadoSeleccion.unidad5)
                                {
                                    jugador2Seleccion = EstadoSeleccion.unidad5;
                                }
                            }
                        }

                        // Player 1's Up, with the same zero floor on the type value. A finished
                        // side is skipped before the switch.
                        if ((GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.DPadUp) && gamePad1.IsButtonUp(Buttons.DPadUp)) ||
                            (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickUp) && gamePad1.IsButtonUp(Buttons.LeftThumbstickUp)))
                        {
                            if (jugador1Seleccion != EstadoSeleccion.terminado)
                            {
                                switch (jugador1Seleccion)
                                {
                                    case EstadoSeleccion.unidad1:
                                        if (jugador1U1.Tipo - 1 >= 0)
                                        {
                                            jugador1U1 = Unidad.ObtenerTipoBase(gestor, jugador1U1.Tipo - 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad2:
                                        if (jugador1U2.Tipo - 1 >= 0)
                                        {
                                            jugador1U2 = Unidad.ObtenerTipoBase(gestor, jugador1U2.Tipo - 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad3:
                                        if (jugador1U3.Tipo - 1 >= 0)
                                        {
                                            jugador1U3 = Unidad.ObtenerTipoBase(gestor, jugador1U3.Tipo - 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad4:
                                        if (jugador1U4.Tipo - 1 >= 0)
                                        {
                                            jugador1U4 = Unidad.ObtenerTipoBase(gestor, jugador1U4.Tipo - 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad5:
                                        if (jugador1U5.Tipo - 1 >= 0)
                                        {
                                            jugador1U5 = Unidad.ObtenerTipoBase(gestor, jugador1U5.Tipo - 1, jugador1);
                                        }
                                        break;
                                }
                            }
                        }

                        // Player 2's Up, applied only to player 2's slots and owner.
                        if ((GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.DPadUp) && gamePad2.IsButtonUp(Buttons.DPadUp)) ||
                            (GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickUp) && gamePad2.IsButtonUp(Buttons.LeftThumbstickUp)))
                        {
                            if (jugador2Seleccion != EstadoSeleccion.terminado)
                            {
                                switch (jugador2Seleccion)
                                {
                                    case EstadoSeleccion.unidad1:
                                        if (jugador2U1.Tipo - 1 >= 0)
                                        {
                                            jugador2U1 = Unidad.ObtenerTipoBase(gestor, jugador2U1.Tipo - 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad2:
                                        if (jugador2U2.Tipo - 1 >= 0)
                                        {
                                            jugador2U2 = Unidad.ObtenerTipoBase(gestor, jugador2U2.Tipo - 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad3:
                                        if (jugador2U3.Tipo - 1 >= 0)
                                        {
                                            jugador2U3 = Unidad.ObtenerTipoBase(gestor, jugador2U3.Tipo - 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad4:
                                        if (jugador2U4.Tipo - 1 >= 0)
                                        {
                                            jugador2U4 = Unidad.ObtenerTipoBase(gestor, jugador2U4.Tipo - 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad5:
                                        if (jugador2U5.Tipo - 1 >= 0)
                                        {
                                            jugador2U5 = Unidad.ObtenerTipoBase(gestor, jugador2U5.Tipo - 1, jugador2);
                                        }
                                        break;
                                }
                            }
                        }

                        // Player 1's Down raises the type up to BerserkImpioILogico_Mejorado, as
                        // in shared mode.
                        if ((GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.DPadDown) && gamePad1.IsButtonUp(Buttons.DPadDown)) ||
                            (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickDown) && gamePad1.IsButtonUp(Buttons.LeftThumbstickDown)))

                        {
                            if (jugador1Seleccion != EstadoSeleccion.terminado)
                            {
                                switch (jugador1Seleccion)
                                {
                                    case EstadoSeleccion.unidad1:
                                        if (jugador1U1.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                        {
                                            jugador1U1 = Unidad.ObtenerTipoBase(gestor, jugador1U1.Tipo + 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad2:
                                        if (jugador1U2.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                        {
                                            jugador1U2 = Unidad.ObtenerTipoBase(gestor, jugador1U2.Tipo + 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad3:
                                        if (jugador1U3.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                        {
                                            jugador1U3 = Unidad.ObtenerTipoBase(gestor, jugador1U3.Tipo + 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad4:
                                        if (jugador1U4.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                        {
                                            jugador1U4 = Unidad.ObtenerTipoBase(gestor, jugador1U4.Tipo + 1, jugador1);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad5:
                                        if (jugador1U5.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                        {
                                            jugador1U5 = Unidad.ObtenerTipoBase(gestor, jugador1U5.Tipo + 1, jugador1);
                                        }
                                        break;
                                }
                            }
                        }

                        // Player 2's Down, using player 2's pad and snapshot.
                        if ((GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.DPadDown) && gamePad2.IsButtonUp(Buttons.DPadDown)) ||
                            (GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickDown) && gamePad2.IsButtonUp(Buttons.LeftThumbstickDown)))

                        {
                            if (jugador2Seleccion != EstadoSeleccion.terminado)
                            {
                                switch (jugador2Seleccion)
                                {
                                    case EstadoSeleccion.unidad1:
                                        if (jugador2U1.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                        {
                                            jugador2U1 = Unidad.ObtenerTipoBase(gestor, jugador2U1.Tipo + 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad2:
                                        if (jugador2U2.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                        {
                                            jugador2U2 = Unidad.ObtenerTipoBase(gestor, jugador2U2.Tipo + 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad3:
                                        if (jugador2U3.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                        {
                                            jugador2U3 = Unidad.ObtenerTipoBase(gestor, jugador2U3.Tipo + 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad4:
                                        if (jugador2U4.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                        {
                                            jugador2U4 = Unidad.ObtenerTipoBase(gestor, jugador2U4.Tipo + 1, jugador2);
                                        }
                                        break;
                                    case EstadoSeleccion.unidad5:
                                        if (jugador2U5.Tipo + 1 <= Unidad.TipoUnidad.BerserkImpioILogico_Mejorado)
                                        {
                                            jugador2U5 = Unidad.ObtenerTipoBase(gestor, jugador2U5.Tipo + 1, jugador2);
                                        }
                                        break;
                                }
                            }
                        }

                        // In this mode Start only marks the pressing player's side as done. The
                        // battle begins once the check below finds both sides finished.
                        if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.Start) && gamePad1.IsButtonUp(Buttons.Start))
                        {
                            jugador1Seleccion = EstadoSeleccion.terminado;
                        }
                        if (GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.Start) && gamePad2.IsButtonUp(Buttons.Start))
                        {
                            jugador2Seleccion = EstadoSeleccion.terminado;
                        }

                        // B on either pad reopens only that player's own side, back at the first
                        // slot.
                        if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.B) && gamePad1.IsButtonUp(Buttons.B))
                        {
                            jugador1Seleccion = EstadoSeleccion.unidad1;
                        }
                        if (GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.B) && gamePad2.IsButtonUp(Buttons.B))
                        {
                            jugador2Seleccion = EstadoSeleccion.unidad1;
                        }

                    }

                    // Back on player 1's pad leaves the screen by setting volver, in either mode.
                    // The break skips the battle start and the snapshot refresh for this frame.
                    // Player 2's pad has no Back check.
                    if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.Back) && gamePad1.IsButtonUp(Buttons.Back))
                    {
                        Estado = EstadoCreadorBatalla.volver;
                        break;
                    }

                    // Both sides confirmed. In shared mode this can happen in the same frame as
                    // the second Start, because this check follows the input handling.
                    if (jugador1Seleccion == EstadoSeleccion.terminado && jugador2Seleccion == EstadoSeleccion.terminado)
                    {
                        // Ten units in slot order, player 1's five first and then player 2's five.
                        // The players list holds jugador1 and then jugador2. Batalla.Inicializar
                        // receives both lists as built here.
                        List<Unidad> unidades = new List<Unidad>();
                        unidades.Add(jugador1U1);
                        unidades.Add(jugador1U2);
                        unidades.Add(jugador1U3);
                        unidades.Add(jugador1U4);
                        unidades.Add(jugador1U5);
                        unidades.Add(jugador2U1);
                        unidades.Add(jugador2U2);
                        unidades.Add(jugador2U3);
                        unidades.Add(jugador2U4);
                        unidades.Add(jugador2U5);
                        List<Jugador> jugadores = new List<Jugador>();
                        jugadores.Add(jugador1);
                        jugadores.Add(jugador2);
                        // rnd.Next(5) returns a value from 0 to 4, since the upper bound is
                        // excluded. A new Random is created for each battle.
                        Random rnd = new Random();
                        batalla.Inicializar(jugadores, unidades, rnd.Next(5));
                        Estado = EstadoCreadorBatalla.luchando;
                    }
                    // This refresh runs after the battle start, so the Start that completed
                    // selection is recorded as held when luchando begins.
                    gamePad1 = GamePad.GetState(jugador1.IndiceJugador);
                    gamePad2 = GamePad.GetState(jugador2.IndiceJugador);
                    break;
                case EstadoCreadorBatalla.luchando:
                    // The battle advances once per frame through its own Update.
                    batalla.Update(gameTime);
                    // After the battle reports finalizada, a fresh press of X, B, A, Y or Start on
                    // either pad closes the screen. With a CPU opponent both checks read the same
                    // pad.
                    if (batalla.Estado == Batalla.EstadoBatalla.finalizada)
                    {
                        if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.X) && gamePad1.IsButtonUp(Buttons.X) ||
                            GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.B) && gamePad1.IsButtonUp(Buttons.B) ||
                            GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.A) && gamePad1.IsButtonUp(Buttons.A) ||
                            GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.Y) && gamePad1.IsButtonUp(Buttons.Y) ||
                            GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.Start) && gamePad1.IsButtonUp(Buttons.Start))
                        {
                            // Update and Draw do nothing in terminado.
                            Estado = EstadoCreadorBatalla.terminado;
                        }
                        if (GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.X) && gamePad2.IsButtonUp(Buttons.X) ||
                            GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.B) && gamePad2.IsButtonUp(Buttons.B) ||
                            GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.A) && gamePad2.IsButtonUp(Buttons.A) ||
                            GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.Y) && gamePad2.IsButtonUp(Buttons.Y) ||
                            GamePad.GetState(jugador2.IndiceJugador).IsButtonDown(Buttons.Start) && gamePad2.IsButtonUp(Buttons.Start))
                        {
                            Estado = EstadoCreadorBatalla.terminado;
                        }
                    }
                    // Snapshots are refreshed on every frame of the battle. A button held from
                    // play into the end of the battle therefore does not close the screen until it
                    // is released and pressed again.
                    gamePad1 = GamePad.GetState(jugador1.IndiceJugador);
                    gamePad2 = GamePad.GetState(jugador2.IndiceJugador);
                    break;
                case EstadoCreadorBatalla.terminado:
                    break;
            }
        }

        /// <summary>
        /// Draws each side's cursor. With separate pads both cursors appear; with a shared pad only
        /// the focused side's cursor is drawn. Slot k, counting from 1, is centred at x = 95 +
        /// 100(k−1) + 33 for player 1 and x = 655 + 100(k−1) + 33 for player 2, with y = 250 for
        /// both.
        /// </summary>
        private void DibujarSelector(SpriteBatch spriteBatch)
        {
            if (jugador1.IndiceJugador != jugador2.IndiceJugador || jugador)
            {

                // Draw de selector del player 1
                Vector2 posicion = Vector2.Zero;
                // Vector2.Zero acts as a "no slot" marker. terminado leaves posicion at zero, so
                // only selector2 is drawn and the tinted cursor is skipped.
                switch (jugador1Seleccion)
                {
                    case EstadoSeleccion.unidad1:
                        posicion = new Vector2(95 + 33, 215 + 35);
                        break;
                    case EstadoSeleccion.unidad2:
                        posicion = new Vector2(195 + 33, 215 + 35);
                        break;
                    case EstadoSeleccion.unidad3:
                        posicion = new Vector2(295 + 33, 215 + 35);
                        break;
                    case EstadoSeleccion.unidad4:
                        posicion = new Vector2(395 + 33, 215 + 35);
                        break;
                    case EstadoSeleccion.unidad5:
                        posicion = new Vector2(495 + 33, 215 + 35);
                        break;
                    case EstadoSeleccion.terminado:
                        // The confirmed marker sits at a fixed point, (140, 355) for player 1 and
                        // (715, 355) for player 2, and is not tinted.
                        spriteBatch.Draw(selector2, new Vector2(95 + 45, 215 + 140), Color.White);
                        break;
                }
                if (posicion != Vector2.Zero)
                {
                    // The cursor is drawn from its centre minus (32, 32). For example, unidad3
                    // gives (328, 250), so the texture's top-left corner lands at (296, 218),
                    // tinted with player 1's colour.
                    spriteBatch.Draw(selector, posicion - new Vector2(32), jugador1.Color);
                }
            }

            if (jugador1.IndiceJugador != jugador2.IndiceJugador || !jugador)
            {
                //Draw de selector del player 2
                Vector2 posicion2 = Vector2.Zero;
                // Player 2's cursor uses the same layout, shifted right by 560 pixels.
                switch (jugador2Seleccion)
                {
                    case EstadoSeleccion.unidad1:
                        posicion2 = new Vector2(655 + 33, 215 + 35);
                        break;
                    case EstadoSeleccion.unidad2:
                        posicion2 = new Vector2(755 + 33, 215 + 35);
                        break;
                    case EstadoSeleccion.unidad3:
                        posicion2 = new Vector2(855 + 33, 215 + 35);
                        break;
                    case EstadoSeleccion.unidad4:
                        posicion2 = new Vector2(955 + 33, 215 + 35);
                        break;
                    case EstadoSeleccion.unidad5:
                        posicion2 = new Vector2(1055 + 33, 215 + 35);
                        break;
                    case EstadoSeleccion.terminado:
                        spriteBatch.Draw(selector2, new Vector2(655 + 60, 215 + 140), Color.White);
                        break;
                }
                if (posicion2 != Vector2.Zero)
                {
                    spriteBatch.Draw(selector, posicion2 - new Vector2(32), jugador2.Color);
                }
            }
        }

        /// <summary>
        /// Writes four lines for a unit, 30 pixels apart: AtaqueDIS, AtaqueCAC, Blindaje and
        /// Velocidad, in the colour of the unit's Propietario. For example, a start of (228, 375)
        /// puts the lines at y = 375, 405, 435 and 465.
        /// </summary>
        private void DibujarEstadisticas(SpriteBatch spriteBatch, Vector2 posicio, Unidad unidad)
        {
            spriteBatch.DrawString(fuente, "DISTANCE ATACK: " + unidad.AtaqueDIS, posicio, unidad.Propietario.Color);
            spriteBatch.DrawString(fuente, "MELEE ATACK: " + unidad.AtaqueCAC, posicio + new Vector2(0, 30), unidad.Propietario.Color);
            spriteBatch.DrawString(fuente, "SHIELD: " + unidad.Blindaje, posicio + new Vector2(0, 60), unidad.Propietario.Color);
            spriteBatch.DrawString(fuente, "SPEED: " + unidad.Velocidad, posicio + new Vector2(0, 90), unidad.Propietario.Color);
        }

        /// <summary>
        /// Renders the current state. Each state opens and closes its own Begin and End pair. In
        /// luchando, batalla.Draw() takes no SpriteBatch from here, and the end banner gets a
        /// separate pair. Nothing is drawn in terminado or volver.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            switch (Estado)
            {
                case EstadoCreadorBatalla.elegirAdversario:
                    spriteBatch.Begin();
                    spriteBatch.Draw(fondoInt, Vector2.Zero, Color.White);
                    // The thumbnail centres match the cursor centres used by DibujarSelector, so a
                    // change here must be made there too.
                    jugador1U1.DibujarUnidadMiniatura(spriteBatch, new Vector2(95 + 33, 215 + 35));
                    jugador1U2.DibujarUnidadMiniatura(spriteBatch, new Vector2(195 + 33, 215 + 35));
                    jugador1U3.DibujarUnidadMiniatura(spriteBatch, new Vector2(295 + 33, 215 + 35));
                    jugador1U4.DibujarUnidadMiniatura(spriteBatch, new Vector2(395 + 33, 215 + 35));
                    jugador1U5.DibujarUnidadMiniatura(spriteBatch, new Vector2(495 + 33, 215 + 35));
                    // Player 2 has no units yet in this state, so each of player 2's slots shows
                    // the enemigo placeholder.
                    spriteBatch.Draw(enemigo, new Vector2(655 + 33, 215 + 35), Color.White);
                    spriteBatch.Draw(enemigo, new Vector2(755 + 33, 215 + 35), Color.White);
                    spriteBatch.Draw(enemigo, new Vector2(855 + 33, 215 + 35), Color.White);
                    spriteBatch.Draw(enemigo, new Vector2(955 + 33, 215 + 35), Color.White);
                    spriteBatch.Draw(enemigo, new Vector2(1055 + 33, 215 + 35), Color.White);
                    if (jugadorHumano)
                    {
                        // Centred for a 1280×720 layout. Texture2D.Width and Height are ints, so
                        // the division truncates; an image 600 wide starts at x = 340.
                        spriteBatch.Draw(jugadorHumanoImagen, new Vector2((1280 - jugadorHumanoImagen.Width) / 2, (720 - jugadorHumanoImagen.Height) / 2), Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(jugadorCPUImagen, new Vector2((1280 - jugadorCPUImagen.Width) / 2, (720 - jugadorCPUImagen.Height) / 2), Color.White);
                    }
                    spriteBatch.End();
                    break;
                case EstadoCreadorBatalla.elegirControl:
                    spriteBatch.Begin();
                    // The background here depends on whether jugador2 exists, not on
                    // jugadorHumano. While no pad has claimed player 2, fondoHum and the
                    // pulsaStart overlay are shown. Once jugador2 is set, fondoCPU is drawn,
                    // including for the one frame after a human's Start before the state advances.
                    if (jugador2 == null)
                    {
                        spriteBatch.Draw(fondoHum, Vector2.Zero, Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(fondoCPU, Vector2.Zero, Color.White);
                    }
                    jugador1U1.DibujarUnidadMiniatura(spriteBatch, new Vector2(95 + 33, 215 + 35));
                    jugador1U2.DibujarUnidadMiniatura(spriteBatch, new Vector2(195 + 33, 215 + 35));
                    jugador1U3.DibujarUnidadMiniatura(spriteBatch, new Vector2(295 + 33, 215 + 35));
                    jugador1U4.DibujarUnidadMiniatura(spriteBatch, new Vector2(395 + 33, 215 + 35));
                    jugador1U5.DibujarUnidadMiniatura(spriteBatch, new Vector2(495 + 33, 215 + 35));
                    spriteBatch.Draw(enemigo, new Vector2(655 + 33, 215 + 35), Color.White);
                    spriteBatch.Draw(enemigo, new Vector2(755 + 33, 215 + 35), Color.White);
                    spriteBatch.Draw(enemigo, new Vector2(855 + 33, 215 + 35), Color.White);
                    spriteBatch.Draw(enemigo, new Vector2(955 + 33, 215 + 35), Color.White);
                    spriteBatch.Draw(enemigo, new Vector2(1055 + 33, 215 + 35), Color.White);
                    if (jugador2 == null)
                    {
                        spriteBatch.Draw(pulsaStart, new Vector2((1280 - pulsaStart.Width) / 2, (720 - pulsaStart.Height) / 2), Color.White);
                    }
                    spriteBatch.End();
                    break;
                case EstadoCreadorBatalla.elegirJugadores:
                    spriteBatch.Begin();
                    // From here on the background follows the opponent choice made in the first
                    // state.
                    if (jugadorHumano)
                    {
                        spriteBatch.Draw(fondoHum, Vector2.Zero, Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(fondoCPU, Vector2.Zero, Color.White);
                    }
                    // Only in shared-pad mode, where LB and RB switch the side being edited.
                    if (jugador1.IndiceJugador == jugador2.IndiceJugador)
                    {
                        spriteBatch.Draw(LB, new Vector2(540 - LB.Width, 480 + 30), Color.White);
                        spriteBatch.Draw(RB, new Vector2(680 + 50, 480 + 30), Color.White);
                    }
                    // The cursor is drawn before the thumbnails. With Begin's default deferred
                    // sorting, sprites appear in call order, so the thumbnails sit on top of the
                    // cursor.
                    DibujarSelector(spriteBatch); 
                    jugador1U1.DibujarUnidadMiniatura(spriteBatch, new Vector2(95 + 33, 215 + 35));
                    jugador1U2.DibujarUnidadMiniatura(spriteBatch, new Vector2(195 + 33, 215 + 35));
                    jugador1U3.DibujarUnidadMiniatura(spriteBatch, new Vector2(295 + 33, 215 + 35));
                    jugador1U4.DibujarUnidadMiniatura(spriteBatch, new Vector2(395 + 33, 215 + 35));
                    jugador1U5.DibujarUnidadMiniatura(spriteBatch, new Vector2(495 + 33, 215 + 35));
                    jugador2U1.DibujarUnidadMiniatura(spriteBatch, new Vector2(655 + 33, 215 + 35));
                    jugador2U2.DibujarUnidadMiniatura(spriteBatch, new Vector2(755 + 33, 215 + 35));
                    jugador2U3.DibujarUnidadMiniatura(spriteBatch, new Vector2(855 + 33, 215 + 35));
                    jugador2U4.DibujarUnidadMiniatura(spriteBatch, new Vector2(955 + 33, 215 + 35));
                    jugador2U5.DibujarUnidadMiniatura(spriteBatch, new Vector2(1055 + 33, 215 + 35));
                    // Stats for player 1's focused ship appear at (228, 375), hidden in shared
                    // mode while focus is on player 2. Once the side is terminado, the done image
                    // appears at (200, 400) whatever the focus.
                    switch (jugador1Seleccion)
                    {
                        case EstadoSeleccion.unidad1:
                            if (jugador1.IndiceJugador != jugador2.IndiceJugador || jugador)
                            {
                                DibujarEstadisticas(spriteBatch, new Vector2(95 + 133, 215 + 160), jugador1U1);
                            }
                            break;
                        case EstadoSeleccion.unidad2:
                            if (jugador1.IndiceJugador != jugador2.IndiceJugador || jugador)
                            {
                                DibujarEstadisticas(spriteBatch, new Vector2(95 + 133, 215 + 160), jugador1U2);
                            }
                            break;
                        case EstadoSeleccion.unidad3:
                            if (jugador1.IndiceJugador != jugador2.IndiceJugador || jugador)
                            {
                                DibujarEstadisticas(spriteBatch, new Vector2(95 + 133, 215 + 160), jugador1U3);
                            }
                            break;
                        case EstadoSeleccion.unidad4:
                            if (jugador1.IndiceJugador != jugador2.IndiceJugador || jugador)
                            {
                                DibujarEstadisticas(spriteBatch, new Vector2(95 + 133, 215 + 160), jugador1U4);
                            }
                            break;
                        case EstadoSeleccion.unidad5:
                            if (jugador1.IndiceJugador != jugador2.IndiceJugador || jugador)
                            {
                                DibujarEstadisticas(spriteBatch, new Vector2(95 + 133, 215 + 160), jugador1U5);
                            }
                            break;
                        case EstadoSeleccion.terminado:
                            spriteBatch.Draw(done, new Vector2(200, 400), Color.White);
                            break;
                    }

                    // Player 2's stats go at (716, 375) under the same focus rule, and player 2's
                    // done image goes at (800, 400).
                    switch (jugador2Seleccion)
                    {
                        case EstadoSeleccion.unidad1:
                            if (jugador1.IndiceJugador != jugador2.IndiceJugador || !jugador)
                            {
                                DibujarEstadisticas(spriteBatch, new Vector2(655 + 61, 215 + 160), jugador2U1);
                            }
                            break;
                        case EstadoSeleccion.unidad2:
                            if (jugador1.IndiceJugador != jugador2.IndiceJugador || !jugador)
                            {
                                DibujarEstadisticas(spriteBatch, new Vector2(655 + 61, 215 + 160), jugador2U2);
                            }
                            break;
                        case EstadoSeleccion.unidad3:
                            if (jugador1.IndiceJugador != jugador2.IndiceJugador || !jugador)
                            {
                                DibujarEstadisticas(spriteBatch, new Vector2(655 + 61, 215 + 160), jugador2U3);
                            }
                            break;
                        case EstadoSeleccion.unidad4:
                            if (jugador1.IndiceJugador != jugador2.IndiceJugador || !jugador)
                            {
                                DibujarEstadisticas(spriteBatch, new Vector2(655 + 61, 215 + 160), jugador2U4);
                            }
                            break;
                        case EstadoSeleccion.unidad5:
                            if (jugador1.IndiceJugador != jugador2.IndiceJugador || !jugador)
                            {
                                DibujarEstadisticas(spriteBatch, new Vector2(655 + 61, 215 + 160), jugador2U5);
                            }
                            break;
                        case EstadoSeleccion.terminado:
                            spriteBatch.Draw(done, new Vector2(800, 400), Color.White);
                            break;
                    }
                    spriteBatch.End();
                    break;
                case EstadoCreadorBatalla.luchando:
                    // The battle renders itself; the banner below is layered on top only after the
                    // battle reports finalizada.
                    batalla.Draw();
                    if (batalla.Estado == Batalla.EstadoBatalla.finalizada)
                    {
                        // Only the first unit in batalla.Unidades is examined, because both
                        // branches break after it. If that unit belongs to jugador1, player 1's
                        // banner is shown; otherwise jugadorHumano picks the player 2 or CPU
                        // banner. An empty list shows no banner.
                        foreach (Unidad u in batalla.Unidades)
                        {
                            if (u.Propietario == jugador1)
                            {
                                spriteBatch.Begin();
                                spriteBatch.Draw(jugador1Win, new Vector2((1280 - jugador1Win.Width) / 2, (720 - jugador1Win.Height) / 2 - 100), Color.White);
                                spriteBatch.End();
                                break;
                            }
                            else
                            {
                                if (jugadorHumano)
                                {
                                    spriteBatch.Begin();
                                    spriteBatch.Draw(jugador2Win, new Vector2((1280 - jugador2Win.Width) / 2, (720 - jugador2Win.Height) / 2 - 100), Color.White);
                                    spriteBatch.End();
                                }
                                else
                                {
                                    spriteBatch.Begin();
                                    spriteBatch.Draw(CPUWin, new Vector2((1280 - jugador2Win.Width) / 2, (720 - jugador2Win.Height) / 2 - 100), Color.White);
                                    spriteBatch.End();
                                }

                                break;
                            }
                        }
                    }
                    break;
                case EstadoCreadorBatalla.terminado:
                    break;
            }
        }
        /// <summary>
        /// States in flow order: elegirAdversario, elegirControl, elegirJugadores, luchando, then
        /// terminado. volver is reached only through Back during elegirJugadores.
        /// </summary>
        public enum EstadoCreadorBatalla
        {
            elegirAdversario,
            elegirControl,
            elegirJugadores,
            luchando,
            terminado,
            volver
        }
        /// <summary>
        /// The cursor relies on this numbering. unidad1 to unidad5 take the values 0 to 4, and
        /// terminado follows unidad5 as 5, which lets the Left and Right clamps keep stepping
        /// inside the five slots. terminado is set only by Start.
        /// </summary>
        public enum EstadoSeleccion
        {
            unidad1,
            unidad2,
            unidad3,
            unidad4,
            unidad5,
            terminado
        }


    }
}
