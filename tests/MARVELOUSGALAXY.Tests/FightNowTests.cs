/*
 * Plays Fight Now from the title through battles and how they end. Each test runs in a child
 * process through Juego.EnSuProceso and plays Game1 with Juego.Jugar from a script of timed
 * presses on up to four pads. On every frame it reads the battle creator and the battle through
 * private fields. AFightNow stops at the adversary choice, so the scripts built on it start there,
 * and each wait counts from the previous press.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using EngineEspacio;
using Xunit;

namespace MARVELOUSGALAXY.Tests
{
    /// <summary>
    /// Fight Now: adversario, naves y batallas contra la CPU y entre dos mandos.
    /// </summary>
    public class FightNowTests
    {
        /// <summary>
        /// Del titulo a la eleccion de adversario de Fight Now con el mando 1.
        /// </summary>
        const string AFightNow = "500 3 A\n4000 1 Start\n1000 1 DPadRight\n500 1 DPadRight\n500 1 A\n";
        /// <summary>
        /// Contra la CPU, las dos flotas de cinco NAVE1 confirmadas con Start en el mando compartido.
        /// </summary>
        const string ContraCPU = AFightNow + "500 1 DPadDown\n500 1 A\n500 1 Start\n500 1 Start\n";
        /// <summary>
        /// Contra un humano: el mando 2 se une con Start y cada uno confirma su flota.
        /// </summary>
        const string DosMandos = AFightNow + "500 1 A\n500 2 Start\n500 1 Start\n300 2 Start\n";

        /// <summary>
        /// Walks the private fields creadorBatalla and then batalla of Game1.
        /// </summary>
        static Batalla LaBatalla(Juego j) { return (Batalla)j["creadorBatalla.batalla"]; }
        static string EstadoCreador(Juego j) { return j["creadorBatalla.Estado"].ToString(); }

        [Fact]
        public void Adversario_HumanoSeUneConStartEnOtroMandoYBackVuelveAlMenu()
        {
            Juego.EnSuProceso(this, () =>
            {
                List<string> creador = new List<string>();
                // Down then Up goes back to the human adversary before A. Pad 3 then joins with
                // Start, and Back leaves to the menu.
                Juego j = Juego.Jugar(AFightNow + "500 1 DPadDown\n500 1 DPadUp\n500 1 A\n500 3 Start\n1000 1 Back\n", 20, x =>
                {
                    // Only changes seen while the game is in batalla are kept. The list must end
                    // at elegirJugadores, so the volver state is first read after the game has
                    // left batalla.
                    if (x.Estado == "batalla" && (creador.Count == 0 || creador.Last() != EstadoCreador(x)))
                        creador.Add(EstadoCreador(x));
                    return x.Mando.Terminado;
                });
                Jugador j2 = (Jugador)j["creadorBatalla.jugador2"];
                Assert.Equal(PlayerIndex.Three, j2.IndiceJugador);
                Assert.Equal(Jugador.TipoJugador.humano, j2.Tipo);
                Assert.Equal(new[] { "elegirAdversario", "elegirControl", "elegirJugadores" }, creador);
                Assert.Equal("volver", EstadoCreador(j));
                Assert.Equal("menuPrincipal", j.Estado);
            });
        }

        [Fact]
        public void Naves_ArribaYAbajoCambianElTipoEntreNAVE1YBerserkYRBCambiaDeBando()
        {
            Juego.EnSuProceso(this, () =>
            {
                // DPadDown and A pick the CPU. Then DPadUp and fourteen DPadDown presses step the
                // first ship's type, which the assertion expects to end as RapidoN3.
                string guion = AFightNow + "500 1 DPadDown\n500 1 A\n500 1 DPadUp\n";
                for (int i = 0; i < 14; i++)
                    guion += "200 1 DPadDown\n";
                // DPadRight goes to the second ship, and Down Down Up leaves it Ofensivo.
                // RightShoulder switches to the CPU fleet, where Down makes the first ship
                // Ofensivo. LeftShoulder switches back and the two Starts confirm.
                guion += "300 1 DPadRight\n300 1 DPadDown\n300 1 DPadDown\n300 1 DPadUp\n300 1 RightShoulder\n300 1 DPadDown\n300 1 LeftShoulder\n300 1 Start\n300 1 Start\n";
                bool musica = false;
                Juego j = Juego.Jugar(guion, 30, x =>
                {
                    musica |= EstadoCreador(x) == "luchando" && MediaPlayer.State == MediaState.Playing;
                    return x.Mando.Terminado;
                });
                Assert.Equal("luchando", EstadoCreador(j));
                Assert.True(musica);
                Assert.Equal(new[] { Unidad.TipoUnidad.RapidoN3, Unidad.TipoUnidad.Ofensivo, Unidad.TipoUnidad.Normal, Unidad.TipoUnidad.Normal, Unidad.TipoUnidad.Normal,
                                     Unidad.TipoUnidad.Ofensivo, Unidad.TipoUnidad.Normal, Unidad.TipoUnidad.Normal, Unidad.TipoUnidad.Normal, Unidad.TipoUnidad.Normal },
                             LaBatalla(j).Unidades.Select(u => u.Tipo));
                // Units 5 to 9 are the second fleet, owned by the CPU player of type xbox.
                Assert.Equal(Jugador.TipoJugador.xbox, LaBatalla(j).Unidades[9].Propietario.Tipo);
            });
        }

        [Fact]
        public void BatallaDosMandos_MueveDentroDeSuVelocidadDisparaYRendirseDaLaVictoriaAlOtro()
        {
            Juego.EnSuProceso(this, () =>
            {
                // Overwritten on every dispBlanco frame, so it keeps the last charge seen during
                // the shot.
                int carga = 0;
                List<string> lcd = new List<string>();
                // As the expected LCD texts show, each Start pauses and the A after it gives the
                // turn to the other pad. Pad 1 then picks a unit, four steps right are refused and
                // one step back is accepted. The X presses lead to the shot, and Start then Back
                // surrender.
                Juego j = Juego.Jugar(DosMandos + @"
1000 1 Start
300 1 A
1000 2 Start
300 2 A
1000 1 A
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
300 1 A
300 1 DPadLeft
300 1 A
1500 1 X
300 1 RightShoulder
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
300 1 DPadRight
300 1 X
600 1 X
5000 1 Start
500 1 Back
1000 2 A", 40, x =>
                {
                    if (EstadoCreador(x) == "luchando")
                    {
                        Batalla b = LaBatalla(x);
                        if (b.Estado == Batalla.EstadoBatalla.dispBlanco)
                            carga = (int)Juego.Campo(b, "cargaArma");
                        string t = (string)Juego.Campo(b, "textoLCD");
                        if (lcd.Count == 0 || lcd.Last() != t)
                            lcd.Add(t);
                    }
                    return x.Mando.Terminado;
                });
                Assert.Contains("WRONG POSITION", lcd);
                Assert.Equal(new[] { "PLAYER1 TURN", "PAUSE ", "PLAYER2 TURN", "PAUSE ", "PLAYER1 TURN", "MOVING UNIT", "WRONG POSITION", "UNIT MOVED" }, lcd.Take(8));
                // Unidades de Player1 rendidas: quedan las cinco de Player2 y la del (7,4) con el
                // daño a distancia de la formula (AtaqueDIS 4, Blindaje 2).
                List<Unidad> quedan = LaBatalla(j).Unidades;
                Assert.Equal(5, quedan.Count);
                // Integer division counts the charge in steps of 150. A charge of 300 gives 2 × 40
                // − 16 = 64, then times 1.5 gives 96 because 300 exceeds 190. A charge of 100
                // gives −16, which is raised to 5.
                int esperado = (carga / 150) * 40 - 16;
                if (esperado < 5) esperado = 5;
                if (carga > 190) esperado = (int)(esperado * 1.5f);
                Assert.Equal(100 - esperado, quedan.Single(u => u.PosicionBAT == new Vector2(7, 4)).Vida);
                Assert.Equal("PLAYER2 VICTORY", lcd.Last());
                Assert.Equal("creditos", j.Estado);
            });
        }

        [Fact]
        public void BatallaCPU_LaCPUMueveAtacaYDevuelveElTurno()
        {
            Juego.EnSuProceso(this, () =>
            {
                Batalla b = null;
                // Start and A hand the turn to the CPU. The check waits for the script to end and
                // for the battle to return to movLibre, allowing up to 60 seconds for the CPU's
                // turn.
                Juego j = Juego.Jugar(ContraCPU + "1000 1 Start\n300 1 A\n", 60, x =>
                {
                    if (EstadoCreador(x) != "luchando" || !x.Mando.Terminado)
                        return false;
                    b = LaBatalla(x);
                    return b.Estado == Batalla.EstadoBatalla.movLibre;
                });
                Assert.Equal("Player1", ((Jugador)Juego.Campo(b, "jugadorActual")).Nombre);
                // Every CPU ship must have moved to a column below 7, and the human ships must
                // together hold under 500 life.
                Assert.All(b.Unidades.Where(u => u.Propietario.Tipo == Jugador.TipoJugador.xbox), u => Assert.True(u.PosicionBAT.X < 7));
                Assert.True(b.Unidades.Where(u => u.Propietario.Tipo == Jugador.TipoJugador.humano).Sum(u => u.Vida) < 500);
            });
        }

        [Fact]
        public void FinContraCPU_RendirseDaLaVictoriaALaCPUYStartLlevaALosCreditos()
        {
            Juego.EnSuProceso(this, () =>
            {
                // Start pauses, Back surrenders, and the last Start goes from the result to the
                // credits.
                Juego j = Juego.Jugar(ContraCPU + "1000 1 Start\n300 1 Back\n1000 1 Start\n", 20, x => x.Mando.Terminado);
                Batalla b = LaBatalla(j);
                Assert.Equal(Batalla.EstadoBatalla.finalizada, b.Estado);
                Assert.All(b.Unidades, u => Assert.Equal("CPU", u.Propietario.Nombre));
                Assert.Equal("CPU VICTORY", Juego.Campo(b, "textoLCD"));
                Assert.Equal("creditos", j.Estado);
            });
        }
    }
}
