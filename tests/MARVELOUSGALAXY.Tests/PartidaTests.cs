using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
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

        static bool Jugando(Juego x) { return x.Estado == "partida" && x["creadorPartida.Estado"].ToString() == "jugando"; }
        static Partida LaPartida(Juego j) { return (Partida)j["creadorPartida.partida"]; }
        static Jugador Actual(Juego j) { return (Jugador)Juego.Campo(LaPartida(j), "jugadorActual"); }
        static List<Unidad> Unidades(Juego j) { return (List<Unidad>)Juego.Campo(LaPartida(j), "listaUnidades"); }

        [Fact]
        public void ElegirMapa_TamañosYMapasSeQuedanEnSusLimitesYBackVuelveAlMenu()
        {
            Juego.EnSuProceso(this, () =>
            {
                List<string> seleccion = new List<string>();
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
                        string s = x["creadorPartida.tipo"] + "/" + x["creadorPartida.elemento"];
                        if (seleccion.Count == 0 || seleccion.Last() != s)
                            seleccion.Add(s);
                    }
                    return x.Mando.Terminado;
                });
                Assert.Equal(new[] { "pequeño/mapa1", "pequeño/mapa2", "pequeño/mapa3", "pequeño/mapa4", "pequeño/mapa5", "mediano/mapa1", "grande/mapa1", "mediano/mapa1" }, seleccion);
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
                    if (x.Estado == "partida" && planetas == 0 && x["creadorPartida.Estado"].ToString() == "jugando")
                    {
                        planetas = ((List<Planeta>)Juego.Campo(LaPartida(x), "listaPlanetas")).Count;
                        asteroides = ((List<Asteroide>)Juego.Campo(LaPartida(x), "listaAsteroides")).Count;
                    }
                    return x.Mando.Terminado;
                });
                Assert.Equal(5, planetas);
                Assert.Equal(12, asteroides);
                // Fabrica a nivel 1: 2000 creditos y 500 de metal; NAVE1: 5000 y 1000.
                Assert.Equal(3000, Actual(j).Creditos);
                Assert.Equal(500, Actual(j).Metal);
                Unidad u = Unidades(j).Single();
                Assert.Equal(Unidad.TipoUnidad.Normal, u.Tipo);
                // Al salir del planeta (2x2) la derecha salta su segunda casilla: (2,2) a (7,2)
                // son 5 casillas de Manhattan, todo el movimiento del turno.
                Assert.Equal(new Vector2(7, 2), u.PosicionEXT);
                Assert.Equal(0, u.MovimientoRestante);
                Assert.Equal(Partida.TipoCasilla.unidad, ((Partida.TipoCasilla[,])Juego.Campo(LaPartida(j), "tablero"))[7, 2]);
            });
        }

        [Fact]
        public void TurnoYEstacion_PasarPagaLasRentasYDevuelveElMovimientoLaEstacionDaSuPremioYRendirseAcaba()
        {
            Juego.EnSuProceso(this, () =>
            {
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
                    if (Jugando(x) && LaPartida(x).estadoPartida == Partida.EstadoPartida.modoPasTurno)
                    {
                        int turno = ((GestorTurnos)Juego.Campo(LaPartida(x), "gestor")).NumeroTurno;
                        if (turno == 2)
                        {
                            movimiento = Unidades(x)[0].MovimientoRestante;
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
                Assert.Equal("Player", estacion.Nombre);
                // Dos turnos de rentas del planeta de metal inicial (banco 5 * 175 creditos, mina
                // 3 * 125 de metal) y, al pasar el segundo, el premio elegido en la estacion.
                Assert.Equal(3000 + 2 * 875, creditos);
                Assert.Equal(500 + 2 * 375, metal);
                Assert.Equal(1, tecnologia);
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
                    if (asteroide == null && Jugando(x) && Unidades(x).Count == 1)
                    {
                        // Un asteroide con un alienigena casi destruido en (4,4), a 4 de la nave.
                        Partida p = LaPartida(x);
                        Partida.TipoCasilla[,] tablero = (Partida.TipoCasilla[,])Juego.Campo(p, "tablero");
                        asteroide = ((List<Asteroide>)Juego.Campo(p, "listaAsteroides"))[0];
                        tablero[(int)asteroide.Posicion.X, (int)asteroide.Posicion.Y] = Partida.TipoCasilla.libre;
                        asteroide.Posicion = new Vector2(4, 4);
                        tablero[4, 4] = Partida.TipoCasilla.asteroide;
                        Unidad alien = Unidad.ObtenerEnemigo((GestorRecursos)x["gestorRecursos"], 0);
                        alien.Propietario = (Jugador)Juego.Campo(p, "jugadorCPU");
                        alien.Vida = 1;
                        asteroide.Enemigos = new List<Unidad> { alien };
                    }
                    return x.Mando.Terminado;
                });
                Partida partida = LaPartida(j);
                Assert.DoesNotContain(asteroide, (List<Asteroide>)Juego.Campo(partida, "listaAsteroides"));
                Assert.Equal(new Vector2(4, 4), Unidades(j).Single().PosicionEXT);
                Assert.Equal(Partida.TipoCasilla.unidad, ((Partida.TipoCasilla[,])Juego.Campo(partida, "tablero"))[4, 4]);
                Assert.Equal(3000 + asteroide.Creditos, Actual(j).Creditos);
                Assert.Equal(500 + asteroide.Metal, Actual(j).Metal);
                Assert.Equal(Partida.EstadoPartida.movLibre, partida.estadoPartida);
            });
        }

        [Fact]
        public void Alienigenas_AparecenEnLosPlanetasDeLaCPUCadaOchoRondasYVanHaciaLaNave()
        {
            Juego.EnSuProceso(this, () =>
            {
                Dictionary<int, List<Vector2>> aliens = new Dictionary<int, List<Vector2>>();
                string guion = ConUnidad;
                for (int i = 0; i < 8; i++)
                    guion += "1000 1 Start\n500 1 A\n";
                Juego j = Juego.Jugar(guion, 40, x =>
                {
                    if (Jugando(x) && LaPartida(x).estadoPartida == Partida.EstadoPartida.movLibre)
                    {
                        int turno = ((GestorTurnos)Juego.Campo(LaPartida(x), "gestor")).NumeroTurno;
                        aliens[turno] = Unidades(x).Where(u => u.Propietario.Tipo == Jugador.TipoJugador.xbox).Select(u => u.PosicionEXT).ToList();
                    }
                    return x.Mando.Terminado;
                });
                Assert.Empty(aliens[7]);
                Assert.Equal(new[] { new Vector2(2, 21), new Vector2(47, 2), new Vector2(47, 21), new Vector2(24, 12) }, aliens[8]);
                Vector2 nave = new Vector2(2, 2);
                Func<List<Vector2>, float> distancia = l => l.Sum(v => Math.Abs(v.X - nave.X) + Math.Abs(v.Y - nave.Y));
                Assert.True(distancia(aliens[9]) < distancia(aliens[8]));
            });
        }

        [Fact]
        public void Edificios_MinaLaboratorioBancoYTallerSubenPorSuCosteRindenAlPasarYElTallerRepara()
        {
            Juego.EnSuProceso(this, () =>
            {
                Unidad nave = null;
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
                    if (nave == null && Jugando(x) && LaPartida(x).estadoPartida == Partida.EstadoPartida.modoPlaneta)
                    {
                        // Una nave dañada aparcada en el planeta, para el taller.
                        nave = Unidad.ObtenerTipoBase((GestorRecursos)x["gestorRecursos"], Unidad.TipoUnidad.Normal, Actual(x));
                        nave.Vida = 60;
                        ((Planeta)Juego.Campo(LaPartida(x), "planetaActual")).UnidadActual = nave;
                    }
                    return x.Mando.Terminado;
                });
                Planeta planeta = ((List<Planeta>)Juego.Campo(LaPartida(j), "listaPlanetas"))[0];
                Assert.Equal(new object[] { 4, 1, 6, 1, 3 }, new[] { "nivelMina", "nivelLaboratorio", "nivelBanco", "nivelTaller", "tecOfensivo" }.Select(c => Juego.Campo(planeta, c)));
                Assert.Equal(100, nave.Vida);
                // Mina 200*4, laboratorio 300 y 50, banco 300*6, taller 1000 y 250, reparacion
                // (26-5)*40 y (6-1)*40; al pasar, banco 6*175 y mina 4*125 (planeta de metal).
                Assert.Equal(10000 - 800 - 300 - 1800 - 1000 - 840 + 1050, Actual(j).Creditos);
                Assert.Equal(2000 - 50 - 250 - 200 + 500, Actual(j).Metal);
                Assert.Equal(3, Actual(j).TecnologiaOfensiva);
            });
        }

        [Fact]
        public void Mapa_BCancelaElMovimientoElStickPanoramicaLosAtajosSaltanYElMinimapaAbreYCierra()
        {
            Juego.EnSuProceso(this, () =>
            {
                Vector2 camara = Vector2.Zero, trasCancelar = Vector2.Zero, trasAtajo = Vector2.Zero;
                int movimientoTrasCancelar = 0;
                float panoramica = 0;
                List<string> estados = new List<string>();
                Juego j = Juego.Jugar(ConUnidad + @"
1000 1 A
300 1 DPadRight
300 1 B
500 1 RightThumbstickRight 400
1000 1 DPadDown 500
1000 1 RightShoulder
500 1 X
2000 1 B", 40, x =>
                {
                    if (!Jugando(x))
                        return false;
                    Partida p = LaPartida(x);
                    string e = p.estadoPartida.ToString();
                    if (estados.Count == 0 || estados.Last() != e)
                    {
                        estados.Add(e);
                        if (e == "movLibre" && estados.Count == 5)
                        {
                            trasCancelar = Unidades(x)[0].PosicionEXT;
                            movimientoTrasCancelar = Unidades(x)[0].MovimientoRestante;
                            camara = ((CameraEspacio)Juego.Campo(p, "camera")).PosicioActual;
                        }
                        if (e == "modoMapa")
                            trasAtajo = ((SelectorEspacio)Juego.Campo(p, "selector")).Posicion;
                    }
                    if (e == "movLibre" && estados.Count == 5)
                        panoramica = Math.Min(panoramica, ((CameraEspacio)Juego.Campo(p, "camera")).PosicioActual.X - camara.X);
                    return x.Mando.Terminado && e == "movLibre";
                });
                Assert.Equal(new[] { "movLibre", "modoPlaneta", "movLibre", "movUnidad", "movLibre", "modoMapa", "movLibre" }, estados);
                Assert.True(panoramica < 0);
                Assert.Equal(new Vector2(2, 2), trasCancelar);
                Assert.Equal(5, movimientoTrasCancelar);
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
                Assert.Equal(new[] { "movLibre", "modoPlaneta", "movLibre", "movUnidad", "seleccionBatalla", "modoBatalla", "movLibre" }, estados);
                // El jugador se rinde en la batalla: su nave deja el mapa y el alienigena vuelve.
                Assert.Equal(new[] { alien }, Unidades(j));
                Assert.Equal(Partida.TipoCasilla.unidad, ((Partida.TipoCasilla[,])Juego.Campo(LaPartida(j), "tablero"))[4, 4]);
            });
        }

        [Fact]
        public void Unirse_StartEnOtrosMandosLlenaLosHuecosLBEsperaOtroYBVuelve()
        {
            Juego.EnSuProceso(this, () =>
            {
                Juego j = Juego.Jugar("500 3 A\n4000 1 Start\n1000 1 DPadRight\n500 1 A\n1000 3 Start\n500 1 LeftShoulder\n500 2 Start\n500 1 B\n", 20, x => x.Mando.Terminado);
                Assert.Equal(PlayerIndex.Three, ((Jugador)j["creadorJugadores.jugador2"]).IndiceJugador);
                Assert.Equal(PlayerIndex.Two, ((Jugador)j["creadorJugadores.jugador3"]).IndiceJugador);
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
                    if (!colocada && Unidades(x).Count == 1 && p.estadoPartida == Partida.EstadoPartida.movLibre)
                    {
                        // La nave, del planeta propio a (22,12), a 2 del planeta de la CPU (24,12).
                        Partida.TipoCasilla[,] tablero = (Partida.TipoCasilla[,])Juego.Campo(p, "tablero");
                        ((List<Planeta>)Juego.Campo(p, "listaPlanetas"))[0].UnidadActual = null;
                        tablero[2, 2] = Partida.TipoCasilla.planeta;
                        Unidades(x)[0].PosicionEXT = new Vector2(22, 12);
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
                Assert.Equal(3, Unidades(j)[0].MovimientoRestante);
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
                    if (!x.Mando.Terminado || !Jugando(x))
                        return false;
                    Partida p = LaPartida(x);
                    MethodInfo comprobar = typeof(Partida).GetMethod("ComprobarFinalPartida", BindingFlags.Instance | BindingFlags.NonPublic);
                    comprobar.Invoke(p, null);
                    Assert.Equal(Partida.EstadoPartida.movLibre, p.estadoPartida);
                    foreach (Planeta pl in (List<Planeta>)Juego.Campo(p, "listaPlanetas"))
                        pl.Propietario = Actual(x);
                    comprobar.Invoke(p, null);
                    Assert.Equal(Partida.EstadoPartida.modoTerminado, p.estadoPartida);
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
                        string t = Actual(x).Nombre + "/" + ((SelectorEspacio)Juego.Campo(LaPartida(x), "selector")).Propietario.IndiceJugador;
                        if (turnos.Count == 0 || turnos.Last() != t)
                            turnos.Add(t);
                    }
                    return x.Mando.Terminado;
                });
                Assert.Equal(new[] { "Player 1/One", "Player 2/Two", "Player 1/One", "Player 2/Two" }, turnos);
                Partida p = LaPartida(j);
                Assert.Equal(Partida.TipoPartida.multiPlayer, Juego.Campo(p, "tipoPartida"));
                Assert.Equal(5, Juego.Campo(p, "turnosEnemigos"));
                List<Planeta> planetas = (List<Planeta>)Juego.Campo(p, "listaPlanetas");
                Assert.Equal("Player 1", planetas.Single(pl => pl.Posicion == new Vector2(2, 2)).Propietario.Nombre);
                Assert.Equal(new[] { "Player 1" }, ((GestorTurnos)Juego.Campo(p, "gestor")).Jugadores.Select(x => x.Nombre));
                Assert.Equal("creditos", j.Estado);
            });
        }
    }
}
