// STAND-IN for the Xbox 360 pad, which these machines lack: four SDL virtual game controllers,
// attached in-process through the SDL2 library that MonoGame already loads, pressed from a script.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;

namespace MandoVirtual
{
    /// <summary>
    /// Componente que pulsa los botones de cuatro mandos virtuales segun un guion, un paso por
    /// linea: "espera_ms mando(1-4) boton [pulsacion_ms]"; # empieza un comentario. Los botones
    /// llevan los nombres de Buttons de XNA; los de stick y gatillo mueven su eje.
    /// </summary>
    public class MandoVirtual : GameComponent
    {
        const string SDL = "libSDL2-2.0.so.0";
        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int tipo, int ejes, int botones, int crucetas);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int indice);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr mando, int boton, byte valor);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr mando, int eje, short valor);
        [DllImport(SDL)] static extern void SDL_JoystickUpdate();

        /// <summary>
        /// Boton de SDL (a,b,x,y,back,guide,start,leftstick,rightstick,leftshoulder,rightshoulder,
        /// dpup,dpdown,dpleft,dpright = 0..14) o eje con su valor (leftx,lefty,rightx,righty,
        /// lefttrigger,righttrigger = 0..5; y positiva hacia abajo).
        /// </summary>
        static readonly Dictionary<string, (int boton, int eje, short valor)> controles = new Dictionary<string, (int, int, short)>(StringComparer.OrdinalIgnoreCase)
        {
            { "A", (0, -1, 0) }, { "B", (1, -1, 0) }, { "X", (2, -1, 0) }, { "Y", (3, -1, 0) },
            { "Back", (4, -1, 0) }, { "Start", (6, -1, 0) },
            { "LeftShoulder", (9, -1, 0) }, { "RightShoulder", (10, -1, 0) },
            { "DPadUp", (11, -1, 0) }, { "DPadDown", (12, -1, 0) }, { "DPadLeft", (13, -1, 0) }, { "DPadRight", (14, -1, 0) },
            { "LeftThumbstickLeft", (-1, 0, -32768) }, { "LeftThumbstickRight", (-1, 0, 32767) },
            { "LeftThumbstickUp", (-1, 1, -32768) }, { "LeftThumbstickDown", (-1, 1, 32767) },
            { "RightThumbstickLeft", (-1, 2, -32768) }, { "RightThumbstickRight", (-1, 2, 32767) },
            { "RightThumbstickUp", (-1, 3, -32768) }, { "RightThumbstickDown", (-1, 3, 32767) },
            { "LeftTrigger", (-1, 4, 32767) }, { "RightTrigger", (-1, 5, 32767) },
        };

        IntPtr[] mandos = new IntPtr[4];
        List<(int espera, int mando, string boton, int pulsacion)> pasos = new List<(int, int, string, int)>();
        List<(double hora, int mando, string boton)> sueltas = new List<(double, int, string)>();
        int siguiente;
        double reloj, ultimoPaso;

        /// <summary>
        /// Cierto cuando el guion se ha pulsado entero y todos los botones estan sueltos.
        /// </summary>
        public bool Terminado { get { return siguiente == pasos.Count && sueltas.Count == 0; } }

        public MandoVirtual(Game game, IEnumerable<string> guion) : base(game)
        {
            // Tras el constructor de Game SDL ya esta iniciado; MonoGame ve los cuatro como los
            // mandos One a Four cuando procesa sus eventos de conexion.
            for (int i = 0; i < 4; i++)
            {
                mandos[i] = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            }
            foreach (string linea in guion)
            {
                string[] p = linea.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 0)
                    continue;
                if (p.Length < 3 || !controles.ContainsKey(p[2]))
                    throw new FormatException("Paso no valido: " + linea);
                pasos.Add((int.Parse(p[0], CultureInfo.InvariantCulture), int.Parse(p[1], CultureInfo.InvariantCulture) - 1, p[2],
                    p.Length > 3 ? int.Parse(p[3], CultureInfo.InvariantCulture) : 100));
            }
        }

        void Poner(int mando, string boton, bool pulsado)
        {
            var c = controles[boton];
            if (c.boton >= 0)
                SDL_JoystickSetVirtualButton(mandos[mando], c.boton, (byte)(pulsado ? 1 : 0));
            else
                SDL_JoystickSetVirtualAxis(mandos[mando], c.eje, pulsado ? c.valor : (short)0);
            SDL_JoystickUpdate();
        }

        /// <summary>
        /// Cuenta el tiempo de juego: suelta los botones cuya pulsacion ha acabado y pulsa los pasos
        /// cuya espera desde el paso anterior ha pasado. El juego lo ve en el Update siguiente.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            reloj += gameTime.ElapsedGameTime.TotalMilliseconds;
            for (int i = sueltas.Count - 1; i >= 0; i--)
            {
                if (reloj >= sueltas[i].hora)
                {
                    Poner(sueltas[i].mando, sueltas[i].boton, false);
                    sueltas.RemoveAt(i);
                }
            }
            while (siguiente < pasos.Count && reloj >= ultimoPaso + pasos[siguiente].espera)
            {
                var paso = pasos[siguiente++];
                ultimoPaso += paso.espera;
                Poner(paso.mando, paso.boton, true);
                sueltas.Add((ultimoPaso + paso.pulsacion, paso.mando, paso.boton));
            }
        }
    }
}
