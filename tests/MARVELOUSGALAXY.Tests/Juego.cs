using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using MARVELOUS_GALAXY;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MARVELOUSGALAXY.Tests
{
    /// <summary>
    /// Juega una partida real de Game1 con los mandos virtuales y un guion; en cada frame apunta
    /// los estados por los que pasa el juego y llama a la comprobacion del test.
    /// </summary>
    class Juego : GameComponent
    {
        /// <summary>
        /// MonoGame no arranca un segundo Game en el mismo proceso (el GLX de Mesa cae al abrir de
        /// nuevo la pantalla), asi que cada test que juega corre su cuerpo en un proceso hijo de
        /// este ensamblado, y falla con la salida del hijo si el hijo falla.
        /// </summary>
        public static void EnSuProceso(object prueba, Action cuerpo, [CallerMemberName] string metodo = null)
        {
            string nombre = prueba.GetType().FullName + "." + metodo;
            if (Environment.GetEnvironmentVariable("PRUEBA_HIJA") == nombre)
            {
                cuerpo();
                return;
            }
            ProcessStartInfo psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            psi.ArgumentList.Add(typeof(Juego).Assembly.Location);
            psi.Environment["PRUEBA_HIJA"] = nombre;
            using (Process p = Process.Start(psi))
            {
                var error = p.StandardError.ReadToEndAsync();
                string salida = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, salida + error.Result);
            }
        }

        /// <summary>
        /// Entrada del proceso hijo: invoca el test nombrado en PRUEBA_HIJA.
        /// </summary>
        static int Main()
        {
            string nombre = Environment.GetEnvironmentVariable("PRUEBA_HIJA");
            int punto = nombre.LastIndexOf('.');
            Type tipo = typeof(Juego).Assembly.GetType(nombre.Substring(0, punto));
            try
            {
                tipo.GetMethod(nombre.Substring(punto + 1)).Invoke(Activator.CreateInstance(tipo), null);
                return 0;
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
                return 1;
            }
        }

        public readonly Game1 Game1;
        public readonly MandoVirtual.MandoVirtual Mando;
        public readonly List<string> Estados = new List<string>();
        public int Frame;
        int limite;
        Func<Juego, bool> alFrame;

        Juego(Game1 g, string guion, int segundos, Func<Juego, bool> frame) : base(g)
        {
            Game1 = g;
            Mando = new MandoVirtual.MandoVirtual(g, guion.Split('\n'));
            limite = segundos * 60;
            alFrame = frame;
        }

        /// <summary>
        /// Corre el juego hasta que sale por si mismo, la comprobacion devuelve true o pasa el
        /// limite de tiempo de juego. Devuelve si salio por si mismo.
        /// </summary>
        public static Juego Jugar(string guion, int segundos, Func<Juego, bool> alFrame = null)
        {
            Game1 g = new Game1();
            Juego j = new Juego(g, guion, segundos, alFrame);
            g.Components.Add(j.Mando);
            g.Components.Add(j);
            g.Run();
            g.Dispose();
            return j;
        }

        public bool Salio { get { return Frame < limite && !parado; } }
        bool parado;

        public string Estado { get { return Campo(Game1, "estadoJuego").ToString(); } }

        public static object Campo(object o, string nombre)
        {
            return o.GetType().GetField(nombre, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public object this[string ruta]
        {
            get
            {
                object o = Game1;
                foreach (string n in ruta.Split('.'))
                    o = Campo(o, n);
                return o;
            }
        }

        public override void Update(GameTime gameTime)
        {
            Frame++;
            string e = Estado;
            if (Estados.Count == 0 || Estados[Estados.Count - 1] != e)
                Estados.Add(e);
            if (Frame >= limite || (alFrame != null && alFrame(this)))
            {
                parado = true;
                Game.Exit();
            }
        }
    }
}
