/*
 * Checks GestorTurnos on its own, without a game. Turns rotate through the Jugadores list in
 * order, NumeroTurno grows when the rotation wraps to the first player, and a removed player is
 * skipped.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using EngineEspacio;
using Xunit;

namespace MARVELOUSGALAXY.Tests
{
    public class GestorTurnosTests
    {
        [Fact]
        public void PasarTurno_RotaEnOrdenCuentaLaVueltaYSaltaAlJugadorEliminado()
        {
            Jugador a = new Jugador("A", PlayerIndex.One, Color.Red, Jugador.TipoJugador.humano);
            Jugador b = new Jugador("B", PlayerIndex.Two, Color.Blue, Jugador.TipoJugador.humano);
            Jugador c = new Jugador("C", PlayerIndex.Three, Color.Green, Jugador.TipoJugador.humano);
            GestorTurnos g = new GestorTurnos();
            g.Jugadores = new List<Jugador> { a, b, c };
            Assert.Same(a, g.JugadorActual);
            g.PasarTurno();
            Assert.Same(b, g.JugadorActual);
            g.PasarTurno();
            Assert.Same(c, g.JugadorActual);
            // The round number stays 1 on the last player and becomes 2 only when the turn wraps
            // back to A.
            Assert.Equal(1, g.NumeroTurno);
            g.PasarTurno();
            Assert.Same(a, g.JugadorActual);
            Assert.Equal(2, g.NumeroTurno);
            // El jugador actual sale de la lista: el turno pasa al que seguia al anterior.
            g.PasarTurno();
            g.Jugadores.Remove(b);
            g.PasarTurno();
            Assert.Same(c, g.JugadorActual);
        }
    }
}
