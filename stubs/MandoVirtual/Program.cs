// STAND-IN start for the pad: runs the game as Program.Main does, with the virtual pads plugged in.
using System;
using System.IO;
using MARVELOUS_GALAXY;

namespace MandoVirtual
{
    static class Program
    {
        /// <summary>
        /// El guion se lee del fichero del argumento o, sin argumento, de la entrada estandar.
        /// </summary>
        static void Main(string[] args)
        {
            string[] guion = args.Length > 0 ? File.ReadAllLines(args[0]) : Console.In.ReadToEnd().Split('\n');
            using (Game1 game = new Game1())
            {
                game.Components.Add(new MandoVirtual(game, guion));
                game.Run();
            }
        }
    }
}
