using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EngineEspacio;

namespace MARVELOUS_GALAXY
{
    #region Crear Jugadores
    //Clase que es la encargada de crear la cantidad de jugadores que sea necesaria y que devuelve una List Jugador en el caso
    //de que se cumplan las condiciones necesarias
    class CrearJugadores
    {
        public enum EstadoCreador
        {
            pulsarStart,            //Muestra las imagenes de pulsar start dependiendo del jugador que haya pulsado y espera la pulsacion
            menu,//Permite mostrar el menu con el que los jugadores que esten presentes podran estar preparados o no
            volver,                 //Vuelve a la pantalla del menú principal
            mapa                    //La selección ha finalizado y los jugadores pasan a elegir el mapa donde jugaran
        }

        //Declaracion de variables
        Jugador jugador1, jugador2,jugador3,jugador4;
        public List<Jugador> jugadores;
        GamePadState pad1, pad2, pad3, pad4;
        Texture2D pulsastart2, pulsastart3, pulsastart4, fondo, mando1, mando2, mando3, mando4, ready;
        public EstadoCreador Estado;

        //Constructora de la clase
        public CrearJugadores(Game game)
        {
            //carga de texturas
            pulsastart2 = game.Content.Load<Texture2D>("Pantallas/ElegirJugador/pulsa2");
            pulsastart3 = game.Content.Load<Texture2D>("Pantallas/ElegirJugador/pulsa3");
            pulsastart4 = game.Content.Load<Texture2D>("Pantallas/ElegirJugador/pulsa4");
            fondo = game.Content.Load<Texture2D>("Pantallas/ElegirJugador/fondo");
            mando1 = game.Content.Load<Texture2D>("Pantallas/ElegirJugador/mando1");
            mando2 = game.Content.Load<Texture2D>("Pantallas/ElegirJugador/mando2");
            mando3 = game.Content.Load<Texture2D>("Pantallas/ElegirJugador/mando3");
            mando4 = game.Content.Load<Texture2D>("Pantallas/ElegirJugador/mando4");
            ready = game.Content.Load<Texture2D>("Pantallas/ElegirJugador/ready");
        }

        /// <summary>
        /// Must be called before Update or Draw, since both read jugador1. It clears the other
        /// three slots, so the screen can be entered again with a fresh set of players.
        /// </summary>
        public void Inicializar(PlayerIndex p1)
        {
            //Al inicializar indicamos quien es el jugador que ha entrado en la intro
            jugador1 = new Jugador("Player 1",p1, new Color(253, 46, 65),Jugador.TipoJugador.humano);
            jugador2 = null;
            jugador3 = null;
            jugador4 = null;
            //Guardamos el estado inicial de los pads
            pad1 = GamePad.GetState(PlayerIndex.One);
            pad2 = GamePad.GetState(PlayerIndex.Two);
            pad3 = GamePad.GetState(PlayerIndex.Three);
            pad4 = GamePad.GetState(PlayerIndex.Four);

            Estado = EstadoCreador.pulsarStart;//Iniciamos la orden de pulsar start a todos los jugadores   
        }

        public void Update(GameTime gameTime)
        {
            switch (Estado)
            {
                case EstadoCreador.pulsarStart://Orden para que los jugadores pulsen start
                    bool salir = true;
                    PlayerIndex player = PlayerIndex.One;
                    // A press counts only on the frame the button goes from up in the stored state
                    // to down now. Holding it does not repeat.
                    if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.Start) && pad1.IsButtonUp(Buttons.Start))
                    {
                        player = PlayerIndex.One;
                        salir = false;
                    }
                    // If several pads press Start in the same frame, the last match wins, so a
                    // higher index overrides a lower one. Only one player joins per frame.
                    if (GamePad.GetState(PlayerIndex.Two).IsButtonDown(Buttons.Start) && pad2.IsButtonUp(Buttons.Start))
                    {
                        player = PlayerIndex.Two;
                        salir = false;
                    }
                    if (GamePad.GetState(PlayerIndex.Three).IsButtonDown(Buttons.Start) && pad3.IsButtonUp(Buttons.Start))
                    {
                        player = PlayerIndex.Three;
                        salir = false;
                    }
                    if (GamePad.GetState(PlayerIndex.Four).IsButtonDown(Buttons.Start) && pad4.IsButtonUp(Buttons.Start))
                    {
                        player = PlayerIndex.Four;
                        salir = false;
                    }
                    // A pad that already has a player does not join again.
                    if (jugador1.IndiceJugador == player || (jugador2 != null && jugador2.IndiceJugador == player) || (jugador3 != null && jugador3.IndiceJugador == player))
                    {
                        salir = true;
                    }
                    //Una vez se haya pulsado crea un Jugador haciendo comprobaciones si quedan huecos disponibles y actualiza la
                    //varibel estado para que cambie a estado de menú
                    if (!salir)
                    {
                        // Slots fill in order 2, 3, 4, and each join moves to the menu. When all
                        // slots are full a press does nothing.
                        if (jugador2 == null)
                        {
                            jugador2 = new Jugador("Player 2",player, new Color(178, 227, 241),Jugador.TipoJugador.humano);
                            Estado = EstadoCreador.menu;
                            // The states are stored again so that the Start that caused the join
                            // is not seen as a new press in the menu.
                            pad1 = GamePad.GetState(PlayerIndex.One);
                            pad2 = GamePad.GetState(PlayerIndex.Two);
                            pad3 = GamePad.GetState(PlayerIndex.Three);
                            pad4 = GamePad.GetState(PlayerIndex.Four);
                        }
                        else if (jugador3 == null)
                        {
                            jugador3 = new Jugador("Player 3",player, new Color(255, 237, 0),Jugador.TipoJugador.humano);
                            Estado = EstadoCreador.menu;
                            pad1 = GamePad.GetState(PlayerIndex.One);
                            pad2 = GamePad.GetState(PlayerIndex.Two);
                            pad3 = GamePad.GetState(PlayerIndex.Three);
                            pad4 = GamePad.GetState(PlayerIndex.Four);
                        }
                        else if (jugador4 == null)
                        {
                            jugador4 = new Jugador("Player 4",player, new Color(65, 166, 42),Jugador.TipoJugador.humano);
                            Estado = EstadoCreador.menu;
                            pad1 = GamePad.GetState(PlayerIndex.One);
                            pad2 = GamePad.GetState(PlayerIndex.Two);
                            pad3 = GamePad.GetState(PlayerIndex.Three);
                            pad4 = GamePad.GetState(PlayerIndex.Four);
                        }                        
                    }
                    break;
                case EstadoCreador.menu://Menú principal del creador
                    //Dependiendo del que haya dicho inicialmente que había activado la precarga del menu se controlaraán
                    //los botones de unas variables con los del otro pad, así solo el primer jugador
                    //podrá usar los botones Start, LB y B para decir que quieren jugar, retroceder o volver a la pantalla después
                    //de pulsar start
                    GamePadState pad = pad1;
                    // Only the pad of the player who opened the screen drives the menu. Its
                    // previous state is taken from the matching stored pad.
                    switch (jugador1.IndiceJugador)
                    {
                        case PlayerIndex.One:
                            pad = pad1;
                            break;
                        case PlayerIndex.Two:
                            pad = pad2;
                            break;
                        case PlayerIndex.Three:
                            pad = pad3;
                            break;
                        case PlayerIndex.Four:
                            pad = pad4;
                            break;
                    }
                        //Comprueba si el que tiene que pulsar ha pulsado Start
                    if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.Start) && pad.IsButtonUp(Buttons.Start))
                    {                        
                        //En caso de que lo haya hecho se crea la lista de jugadores y ponemos estadoCreador en estado de mapa
                        pad1 = GamePad.GetState(PlayerIndex.One);
                        pad2 = GamePad.GetState(PlayerIndex.Two);
                        pad3 = GamePad.GetState(PlayerIndex.Three);
                        pad4 = GamePad.GetState(PlayerIndex.Four);
                        // jugador2 is added without a check, because the menu is only reached
                        // after a join has filled slot 2. Players 3 and 4 are added only if they
                        // joined.
                        jugadores = new List<Jugador>();
                        jugadores.Add(jugador1);
                        jugadores.Add(jugador2);
                        if (jugador3 != null)
                            jugadores.Add(jugador3);
                        if (jugador4 != null)
                            jugadores.Add(jugador4);
                        // This screen does nothing further in mapa or volver. The caller reads
                        // Estado and jugadores from here.
                        Estado = EstadoCreador.mapa;
                    }
                    else if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.LeftShoulder) && pad.IsButtonUp(Buttons.LeftShoulder))
                    {
                        //En caso de que pulse LB retrocede los pasos necesarios
                        if (jugador4 == null)
                            Estado = EstadoCreador.pulsarStart;
                        pad1 = GamePad.GetState(PlayerIndex.One);
                        pad2 = GamePad.GetState(PlayerIndex.Two);
                        pad3 = GamePad.GetState(PlayerIndex.Three);
                        pad4 = GamePad.GetState(PlayerIndex.Four);
                    }
                    else if (GamePad.GetState(jugador1.IndiceJugador).IsButtonDown(Buttons.B) && pad.IsButtonUp(Buttons.B))
                    {
                        //En caso de que pulse B vuelve a la pantalla del menú principal
                        Estado = EstadoCreador.volver;
                        pad1 = GamePad.GetState(PlayerIndex.One);
                        pad2 = GamePad.GetState(PlayerIndex.Two);
                        pad3 = GamePad.GetState(PlayerIndex.Three);
                        pad4 = GamePad.GetState(PlayerIndex.Four);
                    }
                    else
                    {
                        //En caso de que no pulse nada actualiza los botones para que la próxima vez que intente pulsar algo
                        //le de tiempo a salir de la pantalla correspondiente
                        pad1 = GamePad.GetState(PlayerIndex.One);
                        pad2 = GamePad.GetState(PlayerIndex.Two);
                        pad3 = GamePad.GetState(PlayerIndex.Three);
                        pad4 = GamePad.GetState(PlayerIndex.Four);
                    }
                    break;
                // volver and mapa are end states handled by the caller. Nothing is read here.
                case EstadoCreador.volver:
                    {
                    }
                    break;
                case EstadoCreador.mapa:
                    {
                    }
                    break;

            }
            //Actualizamos al final del update el estado de los pads
            pad1 = GamePad.GetState(PlayerIndex.One);
            pad2 = GamePad.GetState(PlayerIndex.Two);
            pad3 = GamePad.GetState(PlayerIndex.Three);
            pad4 = GamePad.GetState(PlayerIndex.Four);
        }

        /// <summary>
        /// Requires Inicializar first, because jugador1 is always drawn. Each joined player gets a
        /// row showing their own pad number and a ready mark.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();

            spriteBatch.Draw(fondo, Vector2.Zero, Color.White);

            switch (jugador1.IndiceJugador)
            {
                case PlayerIndex.One:
                    spriteBatch.Draw(mando1, new Vector2(435, 220), Color.White);
                    break;
                case PlayerIndex.Two:
                    spriteBatch.Draw(mando2, new Vector2(435, 220), Color.White);
                    break;
                case PlayerIndex.Three:
                    spriteBatch.Draw(mando3, new Vector2(435, 220), Color.White);
                    break;
                case PlayerIndex.Four:
                    spriteBatch.Draw(mando4, new Vector2(435, 220), Color.White);
                    break;
            }

            spriteBatch.Draw(ready, new Vector2(600, 235), Color.White);

            if(jugador2 != null)
            {
                switch (jugador2.IndiceJugador)
                {
                    case PlayerIndex.One:
                        spriteBatch.Draw(mando1, new Vector2(435, 290), Color.White);
                        break;
                    case PlayerIndex.Two:
                        spriteBatch.Draw(mando2, new Vector2(435, 290), Color.White);
                        break;
                    case PlayerIndex.Three:
                        spriteBatch.Draw(mando3, new Vector2(435, 290), Color.White);
                        break;
                    case PlayerIndex.Four:
                        spriteBatch.Draw(mando4, new Vector2(435, 290), Color.White);
                        break;
                }

                spriteBatch.Draw(ready, new Vector2(600, 305), Color.White);
            }
            if (jugador3 != null)
            {
                switch (jugador3.IndiceJugador)
                {
                    case PlayerIndex.One:
                        spriteBatch.Draw(mando1, new Vector2(435, 365), Color.White);
                        break;
                    case PlayerIndex.Two:
                        spriteBatch.Draw(mando2, new Vector2(435, 365), Color.White);
                        break;
                    case PlayerIndex.Three:
                        spriteBatch.Draw(mando3, new Vector2(435, 365), Color.White);
                        break;
                    case PlayerIndex.Four:
                        spriteBatch.Draw(mando4, new Vector2(435, 365), Color.White);
                        break;
                }

                spriteBatch.Draw(ready, new Vector2(600, 380), Color.White);
            }
            if (jugador4 != null)
            {
                switch (jugador4.IndiceJugador)
                {
                    case PlayerIndex.One:
                        spriteBatch.Draw(mando1, new Vector2(435, 440), Color.White);
                        break;
                    case PlayerIndex.Two:
                        spriteBatch.Draw(mando2, new Vector2(435, 440), Color.White);
                        break;
                    case PlayerIndex.Three:
                        spriteBatch.Draw(mando3, new Vector2(435, 440), Color.White);
                        break;
                    case PlayerIndex.Four:
                        spriteBatch.Draw(mando4, new Vector2(435, 440), Color.White);
                        break;
                }

                spriteBatch.Draw(ready, new Vector2(600, 455), Color.White);
            }
            //Dibuja las texturas dependiendo de las condiciones del estado actual
            if (Estado == EstadoCreador.pulsarStart)
            {
                if (jugador2 == null)
                {
                    spriteBatch.Draw(pulsastart2, Vector2.Zero, Color.White);
                }
                else if (jugador3 == null)
                {
                    spriteBatch.Draw(pulsastart3, Vector2.Zero, Color.White);
                }
                else
                {
                    spriteBatch.Draw(pulsastart4, Vector2.Zero, Color.White);
                }
            }

            spriteBatch.End();
        }
    }
    #endregion
}
