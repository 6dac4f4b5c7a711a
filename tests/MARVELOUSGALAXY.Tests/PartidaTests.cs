/*
 * Drives whole matches on small map 1 through scripted virtual controllers and then checks the
 * match's internal state. Each test passes a button script to Juego.Jugar inside
 * Juego.EnSuProceso, together with a callback that gets the running Juego and returns the stop
 * condition. Each script line gives a leading number, the controller that presses (the Unirse test
 * uses controllers 1 to 3) and a button name. Several callbacks also change the live match at a
 * chosen moment, such as placing units, asteroids, planets or turn counts, so that the rest of the
 * script meets a prepared situation. The static helpers read Partida's non-public fields by name
 * through Juego.Campo, and the asserts run on the final Juego.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EngineEspacio;
using Xunit;

namespace MARVELOUSGALAXY.Tests
{
    /// <summary>
    /// Partida de un jugador y multijugador en el mapa pequeño 1, jugadas con los mandos virtuales.
    /// </summary>
    public class PartidaTests
    {
        /// <summary>
        /// Del titulo a la eleccion de mapa de un jugador.
        /// </summary>
        const string AUnJugador = "500 3 A\n4000 1 Start\n1000 1 A\n";
        /// <summary>
        /// Crea el mapa pequeño 1 con Start y fabrica una NAVE1 en el planeta propio (2,2): sube
        /// la fabrica a nivel 1 y fabrica; al salir la unidad queda en el planeta.
        /// </summary>
        const string ConUnidad = AUnJugador + @"
1000 1 Start
1500 1 Y
500 1 DPadRight
500 1 A
500 1 A
500 1 Y
500 1 A
500 1 B
500 1 B
";

        /// <summary>
        /// Coge la nave del planeta (2,2) y la lleva a (7,2): la derecha salta la segunda casilla
        /// del planeta, 5 casillas de Manhattan.
        /// </summary>
        const string ASieteDos = @"
1000 1 A
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
300 1 A
";

        /// <summary>
        /// Coge la nave del planeta (2,2) y la lleva a (4,4), 4 casillas de Manhattan.
        /// </summary>
        const string ACuatroCuatro = @"
1000 1 A
300 1 DPadRight
300 1 DPadDown
300 1 DPadDown
300 1 A
";

        /// <summary>
        /// True only when the game is in the "partida" state and the match creator reports
        /// "jugando". The callbacks check this before calling the helpers below, so those helpers
        /// are never used during menus or map creation.
        /// </summary>
        static bool Jugando(Juego x) { return x.Estado == "partida" && x["creadorPartida.Estado"].ToString() == "jugando"; }
        /// <summary>
        /// Every helper below starts from this cast of the match object held by the match creator.
        /// </summary>
        static Partida LaPartida(Juego j) { return (Partida)j["creadorPartida.partida"]; }
        static Jugador Actual(Juego j) { return (Jugador)Juego.Campo(LaPartida(j), "jugadorActual"); }
        /// <summary>
        /// Returns the match's own list object, so Add and Remove through it change the running
        /// match.
        /// </summary>
        static List<Unidad> Unidades(Juego j) { return (List<Unidad>)Juego.Campo(LaPartida(j), "listaUnidades"); }
        /// <summary>
        /// Returns the board array itself, indexed [x, y]. Writing to it changes the cell the match
        /// sees. That is why the tests below update it together with lists and positions.
        /// </summary>
        static Partida.TipoCasilla[,] Tablero(Juego j) { return (Partida.TipoCasilla[,])Juego.Campo(LaPartida(j), "tablero"); }
        /// <summary>
        /// Places a unit by hand. It sets the owner and the position, adds the unit to the match's
        /// list and marks its cell as unit. The list and the board are both changed because the
        /// tests check both. The unit is returned so the caller can keep it for later asserts.
        /// </summary>
        static Unidad Poner(Juego j, Unidad u, Jugador propietario, Vector2 posicion)
        {
            u.Propietario = propietario;
            u.PosicionEXT = posicion;
            Unidades(j).Add(u);
            // The float position is truncated to ints for the cell index, so only whole-number
            // positions mark the intended cell.
            Tablero(j)[(int)posicion.X, (int)posicion.Y] = Partida.TipoCasilla.unidad;
            return u;
        }
        static Unidad Alienigena(Juego j, Vector2 posicion)
        {
            // Puts an enemy of kind 0 on the board through Poner, owned by the match's CPU player.
            return Poner(j, Unidad.ObtenerEnemigo((GestorRecursos)j["gestorRecursos"], 0), (Jugador)Juego.Campo(LaPartida(j), "jugadorCPU"), posicion);
        }
        /// <summary>
        /// Lleva el primer asteroide a (4,4) con un alienigena casi destruido dentro.
        /// </summary>
        static Asteroide AsteroideEnCuatroCuatro(Juego j)
        {
            // Only the first asteroid in the match's list is moved. Its old cell is freed first so
            // the board does not keep an asteroid mark where none stands.
            Asteroide asteroide = ((List<Asteroide>)Juego.Campo(LaPartida(j), "listaAsteroides"))[0];
            Tablero(j)[(int)asteroide.Posicion.X, (int)asteroide.Posicion.Y] = Partida.TipoCasilla.libre;
            asteroide.Posicion = new Vector2(4, 4);
            Tablero(j)[4, 4] = Partida.TipoCasilla.asteroide;
            Unidad alien = Unidad.ObtenerEnemigo((GestorRecursos)j["gestorRecursos"], 0);
            alien.Propietario = (Jugador)Juego.Campo(LaPartida(j), "jugadorCPU");
            alien.Vida = 1;
            // The enemy list is replaced, so the asteroid holds this single alien and nothing
            // else.
            asteroide.Enemigos = new List<Unidad> { alien };
            return asteroide;
        }
        /// <summary>
        /// Una nave dañada (vida 60) aparcada en el planeta abierto, para el taller.
        /// </summary>
        static Unidad NaveDañadaEnElPlaneta(Juego j)
        {
            // The ship belongs to the current player but is only set as the open planet's unit. It
            // is never added to listaUnidades. Its life of 60 is the baseline: the workshop test
            // expects 100 after repair, and the no-workshop test expects it to stay at 60.
            Unidad nave = Unidad.ObtenerTipoBase((GestorRecursos)j["gestorRecursos"], Unidad.TipoUnidad.Normal, Actual(j));
            nave.Vida = 60;
            ((Planeta)Juego.Campo(LaPartida(j), "planetaActual")).UnidadActual = nave;
            return nave;
        }

        [Fact]
        public void ElegirMapa_TamañosYMapasSeQuedanEnSusLimitesYBackVuelveAlMenu()
        {
            // Moves through the map selection and records each distinct size/map pair shown. Extra
            // presses at either end leave the selection as it was, so they add no entry.
            Juego.EnSuProceso(this, () =>
            {
                List<string> seleccion = new List<string>();
                // After four DPadDown presses the selection sits at mapa5, and the fifth press
                // changes nothing. RightShoulder then brings mediano. One of the following presses
                // brings grande and the rest change nothing. LeftShoulder goes back to mediano,
                // and Back leaves for the main menu.
                Juego j = Juego.Jugar(AUnJugador + @"
1000 1 DPadDown
300 1 DPadDown
300 1 DPadDown
300 1 DPadDown
300 1 DPadDown
300 1 RightShoulder
300 1 DPadRight
300 1 DPadRight
300 1 DPadUp
300 1 LeftShoulder
300 1 Back", 20, x =>
                {
                    if (x.Estado == "partida")
                    {
                        // The key is built from the match creator's size and map fields, for
                        // example "pequeño/mapa1".
                        string s = x["creadorPartida.tipo"] + "/" + x["creadorPartida.elemento"];
                        // Consecutive frames show the same selection, so only changes are
                        // appended. The list therefore holds one entry per visible selection, in
                        // order.
                        if (seleccion.Count == 0 || seleccion.Last() != s)
                            seleccion.Add(s);
                    }
                    // The callback returns true once the controller has finished its script.
                    return x.Mando.Terminado;
                });
                Assert.Equal(new[] { "pequeño/mapa1", "pequeño/mapa2", "pequeño/mapa3", "pequeño/mapa4", "pequeño/mapa5", "mediano/mapa1", "grande/mapa1", "mediano/mapa1" }, seleccion);
                // Back from the map choice must land in the main menu, not in a match.
                Assert.Equal("menuPrincipal", j.Estado);
            });
        }

        [Fact]
        public void Planeta_LaFabricaSubeDeNivelYFabricaUnaNaveQueSeMuevePagandoSuDistancia()
        {
            Juego.EnSuProceso(this, () =>
            {
                int planetas = 0, asteroides = 0;
                Juego j = Juego.Jugar(ConUnidad + ASieteDos, 30, x =>
                {
                    // The test waits until planetas is no longer 0, so the counts are read once,
                    // on the first playing frame.
                    if (x.Estado == "partida" && planetas == 0 && x["creadorPartida.Estado"].ToString() == "jugando")
                    {
                        planetas = ((List<Planeta>)Juego.Campo(LaPartida(x), "listaPlanetas")).Count;
                        asteroides = ((List<Asteroide>)Juego.Campo(LaPartida(x), "listaAsteroides")).Count;
                    }
                    return x.Mando.Terminado;
                });
                // Small map 1 starts with 5 planets and 12 asteroids.
                Assert.Equal(5, planetas);
                Assert.Equal(12, asteroides);
                // Fabrica a nivel 1: 2000 creditos y 500 de metal; NAVE1: 5000 y 1000.
                Assert.Equal(3000, Actual(j).Creditos);
                Assert.Equal(500, Actual(j).Metal);
                // Single also asserts that the factory produced exactly one unit.
                Unidad u = Unidades(j).Single();
                Assert.Equal(Unidad.TipoUnidad.Normal, u.Tipo);
                // Al salir del planeta (2x2) la derecha salta su segunda casilla: (2,2) a (7,2)
                // son 5 casillas de Manhattan, todo el movimiento del turno.
                Assert.Equal(new Vector2(7, 2), u.PosicionEXT);
                // Worked example: the ship starts with 5 movement, and the 5-cell trip from (2,2)
                // to (7,2) uses it all.
                Assert.Equal(0, u.MovimientoRestante);
                // The board must mark the ship's new cell, not only its position field.
                Assert.Equal(Partida.TipoCasilla.unidad, ((Partida.TipoCasilla[,])Juego.Campo(LaPartida(j), "tablero"))[7, 2]);
            });
        }

        [Fact]
        public void TurnoYEstacion_PasarPagaLasRentasYDevuelveElMovimientoLaEstacionDaSuPremioYRendirseAcaba()
        {
            Juego.EnSuProceso(this, () =>
            {
                // These values are read from the match while it runs, at chosen turns, and checked
                // after it ends.
                int creditos = 0, metal = 0, movimiento = 0, tecnologia = 0;
                Jugador estacion = null;
                Juego j = Juego.Jugar(ConUnidad + ASieteDos + @"
1000 1 Start
1000 1 A
1000 1 A
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
300 1 DPadDown
300 1 A
1000 1 DPadRight
500 1 A
1000 1 Start
500 1 A
1000 1 Start
500 1 Back
2000 1 A", 50, x =>
                {
                    // Values are sampled while the turn-passing screen is up. Turn 2 comes after
                    // the first pass, and turn 3 after the second.
                    if (Jugando(x) && LaPartida(x).estadoPartida == Partida.EstadoPartida.modoPasTurno)
                    {
                        int turno = ((GestorTurnos)Juego.Campo(LaPartida(x), "gestor")).NumeroTurno;
                        if (turno == 2)
                        {
                            // Movement left after the ship moved from (7,2) to the station during
                            // turn 2.
                            movimiento = Unidades(x)[0].MovimientoRestante;
                            // Single both finds the station at (10,3) and checks that only one
                            // station sits there.
                            estacion = ((List<EstacionEspacial>)Juego.Campo(LaPartida(x), "listaEstaciones")).Single(e => e.Posicion == new Vector2(10, 3)).Propietario;
                        }
                        if (turno == 3)
                        {
                            creditos = Actual(x).Creditos;
                            metal = Actual(x).Metal;
                            tecnologia = Actual(x).TecnologiaOfensiva;
                        }
                    }
                    return x.Mando.Terminado;
                });
                // (7,2) a la estacion (10,3) cuesta 4 de los 5 devueltos al pasar el turno.
                Assert.Equal(1, movimiento);
                // Reaching the station hands it to the single player, whose name is "Player".
                Assert.Equal("Player", estacion.Nombre);
                // Dos turnos de rentas del planeta de metal inicial (banco 5 * 175 creditos, mina
                // 3 * 125 de metal) y, al pasar el segundo, el premio elegido en la estacion.
                Assert.Equal(3000 + 2 * 875, creditos);
                Assert.Equal(500 + 2 * 375, metal);
                // The reward picked at the station raises offensive technology from its start to
                // 1.
                Assert.Equal(1, tecnologia);
                // A surrender ends the match without a win, and the game moves on to the credits
                // state.
                Assert.False((bool)Juego.Campo(LaPartida(j), "partidaGanada"));
                Assert.Equal("creditos", j.Estado);
            });
        }

        [Fact]
        public void Asteroide_UnaUnidadQueAterrizaLuchaConSusAlienigenasYAlGanarCobraElPremio()
        {
            Juego.EnSuProceso(this, () =>
            {
                Asteroide asteroide = null;
                // After the move to (4,4) the script passes the turn, plays the battle with the
                // listed presses and confirms the result.
                Juego j = Juego.Jugar(ConUnidad + ACuatroCuatro + @"
1000 1 Start
1500 1 Start
300 1 A
9000 1 X
300 1 RightShoulder
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
300 1 X
600 1 X
6000 1 A
1000 1 A", 60, x =>
                {
                    // The asteroide == null check makes the setup run once. It waits until the
                    // built ship exists, so the asteroid at (4,4) is in place before the ship
                    // moves there.
                    if (asteroide == null && Jugando(x) && Unidades(x).Count == 1)
                    {
                        // Un asteroide con un alienigena casi destruido en (4,4), a 4 de la nave.
                        asteroide = AsteroideEnCuatroCuatro(x);
                    }
                    return x.Mando.Terminado;
                });
                Partida partida = LaPartida(j);
                // Winning removes the asteroid from the match.
                Assert.DoesNotContain(asteroide, (List<Asteroide>)Juego.Campo(partida, "listaAsteroides"));
                // The ship stays on the asteroid's cell, and it is the only unit left.
                Assert.Equal(new Vector2(4, 4), Unidades(j).Single().PosicionEXT);
                Assert.Equal(Partida.TipoCasilla.unidad, ((Partida.TipoCasilla[,])Juego.Campo(partida, "tablero"))[4, 4]);
                // The reward is read from the asteroid's own fields, so the check works whatever
                // values it holds. The 3000 and 500 are what ConUnidad leaves after building the
                // ship.
                Assert.Equal(3000 + asteroide.Creditos, Actual(j).Creditos);
                Assert.Equal(500 + asteroide.Metal, Actual(j).Metal);
                // After the reward the match is back in free movement.
                Assert.Equal(Partida.EstadoPartida.movLibre, partida.estadoPartida);
            });
        }

        [Fact]
        public void Alienigenas_AparecenEnLosPlanetasDeLaCPUCadaOchoRondasYVanHaciaLaNave()
        {
            Juego.EnSuProceso(this, () =>
            {
                // Keyed by turn number and overwritten on every free-movement frame of that turn,
                // so each entry ends as the last snapshot of its turn.
                Dictionary<int, List<Vector2>> aliens = new Dictionary<int, List<Vector2>>();
                string guion = ConUnidad;
                // Each Start plus A pair passes one turn. Eight pairs reach turn 9.
                for (int i = 0; i < 8; i++)
                    guion += "1000 1 Start\n500 1 A\n";
                Juego j = Juego.Jugar(guion, 40, x =>
                {
                    if (Jugando(x) && LaPartida(x).estadoPartida == Partida.EstadoPartida.movLibre)
                    {
                        int turno = ((GestorTurnos)Juego.Campo(LaPartida(x), "gestor")).NumeroTurno;
                        // Records the positions of units whose owner's type is xbox.
                        aliens[turno] = Unidades(x).Where(u => u.Propietario.Tipo == Jugador.TipoJugador.xbox).Select(u => u.PosicionEXT).ToList();
                    }
                    return x.Mando.Terminado;
                });
                // None exist before turn 8.
                Assert.Empty(aliens[7]);
                // At turn 8 four aliens appear at these cells, in list order. (24,12) is the CPU
                // planet used by the other tests.
                Assert.Equal(new[] { new Vector2(2, 21), new Vector2(47, 2), new Vector2(47, 21), new Vector2(24, 12) }, aliens[8]);
                Vector2 nave = new Vector2(2, 2);
                // Sum of the Manhattan distances to the ship at (2,2). For example, (24,12) adds
                // 22 + 10 = 32.
                Func<List<Vector2>, float> distancia = l => l.Sum(v => Math.Abs(v.X - nave.X) + Math.Abs(v.Y - nave.Y));
                // A smaller total one turn later shows that the aliens, taken together, moved
                // toward the ship.
                Assert.True(distancia(aliens[9]) < distancia(aliens[8]));
            });
        }

        [Fact]
        public void Edificios_MinaLaboratorioBancoYTallerSubenPorSuCosteRindenAlPasarYElTallerRepara()
        {
            Juego.EnSuProceso(this, () =>
            {
                Unidad nave = null;
                // The script raises the mine, lab, bank and workshop and buys offensive
                // technology, then repairs the ship put on the planet. The final Start plus A
                // passes the turn so that the incomes are counted.
                Juego j = Juego.Jugar(AUnJugador + @"
1000 1 Start
1500 1 Y
500 1 A
500 1 A
500 1 B
500 1 DPadRight
500 1 DPadRight
500 1 A
500 1 A
500 1 Y
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
500 1 Y
500 1 B
500 1 DPadRight
500 1 A
500 1 A
500 1 B
500 1 DPadRight
500 1 A
500 1 A
500 1 Y
500 1 A
500 1 B
500 1 B
1000 1 Start
500 1 A", 40, x =>
                {
                    // The damaged ship is placed once, on the first frame the planet screen is
                    // open, before the workshop presses run.
                    if (nave == null && Jugando(x) && LaPartida(x).estadoPartida == Partida.EstadoPartida.modoPlaneta)
                    {
                        nave = NaveDañadaEnElPlaneta(x);
                    }
                    return x.Mando.Terminado;
                });
                Planeta planeta = ((List<Planeta>)Juego.Campo(LaPartida(j), "listaPlanetas"))[0];
                // The boxed ints are compared element by element with the five non-public planet
                // fields, in the order named.
                Assert.Equal(new object[] { 4, 1, 6, 1, 3 }, new[] { "nivelMina", "nivelLaboratorio", "nivelBanco", "nivelTaller", "tecOfensivo" }.Select(c => Juego.Campo(planeta, c)));
                Assert.Equal(100, nave.Vida);
                // Mina 200*4, laboratorio 300 y 50, banco 300*6, taller 1000 y 250, reparacion
                // (26-5)*40 y (6-1)*40; al pasar, banco 6*175 y mina 4*125 (planeta de metal).
                Assert.Equal(10000 - 800 - 300 - 1800 - 1000 - 840 + 1050, Actual(j).Creditos);
                // Worked total: 2000 - 500 + 500 = 2000 metal, with 200 = 5 * 40 for the repair,
                // so income exactly offsets the spending.
                Assert.Equal(2000 - 50 - 250 - 200 + 500, Actual(j).Metal);
                // The lab purchases leave the player at offensive technology 3, as on the planet.
                Assert.Equal(3, Actual(j).TecnologiaOfensiva);
            });
        }

        [Fact]
        public void Mapa_BCancelaElMovimientoElStickPanoramicaLosAtajosSaltanYElMinimapaAbreYCierra()
        {
            Juego.EnSuProceso(this, () =>
            {
                // The camera reference, the ship's position after the cancel and the selector
                // position after the shortcut are all captured during the match.
                Vector2 camara = Vector2.Zero, trasCancelar = Vector2.Zero, trasAtajo = Vector2.Zero;
                int movimientoTrasCancelar = 0;
                // Stays 0 unless the camera X ever drops below the reference, because only the
                // minimum is kept.
                float panoramica = 0;
                List<string> estados = new List<string>();
                Juego j = Juego.Jugar(ConUnidad + @"
1000 1 A
300 1 DPadRight
300 1 B
0 1 A
500 1 RightThumbstickRight 400
1000 1 DPadDown 500
1000 1 RightShoulder
500 1 X
2000 1 B", 40, x =>
                {
                    // Frames before play return false, so the stop condition is not looked at
                    // until the match is running.
                    if (!Jugando(x))
                        return false;
                    Partida p = LaPartida(x);
                    string e = p.estadoPartida.ToString();
                    // Only state changes are appended. The fifth entry is the free movement that
                    // follows B cancelling the unit move.
                    if (estados.Count == 0 || estados.Last() != e)
                    {
                        estados.Add(e);
                        if (e == "movLibre" && estados.Count == 5)
                        {
                            // Captured on entering that fifth state, to check that B put the ship
                            // back and gave back its movement.
                            trasCancelar = Unidades(x)[0].PosicionEXT;
                            movimientoTrasCancelar = Unidades(x)[0].MovimientoRestante;
                            // The camera position at the start of that phase is the reference for
                            // measuring the right-stick pan.
                            camara = ((CameraEspacio)Juego.Campo(p, "camera")).PosicionActual;
                        }
                        // Read each time the map mode opens, after RightShoulder.
                        if (e == "modoMapa")
                            trasAtajo = ((SelectorEspacio)Juego.Campo(p, "selector")).Posicion;
                    }
                    if (e == "movLibre" && estados.Count == 5)
                        panoramica = Math.Min(panoramica, ((CameraEspacio)Juego.Campo(p, "camera")).PosicionActual.X - camara.X);
                    // The callback waits for both the end of the script and a return to free
                    // movement, so the last state is recorded.
                    return x.Mando.Terminado && e == "movLibre";
                });
                Assert.Equal(new[] { "movLibre", "modoPlaneta", "movLibre", "movUnidad", "movLibre", "modoMapa", "movLibre" }, estados);
                // A negative minimum means the camera X went below its reference during the stick
                // input.
                Assert.True(panoramica < 0);
                Assert.Equal(new Vector2(2, 2), trasCancelar);
                // The full 5 movement returned because the cancelled move cost nothing.
                Assert.Equal(5, movimientoTrasCancelar);
                // RightShoulder moved the selector to the ship's planet (2,2).
                Assert.Equal(new Vector2(2, 2), trasAtajo);
            });
        }

        [Fact]
        public void BatallaEnElMapa_MoverseSobreUnEnemigoAbreLaBatallaYElPerdedorDejaElMapa()
        {
            Juego.EnSuProceso(this, () =>
            {
                Unidad alien = null;
                List<string> estados = new List<string>();
                Juego j = Juego.Jugar(ConUnidad + ACuatroCuatro + @"
1000 1 Start
1500 1 Start
300 1 Back
1000 1 A", 40, x =>
                {
                    if (!Jugando(x))
                        return false;
                    Partida p = LaPartida(x);
                    // Runs once, as soon as the built ship exists. It does what Poner does,
                    // written inline with the match taken from p.
                    if (alien == null && Unidades(x).Count == 1)
                    {
                        // Un alienigena de la CPU en (4,4), a 4 de la nave.
                        alien = Unidad.ObtenerEnemigo((GestorRecursos)x["gestorRecursos"], 0);
                        alien.Propietario = (Jugador)Juego.Campo(p, "jugadorCPU");
                        alien.PosicionEXT = new Vector2(4, 4);
                        Unidades(x).Add(alien);
                        ((Partida.TipoCasilla[,])Juego.Campo(p, "tablero"))[4, 4] = Partida.TipoCasilla.unidad;
                    }
                    if (estados.Count == 0 || estados.Last() != p.estadoPartida.ToString())
                        estados.Add(p.estadoPartida.ToString());
                    return x.Mando.Terminado;
                });
                // Moving onto the alien's cell opens the battle selection and then the battle.
                // Back and A give up, and the match returns to free movement.
                Assert.Equal(new[] { "movLibre", "modoPlaneta", "movLibre", "movUnidad", "seleccionBatalla", "modoBatalla", "movLibre" }, estados);
                // El jugador se rinde en la batalla: su nave deja el mapa y el alienigena vuelve.
                Assert.Equal(new[] { alien }, Unidades(j));
                // The alien's cell is still marked as a unit after the player's ship is removed.
                Assert.Equal(Partida.TipoCasilla.unidad, ((Partida.TipoCasilla[,])Juego.Campo(LaPartida(j), "tablero"))[4, 4]);
            });
        }

        [Fact]
        public void Unirse_StartEnOtrosMandosLlenaLosHuecosLBEsperaOtroYBVuelve()
        {
            Juego.EnSuProceso(this, () =>
            {
                // Los mandos que ya tienen jugador (el 1 y luego el 3) pulsan Start otra vez y no se unen.
                Juego j = Juego.Jugar("500 3 A\n4000 1 Start\n1000 1 DPadRight\n500 1 A\n1000 1 Start\n500 3 Start\n500 1 LeftShoulder\n500 3 Start\n500 2 Start\n500 1 B\n", 20, x => x.Mando.Terminado);
                // Slots are filled in the order controllers join, so slot 2 holds controller Three
                // and slot 3 holds controller Two.
                Assert.Equal(PlayerIndex.Three, ((Jugador)j["creadorJugadores.jugador2"]).IndiceJugador);
                Assert.Equal(PlayerIndex.Two, ((Jugador)j["creadorJugadores.jugador3"]).IndiceJugador);
                // No fourth player joined, so slot 4 stays null.
                Assert.Null(j["creadorJugadores.jugador4"]);
                Assert.Equal("menuPrincipal", j.Estado);
            });
        }

        [Fact]
        public void Planeta_MoverseAUnPlanetaSinDefensaLoTomaYLoAbre()
        {
            Juego.EnSuProceso(this, () =>
            {
                bool colocada = false;
                List<string> estados = new List<string>();
                Juego j = Juego.Jugar(ConUnidad + "1000 1 A\n300 1 DPadRight\n300 1 DPadRight\n300 1 A\n1000 1 B\n", 30, x =>
                {
                    if (!Jugando(x))
                        return false;
                    Partida p = LaPartida(x);
                    // Runs once, on the first free-movement frame with the built ship. It
                    // teleports the ship before the script's move presses.
                    if (!colocada && Unidades(x).Count == 1 && p.estadoPartida == Partida.EstadoPartida.movLibre)
                    {
                        // La nave, del planeta propio a (22,12), a 2 del planeta de la CPU (24,12).
                        Partida.TipoCasilla[,] tablero = (Partida.TipoCasilla[,])Juego.Campo(p, "tablero");
                        ((List<Planeta>)Juego.Campo(p, "listaPlanetas"))[0].UnidadActual = null;
                        tablero[2, 2] = Partida.TipoCasilla.planeta;
                        Unidades(x)[0].PosicionEXT = new Vector2(22, 12);
                        // The planet offset is zeroed because the ship no longer sits on a planet.
                        Unidades(x)[0].DesfasePlaneta = Vector2.Zero;
                        tablero[22, 12] = Partida.TipoCasilla.unidad;
                        ((SelectorEspacio)Juego.Campo(p, "selector")).Posicion = new Vector2(22, 12);
                        colocada = true;
                    }
                    if (estados.Count == 0 || estados.Last() != p.estadoPartida.ToString())
                        estados.Add(p.estadoPartida.ToString());
                    return x.Mando.Terminado;
                });
                Planeta planeta = ((List<Planeta>)Juego.Campo(LaPartida(j), "listaPlanetas")).Single(pl => pl.Posicion == new Vector2(24, 12));
                Assert.Equal("Player", planeta.Propietario.Nombre);
                Assert.Same(Unidades(j)[0], planeta.UnidadActual);
                // Two steps from (22,12) to (24,12) leave 5 - 2 = 3 movement.
                Assert.Equal(3, Unidades(j)[0].MovimientoRestante);
                // Only the last four states are compared, so the changes made by the setup earlier
                // do not matter.
                Assert.Equal(new[] { "movLibre", "movUnidad", "modoPlaneta", "movLibre" }, estados.Skip(estados.Count - 4));
            });
        }

        [Fact]
        public void FinDePartida_ElJugadorGanaCuandoLaCPUNoTienePlanetas()
        {
            Juego.EnSuProceso(this, () =>
            {
                Juego.Jugar(AUnJugador + "1000 1 Start\n", 10, x =>
                {
                    // The check runs once, at the first playing frame after the script ends, and
                    // returning true stops the game.
                    if (!x.Mando.Terminado || !Jugando(x))
                        return false;
                    Partida p = LaPartida(x);
                    // The private end-of-match check is called through reflection to test it in
                    // isolation.
                    MethodInfo comprobar = typeof(Partida).GetMethod("ComprobarFinalPartida", BindingFlags.Instance | BindingFlags.NonPublic);
                    comprobar.Invoke(p, null);
                    // With the starting owners the CPU still has planets, so the match goes on.
                    Assert.Equal(Partida.EstadoPartida.movLibre, p.estadoPartida);
                    // Every planet goes to the current player, so the CPU has none.
                    foreach (Planeta pl in (List<Planeta>)Juego.Campo(p, "listaPlanetas"))
                        pl.Propietario = Actual(x);
                    comprobar.Invoke(p, null);
                    Assert.Equal(Partida.EstadoPartida.modoTerminado, p.estadoPartida);
                    // The match is over and it counts as won.
                    Assert.True((bool)Juego.Campo(p, "partidaGanada"));
                    return true;
                });
            });
        }

        [Fact]
        public void Multijugador_SeUnenDosMandosLosTurnosRotanYAlRendirseUnoGanaElOtro()
        {
            Juego.EnSuProceso(this, () =>
            {
                List<string> turnos = new List<string>();
                Unidad nave2 = null;
                // Controllers 1 and 2 join and start a match. The turns pass between them until
                // controller 2 surrenders with Back, and A confirms.
                Juego j = Juego.Jugar("500 3 A\n4000 1 Start\n1000 1 DPadRight\n500 1 A\n" + @"
1000 2 Start
500 1 Start
1000 1 Start
1500 1 Start
500 1 A
1000 2 Start
500 2 A
1000 1 Start
500 1 A
1000 2 Start
500 2 Back
2000 1 A", 40, x =>
                {
                    if (Jugando(x) && LaPartida(x).estadoPartida == Partida.EstadoPartida.movLibre)
                    {
                        // Pairs the current player's name with the selector owner's controller, so
                        // the check covers both turn order and who controls the selector.
                        string t = Actual(x).Nombre + "/" + ((SelectorEspacio)Juego.Campo(LaPartida(x), "selector")).Propietario.IndiceJugador;
                        // Recorded only when it changes, so the list holds one entry per turn.
                        if (turnos.Count == 0 || turnos.Last() != t)
                            turnos.Add(t);
                        // Una nave de Player 2 en (10,10), que se va con su rendicion.
                        if (nave2 == null && Actual(x).Nombre == "Player 2")
                            nave2 = Poner(x, Unidad.ObtenerTipoBase((GestorRecursos)x["gestorRecursos"], Unidad.TipoUnidad.Normal, Actual(x)), Actual(x), new Vector2(10, 10));
                    }
                    return x.Mando.Terminado;
                });
                // The turns alternate between the two players, and each turn's selector belongs to
                // that player's controller.
                Assert.Equal(new[] { "Player 1/One", "Player 2/Two", "Player 1/One", "Player 2/Two" }, turnos);
                Assert.DoesNotContain(nave2, Unidades(j));
                // The removed ship's cell at (10,10) is freed as well.
                Assert.Equal(Partida.TipoCasilla.libre, Tablero(j)[10, 10]);
                Partida p = LaPartida(j);
                Assert.Equal(Partida.TipoPartida.multiPlayer, Juego.Campo(p, "tipoPartida"));
                Assert.Equal(5, Juego.Campo(p, "turnosEnemigos"));
                List<Planeta> planetas = (List<Planeta>)Juego.Campo(p, "listaPlanetas");
                Assert.Equal("Player 1", planetas.Single(pl => pl.Posicion == new Vector2(2, 2)).Propietario.Nombre);
                // After the surrender only Player 1 remains in the turn manager.
                Assert.Equal(new[] { "Player 1" }, ((GestorTurnos)Juego.Campo(p, "gestor")).Jugadores.Select(x => x.Nombre));
                Assert.Equal("creditos", j.Estado);
            });
        }

        [Fact]
        public void Multijugador_UnaPartidaConMenosJugadoresNoGuardaLosDeLaAnterior()
        {
            Juego.EnSuProceso(this, () =>
            {
                // Tres jugadores llegan a la eleccion de mapa y vuelven; luego juegan dos.
                Juego j = Juego.Jugar("500 3 A\n4000 1 Start\n1000 1 DPadRight\n500 1 A\n" + @"
1000 2 Start
500 1 LeftShoulder
500 3 Start
500 1 Start
1000 1 Back
1000 1 A
1000 2 Start
500 1 Start
1000 1 Start", 30, x => x.Mando.Terminado && Jugando(x));
                Partida p = LaPartida(j);
                // Only the two players of the second start take part in the turns.
                Assert.Equal(new[] { "Player 1", "Player 2" }, ((GestorTurnos)Juego.Campo(p, "gestor")).Jugadores.Select(x => x.Nombre));
                // El planeta del hueco 3 es de la CPU, no del Player 3 de antes.
                Planeta planeta3 = ((List<Planeta>)Juego.Campo(p, "listaPlanetas")).Single(pl => pl.Posicion == new Vector2(2, 21));
                // The third start cell at (2,21) keeps the match's CPU owner, checked by
                // reference.
                Assert.Same(Juego.Campo(p, "jugadorCPU"), planeta3.Propietario);
            });
        }

        [Fact]
        public void Multijugador_EnElMapaGrandeCuatroCadaJugadorEmpiezaJuntoASuPlaneta()
        {
            Juego.EnSuProceso(this, () =>
            {
                // Three players join. Two DPadRight then reach the large size and three DPadDown
                // reach map 4, before Start begins the match.
                Juego j = Juego.Jugar("500 3 A\n4000 1 Start\n1000 1 DPadRight\n500 1 A\n" + @"
1000 2 Start
500 1 LeftShoulder
500 3 Start
500 1 Start
1000 1 DPadRight
300 1 DPadRight
300 1 DPadDown
300 1 DPadDown
300 1 DPadDown
300 1 Start", 30, x => x.Mando.Terminado && Jugando(x));
                List<Planeta> planetas = (List<Planeta>)Juego.Campo(LaPartida(j), "listaPlanetas");
                // Distinct checks that each of the three players has at least one starting unit
                // and that no other owner has any.
                Assert.Equal(new[] { "Player 1", "Player 2", "Player 3" }, Unidades(j).Select(u => u.Propietario.Nombre).Distinct());
                foreach (Unidad u in Unidades(j))
                {
                    // Single also checks that each player owns exactly one planet.
                    Vector2 planeta = planetas.Single(pl => pl.Propietario == u.Propietario).Posicion;
                    // Each unit starts within 4 Manhattan cells of its owner's planet. The message
                    // names the unit's owner and position.
                    Assert.True(Math.Abs(u.PosicionEXT.X - planeta.X) + Math.Abs(u.PosicionEXT.Y - planeta.Y) <= 4, u.Propietario.Nombre + " en " + u.PosicionEXT);
                }
            });
        }

        [Fact]
        public void Minimapa_LasUnidadesSePintanEncimaDelCuadroDelAgujeroNegro()
        {
            // With an empty script the callback runs its drawing check once and returns true.
            Juego.EnSuProceso(this, () => Juego.Jugar("", 10, j =>
            {
                GraphicsDevice gd = j.Game1.GraphicsDevice;
                Mapa mapa = new Mapa((GestorRecursos)j["gestorRecursos"]);
                // Celdas blancas y opacas, y el panel ya desplegado.
                Texture2D blanco = new Texture2D(gd, 128, 128);
                blanco.SetData(Enumerable.Repeat(Color.White, 128 * 128).ToArray());
                typeof(Mapa).GetField("mapa", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapa, blanco);
                // The static panel position is set directly, so the panel is drawn in place from
                // the first call.
                typeof(Mapa).GetField("posicion", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Vector2(128, 76));
                // Una unidad en (3,3), dentro del cuadro de 5x5 del agujero negro de (4,4), que se recorre despues.
                Partida.TipoCasilla[,] tablero = new Partida.TipoCasilla[50, 25];
                tablero[3, 3] = Partida.TipoCasilla.unidad;
                tablero[4, 4] = Partida.TipoCasilla.agujeroNegro;
                // Draws into a 1280x720 render target so the pixels can be read back, and then
                // restores the back buffer.
                RenderTarget2D rt = new RenderTarget2D(gd, 1280, 720);
                gd.SetRenderTarget(rt);
                mapa.Draw(new SpriteBatch(gd), tablero, new Vector2(50, 25), new Vector2(20, 20));
                gd.SetRenderTarget(null);
                // Celdas de 16x16 desde (164,150): el centro de la (3,3).
                Color[] pixel = new Color[1];
                // Worked pixel: x = 164 + 48 + 8 = 220 and y = 150 + 48 + 8 = 206, the centre of
                // cell (3,3).
                rt.GetData(0, new Rectangle(164 + 3 * 16 + 8, 150 + 3 * 16 + 8, 1, 1), pixel, 0, 1);
                // The unit marker must be drawn over the black hole's 5x5 block, which is drawn
                // after it.
                Assert.Equal(Color.Red, pixel[0]);
                return true;
            }));
        }

        [Fact]
        public void Selector_JuntoAlBordeNoSaltaFueraDelTableroAlDejarUnPlaneta()
        {
            Juego.EnSuProceso(this, () =>
            {
                SelectorEspacio selector = null;
                Juego.Jugar(AUnJugador + "1000 1 Start\n1500 1 DPadRight\n", 20, x =>
                {
                    // Runs once, on the first free-movement frame, before the script's DPadRight.
                    if (selector == null && Jugando(x) && LaPartida(x).estadoPartida == Partida.EstadoPartida.movLibre)
                    {
                        // Un planeta en (48,10), que ocupa las columnas 48 y 49 de 50, con el selector encima.
                        Tablero(x)[48, 10] = Partida.TipoCasilla.planeta;
                        selector = (SelectorEspacio)Juego.Campo(LaPartida(x), "selector");
                        // Both the current and the previous selector position are set to the
                        // planet cell.
                        selector.Posicion = selector.PosicionAnterior = new Vector2(48, 10);
                    }
                    return x.Mando.Terminado;
                });
                // After DPadRight from the planet, the selector stops at column 49, the last one
                // of 50, instead of going past it.
                Assert.Equal(new Vector2(49, 10), selector.Posicion);
            });
        }

        [Fact]
        public void Taller_SinTallerNoReparaNiCobra()
        {
            Juego.EnSuProceso(this, () =>
            {
                Unidad nave = null;
                // The script opens the planet and chooses repair without ever building a workshop.
                Juego j = Juego.Jugar(AUnJugador + @"
1000 1 Start
1500 1 Y
500 1 DPadRight
500 1 DPadRight
500 1 DPadRight
500 1 DPadRight
500 1 A
500 1 Y
500 1 A", 30, x =>
                {
                    // The damaged ship is placed once, on the first planet-screen frame.
                    if (nave == null && Jugando(x) && LaPartida(x).estadoPartida == Partida.EstadoPartida.modoPlaneta)
                        nave = NaveDañadaEnElPlaneta(x);
                    return x.Mando.Terminado;
                });
                Planeta planeta = ((List<Planeta>)Juego.Campo(LaPartida(j), "listaPlanetas"))[0];
                // The workshop never left level 0.
                Assert.Equal(0, Juego.Campo(planeta, "nivelTaller"));
                Assert.Equal("reparar", Juego.Campo(planeta, "estadoTaller").ToString());
                Assert.Equal(60, nave.Vida);
                // Credits and metal stay at their starting 10000 and 2000, so the refused repair
                // cost nothing.
                Assert.Equal(10000, Actual(j).Creditos);
                Assert.Equal(2000, Actual(j).Metal);
            });
        }

        [Fact]
        public void Ronda_ElAgujeroNoBorraElPlanetaBajoLaNaveYLaCPUNiAcabaEnUnAsteroideNiDuplicaOcupante()
        {
            Juego.EnSuProceso(this, () =>
            {
                Unidad a = null, b = null;
                Juego j = Juego.Jugar(ConUnidad + "1000 1 Start\n500 1 A\n", 30, x =>
                {
                    // Setup runs once, on the first free-movement frame with the built ship,
                    // before the script passes the turn.
                    if (a == null && Jugando(x) && LaPartida(x).estadoPartida == Partida.EstadoPartida.movLibre && Unidades(x).Count == 1)
                    {
                        Partida p = LaPartida(x);
                        // Al pasar este turno empieza la ronda 8, la de aparicion de alienigenas.
                        typeof(GestorTurnos).GetField("numeroTurno", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Juego.Campo(p, "gestor"), 7);
                        // Un agujero negro en (5,2) tira de la nave del planeta (2,2), pero (3,2) esta ocupada.
                        ((List<AgujeroNegro>)Juego.Campo(p, "listaAgujeros")).Add(new AgujeroNegro((GestorRecursos)x["gestorRecursos"], new Vector2(5, 2)));
                        Tablero(x)[5, 2] = Partida.TipoCasilla.agujeroNegro;
                        // Blocking (3,2) leaves the black hole no free cell next to the ship's
                        // planet.
                        Tablero(x)[3, 2] = Partida.TipoCasilla.asteroide;
                        // Pasos de 5 hacia la nave: a llega al planeta libre de la CPU (24,12) y b a un asteroide en (30,3).
                        a = Alienigena(x, new Vector2(29, 12));
                        b = Alienigena(x, new Vector2(35, 3));
                        // The cell (30,3) is made an asteroid, so b's step to it is blocked.
                        Tablero(x)[30, 3] = Partida.TipoCasilla.asteroide;
                    }
                    return x.Mando.Terminado;
                });
                Partida partida = LaPartida(j);
                List<Planeta> planetas = (List<Planeta>)Juego.Campo(partida, "listaPlanetas");
                // The turn actually advanced to 8.
                Assert.Equal(8, ((GestorTurnos)Juego.Campo(partida, "gestor")).NumeroTurno);
                // The planet under the ship keeps its combined unit-and-planet mark instead of
                // being erased.
                Assert.Equal(Partida.TipoCasilla.unidadplaneta, Tablero(j)[2, 2]);
                Assert.Same(Unidades(j)[0], planetas[0].UnidadActual);
                // b did not move, because its 5-step target was the asteroid.
                Assert.Equal(new Vector2(35, 3), b.PosicionEXT);
                // The asteroid mark at (30,3) survives.
                Assert.Equal(Partida.TipoCasilla.asteroide, Tablero(j)[30, 3]);
                Assert.Equal(new Vector2(24, 12), a.PosicionEXT);
                // a is registered as the occupant of the CPU planet it reached.
                Assert.Same(a, planetas.Single(pl => pl.Posicion == a.PosicionEXT).UnidadActual);
                // Exactly one unit stands at a's cell.
                Assert.Single(Unidades(j), u => u.PosicionEXT == a.PosicionEXT);
            });
        }

        [Fact]
        public void LugarDeBatalla_SoloCuentaElPlanetaOLaEstacionDeLaBatallaQueEmpieza()
        {
            Juego.EnSuProceso(this, () =>
            {
                EstacionEspacial estacion = null;
                object fondo = null;
                // The second ship goes to the first ship's planet, cancels, and attacks the alien
                // at the station, then gives up. After that the first ship moves to (4,4) and wins
                // the asteroid battle.
                Juego j = Juego.Jugar(ConUnidad + @"
1000 1 DPadRight
300 1 DPadRight
300 1 A
300 1 DPadLeft
300 1 DPadLeft
300 1 A
300 1 B
500 1 A
300 1 DPadDown
300 1 DPadDown
300 1 DPadDown
300 1 A
1000 1 Start
1500 1 Start
300 1 Back
1000 1 A
1000 1 RightShoulder
" + ACuatroCuatro + @"
1000 1 Start
1500 1 Start
300 1 A
9000 1 X
300 1 RightShoulder
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
300 1 X
600 1 X
6000 1 A
1000 1 A", 80, x =>
                {
                    if (!Jugando(x))
                        return false;
                    Partida p = LaPartida(x);
                    // Runs once, on the first free-movement frame with only the built ship.
                    if (estacion == null && Unidades(x).Count == 1 && p.estadoPartida == Partida.EstadoPartida.movLibre)
                    {
                        GestorRecursos gr = (GestorRecursos)x["gestorRecursos"];
                        // Otra nave propia en (5,2), que confirma sobre el planeta (2,2) de la
                        // primera y cancela, y luego ataca a un alienigena en una estacion en (5,5).
                        Poner(x, Unidad.ObtenerTipoBase(gr, Unidad.TipoUnidad.Normal, Actual(x)), Actual(x), new Vector2(5, 2));
                        estacion = ((List<EstacionEspacial>)Juego.Campo(p, "listaEstaciones"))[0];
                        // The station's old cell is freed before the station is moved to (5,5).
                        Tablero(x)[(int)estacion.Posicion.X, (int)estacion.Posicion.Y] = Partida.TipoCasilla.libre;
                        estacion.Posicion = new Vector2(5, 5);
                        Alienigena(x, estacion.Posicion);
                        // The cell is marked unidadestacion because both the alien and the station
                        // now sit on it.
                        Tablero(x)[5, 5] = Partida.TipoCasilla.unidadestacion;
                        // Un asteroide en (4,4) con un alienigena casi destruido, para la primera nave.
                        AsteroideEnCuatroCuatro(x);
                    }
                    // Only the background of the first battle, the station one, is kept.
                    if (fondo == null && p.estadoPartida == Partida.EstadoPartida.modoBatalla)
                        fondo = Juego.Campo(Juego.Campo(Juego.Campo(p, "batalla"), "fondoBatalla"), "fondo");
                    return x.Mando.Terminado;
                });
                GestorRecursos recursos = (GestorRecursos)j["gestorRecursos"];
                // La batalla en la estacion se libra en el espacio, no en el planeta cancelado.
                Assert.Same(recursos.recursosPartida.BatallaFondo, fondo);
                // Ganar la del asteroide no da la estacion de la batalla perdida antes.
                Assert.Equal(new Vector2(4, 4), Unidades(j).Single(u => u.Propietario == Actual(j)).PosicionEXT);
                // The station stays with the CPU, since its own battle was lost.
                Assert.Same(Juego.Campo(LaPartida(j), "jugadorCPU"), estacion.Propietario);
            });
        }
    }
}
