/*
 * Drives a live Batalla through its Update loop with fixed frames and checks the results against
 * expected numbers. ConBatalla builds the battle and hands each test an attack function. That
 * function writes private fields by reflection to force a resolved attack, then returns the life
 * the target lost. The other tests move units on the private board or step a lone DisparoBatalla
 * until it reports it has finished.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using EngineEspacio;
using Xunit;

namespace MARVELOUSGALAXY.Tests
{
    /// <summary>
    /// Reglas de Batalla sobre una batalla de uno contra uno creada con los recursos del juego en
    /// marcha: la formula de daño, la destruccion y el fin de la batalla.
    /// </summary>
    public class ReglasBatallaTests
    {
        /// <summary>
        /// Writes a private instance field by name. A misspelt name makes GetField return null, so
        /// SetValue throws instead of silently doing nothing.
        /// </summary>
        static void Poner(object o, string campo, object valor)
        {
            o.GetType().GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, valor);
        }

        /// <summary>
        /// One 16 ms frame with zero total time, used for every Update so each step advances the
        /// same amount.
        /// </summary>
        static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));

        /// <summary>
        /// Atacante y blanco NAVE1 (AtaqueDIS 4, AtaqueCAC 4, Blindaje 2); el ataque se resuelve en
        /// la fase de explosion de la animacion, como tras un disparo o un golpe.
        /// </summary>
        static void ConBatalla(Action<Batalla, Unidad, Func<Batalla.Arma, int, int>> prueba)
        {
            Juego.Jugar("", 10, j =>
            {
                GestorRecursos gr = (GestorRecursos)j["gestorRecursos"];
                Batalla b = new Batalla(j.Game1, gr);
                Jugador a = new Jugador("A", PlayerIndex.One, Color.Red, Jugador.TipoJugador.humano);
                Jugador d = new Jugador("D", PlayerIndex.Two, Color.Blue, Jugador.TipoJugador.humano);
                Unidad ua = Unidad.ObtenerTipoBase(gr, Unidad.TipoUnidad.NAVE1, a);
                Unidad ud = Unidad.ObtenerTipoBase(gr, Unidad.TipoUnidad.NAVE1, d);
                b.Inicializar(new List<Jugador> { a, d }, new List<Unidad> { ua, ud }, 0);
                prueba(b, ud, (arma, carga) =>
                {
                    // Life is read before the attack so the return value is exactly what this one
                    // Update removed.
                    int vida = ud.Vida;
                    // These fields put the battle straight into the explosion phase of an attack
                    // animation between ua and ud, so the next Update resolves the hit with the
                    // given weapon and charge.
                    Poner(b, "unidadActual", ua);
                    Poner(b, "unidadEnemiga", ud);
                    Poner(b, "tipoArma", arma);
                    Poner(b, "cargaArma", carga);
                    Poner(b, "tipoAnimacion", Batalla.Animacion.explosion);
                    Poner(b, "estadoBatalla", Batalla.EstadoBatalla.animacion);
                    b.Update(frame);
                    return vida - ud.Vida;
                });
                return true;
            });
        }

        [Fact]
        public void Daño_PlenoPorEncimaDelUmbralSueloPorDebajoYBonoEnLoAltoDeLaCarga()
        {
            Juego.EnSuProceso(this, () => ConBatalla((b, blanco, atacar) =>
            {
                // The target's life is never reset between these three calls, so they spend 30 +
                // 10 + 45 = 85 of the 100 the test assumes it starts with.
                Assert.Equal(30, atacar(Batalla.Arma.cuerpo, 150));
                Assert.Equal(10, atacar(Batalla.Arma.cuerpo, 100));
                Assert.Equal(45, atacar(Batalla.Arma.cuerpo, 200));
                // After the close-range hits only 15 life would remain, so life is refilled to
                // keep the 24 + 5 + 36 = 65 of the ranged hits from being capped.
                blanco.Vida = 100;
                Assert.Equal(24, atacar(Batalla.Arma.distancia, 160));
                Assert.Equal(5, atacar(Batalla.Arma.distancia, 120));
                Assert.Equal(36, atacar(Batalla.Arma.distancia, 195));
            }));
        }

        [Fact]
        public void IA_JuntoASuBlancoGolpeaConElDañoCuerpoACuerpo()
        {
            Juego.EnSuProceso(this, () => Juego.Jugar("", 10, j =>
            {
                GestorRecursos gr = (GestorRecursos)j["gestorRecursos"];
                Batalla b = new Batalla(j.Game1, gr);
                Jugador cpu = new Jugador("CPU", PlayerIndex.Two, Color.Blue, Jugador.TipoJugador.xbox);
                Jugador h = new Jugador("H", PlayerIndex.One, Color.Red, Jugador.TipoJugador.humano);
                Unidad uc = Unidad.ObtenerTipoBase(gr, Unidad.TipoUnidad.NAVE1, cpu);
                Unidad uh = Unidad.ObtenerTipoBase(gr, Unidad.TipoUnidad.NAVE1, h);
                b.Inicializar(new List<Jugador> { cpu, h }, new List<Unidad> { uc, uh }, 0);
                // La nave humana, junto a la de la CPU, que empieza.
                Batalla.EstadoCasillaBatalla[,] tablero = (Batalla.EstadoCasillaBatalla[,])Juego.Campo(b, "tablero");
                // The old cell is freed before the move and the new one marked after, so the board
                // and PosicionBAT agree. The human ship ends one cell along X from the CPU ship.
                tablero[(int)uh.PosicionBAT.X, (int)uh.PosicionBAT.Y] = Batalla.EstadoCasillaBatalla.libre;
                uh.PosicionBAT = uc.PosicionBAT + Vector2.UnitX;
                tablero[(int)uh.PosicionBAT.X, (int)uh.PosicionBAT.Y] = Batalla.EstadoCasillaBatalla.unidad;
                // Runs at most 3000 frames and stops at the first damage, so a CPU that never
                // attacks fails the assertion instead of hanging.
                for (int i = 0; i < 3000 && uh.Vida == 100; i++)
                    b.Update(frame);
                // Cuerpo a cuerpo (AtaqueCAC 4, Blindaje 2): 10, 30 o 45; a distancia serian 5, 24 o 36.
                Assert.Contains(100 - uh.Vida, new[] { 10, 30, 45 });
                return true;
            }));
        }

        [Fact]
        public void Disparo_UnPasoMasLargoQueLaVentanaDeAjusteNoPasaDeLargoYAcaba()
        {
            DisparoBatalla d = new DisparoBatalla(null, null, Vector2.Zero, new Vector2(7, 0), Vector2.Zero, 1);
            // Pasos de 40 ms: 0.56 casillas, que caen a 0.28 de la meta por cada lado.
            GameTime lento = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(40));
            // Caps the loop at 100 updates so a shot that keeps overshooting its target fails the
            // test rather than looping forever.
            for (int i = 0; i < 100 && !d.DisparoAcabat; i++)
                d.Update(lento);
            Assert.True(d.DisparoAcabat);
        }

        [Fact]
        public void Destruccion_LaUnidadDejaElTableroYSinEnemigosLaBatallaAcaba()
        {
            Juego.EnSuProceso(this, () => ConBatalla((b, blanco, atacar) =>
            {
                // A life of 20 is below the 30 a charge of 150 deals up close, so the assertion
                // that follows also checks that life stops at 0.
                blanco.Vida = 20;
                atacar(Batalla.Arma.cuerpo, 150);
                Assert.Equal(0, blanco.Vida);
                // Gives the destruction up to 600 frames to remove the unit from Unidades.
                for (int i = 0; i < 600 && b.Unidades.Contains(blanco); i++)
                    b.Update(frame);
                Assert.DoesNotContain(blanco, b.Unidades);
                Batalla.EstadoCasillaBatalla[,] tablero = (Batalla.EstadoCasillaBatalla[,])Juego.Campo(b, "tablero");
                // The test expects the cell at 7,3 on the board to be cleared once the unit is
                // gone.
                Assert.Equal(Batalla.EstadoCasillaBatalla.libre, tablero[7, 3]);
                Assert.Equal(Batalla.EstadoBatalla.movLibre, b.Estado);
                // Only the Update after movLibre notices there are no enemies left and ends the
                // battle.
                b.Update(frame);
                Assert.Equal(Batalla.EstadoBatalla.finalizada, b.Estado);
            }));
        }
    }
}
