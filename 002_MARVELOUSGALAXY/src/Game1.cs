/*
 * Runs the whole game as a state machine over EstadoJuego. Update advances only the active screen
 * and changes state on controller input, or when a sub-screen reports volver or terminado. Draw
 * renders the screen that matches the same state. The pad that presses Start on the title screen
 * becomes playerIndexJ1, and from then on only that pad drives the menus. Button presses are
 * detected as edges by comparing the live pad state against gamePad, which holds the previous
 * frame's snapshot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EngineEspacio;

namespace MARVELOUS_GALAXY
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Each value selects one branch in both Update and Draw, so a new state needs a case in
        /// each switch.
        /// </summary>
        public enum EstadoJuego { intro, titulo, menuPrincipal, ayuda, jugadores, partida, batalla, creditos }
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Current screen; it starts as intro once LoadContent has run.
        /// </summary>
        EstadoJuego estadoJuego;
        GestorRecursos gestorRecursos;
        /// <summary>
        /// Pad chosen on the title screen. Until a Start press is seen it keeps the enum default,
        /// PlayerIndex.One.
        /// </summary>
        PlayerIndex playerIndexJ1;
        /// <summary>
        /// Previous-frame state of playerIndexJ1, used for edge detection. It is refreshed at the
        /// end of the title, menu, credits and help branches. In the match, battle and
        /// player-creation states it is refreshed only when a match or battle reaches terminado.
        /// </summary>
        GamePadState gamePad;
        Titulo titulo;
        MenuPrincipal menuPrincipal;
        Ayuda ayuda;
        Intro introduccion;
        CreadorBatalla creadorBatalla;
        CreadorPartida creadorPartida;
        CrearJugadores creadorJugadores;
        Texture2D creditos;
        Song creditosMusica;
        public Game1()
            : base()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // Requests a 1280x720 back buffer; every full-screen texture is drawn at Vector2.Zero.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            introduccion = new Intro(this);
            titulo = new Titulo(this);
            // gestorRecursos must exist before the two creators that take it are built, and before
            // its sound resources are read below.
            gestorRecursos = new GestorRecursos(this);
            menuPrincipal = new MenuPrincipal(this);
            creadorBatalla = new CreadorBatalla(this, gestorRecursos);
            creadorPartida = new CreadorPartida(this, gestorRecursos);
            creadorJugadores = new CrearJugadores(this);
            ayuda = new Ayuda(this);

            creditos = Content.Load<Texture2D>("Pantallas/creditos");
            // The same song plays on the title screen and on the credits screen.
            creditosMusica = gestorRecursos.recursosSonido.Intro;
            
            estadoJuego = EstadoJuego.intro;
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {

            switch (estadoJuego)
            {
                case EstadoJuego.intro:
                    introduccion.Update(gameTime);
                    // When the intro reports terminado, the game moves to the title screen and
                    // starts the music.
                    if (introduccion.Estado == Intro.EstadoIntro.terminado)
                    {
                        estadoJuego = EstadoJuego.titulo;
                        MediaPlayer.Play(creditosMusica);
                    }
                    // This is a level check, not an edge check. Holding A, B, X or Y on any of the
                    // four pads sets the intro's state to logodarix on every frame it is held.
                    if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A) ||
                        GamePad.GetState(PlayerIndex.Two).IsButtonDown(Buttons.A) ||
                        GamePad.GetState(PlayerIndex.Three).IsButtonDown(Buttons.A) ||
                        GamePad.GetState(PlayerIndex.Four).IsButtonDown(Buttons.A) ||
                        GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.B) ||
                        GamePad.GetState(PlayerIndex.Two).IsButtonDown(Buttons.B) ||
                        GamePad.GetState(PlayerIndex.Three).IsButtonDown(Buttons.B) ||
                        GamePad.GetState(PlayerIndex.Four).IsButtonDown(Buttons.B) ||
                        GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.X) ||
                        GamePad.GetState(PlayerIndex.Two).IsButtonDown(Buttons.X) ||
                        GamePad.GetState(PlayerIndex.Three).IsButtonDown(Buttons.X) ||
                        GamePad.GetState(PlayerIndex.Four).IsButtonDown(Buttons.X) ||
                        GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.Y) ||
                        GamePad.GetState(PlayerIndex.Two).IsButtonDown(Buttons.Y) ||
                        GamePad.GetState(PlayerIndex.Three).IsButtonDown(Buttons.Y) ||
                        GamePad.GetState(PlayerIndex.Four).IsButtonDown(Buttons.Y))
                    {
                        introduccion.Estado = Intro.EstadoIntro.logodarix;
                    }
                    break;
                case EstadoJuego.titulo:
                    // The four checks are independent ifs. If several connected pads press Start
                    // on the same frame, the last matching one (Four before Three, and so on)
                    // becomes playerIndexJ1.
                    if (GamePad.GetState(PlayerIndex.One).Buttons.Start == ButtonState.Pressed && GamePad.GetState(PlayerIndex.One).IsConnected == true)
                    {
                        playerIndexJ1 = PlayerIndex.One;
                        estadoJuego = EstadoJuego.menuPrincipal;
                        MediaPlayer.Stop();
                    }
                    if (GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed && GamePad.GetState(PlayerIndex.Two).IsConnected == true)
                    {
                        playerIndexJ1 = PlayerIndex.Two;
                        estadoJuego = EstadoJuego.menuPrincipal;
                        MediaPlayer.Stop();
                    }
                    if (GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed && GamePad.GetState(PlayerIndex.Three).IsConnected == true)
                    {
                        playerIndexJ1 = PlayerIndex.Three;
                        estadoJuego = EstadoJuego.menuPrincipal;
                        MediaPlayer.Stop();
                    }
                    if (GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed && GamePad.GetState(PlayerIndex.Four).IsConnected == true)
                    {
                        playerIndexJ1 = PlayerIndex.Four;
                        estadoJuego = EstadoJuego.menuPrincipal;
                        MediaPlayer.Stop();
                    }
                    // This snapshot is taken every title frame. On the frame that opens the menu
                    // it already shows Start as down, so the same press cannot also confirm a menu
                    // option on the next frame.
                    gamePad = GamePad.GetState(playerIndexJ1);
                    break;
                case EstadoJuego.menuPrincipal:
                    // A newly pressed right on the D-pad or stick moves the highlight forward.
                    // Past returnXbox (3) it wraps to singlePlayer (0).
                    if ((GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.DPadRight) && gamePad.IsButtonUp(Buttons.DPadRight)) ||
                        (GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.LeftThumbstickRight) && gamePad.IsButtonUp(Buttons.LeftThumbstickRight)))
                    {
                        menuPrincipal.estadoMenuPrincipal++;
                        if ((int)menuPrincipal.estadoMenuPrincipal > 3)
                        {
                            menuPrincipal.estadoMenuPrincipal = MenuPrincipal.EstadoMenuPrincipal.singlePlayer;
                        }
                    }
                    // A newly pressed left moves back. singlePlayer (0) minus one gives -1, which
                    // wraps to returnXbox.
                    if ((GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.DPadLeft) && gamePad.IsButtonUp(Buttons.DPadLeft)) ||
                        (GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.LeftThumbstickLeft) && gamePad.IsButtonUp(Buttons.LeftThumbstickLeft)))
                    {
                        menuPrincipal.estadoMenuPrincipal--;
                        if ((int)menuPrincipal.estadoMenuPrincipal < 0)
                        {
                            menuPrincipal.estadoMenuPrincipal = MenuPrincipal.EstadoMenuPrincipal.returnXbox;
                        }
                    }
                    // A or Start confirms the highlighted option. Each branch calls its creator's
                    // Inicializar with the controlling pad before switching state.
                    if ((GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.A) && gamePad.IsButtonUp(Buttons.A)) || 
                        (GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.Start)&& gamePad.IsButtonUp(Buttons.Start)))
                    {
                        switch (menuPrincipal.estadoMenuPrincipal)
                        {
                            case MenuPrincipal.EstadoMenuPrincipal.singlePlayer:
                                creadorPartida.Inicializar(playerIndexJ1);
                                estadoJuego = EstadoJuego.partida;
                                break;
                            case MenuPrincipal.EstadoMenuPrincipal.multiPlayer:
                                creadorJugadores.Inicializar(playerIndexJ1);
                                estadoJuego = EstadoJuego.jugadores;
                                break;
                            case MenuPrincipal.EstadoMenuPrincipal.fightNow:
                                creadorBatalla.Inicializar(playerIndexJ1);
                                estadoJuego = EstadoJuego.batalla;
                                break;
                            // Exit ends the game loop from the menu.
                            case MenuPrincipal.EstadoMenuPrincipal.returnXbox:
                                Exit();
                                break;
                        }
                    }
                    // Y opens help. The Ayuda page is not reset, so help reopens on the page last
                    // shown.
                    if (GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.Y) && gamePad.IsButtonUp(Buttons.Y))
                    {
                        estadoJuego = EstadoJuego.ayuda;
                    }
                    // Saved after all of the menu's checks, so every edge test in this frame
                    // compared against the previous frame.
                    gamePad = GamePad.GetState(playerIndexJ1);
                    break;
                case EstadoJuego.jugadores:
                    // The sub-screen runs on its own; this branch only polls its Estado for volver
                    // or mapa.
                    creadorJugadores.Update(gameTime);
                    if (creadorJugadores.Estado == CrearJugadores.EstadoCreador.volver)
                    {
                        estadoJuego = EstadoJuego.menuPrincipal;
                    }
                    if (creadorJugadores.Estado == CrearJugadores.EstadoCreador.mapa)
                    {
                        // The players built on this screen are handed to the match creator through
                        // the overload that takes them.
                        creadorPartida.Inicializar(playerIndexJ1, creadorJugadores.jugadores);
                        estadoJuego = EstadoJuego.partida;
                    }
                    break;
                case EstadoJuego.partida:
                    creadorPartida.Update(gameTime);
                    if (creadorPartida.Estado == CreadorPartida.EstadoPartida.volver)
                    {
                        estadoJuego = EstadoJuego.menuPrincipal;
                    }
                    if (creadorPartida.Estado == CreadorPartida.EstadoPartida.terminado)
                    {
                        // The snapshot is taken at the moment of transition, so a button already
                        // held when the match ends does not count as a new press that skips the
                        // credits.
                        estadoJuego = EstadoJuego.creditos;
                        gamePad = GamePad.GetState(playerIndexJ1);
                        MediaPlayer.Play(creditosMusica);
                    }
                    break;
                case EstadoJuego.batalla:
                    creadorBatalla.Update(gameTime);
                    if (creadorBatalla.Estado == CreadorBatalla.EstadoCreadorBatalla.volver)
                    {
                        estadoJuego = EstadoJuego.menuPrincipal;
                    }
                    if (creadorBatalla.Estado == CreadorBatalla.EstadoCreadorBatalla.terminado)
                    {
                        estadoJuego = EstadoJuego.creditos;
                        gamePad = GamePad.GetState(playerIndexJ1);
                        MediaPlayer.Play(creditosMusica);
                    }
                    break;
                case EstadoJuego.creditos:
                    // A new press of Start, A or B leaves the credits, stops the music and returns
                    // to the main menu.
                    if ((GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.Start) && gamePad.IsButtonUp(Buttons.Start)) ||
                        (GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.A) && gamePad.IsButtonUp(Buttons.A)) ||
                        (GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.B) && gamePad.IsButtonUp(Buttons.B)))
                    {
                        MediaPlayer.Stop();
                        estadoJuego = EstadoJuego.menuPrincipal;
                    }
                    gamePad = GamePad.GetState(playerIndexJ1);
                    break;
                case EstadoJuego.ayuda:
                    // B returns to the menu. The shoulder buttons page backward and forward
                    // through Ayuda's wrapping pages.
                    if (GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.B) && gamePad.IsButtonUp(Buttons.B))
                    {
                        estadoJuego = EstadoJuego.menuPrincipal;
                    }
                    if (GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.LeftShoulder) && gamePad.IsButtonUp(Buttons.LeftShoulder))
                    {
                        ayuda.Previous();
                    }
                    if (GamePad.GetState(playerIndexJ1).IsButtonDown(Buttons.RightShoulder) && gamePad.IsButtonUp(Buttons.RightShoulder))
                    {
                        ayuda.Next();
                    }
                    gamePad = GamePad.GetState(playerIndexJ1);
                    break;
            }
            // Lets the base Game class update any registered components after the state logic.
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // The screen is cleared to black every frame before the active screen draws over it.
            GraphicsDevice.Clear(Color.Black);
            switch (estadoJuego)
            {
                case EstadoJuego.intro:
                    introduccion.Draw(spriteBatch);
                    break;
                case EstadoJuego.titulo:
                    titulo.Draw(spriteBatch);
                    break;
                case EstadoJuego.menuPrincipal:
                    menuPrincipal.Draw(spriteBatch);
                    break;
                case EstadoJuego.jugadores:
                    creadorJugadores.Draw(spriteBatch);
                    break;
                case EstadoJuego.partida:
                    creadorPartida.Draw(spriteBatch);
                    break;
                case EstadoJuego.batalla:
                    creadorBatalla.Draw(spriteBatch);
                    break;
                case EstadoJuego.creditos:
                    // The credits screen has no class of its own; its single texture is drawn here
                    // in its own Begin/End pair.
                    spriteBatch.Begin();
                    spriteBatch.Draw(creditos, Vector2.Zero, Color.White);
                    spriteBatch.End();
                    break;
                case EstadoJuego.ayuda:
                    ayuda.Draw(spriteBatch);
                    break;
            }
            
            base.Draw(gameTime);
        }
    }
}
