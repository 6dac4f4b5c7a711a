/*
 * Plays the screens around a game: the intro, the title, the main menu whose entries wrap, the
 * help pages and the credits. Each test runs in a child process and plays Game1 from a script.
 * Several tests record each change of one private field per frame, so the whole sequence of states
 * can be asserted. AlMenu supplies the opening that reaches the main menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using MARVELOUS_GALAXY;
using Xunit;

namespace MARVELOUSGALAXY.Tests
{
    /// <summary>
    /// Intro, titulo, menu principal, ayuda y creditos, jugados con los mandos virtuales.
    /// </summary>
    public class FrontalTests
    {
        /// <summary>
        /// Salta la intro al logo y pulsa Start en el titulo con el mando dado.
        /// </summary>
        static string AlMenu(int mando = 1)
        {
            // Pad 3's A skips the intro, as any button on any pad does. 4000 ms later the given
            // pad presses Start on the title, which makes it the pad that drives the menus.
            return "500 3 A\n4000 " + mando + " Start\n";
        }

        [Fact]
        public void EjemploDelReadme_PasaPorFightNowYSalePorElMenu()
        {
            Juego.EnSuProceso(this, () =>
            {
                // Indentation and the leading empty line do not matter, because each line is split
                // on whitespace and empty lines are skipped. No check is given, so the game runs
                // until it quits or 30 seconds pass.
                Juego j = Juego.Jugar(AlMenu() + @"
    1000 1 DPadRight
    500 1 DPadRight
    500 1 A
    1000 1 DPadDown
    500 1 A
    1000 1 Back
    1000 1 DPadRight
    500 1 A", 30);
                // True only if the game quit by itself before the 30-second limit, through the
                // last DPadRight and A.
                Assert.True(j.Salio);
                Assert.Equal(new[] { "intro", "titulo", "menuPrincipal", "batalla", "menuPrincipal" }, j.Estados);
            });
        }

        [Fact]
        public void Intro_SinPulsarNada_PasaPorTodasSusEscenasYAcabaEnElTituloConMusica()
        {
            Juego.EnSuProceso(this, () =>
            {
                List<Intro.EstadoIntro> escenas = new List<Intro.EstadoIntro>();
                bool musica = false;
                // The empty script presses nothing. The check stops on the first title frame and
                // notes whether the song held in Game1's creditosMusica is playing.
                Juego.Jugar("", 60, j =>
                {
                    Intro.EstadoIntro e = (Intro.EstadoIntro)j["introduccion.Estado"];
                    if (escenas.Count == 0 || escenas[escenas.Count - 1] != e)
                        escenas.Add(e);
                    if (j.Estado == "titulo")
                    {
                        musica = MediaPlayer.State == MediaState.Playing && MediaPlayer.Queue.ActiveSong == j["creditosMusica"];
                        return true;
                    }
                    return false;
                });
                // Enum.GetValues lists the members in value order, so every intro scene must
                // appear once, in that order.
                Assert.Equal(Enum.GetValues(typeof(Intro.EstadoIntro)).Cast<Intro.EstadoIntro>(), escenas);
                Assert.True(musica);
            });
        }

        [Fact]
        public void Intro_UnBotonEnCualquierMando_SaltaAlLogo()
        {
            Juego.EnSuProceso(this, () =>
            {
                List<Intro.EstadoIntro> escenas = new List<Intro.EstadoIntro>();
                Juego j = Juego.Jugar("500 4 Y", 10, x =>
                {
                    Intro.EstadoIntro e = (Intro.EstadoIntro)x["introduccion.Estado"];
                    if (escenas.Count == 0 || escenas[escenas.Count - 1] != e)
                        escenas.Add(e);
                    return x.Estado == "titulo";
                });
                Assert.Equal(new[] { Intro.EstadoIntro.frase1, Intro.EstadoIntro.logodarix, Intro.EstadoIntro.terminado }, escenas);
                // Frames count Juego updates. At the 60 per second that the time limit also
                // assumes, 150 to 240 frames is 2.5 to 4 seconds.
                Assert.InRange(j.Frame, 150, 240);
            });
        }

        [Fact]
        public void Titulo_StartEnElMandoDos_EseMandoLlevaLosMenusYParaLaMusica()
        {
            Juego.EnSuProceso(this, () =>
            {
                MediaState musica = MediaState.Playing;
                // Pad 1's DPadRight must be ignored because pad 2 took the menus at the title.
                // Only pad 2's DPadRight moves from singlePlayer to multiPlayer.
                Juego j = Juego.Jugar(AlMenu(2) + "500 1 DPadRight\n500 2 DPadRight\n", 10, x =>
                {
                    // Sampled only until it reads something other than Playing, so the first menu
                    // frames decide the result.
                    if (x.Estado == "menuPrincipal" && musica == MediaState.Playing)
                        musica = MediaPlayer.State;
                    return x.Mando.Terminado;
                });
                Assert.Equal(MediaState.Stopped, musica);
                Assert.Equal(PlayerIndex.Two, j["playerIndexJ1"]);
                Assert.Equal("multiPlayer", j["menuPrincipal.estadoMenuPrincipal"].ToString());
            });
        }

        [Fact]
        public void Menu_IzquierdaYDerechaDanLaVueltaYSoloCuentaLaPulsacion()
        {
            Juego.EnSuProceso(this, () =>
            {
                List<string> entradas = new List<string>();
                // DPadLeft wraps from singlePlayer to returnXbox, and two stick pushes reach
                // multiPlayer. A DPadRight held for 1000 ms moves only once, to fightNow. Two more
                // presses wrap through returnXbox to singlePlayer, and DPadLeft wraps back.
                Juego.Jugar(AlMenu() + @"
    500 1 DPadLeft
    500 1 LeftThumbstickRight
    500 1 LeftThumbstickRight
    500 1 DPadRight 1000
    1500 1 DPadRight
    500 1 DPadRight
    500 1 DPadLeft", 20, x =>
                {
                    string e = x["menuPrincipal.estadoMenuPrincipal"].ToString();
                    if (x.Estado == "menuPrincipal" && (entradas.Count == 0 || entradas[entradas.Count - 1] != e))
                        entradas.Add(e);
                    return x.Mando.Terminado;
                });
                Assert.Equal(new[] { "singlePlayer", "returnXbox", "singlePlayer", "multiPlayer", "fightNow", "returnXbox", "singlePlayer", "returnXbox" }, entradas);
            });
        }

        [Fact]
        public void Menu_StartAbreLaEntradaMarcada()
        {
            Juego.EnSuProceso(this, () =>
            {
                // One DPadRight marks multiPlayer, and Start opens it into the jugadores state.
                Juego j = Juego.Jugar(AlMenu() + "1000 1 DPadRight\n500 1 Start\n", 10, x => x.Mando.Terminado);
                Assert.Equal("jugadores", j.Estado);
            });
        }

        [Fact]
        public void Ayuda_RBYLBPasanLasTresPaginasDandoLaVueltaYBVuelve()
        {
            Juego.EnSuProceso(this, () =>
            {
                List<string> paginas = new List<string>();
                // Y opens help. Three RightShoulder presses go man1, man2, man3 and wrap to man1,
                // LeftShoulder wraps back to man3, and B returns to the menu.
                Juego j = Juego.Jugar(AlMenu() + @"
    1000 1 Y
    500 1 RightShoulder
    500 1 RightShoulder
    500 1 RightShoulder
    500 1 LeftShoulder
    500 1 B", 20, x =>
                {
                    string p = x["ayuda.estadoMenu"].ToString();
                    if (x.Estado == "ayuda" && (paginas.Count == 0 || paginas[paginas.Count - 1] != p))
                        paginas.Add(p);
                    return x.Mando.Terminado;
                });
                Assert.Equal(new[] { "man1", "man2", "man3", "man1", "man3" }, paginas);
                Assert.Equal(new[] { "intro", "titulo", "menuPrincipal", "ayuda", "menuPrincipal" }, j.Estados);
            });
        }

        [Fact]
        public void Creditos_TrasUnaBatallaConMusicaYBVuelveAlMenu()
        {
            Juego.EnSuProceso(this, () =>
            {
                // Set by plain assignment, not |=, so the last frame spent in creditos decides.
                bool musica = false;
                // Fight Now contra la CPU, las dos flotas confirmadas con Start, pausa y rendicion.
                Juego j = Juego.Jugar(AlMenu() + @"
    1000 1 DPadRight
    500 1 DPadRight
    500 1 A
    500 1 DPadDown
    500 1 A
    500 1 Start
    500 1 RightShoulder
    500 1 Start
    1000 1 Start
    500 1 Back
    1000 1 A
    1000 1 B", 30, x =>
                {
                    if (x.Estado == "creditos")
                        musica = MediaPlayer.State == MediaState.Playing && MediaPlayer.Queue.ActiveSong == x["creditosMusica"];
                    return x.Mando.Terminado;
                });
                Assert.Equal(new[] { "intro", "titulo", "menuPrincipal", "batalla", "creditos", "menuPrincipal" }, j.Estados);
                Assert.True(musica);
            });
        }
    }
}
