/*
 * Runs the map-selection screen that comes before a match, then hands the chosen map to one
 * Partida instance. Inicializar fills up to four player seats and resets the cursor.
 * UpdateElegirMapa moves a size-and-row cursor on gamepad presses that begin this frame. Start
 * calls CrearEstructuras, which builds that map's fixed planets, stations, black holes and
 * optional units and passes them to partida.Inicializar. Update and Draw dispatch on Estado: they
 * run the menu in elegirMapa, forward to partida while jugando, and do nothing once terminado or
 * volver is reached.
 */
using System;
using System.Collections.Generic;
using EngineEspacio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MARVELOUS_GALAXY
{
    /// <summary>
    /// One instance is built per Game and reused across matches. The constructor loads the
    /// selection-screen assets and creates the Partida once. Each call to an Inicializar overload
    /// resets the seats, the cursor and every object list so that a new match can be set up. An
    /// Inicializar overload must run before the first Update or Draw, because both read
    /// jugador.IndiceJugador and the lists that Inicializar creates.
    /// </summary>
    class CreadorPartida
    {
        #region Datos
        /// <summary>
        /// Created once in the constructor and reused for every match. Each map branch of
        /// CrearEstructuras feeds its objects in through partida.Inicializar, and Update polls
        /// partida.estadoPartida each frame to detect when the match has ended.
        /// </summary>
        private Partida partida;
        /// <summary>
        /// Resource manager passed to every Planeta, EstacionEspacial, AgujeroNegro and Unidad
        /// built here. It also supplies the two fonts used on the selection screen.
        /// </summary>
        private GestorRecursos gestor;
        /// <summary>
        /// The player whose gamepad drives the selection screen. In the single-player overload it
        /// is also jugador1 and the only entry in jugadores. In the multiplayer overload it is a
        /// separate object built from p1 and is not added to jugadores, so menu input and seat one
        /// can belong to different objects.
        /// </summary>
        Jugador jugador;
        /// <summary>
        /// Turn order handed to GestorTurnos in CrearEstructuras. The multiplayer overload stores
        /// the caller's list itself, not a copy, so later changes to that list by either side are
        /// shared.
        /// </summary>
        private List<Jugador> jugadores;
        /// <summary>
        /// Starting units. Only the mediano/mapa4 and grande/mapa4 branches add to this list and
        /// pass it on; every other branch passes null for units to partida.Inicializar.
        /// </summary>
        private List<Unidad> unidades;
        /// <summary>
        /// Planets, stations and black holes for the chosen map. Inicializar replaces each with a
        /// new empty list, and CrearEstructuras only appends. A second build without a new
        /// Inicializar would therefore add the next map's objects to the previous ones. A map that
        /// adds no station or no black hole still passes the empty list, not null.
        /// </summary>
        private List<Planeta> planetas;
        private List<AgujeroNegro> agujeros;
        private List<EstacionEspacial> estaciones;
        /// <summary>
        /// Fixed seats used as owners of planets and units in CrearEstructuras. A null seat still
        /// gets its planet, built with a null owner, but its unit block is skipped. In single
        /// player only jugador1 is set; the multiplayer overload fills the seats in list order.
        /// </summary>
        private Jugador jugador1, jugador2, jugador3, jugador4;
        /// <summary>
        /// Screen flow. elegirMapa lasts until Start builds a map (jugando) or Back is pressed
        /// (volver). jugando becomes terminado when partida reports off. The enum is public so that
        /// callers can read Estado. Update and Draw have no case for volver and do nothing in that
        /// state.
        /// </summary>
        public enum EstadoPartida
        {
            /// <summary>
            /// Set by both Inicializar overloads; only the menu logic runs and the menu is drawn.
            /// </summary>
            elegirMapa,
            /// <summary>
            /// Set at the end of every CrearEstructuras branch; from then on Update and Draw
            /// forward to partida.
            /// </summary>
            jugando,
            /// <summary>
            /// Entered from jugando once partida's own state is off. Neither Update nor Draw does
            /// any work here.
            /// </summary>
            terminado,
            /// <summary>
            /// Set by Back on the selection screen. No code in this class reads it, so the object
            /// stays idle until an Inicializar call resets Estado.
            /// </summary>
            volver
        }
        /// <summary>
        /// Row of the cursor within the current size. Its int value, 0 to 4, is clamped in
        /// UpdateElegirMapa. Draw uses it to step the selector down 42 pixels per row.
        /// </summary>
        enum ElementoSeleccionado
        {
            /// <summary>
            /// Value 0: the starting row, and the row that Up clamps back to.
            /// </summary>
            mapa1,
            mapa2,
            mapa3,
            mapa4,
            /// <summary>
            /// Value 4: the row that Down clamps back to.
            /// </summary>
            mapa5,
        }
        /// <summary>
        /// Size of the map. Its int value, 0 to 2, is clamped in UpdateElegirMapa. CrearEstructuras
        /// passes a 50x25 grid for pequeño, 100x50 for mediano and 200x100 for grande, and every
        /// position in a branch falls inside that grid.
        /// </summary>
        enum TipoMapa
        {
            /// <summary>
            /// Value 0: the starting size, and the size that Left clamps back to.
            /// </summary>
            pequeño,
            mediano,
            /// <summary>
            /// Value 2: the size that Right clamps back to.
            /// </summary>
            grande
        }
        /// <summary>
        /// Public and writable. Update and Draw read it on every call to choose between menu, match
        /// and idle.
        /// </summary>
        public EstadoPartida Estado;
        /// <summary>
        /// Gamepad state from the previous frame. Each check in UpdateElegirMapa compares the
        /// current state against it, so a held button counts as one press. Update refreshes it only
        /// after that comparison has run.
        /// </summary>
        private GamePadState pad;
        /// <summary>
        /// Current row and size of the cursor. Both Inicializar overloads reset them to mapa1 and
        /// pequeño, so every new selection starts on the first small map.
        /// </summary>
        private ElementoSeleccionado elemento;
        private TipoMapa tipo;
        /// <summary>
        /// Background images for the three sizes, drawn full-screen at the origin. The selector
        /// texture is drawn over them to mark the current row.
        /// </summary>
        Texture2D pequeño;
        Texture2D mediano;
        Texture2D grande;
        Texture2D selector;
        /// <summary>
        /// titulo draws each map's name, and texto draws its description and count lines on the
        /// selection screen. Both come from gestorRecursos in the constructor.
        /// </summary>
        private SpriteFont titulo, texto;
        /// <summary>
        /// One generator shared by every branch of CrearEstructuras to pick each planet's starting
        /// Frame.
        /// </summary>
        private Random rand;
        /// <summary>
        /// singlePlayer or multiPlayer, depending on which Inicializar overload ran last. It is
        /// passed unchanged to partida.Inicializar.
        /// </summary>
        private Partida.TipoPartida tipoPartida;

        #endregion

        /// <summary>
        /// Loads the four selection-screen textures through the game's ContentManager, so an asset
        /// missing from the content build throws here rather than on the first Draw. Builds the
        /// Partida and keeps the fonts and resource manager. No player state is set; an Inicializar
        /// overload must follow before the screen is used.
        /// </summary>
        public CreadorPartida(Game game, GestorRecursos gestorRecursos)
        {
            partida = new Partida(game, gestorRecursos);
            pequeño = game.Content.Load<Texture2D>("Pantallas/ElegirMapa/pequeno");
            mediano = game.Content.Load<Texture2D>("Pantallas/ElegirMapa/mediano");
            grande = game.Content.Load<Texture2D>("Pantallas/ElegirMapa/grande");
            selector = game.Content.Load<Texture2D>("Pantallas/ElegirMapa/selector");
            // The fonts come from the resource manager's preloaded set rather than from the
            // content pipeline calls above.
            titulo = gestorRecursos.recursosFuentes.Titulo;
            texto = gestorRecursos.recursosFuentes.Texto;
            gestor = gestorRecursos;
            // A single Random created here gives different planet frames each match without
            // reseeding.
            rand = new Random();
        }

        /// <summary>
        /// Single-player setup. Builds one human player on pad p1, makes it both the menu driver
        /// and jugador1, and clears the other three seats. The map builders therefore give those
        /// seats' planets a null owner and skip their units.
        /// </summary>
        public void Inicializar(PlayerIndex p1)
        {
            // The menu driver always gets the name "Player", a fixed red colour and the humano
            // type.
            jugador = new Jugador("Player", p1, new Color(253, 46, 65), Jugador.TipoJugador.humano);
            jugador1 = jugador;
            jugador2 = null;
            jugador3 = null;
            jugador4 = null;
            // Seeding pad with the current state means a button already held when this screen
            // opens is not seen as a new press on the first frame.
            pad = GamePad.GetState(jugador.IndiceJugador);
            elemento = ElementoSeleccionado.mapa1;
            tipo = TipoMapa.pequeño;
            Estado = EstadoPartida.elegirMapa;
            // jugadores starts with just this player, so GestorTurnos later receives a one-entry
            // turn list.
            jugadores = new List<Jugador>();
            jugadores.Add(jugador);
            unidades = new List<Unidad>();
            planetas = new List<Planeta>();
            agujeros = new List<AgujeroNegro>();
            estaciones = new List<EstacionEspacial>();
            // Marks the match as single player for partida.Inicializar.
            tipoPartida = Partida.TipoPartida.singlePlayer;
        }
        /// <summary>
        /// Multiplayer setup. Copies the first four entries of j into the seats in list order, so
        /// the first entry becomes jugador1, the second jugador2 and so on. Entries past the fourth
        /// get no seat but stay in jugadores for turn order. With three entries jugador4 stays
        /// null. With an empty list jugador1 is not assigned here and keeps its earlier value.
        /// </summary>
        public void Inicializar(PlayerIndex p1, List<Jugador> j)
        {
            jugador2 = null;
            jugador3 = null;
            jugador4 = null;
            // i counts seats from 1 so the switch cases match the jugadorN names. It keeps rising
            // past 4, where no case matches and the entry is skipped.
            int i = 1;
            foreach (Jugador x in j)
            {
                switch (i)
                {
                    case 1:
                        jugador1 = x;
                        break;
                    case 2:
                        jugador2 = x;
                        break;
                    case 3:
                        jugador3 = x;
                        break;
                    case 4:
                        jugador4 = x;
                        break;
                }
                i++;
            }
            // The menu driver is a new human player on pad p1 and is separate from the seated
            // players. The selection screen is therefore steered from p1's pad whichever player
            // sits in seat one.
            jugador = new Jugador("Player", p1, new Color(253, 46, 65), Jugador.TipoJugador.humano);
            // Seeded from the current state for the same reason as in the single-player overload:
            // a held button is not read as a fresh press.
            pad = GamePad.GetState(jugador.IndiceJugador);
            elemento = ElementoSeleccionado.mapa1;
            tipo = TipoMapa.pequeño;
            Estado = EstadoPartida.elegirMapa;
            // Keeps a reference to the caller's list, not a copy, and does not add jugador to it.
            jugadores = j;
            unidades = new List<Unidad>();
            planetas = new List<Planeta>();
            agujeros = new List<AgujeroNegro>();
            estaciones = new List<EstacionEspacial>();
            // Marks the match as multiplayer for partida.Inicializar.
            tipoPartida = Partida.TipoPartida.multiPlayer;
        }

        /// <summary>
        /// Builds the objects for the current size and row, then hands them to partida.Inicializar.
        /// The call also receives a GestorTurnos over jugadores, the grid size and tipoPartida.
        /// Each branch then sets Estado to jugando itself. Because UpdateElegirMapa clamps both
        /// enums, every reachable size and row has a branch. Planets owned by a null seat are still
        /// created.
        /// </summary>
        private void CrearEstructuras()
        {
            // A new turn manager is made for each build, holding the same jugadores list
            // reference.
            GestorTurnos gestorTurnos = new GestorTurnos();
            gestorTurnos.Jugadores = jugadores;
            // The outer switch picks the size and the inner switch the row. A local declared in
            // one case section stays in scope for the rest of that switch block, so most sections
            // use differently named locals.
            switch (tipo)
            {
                case TipoMapa.pequeño:
                    switch (elemento)
                    {
                        case ElementoSeleccionado.mapa1:
                            #region mapa1
                            // Four owned planets at the corners of the 50x25 grid, plus one
                            // neutral Marciano at (24,12) near the centre. On this map seat 2 is
                            // top right and seat 3 bottom left.
                            Planeta paux1 = new Planeta(gestor, new Vector2(2, 2), Planeta.TipoPlaneta.Chilli, jugador1);
                            // Random.Next(0, 31) excludes its upper bound, so each planet starts
                            // on a frame from 0 to 30 inclusive. Every planet in every branch
                            // below is given its frame the same way.
                            paux1.Frame = rand.Next(0, 31);
                            planetas.Add(paux1);
                            Planeta paux2 = new Planeta(gestor, new Vector2(2, 21), Planeta.TipoPlaneta.Humanos, jugador3);
                            paux2.Frame = rand.Next(0, 31);
                            planetas.Add(paux2);
                            Planeta paux3 = new Planeta(gestor, new Vector2(47, 2), Planeta.TipoPlaneta.Humanos, jugador2);
                            paux3.Frame = rand.Next(0, 31);
                            planetas.Add(paux3);
                            Planeta paux4 = new Planeta(gestor, new Vector2(47, 21), Planeta.TipoPlaneta.Chilli, jugador4);
                            paux4.Frame = rand.Next(0, 31);
                            planetas.Add(paux4);
                            Planeta paux5 = new Planeta(gestor, new Vector2(24, 12), Planeta.TipoPlaneta.Marciano, null);
                            paux5.Frame = rand.Next(0, 31);
                            planetas.Add(paux5);

                            // Eight unowned stations, mirrored left/right and top/bottom: four
                            // near the edges at x 10 and 40, and four closer to the centre at x 20
                            // and 31.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 3), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 22), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(40, 3), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(40, 22), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(20, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(20, 15), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(31, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(31, 15), null));

                            // Two black holes near the vertical centre line, one above and one
                            // below the neutral planet.
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(26, 5)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(26, 19)));
                            // Passes null for units, so this map starts with planets only. The
                            // 50x25 vector is the grid size that every position above falls
                            // inside.
                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(50, 25), tipoPartida);
                            // Setting jugando here switches Update and Draw over to partida from
                            // their next call.
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa2:
                            #region mapa2
                            // Seven planets: four owned corners as in mapa1, with seat 3 on a
                            // Marciano, plus three neutral planets at (20,10), (29,22) and (33,4).
                            Planeta pauxa1 = new Planeta(gestor, new Vector2(2, 2), Planeta.TipoPlaneta.Chilli, jugador1);
                            pauxa1.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa1);
                            Planeta pauxa2 = new Planeta(gestor, new Vector2(2, 21), Planeta.TipoPlaneta.Marciano, jugador3);
                            pauxa2.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa2);
                            Planeta pauxa3 = new Planeta(gestor, new Vector2(47, 2), Planeta.TipoPlaneta.Humanos, jugador2);
                            pauxa3.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa3);
                            Planeta pauxa4 = new Planeta(gestor, new Vector2(47, 21), Planeta.TipoPlaneta.Chilli, jugador4);
                            pauxa4.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa4);
                            Planeta pauxa5 = new Planeta(gestor, new Vector2(20, 10), Planeta.TipoPlaneta.Marciano, null);
                            pauxa5.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa5);
                            Planeta pauxa6 = new Planeta(gestor, new Vector2(29, 22), Planeta.TipoPlaneta.Humanos, null);
                            pauxa6.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa6);
                            Planeta pauxa7 = new Planeta(gestor, new Vector2(33, 4), Planeta.TipoPlaneta.Chilli, null);
                            pauxa7.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa7);

                            // Five unowned stations scattered across the grid, not mirrored.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(1, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(20, 6), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(29, 12), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(17, 17), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(39, 22), null));

                            // Two black holes, one in each half of the grid.
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(13, 6)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(36, 16)));
                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(50, 25), tipoPartida);
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa3:
                            #region mapa3
                            // No neutral planet. The four owned planets form a tight square around
                            // the centre: seats 1 and 3 in the left column at x 19, and seats 2
                            // and 4 in the right column at x 31.
                            Planeta pauxaa1 = new Planeta(gestor, new Vector2(19, 7), Planeta.TipoPlaneta.Marciano, jugador1);
                            pauxaa1.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaa1);
                            Planeta pauxaa2 = new Planeta(gestor, new Vector2(19, 18), Planeta.TipoPlaneta.Chilli, jugador3);
                            pauxaa2.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaa2);
                            Planeta pauxaa3 = new Planeta(gestor, new Vector2(31, 7), Planeta.TipoPlaneta.Humanos, jugador2);
                            pauxaa3.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaa3);
                            Planeta pauxaa4 = new Planeta(gestor, new Vector2(31, 18), Planeta.TipoPlaneta.Marciano, jugador4);
                            pauxaa4.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaa4);

                            // Eight unowned stations in pairs at x 15/16 and 36/45, outside the
                            // square of owned planets.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(16, 4), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(16, 22), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(15, 8), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(15, 14), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(36, 8), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(36, 14), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(45, 4), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(45, 22), null));

                            // Seven black holes, the most of any small map. Three sit on each side
                            // at x 4/11 and 35/45, and one at (23,10) lies inside the square of
                            // owned planets.
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(11, 2)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(4, 10)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(11, 20)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(23, 10)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(35, 2)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(45, 10)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(35, 20)));

                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(50, 25), tipoPartida);
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa4:
                            #region mapa4
                            // Every planet here is Humanos, in the same square layout as mapa3,
                            // and no neutral planet is added.
                            Planeta auxaaa1 = new Planeta(gestor, new Vector2(19, 7), Planeta.TipoPlaneta.Humanos, jugador1);
                            auxaaa1.Frame = rand.Next(0, 31);
                            planetas.Add(auxaaa1);
                            Planeta auxaaa2 = new Planeta(gestor, new Vector2(19, 18), Planeta.TipoPlaneta.Humanos, jugador3);
                            auxaaa2.Frame = rand.Next(0, 31);
                            planetas.Add(auxaaa2);
                            Planeta auxaaa3 = new Planeta(gestor, new Vector2(31, 7), Planeta.TipoPlaneta.Humanos, jugador2);
                            auxaaa3.Frame = rand.Next(0, 31);
                            planetas.Add(auxaaa3);
                            Planeta auxaaa4 = new Planeta(gestor, new Vector2(31, 18), Planeta.TipoPlaneta.Humanos, jugador4);
                            auxaaa4.Frame = rand.Next(0, 31);
                            planetas.Add(auxaaa4);

                            // Twenty unowned stations in columns near x 2-4, 16-22, 29-35 and
                            // 47-48. No black hole is added, so agujeros reaches partida as the
                            // empty list from Inicializar.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(2, 2), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(4, 13), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(2, 23), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(19, 2), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(16, 9), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(19, 13), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(16, 17), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(19, 23), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(22, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(22, 16), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(29, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(29, 16), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(32, 2), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(32, 13), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(32, 23), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(35, 9), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(35, 17), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(48, 2), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(47, 13), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(48, 23), null));

                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(50, 25), tipoPartida);
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa5:
                            #region mapa5
                            // Owned planets at the four corners. On this map seat 2 is bottom left
                            // and seat 3 top right, the reverse of mapa1 and mapa2.
                            Planeta auxa1 = new Planeta(gestor, new Vector2(2, 2), Planeta.TipoPlaneta.Humanos, jugador1);
                            auxa1.Frame = rand.Next(0, 31);
                            planetas.Add(auxa1);
                            Planeta auxa2 = new Planeta(gestor, new Vector2(46, 2), Planeta.TipoPlaneta.Marciano, jugador3);
                            auxa2.Frame = rand.Next(0, 31);
                            planetas.Add(auxa2);
                            Planeta auxa3 = new Planeta(gestor, new Vector2(2, 22), Planeta.TipoPlaneta.Chilli, jugador2);
                            auxa3.Frame = rand.Next(0, 31);
                            planetas.Add(auxa3);
                            Planeta auxa4 = new Planeta(gestor, new Vector2(46, 22), Planeta.TipoPlaneta.Marciano, jugador4);
                            auxa4.Frame = rand.Next(0, 31);
                            planetas.Add(auxa4);

                            // Five unowned stations around the centre and no black holes; agujeros
                            // stays empty.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(16, 9), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(34, 16), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(16, 16), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(39, 9), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(25, 12), null));

                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(50, 25), tipoPartida);
                            // Runs after partida.Inicializar has returned, so it multiplies by 10
                            // whatever asteroid count the match holds at that point. A count of 3
                            // would become 30.
                            partida.numeroAsteroides = partida.numeroAsteroides * 10;
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                    }
                    break;
                case TipoMapa.mediano:
                    switch (elemento)
                    {
                        case ElementoSeleccionado.mapa1:
                            #region mapa1
                            // Four owned planets zig-zagging down the 100x50 grid: seats 1 and 2
                            // on the left at x 10, seats 3 and 4 on the right at x 90. There is no
                            // neutral planet.
                            Planeta paux1 = new Planeta(gestor, new Vector2(10, 10), Planeta.TipoPlaneta.Chilli, jugador1);
                            paux1.Frame = rand.Next(0, 31);
                            planetas.Add(paux1);
                            Planeta paux2 = new Planeta(gestor, new Vector2(90, 20), Planeta.TipoPlaneta.Humanos, jugador3);
                            paux2.Frame = rand.Next(0, 31);
                            planetas.Add(paux2);
                            Planeta paux3 = new Planeta(gestor, new Vector2(10, 30), Planeta.TipoPlaneta.Humanos, jugador2);
                            paux3.Frame = rand.Next(0, 31);
                            planetas.Add(paux3);
                            Planeta paux4 = new Planeta(gestor, new Vector2(90, 40), Planeta.TipoPlaneta.Marciano, jugador4);
                            paux4.Frame = rand.Next(0, 31);
                            planetas.Add(paux4);

                            // No station is added on this map, so estaciones reaches partida
                            // empty. Three black holes sit at (50,10), (50,40) and (90,25); the
                            // last lies between seats 3 and 4.
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(50, 10)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(50, 40)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(90, 25)));
                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(100, 50), tipoPartida);
                            // Same scaling after Inicializar as small mapa5, but by 30: a count of
                            // 2 would become 60.
                            partida.numeroAsteroides = partida.numeroAsteroides * 30;
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa2:
                            #region mapa2
                            // Eleven planets. Four Chilli planets are owned at the corners of the
                            // 100x50 grid. The seven neutral ones include five on the middle row y
                            // 25, at x 10, 30, 50, 70 and 90.
                            Planeta pauxa1 = new Planeta(gestor, new Vector2(2, 2), Planeta.TipoPlaneta.Chilli, jugador1);
                            pauxa1.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa1);
                            Planeta pauxa2 = new Planeta(gestor, new Vector2(96, 2), Planeta.TipoPlaneta.Chilli, jugador3);
                            pauxa2.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa2);
                            Planeta pauxa3 = new Planeta(gestor, new Vector2(2, 46), Planeta.TipoPlaneta.Chilli, jugador2);
                            pauxa3.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa3);
                            Planeta pauxa4 = new Planeta(gestor, new Vector2(96, 46), Planeta.TipoPlaneta.Chilli, jugador4);
                            pauxa4.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa4);
                            Planeta pauxa5 = new Planeta(gestor, new Vector2(50, 10), Planeta.TipoPlaneta.Marciano, null);
                            pauxa5.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa5);
                            Planeta pauxa6 = new Planeta(gestor, new Vector2(50, 40), Planeta.TipoPlaneta.Marciano, null);
                            pauxa6.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa6);
                            Planeta pauxa7 = new Planeta(gestor, new Vector2(50, 25), Planeta.TipoPlaneta.Humanos, null);
                            pauxa7.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa7);
                            Planeta pauxa8 = new Planeta(gestor, new Vector2(90, 25), Planeta.TipoPlaneta.Humanos, null);
                            pauxa8.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa8);
                            Planeta pauxa9 = new Planeta(gestor, new Vector2(10, 25), Planeta.TipoPlaneta.Humanos, null);
                            pauxa9.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa9);
                            Planeta pauxa10 = new Planeta(gestor, new Vector2(70, 25), Planeta.TipoPlaneta.Marciano, null);
                            pauxa10.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa10);
                            Planeta pauxa11 = new Planeta(gestor, new Vector2(30, 25), Planeta.TipoPlaneta.Marciano, null);
                            pauxa11.Frame = rand.Next(0, 31);
                            planetas.Add(pauxa11);

                            // Eight unowned stations in pairs mirrored about both centre lines.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(20, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(30, 20), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(80, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(70, 20), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(20, 40), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(30, 30), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(80, 40), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(70, 30), null));

                            // Two black holes on the vertical centre line, between the neutral
                            // planets at (50,10), (50,25) and (50,40).
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(50, 15)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(50, 35)));
                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(100, 50), tipoPartida);
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa3:
                            #region mapa3
                            // Corner planets placed as in mapa2: three Humanos plus a Chilli for
                            // seat 4, and a single neutral Marciano at the centre (50,25).
                            Planeta pauxaa1 = new Planeta(gestor, new Vector2(2, 2), Planeta.TipoPlaneta.Humanos, jugador1);
                            pauxaa1.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaa1);
                            Planeta pauxaa2 = new Planeta(gestor, new Vector2(96, 2), Planeta.TipoPlaneta.Humanos, jugador3);
                            pauxaa2.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaa2);
                            Planeta pauxaa3 = new Planeta(gestor, new Vector2(2, 46), Planeta.TipoPlaneta.Humanos, jugador2);
                            pauxaa3.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaa3);
                            Planeta pauxaa4 = new Planeta(gestor, new Vector2(96, 46), Planeta.TipoPlaneta.Chilli, jugador4);
                            pauxaa4.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaa4);
                            Planeta pauxaa5 = new Planeta(gestor, new Vector2(50, 25), Planeta.TipoPlaneta.Marciano, null);
                            pauxaa5.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaa5);

                            // Ten unowned stations, symmetric about both axes. This station and
                            // black-hole layout is repeated exactly in mapa4.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(90, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 40), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(90, 40), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(20, 20), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(80, 20), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(20, 30), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(80, 30), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(40, 25), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(60, 25), null));

                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(20, 25)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(80, 25)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(50, 10)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(50, 40)));
                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(100, 50), tipoPartida);
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa4:
                            #region mapa4
                            // The only planet on this map is neutral, at the centre. Seats own no
                            // planet and instead start with units near their corners.
                            Planeta pauxaaa = new Planeta(gestor, new Vector2(50, 25), Planeta.TipoPlaneta.Humanos, null);
                            pauxaaa.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaa);
                            // Declared once and reused as temporaries by each seat block. Each
                            // block assigns all five before adding them to unidades.
                            Unidad unx;
                            Unidad uny;
                            Unidad unz;
                            Unidad una;
                            Unidad unb;
                            #region jugador1
                            // Seat 1 gets five units in the top-left corner, around x 2-4 and y
                            // 2-3: Celebro, Centauro, Crematorio and two Explorador. A null seat
                            // adds nothing, so single player starts with five units in total.
                            if (jugador1 != null)
                            {
                                unx = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Celebro, jugador1);
                                uny = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Centauro, jugador1);
                                unz = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Crematorio, jugador1);
                                una = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Explorador, jugador1);
                                unb = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Explorador, jugador1);

                                unx.PosicionEXT = new Vector2(2, 2);
                                uny.PosicionEXT = new Vector2(2, 3);
                                unz.PosicionEXT = new Vector2(3, 3);
                                una.PosicionEXT = new Vector2(3, 2);
                                unb.PosicionEXT = new Vector2(4, 3);

                                unidades.Add(unx);
                                unidades.Add(uny);
                                unidades.Add(unz);
                                unidades.Add(una);
                                unidades.Add(unb);
                            }
                            #endregion

                            #region jugador2
                            // Seat 2 mirrors seat 1 in the top-right corner, around x 94-96, with
                            // Mortangs as its fifth unit instead of a second Explorador.
                            if (jugador2 != null)
                            {
                                unx = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Celebro, jugador2);
                                uny = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Centauro, jugador2);
                                unz = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Crematorio, jugador2);
                                una = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Explorador, jugador2);
                                unb = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Mortangs, jugador2);

                                unx.PosicionEXT = new Vector2(96, 2);
                                uny.PosicionEXT = new Vector2(96, 3);
                                unz.PosicionEXT = new Vector2(95, 3);
                                una.PosicionEXT = new Vector2(95, 2);
                                unb.PosicionEXT = new Vector2(94, 3);

                                unidades.Add(unx);
                                unidades.Add(uny);
                                unidades.Add(unz);
                                unidades.Add(una);
                                unidades.Add(unb);
                            }
                            #endregion
                            #region jugador3
                            // Seat 3 sits in the bottom-left corner, around y 46-48, and takes
                            // Hacha as its fifth unit.
                            if (jugador3 != null)
                            {
                                unx = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Celebro, jugador3);
                                uny = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Centauro, jugador3);
                                unz = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Crematorio, jugador3);
                                una = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Explorador, jugador3);
                                unb = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Hacha, jugador3);

                                unx.PosicionEXT = new Vector2(2, 48);
                                uny.PosicionEXT = new Vector2(2, 47);
                                unz.PosicionEXT = new Vector2(3, 47);
                                una.PosicionEXT = new Vector2(3, 48);
                                unb.PosicionEXT = new Vector2(4, 46);

                                unidades.Add(unx);
                                unidades.Add(uny);
                                unidades.Add(unz);
                                unidades.Add(una);
                                unidades.Add(unb);
                            }
                            #endregion
                            #region jugador4
                            // Seat 4 mirrors seat 3 in the bottom-right corner and, like seat 1,
                            // takes a second Explorador.
                            if (jugador4 != null)
                            {
                                unx = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Celebro, jugador4);
                                uny = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Centauro, jugador4);
                                unz = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Crematorio, jugador4);
                                una = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Explorador, jugador4);
                                unb = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Explorador, jugador4);

                                unx.PosicionEXT = new Vector2(96, 48);
                                uny.PosicionEXT = new Vector2(96, 47);
                                unz.PosicionEXT = new Vector2(95, 47);
                                una.PosicionEXT = new Vector2(95, 48);
                                unb.PosicionEXT = new Vector2(94, 46);

                                unidades.Add(unx);
                                unidades.Add(uny);
                                unidades.Add(unz);
                                unidades.Add(una);
                                unidades.Add(unb);
                            }
                            #endregion
                            // Same ten-station ring as mapa3, so this map differs from it only in
                            // its planet and its units.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(90, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 40), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(90, 40), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(20, 20), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(80, 20), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(20, 30), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(80, 30), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(40, 25), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(60, 25), null));

                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(20, 25)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(80, 25)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(50, 10)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(50, 40)));
                            // Unlike the planet-only maps, this call passes unidades, which holds
                            // five units for each non-null seat. With four seats that is 20 units.
                            partida.Inicializar(gestorTurnos, planetas, unidades, estaciones, agujeros, new Vector2(100, 50), tipoPartida);
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa5:
                            #region mapa5
                            // Four owned planets in a diamond around the centre: seats 1 and 3
                            // above and below at x 50, and seats 2 and 4 left and right on y 25.
                            Planeta pauxaaaa1 = new Planeta(gestor, new Vector2(50, 10), Planeta.TipoPlaneta.Chilli, jugador1);
                            pauxaaaa1.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaa1);
                            Planeta pauxaaaa2 = new Planeta(gestor, new Vector2(50, 40), Planeta.TipoPlaneta.Marciano, jugador3);
                            pauxaaaa2.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaa2);
                            Planeta pauxaaaa3 = new Planeta(gestor, new Vector2(20, 25), Planeta.TipoPlaneta.Chilli, jugador2);
                            pauxaaaa3.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaa3);
                            Planeta pauxaaaa4 = new Planeta(gestor, new Vector2(80, 25), Planeta.TipoPlaneta.Humanos, jugador4);
                            pauxaaaa4.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaa4);

                            // Four unowned stations, one in each quadrant between the owned
                            // planets.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(35, 15), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(65, 15), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(35, 35), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(65, 35), null));

                            // Nine black holes: one at the exact centre, two more on each axis,
                            // and four on the diagonals at x 40/60 and y 20/30.
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(50, 25)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(50, 15)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(50, 35)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(30, 25)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(70, 25)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(40, 20)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(60, 20)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(40, 30)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(60, 30)));

                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(100, 50), tipoPartida);
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                    }
                    break;
                case TipoMapa.grande:
                    switch (elemento)
                    {
                        case ElementoSeleccionado.mapa1:
                            #region mapa1
                            // Large 200x100 grid. Owned planets sit at (20,20), (180,20), (20,80)
                            // and (180,80), with a neutral Marciano at the centre (100,50).
                            Planeta pauxaaaaa1 = new Planeta(gestor, new Vector2(20, 20), Planeta.TipoPlaneta.Chilli, jugador1);
                            pauxaaaaa1.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa1);
                            Planeta pauxaaaaa2 = new Planeta(gestor, new Vector2(180, 20), Planeta.TipoPlaneta.Humanos, jugador3);
                            pauxaaaaa2.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa2);
                            Planeta pauxaaaaa3 = new Planeta(gestor, new Vector2(20, 80), Planeta.TipoPlaneta.Humanos, jugador2);
                            pauxaaaaa3.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa3);
                            Planeta pauxaaaaa4 = new Planeta(gestor, new Vector2(180, 80), Planeta.TipoPlaneta.Chilli, jugador4);
                            pauxaaaaa4.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa4);
                            Planeta pauxaaaaa5 = new Planeta(gestor, new Vector2(100, 50), Planeta.TipoPlaneta.Marciano, null);
                            pauxaaaaa5.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa5);

                            // Twelve unowned stations in three mirrored rings: corners at x
                            // 10/190, a middle ring at x 40/160 and an inner ring at x 80/120.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(190, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(190, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(40, 30), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(160, 30), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(40, 70), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(160, 70), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(80, 40), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(120, 40), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(80, 60), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(120, 60), null));

                            // Two black holes on the vertical centre line, above and below the
                            // neutral planet.
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(100, 25)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(100, 75)));

                            // Still null for units; grid size doubles to 200x100 for every large
                            // map.
                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(200, 100), tipoPartida);
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa2:
                            #region mapa2
                            // Reuses the Planeta locals declared in mapa1's case section, which
                            // stay in scope because the whole inner switch is one block. They are
                            // assigned here before use, so no value carries over from mapa1.
                            pauxaaaaa1 = new Planeta(gestor, new Vector2(10, 10), Planeta.TipoPlaneta.Chilli, jugador1);
                            pauxaaaaa1.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa1);
                            pauxaaaaa2 = new Planeta(gestor, new Vector2(190, 10), Planeta.TipoPlaneta.Humanos, jugador3);
                            pauxaaaaa2.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa2);
                            pauxaaaaa3 = new Planeta(gestor, new Vector2(10, 90), Planeta.TipoPlaneta.Humanos, jugador2);
                            pauxaaaaa3.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa3);
                            pauxaaaaa4 = new Planeta(gestor, new Vector2(190, 90), Planeta.TipoPlaneta.Chilli, jugador4);
                            pauxaaaaa4.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa4);
                            // The fifth planet onward are neutral. Sixteen are mirrored
                            // left/right, from near the corners at (5,5) inward to (40,45) and
                            // (160,55), for twenty planets in total.
                            pauxaaaaa5 = new Planeta(gestor, new Vector2(20, 30), Planeta.TipoPlaneta.Marciano, null);
                            pauxaaaaa5.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa5);
                            Planeta pauxaaaaa6 = new Planeta(gestor, new Vector2(180, 30), Planeta.TipoPlaneta.Marciano, null);
                            pauxaaaaa6.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa6);
                            Planeta pauxaaaaa7 = new Planeta(gestor, new Vector2(20, 70), Planeta.TipoPlaneta.Marciano, null);
                            pauxaaaaa7.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa7);
                            Planeta pauxaaaaa8 = new Planeta(gestor, new Vector2(180, 70), Planeta.TipoPlaneta.Humanos, null);
                            pauxaaaaa8.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa8);
                            Planeta pauxaaaaa9 = new Planeta(gestor, new Vector2(30, 40), Planeta.TipoPlaneta.Humanos, null);
                            pauxaaaaa9.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa9);
                            Planeta pauxaaaaa10 = new Planeta(gestor, new Vector2(170, 40), Planeta.TipoPlaneta.Humanos, null);
                            pauxaaaaa10.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa10);
                            Planeta pauxaaaaa11 = new Planeta(gestor, new Vector2(30, 60), Planeta.TipoPlaneta.Humanos, null);
                            pauxaaaaa11.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa11);
                            Planeta pauxaaaaa12 = new Planeta(gestor, new Vector2(170, 60), Planeta.TipoPlaneta.Marciano, null);
                            pauxaaaaa12.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa12);
                            Planeta pauxaaaaa13 = new Planeta(gestor, new Vector2(40, 45), Planeta.TipoPlaneta.Chilli, null);
                            pauxaaaaa13.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa13);
                            Planeta pauxaaaaa14 = new Planeta(gestor, new Vector2(160, 45), Planeta.TipoPlaneta.Chilli, null);
                            pauxaaaaa14.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa14);
                            Planeta pauxaaaaa15 = new Planeta(gestor, new Vector2(40, 55), Planeta.TipoPlaneta.Chilli, null);
                            pauxaaaaa15.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa15);
                            Planeta pauxaaaaa16 = new Planeta(gestor, new Vector2(160, 55), Planeta.TipoPlaneta.Chilli, null);
                            pauxaaaaa16.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa16);
                            Planeta pauxaaaaa17 = new Planeta(gestor, new Vector2(5, 5), Planeta.TipoPlaneta.Marciano, null);
                            pauxaaaaa17.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa17);
                            Planeta pauxaaaaa18 = new Planeta(gestor, new Vector2(195, 5), Planeta.TipoPlaneta.Marciano, null);
                            pauxaaaaa18.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa18);
                            Planeta pauxaaaaa19 = new Planeta(gestor, new Vector2(5, 95), Planeta.TipoPlaneta.Marciano, null);
                            pauxaaaaa19.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa19);
                            Planeta pauxaaaaa20 = new Planeta(gestor, new Vector2(195, 95), Planeta.TipoPlaneta.Humanos, null);
                            pauxaaaaa20.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaa20);
                            
                            // Fifteen unowned stations: six mirrored pairs, plus three on the
                            // vertical centre line at x 100.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(12, 24), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(188, 24), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(12, 88), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(188, 88), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(30, 30), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(170, 30), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(30, 70), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(170, 70), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(50, 40), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(150, 40), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(50, 60), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(150, 60), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(100, 25), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(100, 75), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(100, 50), null));



                            // Eight black holes: four near the top and bottom edges, two beside
                            // the centre at x 70 and 130, and two on the centre line at y 35 and
                            // 65.
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(40, 10)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(160, 10)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(40, 90)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(160, 90)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(70, 50)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(130, 50)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(100, 35)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(100, 65)));

                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(200, 100), tipoPartida);
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa3:
                            #region mapa3
                            // Four owned planets and no neutral one. Seats 1 and 2 are Marciano on
                            // the left at x 30; seats 3 and 4 are on the right at x 170.
                            Planeta pauxaaaaaa1 = new Planeta(gestor, new Vector2(30, 20), Planeta.TipoPlaneta.Marciano, jugador1);
                            pauxaaaaaa1.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaa1);
                            Planeta pauxaaaaaa2 = new Planeta(gestor, new Vector2(170, 20), Planeta.TipoPlaneta.Humanos, jugador3);
                            pauxaaaaaa2.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaa2);
                            Planeta pauxaaaaaa3 = new Planeta(gestor, new Vector2(30, 80), Planeta.TipoPlaneta.Marciano, jugador2);
                            pauxaaaaaa3.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaa3);
                            Planeta pauxaaaaaa4 = new Planeta(gestor, new Vector2(170, 80), Planeta.TipoPlaneta.Chilli, jugador4);
                            pauxaaaaaa4.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaa4);

                            // Nine unowned stations: four near the corners, plus a cross through
                            // the centre at (100,50) and its four neighbours.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(190, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(190, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(100, 50), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(30, 50), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(170, 50), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(100, 30), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(100, 70), null));

                            // Four black holes, each between an owned planet and the vertical
                            // centre line.
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(60, 20)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(140, 20)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(60, 80)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(140, 80)));

                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(200, 100), tipoPartida);
                            // Asteroid count scaled by 20 after Inicializar, as on the other maps
                            // that scale it. A count of 5 would become 100.
                            partida.numeroAsteroides = partida.numeroAsteroides * 20;
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa4:
                            #region mapa4
                            // The owned planets sit at the middle of each edge. 1 top, 2 bottom, 3
                            // left, 4 right, beside each player's units.
                            Planeta pauxaaaaaaa1 = new Planeta(gestor, new Vector2(100, 20), Planeta.TipoPlaneta.Marciano, jugador1);
                            pauxaaaaaaa1.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaaa1);
                            Planeta pauxaaaaaaa2 = new Planeta(gestor, new Vector2(100, 80), Planeta.TipoPlaneta.Humanos, jugador2);
                            pauxaaaaaaa2.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaaa2);
                            Planeta pauxaaaaaaa3 = new Planeta(gestor, new Vector2(20, 50), Planeta.TipoPlaneta.Marciano, jugador3);
                            pauxaaaaaaa3.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaaa3);
                            Planeta pauxaaaaaaa4 = new Planeta(gestor, new Vector2(180, 50), Planeta.TipoPlaneta.Chilli, jugador4);
                            pauxaaaaaaa4.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaaa4);
                            // A neutral Humanos planet at the centre (100,50) is the only unowned
                            // planet.
                            Planeta pauxaaaaaaa5 = new Planeta(gestor, new Vector2(100, 50), Planeta.TipoPlaneta.Humanos, null);
                            pauxaaaaaaa5.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaaa5);
                            // The same temporaries as in mediano/mapa4. Declaring them again is
                            // allowed because that declaration lives in a different inner switch
                            // block.
                            Unidad unx;
                            Unidad uny;
                            Unidad unz;
                            Unidad una;
                            Unidad unb;
                            #region jugador1
                            // Seats 1 and 2 get four units each, in a vertical column at x 99
                            // beside their planet (y 19-22 and y 79-82). unb is not used for these
                            // two seats.
                            if (jugador1 != null)
                            {
                                unx = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Celebro, jugador1);
                                uny = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Centauro, jugador1);
                                unz = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Crematorio, jugador1);
                                una = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Explorador, jugador1);

                                unx.PosicionEXT = new Vector2(99, 20);
                                uny.PosicionEXT = new Vector2(99, 21);
                                unz.PosicionEXT = new Vector2(99, 22);
                                una.PosicionEXT = new Vector2(99, 19);

                                unidades.Add(unx);
                                unidades.Add(uny);
                                unidades.Add(unz);
                                unidades.Add(una);
                            }
                            #endregion

                            #region jugador2
                            if (jugador2 != null)
                            {
                                unx = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Celebro, jugador2);
                                uny = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Centauro, jugador2);
                                unz = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Crematorio, jugador2);
                                una = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Explorador, jugador2);

                                unx.PosicionEXT = new Vector2(99, 80);
                                uny.PosicionEXT = new Vector2(99, 81);
                                unz.PosicionEXT = new Vector2(99, 82);
                                una.PosicionEXT = new Vector2(99, 79);

                                unidades.Add(unx);
                                unidades.Add(uny);
                                unidades.Add(unz);
                                unidades.Add(una);
                            }
                            #endregion
                            #region jugador3
                            // Seats 3 and 4 get five units each, stacked at x 19 or x 179 from y
                            // 49 to 53, one column left of their planet. Seat 3's fifth unit is
                            // Hacha and seat 4's is a second Explorador.
                            if (jugador3 != null)
                            {
                                unx = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Celebro, jugador3);
                                uny = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Centauro, jugador3);
                                unz = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Crematorio, jugador3);
                                una = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Explorador, jugador3);
                                unb = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Hacha, jugador3);

                                unx.PosicionEXT = new Vector2(19, 50);
                                uny.PosicionEXT = new Vector2(19, 51);
                                unz.PosicionEXT = new Vector2(19, 52);
                                una.PosicionEXT = new Vector2(19, 53);
                                unb.PosicionEXT = new Vector2(19, 49);

                                unidades.Add(unx);
                                unidades.Add(uny);
                                unidades.Add(unz);
                                unidades.Add(una);
                                unidades.Add(unb);
                            }
                            #endregion
                            #region jugador4
                            if (jugador4 != null)
                            {
                                unx = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Celebro, jugador4);
                                uny = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Centauro, jugador4);
                                unz = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Crematorio, jugador4);
                                una = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Explorador, jugador4);
                                unb = Unidad.ObtenerTipoBase(gestor, Unidad.TipoUnidad.Explorador, jugador4);

                                unx.PosicionEXT = new Vector2(179, 50);
                                uny.PosicionEXT = new Vector2(179, 51);
                                unz.PosicionEXT = new Vector2(179, 52);
                                una.PosicionEXT = new Vector2(179, 53);
                                unb.PosicionEXT = new Vector2(179, 49);

                                unidades.Add(unx);
                                unidades.Add(uny);
                                unidades.Add(unz);
                                unidades.Add(una);
                                unidades.Add(unb);
                            }
                            #endregion

                            // Fourteen unowned stations in seven mirrored pairs, two of them on
                            // the vertical centre line.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 5), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(190, 5), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 95), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(190, 95), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(40, 35), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(160, 35), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(40, 65), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(160, 65), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(100, 35), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(100, 65), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(60, 15), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(140, 15), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(60, 85), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(140, 85), null));


                            // Twelve black holes: four near the corners, two beside seats 3 and 4
                            // at x 40 and 160, four around the centre planet, and two at the top
                            // and bottom edges on x 100.
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(20, 20)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(180, 20)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(20, 80)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(180, 80)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(40, 50)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(160, 50)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(80, 25)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(120, 25)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(80, 75)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(120, 75)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(100, 5)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(100, 95)));


                            // Passes unidades, so this map starts with 4 + 4 + 5 + 5 = 18 units
                            // when all seats are filled, or 4 in single player.
                            partida.Inicializar(gestorTurnos, planetas, unidades, estaciones, agujeros, new Vector2(200, 100), tipoPartida);
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                        case ElementoSeleccionado.mapa5:
                            #region mapa5
                            // Four Chilli planets owned around the centre, at x 40/160 and y
                            // 35/65, and a neutral Humanos at (100,50).
                            Planeta pauxaaaaaaaa1 = new Planeta(gestor, new Vector2(40, 35), Planeta.TipoPlaneta.Chilli, jugador1);
                            pauxaaaaaaaa1.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaaaa1);
                            Planeta pauxaaaaaaaa2 = new Planeta(gestor, new Vector2(160, 35), Planeta.TipoPlaneta.Chilli, jugador3);
                            pauxaaaaaaaa2.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaaaa2);
                            Planeta pauxaaaaaaaa3 = new Planeta(gestor, new Vector2(40, 65), Planeta.TipoPlaneta.Chilli, jugador2);
                            pauxaaaaaaaa3.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaaaa3);
                            Planeta pauxaaaaaaaa4 = new Planeta(gestor, new Vector2(160, 65), Planeta.TipoPlaneta.Chilli, jugador4);
                            pauxaaaaaaaa4.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaaaa4);
                            Planeta pauxaaaaaaaa5 = new Planeta(gestor, new Vector2(100, 50), Planeta.TipoPlaneta.Humanos, null);
                            pauxaaaaaaaa5.Frame = rand.Next(0, 31);
                            planetas.Add(pauxaaaaaaaa5);

                            // Eighteen unowned stations in two rows of nine, along y 10 and y 90,
                            // spaced 20 apart with no station at x 110.
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(30, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(50, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(70, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(90, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(130, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(150, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(170, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(190, 10), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(10, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(30, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(50, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(70, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(90, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(130, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(150, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(170, 90), null));
                            estaciones.Add(new EstacionEspacial(gestor, new Vector2(190, 90), null));

                            // Sixteen black holes: a cluster of three beside each owned planet on
                            // the side facing the centre, plus four around the centre planet at x
                            // 90/110 and y 40/60.
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(45, 35)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(40, 40)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(45, 40)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(155, 35)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(155, 40)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(160, 40)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(90, 40)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(110, 40)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(90, 60)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(110, 60)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(40, 60)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(45, 60)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(45, 65)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(155, 60)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(160, 60)));
                            agujeros.Add(new AgujeroNegro(gestor, new Vector2(155, 65)));

                            partida.Inicializar(gestorTurnos, planetas, null, estaciones, agujeros, new Vector2(200, 100), tipoPartida);
                            Estado = EstadoPartida.jugando;
                            #endregion
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Per-frame dispatch on Estado. In elegirMapa the menu logic runs before pad is refreshed,
        /// so UpdateElegirMapa still compares against last frame's state. Swapping those two lines
        /// would make the current and previous states match, and no press would register.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            switch (Estado)
            {
                case EstadoPartida.elegirMapa:
                    UpdateElegirMapa(gameTime);
                    pad = GamePad.GetState(jugador.IndiceJugador);
                    break;
                // partida runs its own frame. Once its estadoPartida is off, this screen moves to
                // terminado, where Update and Draw do nothing further.
                case EstadoPartida.jugando:
                    partida.Update(gameTime);
                    // This is Partida's own EstadoPartida enum, a different type from this class's
                    // EstadoPartida.
                    if (partida.estadoPartida == Partida.EstadoPartida.off)
                    {
                        Estado = EstadoPartida.terminado;
                    }
                    // pad is also kept current during play, so it is never more than one frame
                    // old.
                    pad = GamePad.GetState(jugador.IndiceJugador);
                    break;
                // No work in terminado. volver has no case, so Update does nothing in that state
                // either.
                case EstadoPartida.terminado:
                    break;
            }
        }

        /// <summary>
        /// Draws the selection screen or the match. The menu wraps its own Begin/End pair. While
        /// jugando, Draw calls partida.Draw with no arguments and leaves the given batch unused.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            switch (Estado)
            {
                case EstadoPartida.elegirMapa:
                    // The background is drawn first, so the selector and text drawn after it
                    // appear on top under the default deferred sort order.
                    spriteBatch.Begin();
                    switch (tipo)
                    {
                        case TipoMapa.pequeño:
                            spriteBatch.Draw(pequeño, Vector2.Zero, Color.White);
                            break;
                        case TipoMapa.mediano:
                            spriteBatch.Draw(mediano, Vector2.Zero, Color.White);
                            break;
                        case TipoMapa.grande:
                            spriteBatch.Draw(grande, Vector2.Zero, Color.White);
                            break;
                    }
                    switch (elemento)
                    {
                        case ElementoSeleccionado.mapa1:
                            // Selector rows are 42 pixels apart starting at y 285: mapa1 at 285,
                            // mapa2 at 327, mapa3 at 369, mapa4 at 411 and mapa5 at 453.
                            spriteBatch.Draw(selector, new Vector2(152, 285), Color.White);
                            switch (tipo)
                            {
                                case TipoMapa.pequeño:
                                    // Each entry's text block puts its title at y 290 and up to
                                    // three description lines at y 340, 370 and 400. Three count
                                    // lines follow at y 440, 470 and 500 in a light blue, all at x
                                    // 600. The counts are fixed strings; they are not read from
                                    // the lists that CrearEstructuras builds.
                                    spriteBatch.DrawString(titulo, "LITTLE CHILLI PARTY", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "There's only one red planet: ", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "the authentic chilli planet!", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "Who will be the king?", new Vector2(600, 400), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 5", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 8", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 2", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                                case TipoMapa.mediano:
                                    spriteBatch.DrawString(titulo, "ASTEROIDS RAIN", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "Resources! Are you happy? Think twice. ", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "Asteroids mean more and more aliens.", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 4", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 0", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 3", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                                case TipoMapa.grande:
                                    spriteBatch.DrawString(titulo, "BIG CHILLI PARTY", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "Only one red planet again. More chilli again!", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "Be the great king of chilli again!", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 5", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 12", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 2", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                            }
                            break;
                        case ElementoSeleccionado.mapa2:
                            // 285 + 42 = 327 puts the selector on the second row.
                            spriteBatch.Draw(selector, new Vector2(152, (285 + 42)), Color.White);
                            switch (tipo)
                            {
                                case TipoMapa.pequeño:
                                    spriteBatch.DrawString(titulo, "THE LOST CORNER", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "Explore this part of the galaxy.", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "Who will be the owner?", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "Fight all aliens and answer the question.", new Vector2(600, 400), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 7", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 5", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 2", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                                case TipoMapa.mediano:
                                    spriteBatch.DrawString(titulo, "A BIT MUCH PLANETS", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "Conquer all planets.", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "Who will be the fastest one?", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 11", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 8", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 2", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                                case TipoMapa.grande:
                                    spriteBatch.DrawString(titulo, "IMPOSIBLE PLANETS", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "Only the greatest conquerors will survive", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "this match. Own all planets!", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 20", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 15", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 8", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                            }
                            break;
                        case ElementoSeleccionado.mapa3:
                            // 285 + 84 = 369, the third row.
                            spriteBatch.Draw(selector, new Vector2(152, (285 + 84)), Color.White);
                            switch (tipo)
                            {
                                case TipoMapa.pequeño:
                                    spriteBatch.DrawString(titulo, "BLACK HOLE SECTOR", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "Will you survive to the black holes? ", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "Fight the aliens", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "without feed this unexpected neigbours!", new Vector2(600, 400), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 4", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 8", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 7", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                                case TipoMapa.mediano:
                                    spriteBatch.DrawString(titulo, "GODS OF GODS", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "Human gods want for themselves MG.", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "Alien gods also. Will you make happy your", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "gods? Conquer it all!", new Vector2(600, 400), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 5", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 10", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 4", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                                case TipoMapa.grande:
                                    spriteBatch.DrawString(titulo, "STONE OCEAN", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "Like Stone Hills, this part of MG", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "is also plenty full of asteroids.", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "A lot of resources means victory?", new Vector2(600, 400), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 4", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 9", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 4", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                            }
                            break;
                        case ElementoSeleccionado.mapa4:
                            // 285 + 84 + 42 = 411, the fourth row.
                            spriteBatch.Draw(selector, new Vector2(152, (285 + 84 + 42)), Color.White);
                            switch (tipo)
                            {
                                case TipoMapa.pequeño:
                                    spriteBatch.DrawString(titulo, "SILICON VALLEY", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "Wow! This part of Marvelous Galaxy ", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "is really conquered by humans.", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "You can feel safety... or not.", new Vector2(600, 400), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 4", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 20", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 0", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                                case TipoMapa.mediano:
                                    spriteBatch.DrawString(titulo, "FINDING HOME", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "There's only a planet and ", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "you are too far of your base.", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "Conquer that planet or die in aliens' claws.", new Vector2(600, 400), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 1", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 14", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 4", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                                case TipoMapa.grande:
                                    spriteBatch.DrawString(titulo, "LONELY SQUADRON", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "With this group of robots conquer ", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "this dangerous sector of Marvelous Galaxy.", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 5", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 14", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 12", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                            }
                            break;
                        case ElementoSeleccionado.mapa5:
                            // 285 + 84 + 42 + 42 = 453, the fifth and last row.
                            spriteBatch.Draw(selector, new Vector2(152, (285 + 84 + 42 + 42)), Color.White);
                            switch (tipo)
                            {
                                case TipoMapa.pequeño:
                                    spriteBatch.DrawString(titulo, "STONE HILLS", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "This corner of Marvelous Galaxy", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "is plenty full of asteroids", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "A lot of resources means victory?", new Vector2(600, 400), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 4", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 5", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 2", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                                case TipoMapa.mediano:
                                    spriteBatch.DrawString(titulo, "ACROSS THE UNIVERSE", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "Simple: conquer the other planet", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "But it is a little far away...", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 4", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 4", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 9", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                                case TipoMapa.grande:
                                    spriteBatch.DrawString(titulo, "FAR FAR AWAY", new Vector2(600, 290), Color.White);
                                    spriteBatch.DrawString(texto, "Have you heard about a far planet", new Vector2(600, 340), Color.White);
                                    spriteBatch.DrawString(texto, "in a far sector of Marvelous Galaxy?", new Vector2(600, 370), Color.White);
                                    spriteBatch.DrawString(texto, "Your conquer spirirt can't be stopped!", new Vector2(600, 400), Color.White);
                                    spriteBatch.DrawString(texto, "PLANETS: 5", new Vector2(600, 440), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "STATIONS: 20", new Vector2(600, 470), new Color(128, 151, 219));
                                    spriteBatch.DrawString(texto, "BLACK HOLES: 16", new Vector2(600, 500), new Color(128, 151, 219));
                                    break;
                            }
                            break;
                    }
                    // Closes the Begin opened for the menu, so the selection screen draws in a
                    // single batch.
                    spriteBatch.End();
                    break;
                
                // During play the whole frame belongs to partida, and nothing of the menu is
                // drawn.
                case EstadoPartida.jugando:
                    partida.Draw();
                    break;
                // terminado draws nothing here. volver has no case and draws nothing either.
                case EstadoPartida.terminado:
                    
                    break;
            }
        }


        /// <summary>
        /// Reads the menu driver's pad and reacts only to presses that begin this frame: a button
        /// counts when it is down now and was up in pad. Left and right change the size, up and
        /// down the row, Start builds the map, and Back sets volver. The checks run in order, so
        /// several presses in one frame combine. For example, RightShoulder plus DPadDown on a
        /// small map gives mediano with the cursor on mapa2, because the size change first resets
        /// the row to mapa1.
        /// </summary>
        private void UpdateElegirMapa(GameTime gameTime)
        {
            // Any of three inputs moves to the smaller size: LeftShoulder, DPadLeft, or the left
            // stick pushed left.
            if ((GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.LeftShoulder) && pad.IsButtonUp(Buttons.LeftShoulder)) ||
                (GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.DPadLeft) && pad.IsButtonUp(Buttons.DPadLeft))||
                (GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickLeft) && pad.IsButtonUp(Buttons.LeftThumbstickLeft)))
            {
                // Enum arithmetic can leave the defined range. pequeño (0) minus 1 gives -1, which
                // is caught and set back to pequeño with the row kept. A real change of size
                // resets the row to mapa1.
                tipo = tipo - 1;
                if ((int)tipo < 0)
                {
                    tipo = TipoMapa.pequeño;
                }
                else
                {
                    elemento = ElementoSeleccionado.mapa1;
                }
            }
            // The matching right-hand inputs move to the larger size.
            if ((GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.RightShoulder) && pad.IsButtonUp(Buttons.RightShoulder)) ||
                (GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.DPadRight) && pad.IsButtonUp(Buttons.DPadRight)) ||
                (GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickRight) && pad.IsButtonUp(Buttons.LeftThumbstickRight)))
            {
                // grande (2) plus 1 gives 3, which is clamped back to grande with the row
                // unchanged. mediano plus 1 gives grande and resets the row to mapa1.
                tipo = tipo + 1;
                if ((int)tipo > 2)
                {
                    tipo = TipoMapa.grande;
                }
                else
                {
                    elemento = ElementoSeleccionado.mapa1;
                }
            }
            if ((GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickDown) && pad.IsButtonUp(Buttons.LeftThumbstickDown)) ||
                (GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.DPadDown) && pad.IsButtonUp(Buttons.DPadDown)))
            {
                // Down moves toward mapa5. mapa5 (4) plus 1 gives 5, which is clamped back to
                // mapa5, so the list does not wrap around.
                elemento = elemento + 1;
                if ((int)elemento > 4)
                {
                    elemento = ElementoSeleccionado.mapa5;
                }
            }
            if ((GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.LeftThumbstickUp) && pad.IsButtonUp(Buttons.LeftThumbstickUp)) ||
                (GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.DPadUp) && pad.IsButtonUp(Buttons.DPadUp)))
            {
                // Up moves toward mapa1. mapa1 (0) minus 1 gives -1, which is clamped back to
                // mapa1.
                elemento = elemento - 1;
                if ((int)elemento < 0)
                {
                    elemento = ElementoSeleccionado.mapa1;
                }
            }
            // Start builds the selected map at once. CrearEstructuras sets Estado to jugando, so
            // the menu stops handling input from the next Update.
            if ((GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.Start) && pad.IsButtonUp(Buttons.Start)))
            {
                CrearEstructuras();
            }
            // Checked after Start, so if both are pressed in the same frame the map is built first
            // and Estado is then overwritten with volver.
            if ((GamePad.GetState(jugador.IndiceJugador).IsButtonDown(Buttons.Back) && pad.IsButtonUp(Buttons.Back)))
            {
                Estado = EstadoPartida.volver;
            }
        }
    }
}
