/*
 * Models one player-owned planet of the space game: a galaxy-map sprite with an orbiting
 * satellite, and an interior screen where the owner's gamepad picks among five buildings (mine,
 * factory, lab, bank, repair shop) to buy upgrades, assign research points, repair a unit or build
 * one. Building levels and costs live in fields that both the Draw* and the Update* paths read, so
 * each menu's affordability test appears twice and both copies must agree. Input is edge-triggered
 * against the saved GamePadState pad, which Entrar and the end of UpdateInterior refresh. Entrar
 * resets the screen and binds it to a controller index. ActualizarJugador pays a turn's metal,
 * credits and research to the owner and reopens the factory quota, while UnidadFabricada and
 * SalirPlaneta carry signals back to the caller.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace EngineEspacio
{
    /// <summary>
    /// clase para los planetas, un poco farragosa por haber unificado las funciones de planeta normal y planeta rico
    /// </summary>
    public class Planeta
    {
        /// <summary>
        /// Buildings in the order the selection cursor walks them. UpdateInterior clamps the value
        /// between 0 (mina) and 4 (taller), and the LCD arrows show that the mine is the left end
        /// and the repair shop the right end. Adding or reordering members also changes that bound
        /// and those labels.
        /// </summary>
        private enum Edificio
        {
            mina, fabrica, laboratorio, banco, taller,
        };
        /// <summary>
        /// Factory sub-screens: raising its level, or choosing and building a unit. Entering any
        /// building resets this to mejorar.
        /// </summary>
        private enum EstadoFabrica{ mejorar, fabricar};
        /// <summary>
        /// Lab sub-screens: the upgrade page and three research rows. UpdateEdificio moves between
        /// the rows with up and down in the order ofensivo, defensiva, velocidad, and Y returns to
        /// mejorar from any row.
        /// </summary>
        private enum EstadoLaboratorio { mejorar, ofensivo, defensiva, velocidad };
        /// <summary>
        /// Tells whether the interior shows the building chooser or an open building menu. It is
        /// exposed through Estado so the caller can tell which screen is active.
        /// </summary>
        public enum EstadoPlaneta { seleccion, dentroEdificio };
        /// <summary>
        /// Repair shop sub-screens: level upgrade, or repairing the unit stationed on the planet. Y
        /// switches between them.
        /// </summary>
        private enum EstadoTaller { mejorar, reparar};

        /// <summary>
        /// Planet kinds. Each kind picks its own art, building layout and starting bonus in the
        /// constructor.
        /// </summary>
        public enum TipoPlaneta
        {
            recursoMetal,
            recursoCredito,
            recursoTecnologia,
            /// <summary>
            /// These three names are aliases with the same underlying values as the three members
            /// above. A switch therefore cannot list both spellings as separate cases, and the
            /// constructor's recursoMetal case also handles Chilli.
            /// </summary>
            Chilli = recursoMetal,
            Humanos = recursoCredito,
            Marciano = recursoTecnologia
        };

        /// <summary>
        /// Direction of the selector arrow's bob: +1 while rising, -1 while falling. UpdateInterior
        /// flips it at the ends of altura's range.
        /// </summary>
        int sentido = 1;
        /// <summary>
        /// The mine starts at level 2 on every planet and at 3 on a metal planet. Metal per turn is
        /// nivelMina * aporteNivelMina, so 2 * 100 = 200 by default.
        /// </summary>
        int nivelMina = 2;
        int aporteNivelMina = 100;
        /// <summary>
        /// The bank starts at level 5, or 6 on a credit planet. Credits per turn are nivelBanco *
        /// aporteNivelBanco: 5 * 175 = 875 by default and 6 * 200 = 1200 on a credit planet.
        /// </summary>
        int nivelBanco = 5;
        int aporteNivelBanco = 175;
        /// <summary>
        /// Research points granted per lab level. The pool to distribute is nivelLaboratorio * 10,
        /// so a technology planet starting at level 3 has 30 points.
        /// </summary>
        int aporteNivelLaboratorio = 10;

        // costes
        static int costeNivelMina = 200;
        /// <summary>
        /// Costs are static and shared by every planet. Upgrade prices scale with the target level:
        /// the repair shop costs 1000 credits and 250 metal from 0 to 1, and 2000 and 500 from 1 to
        /// 2.
        /// </summary>
        static int costeNivelTallerCreditos = 1000;
        static int costeNivelTallerMetal = 250;
        /// <summary>
        /// Repair price per missing health point is 26 - 5 * nivelTaller credits and 6 -
        /// nivelTaller metal. With nivelTaller capped at 5 neither falls below 1; level 5 gives 1
        /// credit and 1 metal per point.
        /// </summary>
        static int costeReparacionTallerCreditos = 26;
        static int costeReparacionTallerMetal = 6;
        /// <summary>
        /// Bank upgrades cost credits only, 300 * (nivelBanco + 1). For example, going from level 5
        /// to 6 costs 1800.
        /// </summary>
        static int costeNivelBanco = 300;
        /// <summary>
        /// Lab upgrades cost both resources, 300 and 50 times the target level, so going from level
        /// 3 to 4 costs 1200 credits and 200 metal.
        /// </summary>
        static int costeNivelLaboratorioCreditos = 300;
        static int costeNivelLaboratorioMetal = 50;
        /// <summary>
        /// Factory upgrades cost 2000 credits and 500 metal times the target level, with no level
        /// cap.
        /// </summary>
        static int costeNivelFabricaCreditos = 2000;
        static int costeNivelFabricaMetal = 500;
        /// <summary>
        /// Base unit price, multiplied by the selected slot's nivelUnidadCoste (1, 1.25, 1.75 or
        /// 2.25). A tier with factor 1.75 costs 8750 credits and 1750 metal.
        /// </summary>
        static int costeFabricaRobotCreditos = 5000;
        static int costeFabricaRobotMetal = 1000;

        /// <summary>
        /// constructor de planeta
        /// </summary>
        /// <param name="gr">gestor de recursos</param>
        /// <param name="p">posicion en la galaxia</param>
        /// <param name="t">tipo de planeta</param>
        /// <param name="j">jugador dueño del planeta</param>
        public Planeta(GestorRecursos gr, Vector2 p, TipoPlaneta t, Jugador j)
        {
            // The owner's Color tints every colored sprite, and its credit, metal and technology
            // totals are what every menu reads and charges.
            propietario = j;
            gestorRecursos = gr;
            // Defaults to the first controller until Entrar supplies the index of the player
            // entering the planet.
            indiceJugador = PlayerIndex.One;
            tipo = t;
            #region cargando recursos
            // Each branch loads the kind's own background and planet sprite, applies that kind's
            // bonus, and places the five buildings in pixel coordinates of the 1280x720 interior.
            // Because the aliases share values, they take the same branches.
            switch (t)
            {
                case TipoPlaneta.recursoCredito:
                    fondo = gr.recursosPlaneta.PlanetaCreditosFondo;
                    planeta = gr.recursosPlaneta.PlanetaCreditosPlaneta;
                    // Credit planet bonus: the bank starts at 6 levels worth 200 each, so it pays
                    // 1200 credits per turn instead of 875.
                    aporteNivelBanco = 200;
                    nivelBanco++;
                    // estos cambios los dejo aqui porque me cagaria mas cambiar todos los recursos, y en mis manos este cambio es muuuuucho mas rapido y lo hago antes
                    bancoPos = new Vector2(770, 350);
                    fabricaPos = new Vector2(330, 260);
                    laboratorioPos = new Vector2(625, 290);
                    minaPos = new Vector2(155, 400);
                    tallerPos = new Vector2(900, 350);
                    break;
                case TipoPlaneta.recursoMetal:
                    fondo = gr.recursosPlaneta.PlanetaMetalFondo;
                    planeta = gr.recursosPlaneta.PlanetaMetalPlaneta;
                    // Metal planet bonus: the mine starts at level 3 worth 125 metal per level, so
                    // it yields 375 per turn instead of 200.
                    aporteNivelMina = 125;
                    nivelMina++;
                    bancoPos = new Vector2(700, 270);
                    fabricaPos = new Vector2(430, 400);
                    laboratorioPos = new Vector2(550, 250);
                    minaPos = new Vector2(195, 330);
                    tallerPos = new Vector2(900, 350);
                    break;
                case TipoPlaneta.recursoTecnologia:
                    fondo = gr.recursosPlaneta.PlanetaTecnologiaFondo;
                    planeta = gr.recursosPlaneta.PlanetaTecnologiaPlaneta;
                    // Technology planet bonus: the lab starts at level 3 instead of 0. It is
                    // therefore already built and offers 30 points to distribute.
                    nivelLaboratorio += 3;
                    bancoPos = new Vector2(780, 350);
                    fabricaPos = new Vector2(540, 320);
                    laboratorioPos = new Vector2(670, 410);
                    minaPos = new Vector2(210, 420);
                    tallerPos = new Vector2(930, 400);
                    break;
            }
            #endregion
            // posicion is in galaxy tile units; DrawExterior multiplies it by 64 to get pixels.
            posicion = p;
            // Seeds the previous-frame gamepad state, so a button already held when the planet is
            // created is not read as a fresh press.
            pad = GamePad.GetState(indiceJugador);

            // The interior starts on the chooser with the cursor on the mine, and every building
            // menu starts on its first page.
            edificio = Edificio.mina;
            estadoPlaneta = EstadoPlaneta.seleccion;
            estadoLaboratorio = EstadoLaboratorio.mejorar;
            estadoTaller = EstadoTaller.mejorar;
            estadoFabrica = EstadoFabrica.mejorar;
            #region cargando recursos
            // Each building has a neutral layer (NC) drawn in white and a colored layer (C) tinted
            // with the owner's color. It also has a hologram (H), shown at half alpha while the
            // building is at level 0, and a menu panel (M, plus M2 for a second page).
            bancoC = gr.recursosPlaneta.BancoColor;
            bancoNC = gr.recursosPlaneta.BancoNoColor;
            bancoH = gr.recursosPlaneta.BancoHolograma;
            bancoM = gr.recursosPlaneta.BancoMenu;

            laboratorioC = gr.recursosPlaneta.LaboratorioColor;
            laboratorioNC = gr.recursosPlaneta.LaboratorioNoColor;
            laboratorioH = gr.recursosPlaneta.LaboratorioHolograma;
            laboratorioM = gr.recursosPlaneta.LaboratorioMenu;
            laboratorioM2 = gr.recursosPlaneta.LaboratorioMenu2;

            minaC = gr.recursosPlaneta.MinaColor;
            minaNC = gr.recursosPlaneta.MinaNoColor;
            minaH = gr.recursosPlaneta.MinaHolograma;
            minaM = gr.recursosPlaneta.MinaMenu;

            tallerC = gr.recursosPlaneta.TallerColor;
            tallerNC = gr.recursosPlaneta.TallerNoColor;
            tallerH = gr.recursosPlaneta.TallerHolograma;
            tallerM = gr.recursosPlaneta.TallerMenu;
            tallerM2 = gr.recursosPlaneta.TallerMenu2;
            tallerNoUnit = gr.recursosPlaneta.TallerUnitInNo;
            taller0 = gr.recursosPlaneta.TallerLevel0;

            fabricaC = gr.recursosPlaneta.FabricaColor;
            fabricaNC = gr.recursosPlaneta.FabricaNoColor;
            fabricaH = gr.recursosPlaneta.FabricaHolograma;
            fabricaM = gr.recursosPlaneta.FabricaMenu;
            fabricaM2 = gr.recursosPlaneta.FabricaMenu2;
            fabricaUnit = gr.recursosPlaneta.FabricaUnitIn;
            sateliteColor = gr.recursosPlaneta.SateliteColor;
            sateliteNoColor = gr.recursosPlaneta.SateliteNoColor;

            selector = gr.recursosPartida.SelectorFlecha;
            fondoInfo = gr.recursosMenu.MenuBlanco;
            menu = gr.recursosMenu.MenuPlaneta;

            titulo = gr.recursosFuentes.Titulo;
            texto = gr.recursosFuentes.Texto;
            lcd = gr.recursosFuentes.TextoLCD;
            #endregion
        }
        /// <summary>
        /// entrar en planeta
        /// </summary>
        /// <param name="indice">indice del jugador</param>
        public void Entrar(PlayerIndex indice)
        {
            // Every visit starts on the chooser with the mine selected, wherever the previous
            // visit ended.
            estadoPlaneta = EstadoPlaneta.seleccion;
            edificio = Edificio.mina;
            // The next chooser update replaces this text with the label from UpdateInterior's
            // switch.
            textoLCD = "   Mina  >";
            indiceJugador = indice;
            // Captures this controller's current state, so a button still held at the moment of
            // entering is not taken as a new press on the first update.
            pad = GamePad.GetState(indice);
        }
        /// <summary>
        /// metodo para dibujar la vista exterior del planeta
        /// </summary>
        /// <param name="spriteBatch">spritebatch</param>
        public void DrawExterior(SpriteBatch spriteBatch)
        {
            // Unlike the interior draws, this method does not call Begin or End, so the caller
            // must have the sprite batch open. The planet sits at layer depth 0.6.
            spriteBatch.Draw(planeta, new Vector2(posicion.X * 64, posicion.Y * 64), null, Color.White,
               0f, Vector2.Zero, 1, SpriteEffects.None, 0.6f);
            // Satellite orbit over frames 1 to 31. Up to frame 16 the satellite moves diagonally
            // outward 8 px per frame from 16 px above and left of the planet, reaching +112 px at
            // frame 16. From frame 17 it runs back along 31 - frame, starting at +96 px. The
            // outbound half uses depths 0.34/0.35 and the return half 0.64/0.65, on opposite sides
            // of the planet's 0.6. When the batch sorts by layer depth, the satellite therefore
            // passes on one side of the planet going out and on the other coming back.
            if (frame > 16)
            {
                spriteBatch.Draw(sateliteNoColor, new Vector2(posicion.X * 64 - 16 + 8 * (31 - frame), posicion.Y * 64 - 16 + 8 * (31 - frame)), null, Color.White,
                0f, Vector2.Zero, 1, SpriteEffects.None, 0.64f);
                // The owner-tinted layer gets a slightly higher depth than the neutral layer, so
                // under depth sorting it stacks over it consistently.
                spriteBatch.Draw(sateliteColor, new Vector2(posicion.X * 64 - 16 + 8 * (31 - frame), posicion.Y * 64 - 16 + 8 * (31 - frame)), null, propietario.Color,
                0f, Vector2.Zero, 1, SpriteEffects.None, 0.65f);
            }
            else
            {
                spriteBatch.Draw(sateliteNoColor, new Vector2(posicion.X * 64 - 16 + 8 * (frame),  posicion.Y * 64 - 16 + 8 * (frame)), null, Color.White,
                0f, Vector2.Zero, 1, SpriteEffects.None, 0.34f);
                spriteBatch.Draw(sateliteColor, new Vector2(posicion.X * 64 - 16 + 8 * (frame), posicion.Y *64 - 16 + 8 * (frame)), null, propietario.Color,
                   0f, Vector2.Zero, 1, SpriteEffects.None, 0.35f);
            }
        }
        /// <summary>
        /// actualiza la vista exterior
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        public void UpdateExterior(GameTime gameTime)
        {
            // timeSinceLastUpdate is shared with UpdateInterior's arrow bob, so both accumulate
            // into the same counter.
            timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;
            // Advances one orbit step after more than 200 ms, so a full 31-step cycle takes a
            // little over six seconds. The step wraps from 31 back to 1.
            if (timeSinceLastUpdate > 200)
            {
                frame++;
                if(frame>31)
                {
                    frame=1;
                }
                // Resetting to zero instead of subtracting 200 drops the leftover time, so each
                // step lasts at least 200 ms plus part of a frame.
                timeSinceLastUpdate = 0;
            }
        }

        /// <summary>
        /// Draws only the bobbing arrow over the selected building; DrawFondo has already drawn the
        /// scene beneath it.
        /// </summary>
        private void DrawInteriorSeleccion(SpriteBatch spriteBatch)
        {
            #region calculo posicion de la flecha
            // X centers the selector over the building's colored sprite, plus a per-building nudge
            // (+5, -15, -15, +10) to line it up with the artwork. Y puts the arrow's bottom edge
            // at the building's top edge.
            Vector2 posicionCursor = Vector2.Zero;
            switch (edificio)
            {
                case Edificio.banco:
                    posicionCursor.X = bancoPos.X + (bancoC.Width - selector.Width) / 2;
                    posicionCursor.Y = bancoPos.Y - selector.Height;
                    break;
                case Edificio.laboratorio:
                    posicionCursor.X = laboratorioPos.X + (laboratorioC.Width - selector.Width) / 2 + 5;
                    posicionCursor.Y = laboratorioPos.Y - selector.Height;
                    break;
                case Edificio.mina:
                    posicionCursor.X = minaPos.X + (minaC.Width - selector.Width) / 2 - 15;
                    posicionCursor.Y = minaPos.Y - selector.Height;
                    break;
                case Edificio.taller:
                    posicionCursor.X = tallerPos.X + (tallerC.Width - selector.Width) / 2 - 15;
                    posicionCursor.Y = tallerPos.Y - selector.Height;
                    break;
                case Edificio.fabrica:
                    posicionCursor.X = fabricaPos.X + (fabricaC.Width - selector.Width) / 2 + 10;
                    posicionCursor.Y = fabricaPos.Y - selector.Height;
                    break;
            }
            // The -72 matches the upward shift DrawFondo applies to the whole scene. 2 * altura
            // adds the bob; altura runs from -1 to 11, so the arrow moves between -2 and +22 px.
            posicionCursor += new Vector2(0, -(72)) + new Vector2(0, 2 * altura);
            #endregion
            // Opens and closes its own batch, so it must be called while no batch is open.
            spriteBatch.Begin();
            spriteBatch.Draw(selector, posicionCursor, Color.White);
            spriteBatch.End();
        }
        /// <summary>
        /// Draws the open building's panel and its figures. Current level and yield appear in
        /// white, and next-level values appear in green-yellow when affordable or red otherwise.
        /// The A icon appears only when the purchase would succeed, using tests that mirror
        /// UpdateEdificio.
        /// </summary>
        private void DrawInteriorEdificio(SpriteBatch spriteBatch)
        {
            // Starts as white. The factory build page draws its remaining-builds count with this
            // value before any test changes it.
            Color color = Color.White;
            spriteBatch.Begin();
            Vector2 posicionMenu = Vector2.Zero;
            switch (edificio)
            {
                case Edificio.banco:
                    // Centers the panel on the 1280x720 screen and raises it 70 px. The division
                    // is integer, so a 1001-px-wide panel lands at X 139.
                    posicionMenu = new Vector2((1280 - bancoM.Width) / 2, (720 - bancoM.Height) / 2 - 70);
                    spriteBatch.Draw(bancoM, posicionMenu, Color.White);
                    spriteBatch.DrawString(texto, "LEVEL " + nivelBanco, new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 155), Color.White);
                    spriteBatch.DrawString(texto, "CONTRIBUTION: " + (nivelBanco * aporteNivelBanco) + "$ / TURN", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 190), Color.White);
                    // Same test as the bank purchase in UpdateEdificio: enough credits for 300 *
                    // (level + 1) and a level below 50.
                    if (propietario.Creditos >= costeNivelBanco * (nivelBanco + 1) && nivelBanco < 50)
                    {
                        color = Color.GreenYellow;
                        spriteBatch.Draw(gestorRecursos.recursosMando.A, new Vector2((int)posicionMenu.X + 875, (int)posicionMenu.Y + 450), Color.White);
                    }
                    else
                    {
                        color = Color.Red;
                    }
                    // At the cap of 50, MAX LEVEL replaces the next-level block.
                    if (nivelBanco >= 50)
                    {
                        spriteBatch.DrawString(titulo, "MAX LEVEL", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 325), Color.GreenYellow);
                    }
                    else
                    {
                        spriteBatch.DrawString(texto, "LEVEL " + (nivelBanco + 1), new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 325), color);
                        spriteBatch.DrawString(texto, "CONTRIBUTION: " + ((nivelBanco + 1) * aporteNivelBanco) + "$ / TURN", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 360), color);
                        spriteBatch.DrawString(texto, "UPGRADE COST: " + (costeNivelBanco * (nivelBanco + 1)) + "$", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 395 ), color);
                    }
                    break;
                case Edificio.laboratorio:
                    // Both lab pages are placed using the first panel's size; the second panel is
                    // drawn at that same spot.
                    posicionMenu = new Vector2((1280 - laboratorioM.Width) / 2, (720 - laboratorioM.Height) / 2 - 70);

                    switch (estadoLaboratorio)
                    {
                        case EstadoLaboratorio.mejorar:
                            spriteBatch.Draw(laboratorioM, posicionMenu, Color.White);
                            // The Y icon marks the page toggle that UpdateEdificio handles.
                            spriteBatch.Draw(gestorRecursos.recursosMando.Y, new Vector2((int)posicionMenu.X + 305, (int)posicionMenu.Y + 450), Color.White);
                            spriteBatch.DrawString(texto, "LEVEL " + nivelLaboratorio, new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 155), Color.White);
                            spriteBatch.DrawString(texto, "CONTRIBUTION: " + (nivelLaboratorio * aporteNivelLaboratorio) + " POINTS / TURN", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 190), Color.White);
                            // Same test as the lab purchase: both resources for the target level
                            // and a level below 20.
                            if (propietario.Creditos >= costeNivelLaboratorioCreditos * (nivelLaboratorio + 1) && propietario.Metal >= costeNivelLaboratorioMetal * (nivelLaboratorio + 1) && nivelLaboratorio < 20)
                            {
                                color = Color.GreenYellow;
                                spriteBatch.Draw(gestorRecursos.recursosMando.A, new Vector2((int)posicionMenu.X + 875, (int)posicionMenu.Y + 450), Color.White);
                            }
                            else
                            {
                                color = Color.Red;
                            }
                            if (nivelLaboratorio >= 20)
                            {
                                spriteBatch.DrawString(titulo, "MAX LEVEL", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 325), Color.GreenYellow);
                            }
                            else
                            {
                                spriteBatch.DrawString(texto, "LEVEL" + (nivelLaboratorio + 1), new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 325), color);
                                spriteBatch.DrawString(texto, "CONTRIBUTION: " + ((nivelLaboratorio + 1) * aporteNivelLaboratorio) + "POINTS / TURN", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 360), color);
                                spriteBatch.DrawString(texto, "UPGRADE COST: " + (costeNivelLaboratorioCreditos * (nivelLaboratorio + 1)) + " $", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 395 ), color);
                                spriteBatch.DrawString(texto, "UPGRADE COST: " + (costeNivelLaboratorioMetal * (nivelLaboratorio + 1)) + " METAL", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 430), color);
                            }
                            break;
                        case EstadoLaboratorio.ofensivo:
                        case EstadoLaboratorio.defensiva:
                        case EstadoLaboratorio.velocidad:
                            spriteBatch.Draw(laboratorioM2, posicionMenu, Color.White);
                            spriteBatch.Draw(gestorRecursos.recursosMando.Y, new Vector2((int)posicionMenu.X + 305, (int)posicionMenu.Y + 450), Color.White);
                            // The total is the per-turn pool nivelLaboratorio * 10. The assigned
                            // figure is the sum of the three rows, which UpdateEdificio keeps at
                            // or below that pool.
                            spriteBatch.DrawString(texto, "TOTAL POINTS: " + (nivelLaboratorio * aporteNivelLaboratorio), new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 155), Color.GreenYellow);
                            spriteBatch.DrawString(texto, "ASIGNED POINTS: " + (tecDefensivo + tecOfensivo + tecVelocidad), new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 190), Color.GreenYellow);

                            // The row being edited is shown in green-yellow with angle brackets,
                            // to signal that left and right adjust it.
                            if (estadoLaboratorio == EstadoLaboratorio.ofensivo)
                            {
                                spriteBatch.DrawString(texto, "OFFENSIVE TECHNOLOGY: <" + tecOfensivo + " >", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 290), Color.GreenYellow);
                            }
                            else
                            {
                                spriteBatch.DrawString(texto, "OFFENSIVE TECHNOLOGY: " + tecOfensivo, new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 290), Color.White);
                            }
                            if (estadoLaboratorio == EstadoLaboratorio.defensiva)
                            {
                                spriteBatch.DrawString(texto, "DEFENSIVE TECHNOLOGY: <" + tecDefensivo + " >", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 325), Color.GreenYellow);
                            }
                            else
                            {
                                spriteBatch.DrawString(texto, "DEFENSIVE TECHNOLOGY: " + tecDefensivo, new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 325), Color.White);
                            }
                            if (estadoLaboratorio == EstadoLaboratorio.velocidad)
                            {
                                spriteBatch.DrawString(texto, "SPEED TECHNOLOGY: <" + tecVelocidad + " >", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 360), Color.GreenYellow);
                            }
                            else
                            {
                                spriteBatch.DrawString(texto, "SPEED TECHNOLOGY: " + tecVelocidad, new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 360), Color.White);
                            }
                            break;
                    }
                    break;
                case Edificio.mina:
                    // Mine upgrades cost credits only, while the mine yields metal.
                    posicionMenu = new Vector2((1280 - minaM.Width) / 2, (720 - minaM.Height) / 2 - 70);
                    spriteBatch.Draw(minaM, posicionMenu, Color.White);
                    spriteBatch.DrawString(texto, "LEVEL " + nivelMina, new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 155), Color.White);
                    spriteBatch.DrawString(texto, "CONTRIBUTION: " + (nivelMina * aporteNivelMina) + " METAL / TURN", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 190), Color.White);
                    if (propietario.Creditos >= costeNivelMina * (nivelMina + 1) && nivelMina < 50)
                    {
                        color = Color.GreenYellow;
                        spriteBatch.Draw(gestorRecursos.recursosMando.A, new Vector2((int)posicionMenu.X + 875, (int)posicionMenu.Y + 450), Color.White);
                    }
                    else
                    {
                        color = Color.Red;
                    }
                    if (nivelMina >= 50)
                    {
                        spriteBatch.DrawString(titulo, "MAX LEVEL", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 325), Color.GreenYellow);
                    }
                    else
                    {
                        spriteBatch.DrawString(texto, "LEVEL " + (nivelMina + 1), new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 325), color);
                        spriteBatch.DrawString(texto, "CONTRIBUTION: " + ((nivelMina + 1) * aporteNivelMina) + " METAL / TURN", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 360), color);
                        spriteBatch.DrawString(texto, "UPGRADE COST: " + (costeNivelMina * (nivelMina + 1)) + "$", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 395 ), color);
                    }
                    break;
                case Edificio.taller:
                    switch (estadoTaller)
                    {
                        case EstadoTaller.mejorar:
                            // Each repair shop page centers its own panel, unlike the lab and
                            // factory, which reuse the first panel's size.
                            posicionMenu = new Vector2((1280 - tallerM.Width) / 2, (720 - tallerM.Height) / 2 - 70);
                            spriteBatch.Draw(tallerM, posicionMenu, Color.White);
                            spriteBatch.Draw(gestorRecursos.recursosMando.Y, new Vector2((int)posicionMenu.X + 305, (int)posicionMenu.Y + 450), Color.White);
                            spriteBatch.DrawString(texto, "LEVEL " + nivelTaller, new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 140), Color.White);
                            // Shows the current per-point repair price. At level 0 this reads 26 $
                            // and 6 METAL, while the repair page needs level 1 before it repairs
                            // anything.
                            spriteBatch.DrawString(texto, "COST PER POINT " + (costeReparacionTallerCreditos - nivelTaller * 5) + " $", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 175), Color.White);
                            spriteBatch.DrawString(texto, "COST PER POINT " + (costeReparacionTallerMetal - nivelTaller) + " METAL", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 210), Color.White);
                            // Same test as the shop upgrade in UpdateEdificio: level below 5 and
                            // both resources for the target level.
                            if (nivelTaller < 5 && propietario.Creditos >= costeNivelTallerCreditos * (nivelTaller + 1) && propietario.Metal >= costeNivelTallerMetal * (nivelTaller + 1))
                            {
                                color = Color.GreenYellow;
                                spriteBatch.Draw(gestorRecursos.recursosMando.A, new Vector2((int)posicionMenu.X + 875, (int)posicionMenu.Y + 450), Color.White);
                            }
                            else
                            {
                                color = Color.Red;
                            }
                            if (nivelTaller < 5)
                            {
                                spriteBatch.DrawString(texto, "LEVEL " + (nivelTaller + 1), new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 325), color);
                                spriteBatch.DrawString(texto, "UPGRADE COST: " + (costeNivelTallerCreditos * (nivelTaller + 1)) + " $", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 360), color);
                                spriteBatch.DrawString(texto, "UPGRADE COST: " + (costeNivelTallerMetal * (nivelTaller + 1)) + " METAL", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 395 ), color);
                            }
                            else
                            {
                                spriteBatch.DrawString(titulo, "MAX LEVEL", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 325), Color.GreenYellow);
                            }
                            break;
                        case EstadoTaller.reparar:
                            posicionMenu = new Vector2((1280 - tallerM2.Width) / 2, (720 - tallerM2.Height) / 2 - 70);
                            spriteBatch.Draw(tallerM2, posicionMenu, Color.White);
                            spriteBatch.Draw(gestorRecursos.recursosMando.Y, new Vector2((int)posicionMenu.X + 305, (int)posicionMenu.Y + 450), Color.White);
                            // At level 0, the taller0 panel replaces the repair data. With the
                            // shop built but no unit on the planet, tallerNoUnit is shown.
                            if (nivelTaller > 0)
                            {
                                if (unidadActual != null)
                                {
                                    // Full repair cost is the per-point price times the missing
                                    // health, 100 - Vida. At level 2 with Vida 60 that is 16 * 40
                                    // = 640 credits and 4 * 40 = 160 metal.
                                    if (propietario.Creditos >= (costeReparacionTallerCreditos - nivelTaller * 5) * (100 - unidadActual.Vida) && propietario.Metal >= (costeReparacionTallerMetal - nivelTaller) * (100 - unidadActual.Vida))
                                    {
                                        color = Color.GreenYellow;
                                        spriteBatch.Draw(gestorRecursos.recursosMando.A, new Vector2((int)posicionMenu.X + 875, (int)posicionMenu.Y + 450), Color.White);
                                    }
                                    else
                                    {
                                        color = Color.Red;
                                    }
                                    // Draws the owner-tinted layer first and the base texture over
                                    // it; only the top-left 256x256 region of each texture is
                                    // drawn.
                                    spriteBatch.Draw(unidadActual.TexturaColor, posicionMenu + new Vector2(380, 130 + 60), new Rectangle(0, 0, 256, 256), propietario.Color);
                                    spriteBatch.Draw(unidadActual.TexturaBase, posicionMenu + new Vector2(380, 130 + 60), new Rectangle(0, 0, 256, 256), Color.White);
                                    spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, unidadActual.Vida.ToString(), new Vector2((int)posicionMenu.X + 830, (int)posicionMenu.Y + 168), color);
                                    spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, (100 - unidadActual.Vida).ToString(), new Vector2((int)posicionMenu.X + 830, (int)posicionMenu.Y + 200), color);
                                    spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, ((costeReparacionTallerCreditos - nivelTaller * 5) * (100 - unidadActual.Vida)).ToString() + " $", new Vector2((int)posicionMenu.X + 750, (int)posicionMenu.Y + 290), color);
                                    spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, ((costeReparacionTallerMetal - nivelTaller) * (100 - unidadActual.Vida)).ToString() + " METAL", new Vector2((int)posicionMenu.X + 750, (int)posicionMenu.Y + 310), color);
                                }
                                else
                                {
                                    spriteBatch.Draw(tallerNoUnit, new Vector2((int)posicionMenu.X + 370, (int)posicionMenu.Y + 130), Color.White);
                                }
                            }
                            else
                            {
                                spriteBatch.Draw(taller0, new Vector2((int)posicionMenu.X + 370, (int)posicionMenu.Y + 130), Color.White);
                            }
                            break;
                    }
                    break;
                case Edificio.fabrica:
                    // Both factory pages are placed using the first panel's size.
                    posicionMenu = new Vector2((1280 - fabricaM.Width) / 2, (720 - fabricaM.Height) / 2 - 70);
                    switch (estadoFabrica)
                    {
                        case EstadoFabrica.mejorar:
                            spriteBatch.Draw(fabricaM, posicionMenu, Color.White);
                            spriteBatch.Draw(gestorRecursos.recursosMando.Y, new Vector2((int)posicionMenu.X + 305, (int)posicionMenu.Y + 450), Color.White);
                            spriteBatch.DrawString(texto, "LEVEL " + nivelFabrica, new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 155), Color.White);
                            // The factory level is also the number of units that may be built per
                            // turn.
                            spriteBatch.DrawString(texto, "UNITS / TURN: " + nivelFabrica, new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 190), Color.White);
                            // The factory level has no cap, so unlike the other menus there is no
                            // MAX LEVEL branch.
                            if (propietario.Creditos >= costeNivelFabricaCreditos * (nivelFabrica + 1) && propietario.Metal >= costeNivelFabricaMetal * (nivelFabrica + 1))
                            {
                                color = Color.GreenYellow;
                                spriteBatch.Draw(gestorRecursos.recursosMando.A, new Vector2((int)posicionMenu.X + 875, (int)posicionMenu.Y + 450), Color.White);
                            }
                            else
                            {
                                color = Color.Red;
                            }
                            spriteBatch.DrawString(texto, "LEVEL " + (nivelFabrica + 1), new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 325), color);
                            spriteBatch.DrawString(texto, "UNITS / TURN: " + (nivelFabrica + 1), new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 360), color);
                            spriteBatch.DrawString(texto, "UPGRADE COST: " + (costeNivelFabricaCreditos * (nivelFabrica + 1)) + " $", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 395 ), color);
                            spriteBatch.DrawString(texto, "UPGRADE COST: " + (costeNivelFabricaMetal * (nivelFabrica + 1))+" Metal", new Vector2((int)posicionMenu.X + 400, (int)posicionMenu.Y + 430), color);
                            break;
                        case EstadoFabrica.fabricar:
                            spriteBatch.Draw(fabricaM2, posicionMenu, Color.White);
                            spriteBatch.Draw(gestorRecursos.recursosMando.Y, new Vector2((int)posicionMenu.X + 305, (int)posicionMenu.Y + 450), Color.White);
                            // Builds left this turn: the level minus the units built since the
                            // last ActualizarJugador, drawn in the still-white color.
                            spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, (nivelFabrica - unidadesFabrica).ToString(), new Vector2((int)posicionMenu.X + 670, (int)posicionMenu.Y + 90), color);
                            // Highlight for the 13 slots. Slot 0 sits alone at the top (X+513,
                            // Y+140). Three columns of four follow: X+413 for slots 1-4, X+513 for
                            // 5-8 and X+613 for 9-12, with rows at Y+208, 278, 348 and 418. This
                            // layout must match the navigation in UpdateEdificio.
                            switch (unidad)
                            {
                                case 0:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 513, (int)posicionMenu.Y + 140), propietario.Color);
                                    break;
                                case 1:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 413, (int)posicionMenu.Y + 208), propietario.Color);
                                    break;
                                case 2:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 413, (int)posicionMenu.Y + 278), propietario.Color);
                                    break;
                                case 3:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 413, (int)posicionMenu.Y + 348), propietario.Color);
                                    break;
                                case 4:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 413, (int)posicionMenu.Y + 418), propietario.Color);
                                    break;
                                case 5:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 513, (int)posicionMenu.Y + 208), propietario.Color);
                                    break;
                                case 6:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 513, (int)posicionMenu.Y + 278), propietario.Color);
                                    break;
                                case 7:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 513, (int)posicionMenu.Y + 348), propietario.Color);
                                    break;
                                case 8:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 513, (int)posicionMenu.Y + 418), propietario.Color);
                                    break;
                                case 9:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 613, (int)posicionMenu.Y + 208), propietario.Color);
                                    break;
                                case 10:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 613, (int)posicionMenu.Y + 278), propietario.Color);
                                    break;
                                case 11:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 613, (int)posicionMenu.Y + 348), propietario.Color);
                                    break;
                                case 12:
                                    spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaSelectorUnidades, new Vector2((int)posicionMenu.X + 613, (int)posicionMenu.Y + 418), propietario.Color);
                                    break;
                            }
                            // Slot 0's unit is always shown. Every other slot shows its miniature
                            // only once the owner's matching technology total reaches the tier
                            // threshold; otherwise it shows a question mark tinted with the
                            // owner's color.
                            Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.Normal, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 515, (int)posicionMenu.Y + 140));

                            // Thresholds 10, 30, 90 and 270 equal 10 times the nivelUnidadTec
                            // values 1, 3, 9 and 27 set in UpdateEdificio. A revealed unit is
                            // therefore also one whose research requirement is met.
                            if (propietario.TecnologiaDefensiva >= 10)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.Defensivo, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 515, (int)posicionMenu.Y + 210));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 515, (int)posicionMenu.Y + 210), propietario.Color);
                            }
                            if (propietario.TecnologiaDefensiva >= 30)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.DefensivoN1, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 515, (int)posicionMenu.Y + 280));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 515, (int)posicionMenu.Y + 280), propietario.Color);
                            }
                            if (propietario.TecnologiaDefensiva >= 90)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.DefensivoN2, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 515, (int)posicionMenu.Y + 350));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 515, (int)posicionMenu.Y + 350), propietario.Color);
                            }
                            if (propietario.TecnologiaDefensiva >= 270)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.DefensivoN3, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 515, (int)posicionMenu.Y + 420));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 515, (int)posicionMenu.Y + 420), propietario.Color);
                            }
                            // Offensive column at X+415, matching slots 1-4.
                            if (propietario.TecnologiaOfensiva >= 10)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.Ofensivo, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 415, (int)posicionMenu.Y + 210));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 415, (int)posicionMenu.Y + 210), propietario.Color);
                            }
                            if (propietario.TecnologiaOfensiva >= 30)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.OfensivoN1, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 415, (int)posicionMenu.Y + 280));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 415, (int)posicionMenu.Y + 280), propietario.Color);
                            }
                            if (propietario.TecnologiaOfensiva >= 90)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.OfensivoN2, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 415, (int)posicionMenu.Y + 350));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 415, (int)posicionMenu.Y + 350), propietario.Color);
                            }
                            if (propietario.TecnologiaOfensiva >= 270)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.OfensivoN3, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 415, (int)posicionMenu.Y + 420));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 415, (int)posicionMenu.Y + 420), propietario.Color);
                            }
                            // Speed column at X+615, matching slots 9-12.
                            if (propietario.TecnologiaVelocidad >= 10)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.Rapido, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 615, (int)posicionMenu.Y + 210));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 615, (int)posicionMenu.Y + 210), propietario.Color);
                            }
                            if (propietario.TecnologiaVelocidad >= 30)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.RapidoN1, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 615, (int)posicionMenu.Y + 280));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 615, (int)posicionMenu.Y + 280), propietario.Color);
                            }
                            if (propietario.TecnologiaVelocidad >= 90)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.RapidoN2, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 615, (int)posicionMenu.Y + 350));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 615, (int)posicionMenu.Y + 350), propietario.Color);
                            }
                            if (propietario.TecnologiaVelocidad >= 270)
                            {
                                Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.RapidoN3, propietario).DibujarUnidadMiniatura(spriteBatch, new Vector2((int)posicionMenu.X + 615, (int)posicionMenu.Y + 420));
                            }
                            else
                            {
                                spriteBatch.Draw(gestorRecursos.recursosPlaneta.PlanetaInterrogante, new Vector2((int)posicionMenu.X + 615, (int)posicionMenu.Y + 420), propietario.Color);
                            }
                            // Stats come from unidadTemporal. UpdateEdificio sets it before it
                            // first switches the factory to this page and clears it only when
                            // leaving the building, so it is set whenever this page is drawn.
                            spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, unidadTemporal.AtaqueDIS.ToString(), new Vector2((int)posicionMenu.X + 850, (int)posicionMenu.Y + 170), Color.White);
                            spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, unidadTemporal.AtaqueCAC.ToString(), new Vector2((int)posicionMenu.X + 850, (int)posicionMenu.Y + 202), Color.White);
                            spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, unidadTemporal.Blindaje.ToString(), new Vector2((int)posicionMenu.X + 850, (int)posicionMenu.Y + 234), Color.White);
                            spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, unidadTemporal.Velocidad.ToString(), new Vector2((int)posicionMenu.X + 850, (int)posicionMenu.Y + 266), Color.White);
                            // Research requirement: each technology total must reach its weight
                            // times the tier multiplier. Only one weight is nonzero per slot, so
                            // slot 3 needs 10 * 9 = 90 offensive, and slot 0 needs nothing.
                            if (nivelUnidadTecDef * nivelUnidadTec <= propietario.TecnologiaDefensiva)
                            {
                                if (nivelUnidadTecOf * nivelUnidadTec <= propietario.TecnologiaOfensiva)
                                {
                                    if (nivelUnidadTecVel * nivelUnidadTec <= propietario.TecnologiaVelocidad)
                                    {
                                        color = Color.GreenYellow;
                                        spriteBatch.Draw(gestorRecursos.recursosMando.A, new Vector2((int)posicionMenu.X + 875, (int)posicionMenu.Y + 450), Color.White);
                                    }
                                    else
                                    {
                                        color = Color.Red;
                                    }
                                }
                                else
                                {
                                    color = Color.Red;
                                }
                            }
                            else
                            {
                                color = Color.Red;
                            }
                            // Shows progress toward the selected column's single requirement as
                            // owned/required. Slot 0 has no requirement, so no line is drawn for
                            // it.
                            switch (unidad)
                            {
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                    spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, propietario.TecnologiaOfensiva + "/" + (nivelUnidadTecOf * nivelUnidadTec) + " OFE", new Vector2((int)posicionMenu.X + 810, (int)posicionMenu.Y + 399), Color.White);
                                    break;
                                case 5:
                                case 6:
                                case 7:
                                case 8:
                                    spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, propietario.TecnologiaDefensiva + "/" + (nivelUnidadTecDef * nivelUnidadTec) + " DEF", new Vector2((int)posicionMenu.X + 810, (int)posicionMenu.Y + 399), Color.White);
                                    break;
                                case 9:
                                case 10:
                                case 11:
                                case 12:
                                    spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, propietario.TecnologiaVelocidad + "/" + (nivelUnidadTecVel * nivelUnidadTec) + " SPD", new Vector2((int)posicionMenu.X + 810, (int)posicionMenu.Y + 399), Color.White);
                                    break;
                            }
                            // Affordability alone colors the two price lines: 5000 credits and
                            // 1000 metal times the slot's cost factor.
                            if (propietario.Creditos >= costeFabricaRobotCreditos * nivelUnidadCoste && propietario.Metal >= costeFabricaRobotMetal * nivelUnidadCoste)
                            {
                                color = Color.GreenYellow;
                            }
                            else
                            {
                                color = Color.Red;
                            }
                            spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, (costeFabricaRobotCreditos * nivelUnidadCoste).ToString(), new Vector2((int)posicionMenu.X + 825, (int)posicionMenu.Y + 335), color);
                            spriteBatch.DrawString(gestorRecursos.recursosFuentes.TextoLCD, (costeFabricaRobotMetal * nivelUnidadCoste).ToString(), new Vector2((int)posicionMenu.X + 825, (int)posicionMenu.Y + 367), color);
                            // Same full condition that UpdateEdificio applies on A: affordable, no
                            // unit already on the planet, builds left this turn, and research
                            // requirement met.
                            if (propietario.Creditos >= costeFabricaRobotCreditos * nivelUnidadCoste &&
                                propietario.Metal >= costeFabricaRobotMetal * nivelUnidadCoste &&
                                unidadActual == null &&
                                unidadesFabrica < nivelFabrica &&
                                nivelUnidadTecDef * nivelUnidadTec <= propietario.TecnologiaDefensiva &&
                                nivelUnidadTecOf * nivelUnidadTec <= propietario.TecnologiaOfensiva &&
                                nivelUnidadTecVel * nivelUnidadTec <= propietario.TecnologiaVelocidad)
                            {
                                color = Color.GreenYellow;
                            }
                            else
                            {
                                color = Color.Red;
                                // A unit already on the planet blocks building on its own. So
                                // whenever unidadActual is set, the fabricaUnit overlay covers the
                                // panel.
                                if (unidadActual != null)
                                {
                                    spriteBatch.Draw(fabricaUnit, new Vector2((int)posicionMenu.X + 370, (int)posicionMenu.Y + 130), Color.White);
                                }
                            }
                            break;
                    }
                    break;
            }
            spriteBatch.End();
        }
        /// <summary>
        /// Draws the scene common to both interior states: the background, the five buildings, and
        /// the bottom bar with the LCD text and the owner's credits and metal.
        /// </summary>
        private void DrawFondo(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // The whole scene is shifted up 72 px; DrawInteriorSeleccion applies the same shift to
            // the arrow so it stays aligned.
            spriteBatch.Draw(fondo, new Vector2(0, -72), Color.White);
            // Built buildings (level above 0) are drawn as a neutral layer plus an owner-tinted
            // layer, and unbuilt ones as a hologram at alpha 128. Mine and bank start above 0 on
            // every planet, and the lab only on a technology planet. The repair shop and factory
            // stay at 0 until bought.
            if (nivelMina > 0)
            {
                spriteBatch.Draw(minaNC, minaPos + new Vector2(0, -72), null, Color.White);
                spriteBatch.Draw(minaC, minaPos + new Vector2(0, -72), null, propietario.Color);
            }
            else
            {
                spriteBatch.Draw(minaH, minaPos + new Vector2(0, -72), null, new Color(255, 255, 255, 128));
            }
            if (nivelTaller > 0)
            {
                spriteBatch.Draw(tallerNC, tallerPos + new Vector2(0, -72), null, Color.White);
                spriteBatch.Draw(tallerC, tallerPos + new Vector2(0, -72), null, propietario.Color);
            }
            else
            {
                spriteBatch.Draw(tallerH, tallerPos + new Vector2(0, -72), null, new Color(255, 255, 255, 128));
            }
            if (nivelLaboratorio > 0)
            {
                spriteBatch.Draw(laboratorioNC, laboratorioPos + new Vector2(0, -72), null, Color.White);
                spriteBatch.Draw(laboratorioC, laboratorioPos + new Vector2(0, -72), null, propietario.Color);
            }
            else
            {
                spriteBatch.Draw(laboratorioH, laboratorioPos + new Vector2(0, -72), null, new Color(255, 255, 255, 128));
            }
            if (nivelFabrica > 0)
            {
                spriteBatch.Draw(fabricaNC, fabricaPos + new Vector2(0, -72), null, Color.White);
                spriteBatch.Draw(fabricaC, fabricaPos + new Vector2(0, -72), null, propietario.Color);
            }
            else
            {
                spriteBatch.Draw(fabricaH, fabricaPos + new Vector2(0,-72), null, new Color(255, 255, 255, 128));
            }
            if (nivelBanco > 0)
            {
                spriteBatch.Draw(bancoNC, bancoPos + new Vector2(0, -72), null, Color.White);
                spriteBatch.Draw(bancoC, bancoPos + new Vector2(0, -72), null, propietario.Color);
            }
            else
            {
                spriteBatch.Draw(bancoH, bancoPos + new Vector2(0, -72), null, new Color(255, 255, 255, 128));
            }
            // The bar is anchored to the bottom of the 720 px screen, with its text placed
            // relative to the bar's top.
            spriteBatch.Draw(menu, new Vector2(0, 720 - menu.Height), Color.White);
            spriteBatch.DrawString(lcd, textoLCD, new Vector2(500, 720 - menu.Height + 30), propietario.Color);
            spriteBatch.DrawString(lcd, "CREDITS: "+propietario.Creditos+"  METAL: "+propietario.Metal, new Vector2(450, 720 - menu.Height + 50), propietario.Color);
            spriteBatch.End();
        }
        /// <summary>
        /// metodo para dibujar la vista interior del planeta
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch</param>
        public void DrawInterior(SpriteBatch spriteBatch)
        {
            #region dibuja el fondo y cosas comunes a todos los edificios
            // The scene is drawn first and the state overlay after it. Each helper opens its own
            // batch, so the overlay lands on top.
            DrawFondo(spriteBatch);
            #endregion
            switch (estadoPlaneta)
            {
                case EstadoPlaneta.seleccion:
                    DrawInteriorSeleccion(spriteBatch);
                    break;
                case EstadoPlaneta.dentroEdificio:
                    DrawInteriorEdificio(spriteBatch);                    
                    break;
            }
        }

        /// <summary>
        /// Edge-triggered press: true only when the button is down now and was up in pad, the state
        /// saved at the end of the previous UpdateInterior. A held button fires once. Every Boto*
        /// call in one update compares against the same saved state, so one press is seen by every
        /// check reached that frame.
        /// </summary>
        private bool BotoA()
        {
            if (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.A) && pad.IsButtonUp(Buttons.A))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// B backs out: from a building to the chooser, and from the chooser out of the planet
        /// through SalirPlaneta.
        /// </summary>
        private bool BotoB()
        {
            if (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.B) && pad.IsButtonUp(Buttons.B))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private bool BotoY()
        {
            if (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.Y) && pad.IsButtonUp(Buttons.Y))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private bool BotoRB()
        {
            if (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.RightShoulder) && pad.IsButtonUp(Buttons.RightShoulder))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private bool BotoLB()
        {
            if (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftShoulder) && pad.IsButtonUp(Buttons.LeftShoulder))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private bool BotoUp()
        {
            // A direction counts if either the D-pad or the matching left-stick direction has just
            // gone down. Both together still return a single true.
            if ((GamePad.GetState(indiceJugador).IsButtonDown(Buttons.DPadUp) && pad.IsButtonUp(Buttons.DPadUp)) || (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftThumbstickUp) && pad.IsButtonUp(Buttons.LeftThumbstickUp)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private bool BotoDown()
        {
            if ((GamePad.GetState(indiceJugador).IsButtonDown(Buttons.DPadDown) && pad.IsButtonUp(Buttons.DPadDown)) || (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftThumbstickDown) && pad.IsButtonUp(Buttons.LeftThumbstickDown)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private bool BotoLeft()
        {
            if ((GamePad.GetState(indiceJugador).IsButtonDown(Buttons.DPadLeft) && pad.IsButtonUp(Buttons.DPadLeft)) || (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftThumbstickLeft) && pad.IsButtonUp(Buttons.LeftThumbstickLeft)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private bool BotoRight()
        {
            if ((GamePad.GetState(indiceJugador).IsButtonDown(Buttons.DPadRight) && pad.IsButtonUp(Buttons.DPadRight)) || (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.LeftThumbstickRight) && pad.IsButtonUp(Buttons.LeftThumbstickRight)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private bool BotoStart()
        {
            if (GamePad.GetState(indiceJugador).IsButtonDown(Buttons.Start) && pad.IsButtonUp(Buttons.Start))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Applies the open building's actions. It runs only while inside a building, before
        /// UpdateInterior checks B. Each purchase re-tests affordability and caps, debits the owner
        /// and raises the level, pricing from the level before the increment.
        /// </summary>
        private void UpdateEdificio(GameTime gameTime)
        {
            switch (edificio)
            {
                case Edificio.banco:
                    // The charge is computed before nivelBanco++; at level 5 the player pays 300 *
                    // 6 = 1800 and the bank becomes level 6.
                    if (BotoA() && propietario.Creditos >= (costeNivelBanco * (nivelBanco + 1)) && nivelBanco < 50)
                    {
                        propietario.Creditos -= costeNivelBanco * (nivelBanco + 1);
                        nivelBanco++;
                    }
                    break;
                case Edificio.laboratorio:
                    switch (estadoLaboratorio)
                    {
                        case EstadoLaboratorio.mejorar:
                            if (BotoA() && propietario.Creditos >= costeNivelLaboratorioCreditos * (nivelLaboratorio + 1) && propietario.Metal >= costeNivelLaboratorioMetal * (nivelLaboratorio + 1) && nivelLaboratorio < 20)
                            {
                                propietario.Creditos -= costeNivelLaboratorioCreditos * (nivelLaboratorio + 1);
                                propietario.Metal -= costeNivelLaboratorioMetal * (nivelLaboratorio + 1);
                                nivelLaboratorio++;
                            }
                            // Y opens the research rows with the offensive row selected.
                            if (BotoY())
                            {
                                estadoLaboratorio = EstadoLaboratorio.ofensivo;
                            }
                            break;
                        case EstadoLaboratorio.ofensivo:
                            // Left lowers the row by one, stopping at 0. Right raises it only
                            // while the three rows sum below the pool, so the sum never exceeds
                            // nivelLaboratorio * 10. With a pool of 30 and rows at 10/10/10, right
                            // does nothing until some row is lowered.
                            if (BotoLeft())
                            {
                                if (tecOfensivo > 0)
                                {
                                    tecOfensivo--;
                                }
                            }
                            if (BotoRight())
                            {
                                if (tecOfensivo + tecDefensivo + tecVelocidad < (aporteNivelLaboratorio * nivelLaboratorio))
                                {
                                    tecOfensivo++;
                                }
                            }
                            if (BotoY())
                            {
                                estadoLaboratorio = EstadoLaboratorio.mejorar;
                            }
                            // The rows form a vertical list: down from ofensivo goes to defensiva.
                            // There is no up from ofensivo and no down from velocidad.
                            if (BotoDown())
                            {
                                estadoLaboratorio = EstadoLaboratorio.defensiva;
                            }
                            break;
                        case EstadoLaboratorio.defensiva:
                            if (BotoLeft())
                            {
                                if (tecDefensivo > 0)
                                {
                                    tecDefensivo--;
                                }
                            }
                            if (BotoRight())
                            {
                                if (tecOfensivo + tecDefensivo + tecVelocidad < (aporteNivelLaboratorio * nivelLaboratorio))
                                {
                                    tecDefensivo++;
                                }
                            }
                            if (BotoY())
                            {
                                estadoLaboratorio = EstadoLaboratorio.mejorar;
                            }
                            if (BotoDown())
                            {
                                estadoLaboratorio = EstadoLaboratorio.velocidad;
                            }
                            if (BotoUp())
                            {
                                estadoLaboratorio = EstadoLaboratorio.ofensivo;
                            }
                            break;
                        case EstadoLaboratorio.velocidad:
                            if (BotoLeft())
                            {
                                if (tecVelocidad > 0)
                                {
                                    tecVelocidad--;
                                }
                            }
                            if (BotoRight())
                            {
                                if (tecOfensivo + tecDefensivo + tecVelocidad < (aporteNivelLaboratorio * nivelLaboratorio))
                                {
                                    tecVelocidad++;
                                }
                            }
                            if (BotoY())
                            {
                                estadoLaboratorio = EstadoLaboratorio.mejorar;
                            }
                            if (BotoUp())
                            {
                                estadoLaboratorio = EstadoLaboratorio.defensiva;
                            }
                            break;
                    }
                    break;
                case Edificio.mina:
                    if (BotoA() && propietario.Creditos >= costeNivelMina * (nivelMina + 1) && nivelMina < 50)
                    {
                        propietario.Creditos -= costeNivelMina * (nivelMina + 1);
                        nivelMina++;
                    }
                    break;
                case Edificio.taller:
                    switch (estadoTaller)
                    {
                        case EstadoTaller.mejorar:
                            // A and Y are tested independently, so both can act in the same frame.
                            if (BotoA())
                            {
                                if (nivelTaller < 5 && propietario.Creditos >= costeNivelTallerCreditos * (nivelTaller + 1) && propietario.Metal >= costeNivelTallerMetal * (nivelTaller + 1))
                                {
                                    propietario.Creditos -= costeNivelTallerCreditos * (nivelTaller + 1);
                                    propietario.Metal -= costeNivelTallerMetal * (nivelTaller + 1);
                                    nivelTaller++;
                                }
                            }
                            if (BotoY())
                            {
                                estadoTaller = EstadoTaller.reparar;
                            }
                            break;
                        case EstadoTaller.reparar:
                            // Repairs need both a unit on the planet and a built shop.
                            if (unidadActual != null && nivelTaller > 0)
                            {
                                if (BotoA())
                                {
                                    // A full-health unit is skipped. Otherwise the whole missing
                                    // health is charged at once and Vida is set to 100; there is
                                    // no partial repair when funds fall short.
                                    if (unidadActual.Vida != 100 && propietario.Creditos >= (costeReparacionTallerCreditos - nivelTaller * 5) * (100 - unidadActual.Vida) && propietario.Metal >= (costeReparacionTallerMetal - nivelTaller) * (100 - unidadActual.Vida))
                                    {
                                        propietario.Creditos -= (costeReparacionTallerCreditos - nivelTaller * 5) * (100 - unidadActual.Vida);
                                        propietario.Metal -= (costeReparacionTallerMetal - nivelTaller) * (100 - unidadActual.Vida);
                                        unidadActual.Vida = 100;
                                    }
                                }
                            }
                            if (BotoY())
                            {
                                estadoTaller = EstadoTaller.mejorar;
                            }
                            break;
                    }
                    break;
                case Edificio.fabrica:

                    switch (estadoFabrica)
                    {
                        case EstadoFabrica.mejorar:
                            if (BotoA())
                            {
                                // No level cap. Going from 0 to 1 costs 2000 credits and 500
                                // metal, and from 1 to 2 costs 4000 and 1000.
                                if (propietario.Creditos >= costeNivelFabricaCreditos * (nivelFabrica + 1) && propietario.Metal >= costeNivelFabricaMetal * (nivelFabrica + 1))
                                {
                                    propietario.Creditos -= costeNivelFabricaCreditos * (nivelFabrica + 1);
                                    propietario.Metal -= costeNivelFabricaMetal * (nivelFabrica + 1);
                                    nivelFabrica++;
                                }
                            }
                            if (BotoY())
                            {
                                // The preview is requested only when missing. Leaving the building
                                // with B clears it, so the next visit starts again at slot 0 with
                                // cost factor 1 and no research requirement. Toggling pages with Y
                                // keeps the current selection.
                                if (unidadTemporal == null)
                                {
                                    unidadTemporal = Unidad.ObtenerTipoBase(gestorRecursos, Unidad.TipoUnidad.Normal, propietario);
                                    unidad = 0;
                                    nivelUnidadCoste = 1;
                                    nivelUnidadTec = 0;
                                }
                                estadoFabrica = EstadoFabrica.fabricar;
                            }
                            break;
                        case EstadoFabrica.fabricar:
                            if (BotoY())
                            {
                                estadoFabrica = EstadoFabrica.mejorar;
                            }
                            // Grid navigation matching the draw layout. Left from slot 0 goes to
                            // 1, and from the defensive or speed column moves one column left
                            // (-4). From the offensive column it does nothing. For example, slot 6
                            // goes left to 2.
                            if (BotoLeft())
                            {
                                if (unidad == 0)
                                {
                                    unidad = 1;
                                }
                                else if (unidad > 4)
                                {
                                    unidad -= 4;
                                }
                            }
                            // Right from slot 0 jumps to 9, the top of the speed column. From the
                            // offensive or defensive column it moves one column right (+4), and
                            // from the speed column it stays put.
                            if (BotoRight())
                            {
                                if (unidad == 0)
                                {
                                    unidad = 9;
                                }
                                else if (unidad < 9)
                                {
                                    unidad += 4;
                                }
                            }
                            // Up from slot 0 or any top-row slot (1, 5, 9) goes to 0; otherwise it
                            // moves one row up.
                            if (BotoUp())
                            {
                                if (unidad == 0 || unidad == 1 || unidad == 5 || unidad == 9)
                                {
                                    unidad = 0;
                                }
                                else
                                {
                                    unidad--;
                                }
                            }
                            // Down from slot 0 lands on 5, the top of the defensive column.
                            // Otherwise it moves one row down, unless already on bottom row 4, 8
                            // or 12.
                            if (BotoDown())
                            {
                                if (unidad == 0)
                                {
                                    unidad = 5;
                                }
                                else if (unidad != 4 && unidad != 8 && unidad != 12)
                                {
                                    unidad++;
                                }
                            }
                            // Maps the slot to its type and requirements. nivelUnidadCoste scales
                            // the price, and nivelUnidadTec is the tier multiplier (1, 3, 9, 27).
                            // The three weights mark which research total is needed: 10 for that
                            // column, 0 for the others. DrawInteriorEdificio reads these fields
                            // every frame.
                            Unidad.TipoUnidad tipoSeleccionado= Unidad.TipoUnidad.Normal;
                            switch (unidad)
                            {
                                case 0:
                                    tipoSeleccionado = Unidad.TipoUnidad.Normal;
                                    nivelUnidadCoste =  1;
                                    nivelUnidadTec =0;
                                    nivelUnidadTecDef = 0;
                                    nivelUnidadTecOf = 0;
                                    nivelUnidadTecVel = 0;
                                    break;
                                case 1:
                                    tipoSeleccionado = Unidad.TipoUnidad.Ofensivo;
                                    nivelUnidadCoste = 1;
                                    nivelUnidadTec = 1;
                                    nivelUnidadTecDef = 0;
                                    nivelUnidadTecOf = 10;
                                    nivelUnidadTecVel = 0;
                                    break;
                                case 2:
                                    tipoSeleccionado = Unidad.TipoUnidad.OfensivoN1;
                                    nivelUnidadCoste = 1.25f;
                                    nivelUnidadTec = 3;
                                    nivelUnidadTecDef = 0;
                                    nivelUnidadTecOf = 10;
                                    nivelUnidadTecVel = 0;
                                    break;
                                case 3:
                                    tipoSeleccionado = Unidad.TipoUnidad.OfensivoN2;
                                    nivelUnidadCoste = 1.75f;
                                    nivelUnidadTec = 9;
                                    nivelUnidadTecDef = 0;
                                    nivelUnidadTecOf = 10;
                                    nivelUnidadTecVel = 0;
                                    break;
                                case 4:
                                    tipoSeleccionado = Unidad.TipoUnidad.OfensivoN3;
                                    nivelUnidadCoste = 2.25f;
                                    nivelUnidadTec = 27;
                                    nivelUnidadTecDef = 0;
                                    nivelUnidadTecOf = 10;
                                    nivelUnidadTecVel = 0;
                                    break;
                                case 5:
                                    tipoSeleccionado = Unidad.TipoUnidad.Defensivo;
                                    nivelUnidadCoste = 1;
                                    nivelUnidadTec = 1;
                                    nivelUnidadTecDef = 10;
                                    nivelUnidadTecOf = 0;
                                    nivelUnidadTecVel = 0;
                                    break;
                                case 6:
                                    tipoSeleccionado = Unidad.TipoUnidad.DefensivoN1;
                                    nivelUnidadCoste = 1.25f;
                                    nivelUnidadTec = 3;
                                    nivelUnidadTecDef = 10;
                                    nivelUnidadTecOf = 0;
                                    nivelUnidadTecVel = 0;
                                    break;
                                case 7:
                                    tipoSeleccionado = Unidad.TipoUnidad.DefensivoN2;
                                    nivelUnidadCoste = 1.75f;
                                    nivelUnidadTec = 9;
                                    nivelUnidadTecDef = 10;
                                    nivelUnidadTecOf = 0;
                                    nivelUnidadTecVel = 0;
                                    break;
                                case 8:
                                    tipoSeleccionado = Unidad.TipoUnidad.DefensivoN3;
                                    nivelUnidadCoste = 2.25f;
                                    nivelUnidadTec = 27;
                                    nivelUnidadTecDef = 10;
                                    nivelUnidadTecOf = 0;
                                    nivelUnidadTecVel = 0;
                                    break;
                                case 9:
                                    tipoSeleccionado = Unidad.TipoUnidad.Rapido;
                                    nivelUnidadCoste = 1;
                                    nivelUnidadTec = 1;
                                    nivelUnidadTecDef = 0;
                                    nivelUnidadTecOf = 0;
                                    nivelUnidadTecVel = 10;
                                    break;
                                case 10:
                                    tipoSeleccionado = Unidad.TipoUnidad.RapidoN1;
                                    nivelUnidadCoste = 1.25f;
                                    nivelUnidadTec = 3;
                                    nivelUnidadTecDef = 0;
                                    nivelUnidadTecOf = 0;
                                    nivelUnidadTecVel = 10;
                                    break;
                                case 11:
                                    tipoSeleccionado = Unidad.TipoUnidad.RapidoN2;
                                    nivelUnidadCoste = 1.75f;
                                    nivelUnidadTec = 9;
                                    nivelUnidadTecDef = 0;
                                    nivelUnidadTecOf = 0;
                                    nivelUnidadTecVel = 10;
                                    break;
                                case 12:
                                    tipoSeleccionado = Unidad.TipoUnidad.RapidoN3;
                                    nivelUnidadCoste = 2.25f;
                                    nivelUnidadTec = 27;
                                    nivelUnidadTecDef = 0;
                                    nivelUnidadTecOf = 0;
                                    nivelUnidadTecVel = 10;
                                    break;
                            }
                            // The preview is replaced only when the selected type changes; staying
                            // on the same slot keeps the existing preview.
                            if (tipoSeleccionado != unidadTemporal.Tipo)
                            {
                                unidadTemporal = Unidad.ObtenerTipoBase(gestorRecursos, tipoSeleccionado, propietario);
                            }
                            // funcion de fabricacion
                            if (BotoA())
                            {
                                // Price comparisons use the float product, while the debit
                                // truncates to int. With these prices every product is whole, for
                                // example 5000 * 1.25 = 6250.
                                if (propietario.Creditos >= costeFabricaRobotCreditos * nivelUnidadCoste && propietario.Metal >= costeFabricaRobotMetal * nivelUnidadCoste && unidadActual == null && unidadesFabrica < nivelFabrica &&
                                    nivelUnidadTecDef * nivelUnidadTec <= propietario.TecnologiaDefensiva &&
                                nivelUnidadTecOf * nivelUnidadTec <= propietario.TecnologiaOfensiva &&
                                nivelUnidadTecVel * nivelUnidadTec <= propietario.TecnologiaVelocidad)
                                {
                                    propietario.Creditos -= (int)(costeFabricaRobotCreditos * nivelUnidadCoste);
                                    propietario.Metal -= (int)(costeFabricaRobotMetal * nivelUnidadCoste);
                                    // The preview becomes the planet's unit, with the planet's
                                    // galaxy position as PosicionEXT and a (32, 32)
                                    // DesfasePlaneta. The build counts against this turn's quota
                                    // and raises the flag read through UnidadFabricada.
                                    unidadActual = unidadTemporal;
                                    unidadActual.PosicionEXT = posicion;
                                    unidadActual.DesfasePlaneta = new Vector2(32);
                                    unidadesFabrica++;
                                    unidadFabricada = true;
                                    // Requests a base unit of the same type again, so the preview
                                    // field is refreshed for the next build.
                                    unidadTemporal = Unidad.ObtenerTipoBase(gestorRecursos,unidadActual.Tipo,propietario);
                                }
                            }
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// actualiza la vista interior del planeta
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        public void UpdateInterior(GameTime gameTime)
        {
            // Runs either the chooser or the open building, then saves the gamepad state for the
            // next frame's edge checks.
            switch (estadoPlaneta)
            {
                case EstadoPlaneta.seleccion:
                    if (BotoLeft())
                    {
                        // The selection clamps at both ends (mine and repair shop) instead of
                        // wrapping around.
                        if (edificio > 0)
                        {
                            edificio -= 1;
                        }
                    }
                    if (BotoRight())
                    {
                        if ((int)edificio < 4)
                        {
                            edificio += 1;
                        }
                    }
                    // Entering any building always shows its first page, whatever page was open on
                    // the last visit.
                    if (BotoA())
                    {
                        estadoPlaneta = EstadoPlaneta.dentroEdificio;
                        estadoLaboratorio = EstadoLaboratorio.mejorar;
                        estadoTaller = EstadoTaller.mejorar;
                        estadoFabrica = EstadoFabrica.mejorar;
                    }
                    // This only raises a flag; leaving the planet is up to the caller that reads
                    // SalirPlaneta.
                    if (BotoB())
                    {
                        salirPlaneta = true;
                    }
                    #region actualizando la pequeña pantalla
                    // The LCD arrows show which directions can still move: only right from the
                    // mine, only left from the repair shop.
                    switch (edificio)
                    {
                        case Edificio.mina:
                            textoLCD = "   MINE  >";
                            break;
                        case Edificio.fabrica:
                            textoLCD = "<  ROBOTS FACTORY  >";
                            break;
                        case Edificio.laboratorio:
                            textoLCD = "<  LABORATORY  >";
                            break;
                        case Edificio.banco:
                            textoLCD = "<  BANK  >";
                            break;
                        case Edificio.taller:
                            textoLCD = "<  REPAIRER";
                            break;
                    }
                    #endregion
                    // Shares timeSinceLastUpdate with UpdateExterior. The arrow steps after more
                    // than 30 ms.
                    timeSinceLastUpdate += gameTime.ElapsedGameTime.Milliseconds;
                    if (timeSinceLastUpdate > 30)
                    {
                        if (sentido > 0)
                        {
                            altura++;
                            // altura climbs to 11 before turning and falls to -1 before turning
                            // back, so it spans -1 to 11.
                            if (altura > 10)
                            {
                                sentido = -1;
                            }
                        }
                        else
                        {
                            altura--;
                            if (altura < 0)
                            {
                                sentido = 1;
                            }
                        }
                        timeSinceLastUpdate = 0;
                    }
                    break;
                case EstadoPlaneta.dentroEdificio:
                    UpdateEdificio(gameTime);
                    // B is checked after UpdateEdificio. Returning to the chooser drops the
                    // preview, so the next factory visit requests a new one.
                    if (BotoB())
                    {
                        estadoPlaneta = EstadoPlaneta.seleccion;
                        unidadTemporal = null;
                    }
                    break;
            }
            // This must remain the last step. Saving the state after all checks makes a held
            // button report once. It also keeps the B that left a building marked as down, so the
            // next frame's chooser does not read it again and exit the planet.
            pad = GamePad.GetState(indiceJugador);
        }

        /// <summary>
        /// actualiza los recursos de un jugador y otras cosillas
        /// </summary>
        public void ActualizarJugador()
        {
            // One turn's yield: metal from the mine, credits from the bank, and each assigned
            // research row added to the owner's matching technology total, which the factory's
            // unit tiers depend on. A default planet with 10 offensive points assigned adds 200
            // metal, 875 credits and 10 offensive technology.
            propietario.Metal += nivelMina * aporteNivelMina;
            propietario.Creditos += nivelBanco * aporteNivelBanco;
            propietario.TecnologiaOfensiva += tecOfensivo;
            propietario.TecnologiaDefensiva += tecDefensivo;
            propietario.TecnologiaVelocidad += tecVelocidad;
            // Reopens the factory's per-turn quota; units built since the previous call no longer
            // count.
            unidadesFabrica = 0;
        }

        // atributos
        #region atributos
        private Vector2 posicion;

        /// <summary>
        /// Replacing the owner changes whose resources later purchases use and which color tints
        /// the colored sprites.
        /// </summary>
        private Jugador propietario;
        /// <summary>
        /// The unit stationed on the planet, or null when there is none. The factory builds only
        /// while this is null, and the repair shop works only while it is set. The factory sets it,
        /// and the public property lets outside code read or replace it.
        /// </summary>
        private Unidad unidadActual;
        private TipoPlaneta tipo;

        private Texture2D fondo;
        private Texture2D menu;
        /// <summary>
        /// propiedad para pasar el texto a la pantalla lcd de los botones y opciones
        /// </summary>
        private string textoLCD;

        public Vector2 Posicion
        {
            get { return posicion; }
        }

        public Jugador Propietario
        {
            get { return propietario; }
            set { propietario = value; }
        }

        public Unidad UnidadActual
        {
            get { return unidadActual; }
            set { unidadActual = value; }
        }

        public TipoPlaneta Tipo
        {
            get { return tipo; }
        }

        private Texture2D planeta;
        private Texture2D selector;
        private Texture2D sateliteColor;
        private Texture2D sateliteNoColor;

        /// <summary>
        /// Arrow bob offset, kept between -1 and 11; DrawInteriorSeleccion doubles it into pixels.
        /// </summary>
        private int altura;
        // fabrica
        private int unidad;
        /// <summary>
        /// Price multiplier of the selected factory slot: 1, 1.25, 1.75 or 2.25.
        /// </summary>
        private float nivelUnidadCoste;
        /// <summary>
        /// Tier multiplier of the selected slot: 0 for slot 0, then 1, 3, 9 or 27. It is multiplied
        /// by the column weight to give the research requirement.
        /// </summary>
        private int nivelUnidadTec;
        private int nivelUnidadTecDef;
        private int nivelUnidadTecOf;
        private int nivelUnidadTecVel;
        // mina
        private Texture2D minaNC;
        private Texture2D minaC;
        private Texture2D minaH;
        private Texture2D minaM;
        private Vector2 minaPos;
        // taller
        private int nivelTaller;
        private Texture2D tallerNC;
        private Texture2D tallerC;
        private Texture2D tallerH;
        private Texture2D tallerM;
        private Texture2D tallerM2;
        private Texture2D tallerNoUnit;
        private Texture2D taller0;
        private Vector2 tallerPos;
        private EstadoTaller estadoTaller;
        // banco
        private Texture2D bancoNC;
        private Texture2D bancoC;
        private Texture2D bancoH;
        private Texture2D bancoM;
        private Vector2 bancoPos;
        // laboratorio
        private int nivelLaboratorio;
        private Texture2D laboratorioNC;
        private Texture2D laboratorioC;
        private Texture2D laboratorioH;
        private Texture2D laboratorioM;
        private Texture2D laboratorioM2;
        private Vector2 laboratorioPos;
        /// <summary>
        /// Research points assigned to each row. Their sum stays within nivelLaboratorio * 10, and
        /// each is added to the owner's matching total every turn.
        /// </summary>
        private int tecOfensivo;
        private int tecDefensivo;
        private int tecVelocidad;
        private EstadoLaboratorio estadoLaboratorio;
        // fabricar
        private int nivelFabrica;
        /// <summary>
        /// Units built since the last ActualizarJugador, compared against nivelFabrica.
        /// </summary>
        private int unidadesFabrica;
        private Texture2D fabricaNC;
        private Texture2D fabricaC;
        private Texture2D fabricaH;
        private Texture2D fabricaM;
        private Texture2D fabricaM2;
        private Texture2D fabricaUnit;
        private Vector2 fabricaPos;
        /// <summary>
        /// Preview unit for the selected factory slot, also used as the object handed over when a
        /// unit is built. It is null outside the factory's build flow.
        /// </summary>
        private Unidad unidadTemporal;
        /// <summary>
        /// Raised on each build; nothing in this class clears it, only the public setter can.
        /// </summary>
        private bool unidadFabricada;

        // propiedades para acceso
        /// <summary>
        /// variable para saber si una unidad ha sido fabricada
        /// </summary>
        public bool UnidadFabricada
        {
            get { return unidadFabricada; }
            set { unidadFabricada = value; }
        }

        /// <summary>
        /// variable para comprovar desde la partida si se sale del planeta para pasar al siguiente
        /// </summary>
        public bool SalirPlaneta
        {
            get { return salirPlaneta; }
            set { salirPlaneta = value; }
        }
        #endregion


        // otros
        #region otros
        private bool salirPlaneta;
        private EstadoFabrica estadoFabrica;
        private Edificio edificio;

        private Texture2D fondoInfo;

        /// <summary>
        /// indice que indica que pad controla que planeta
        /// </summary>
        private PlayerIndex indiceJugador;

        public EstadoPlaneta Estado
        {
            get { return estadoPlaneta; }
        }
        /// <summary>
        /// Current interior screen, switched by A and B in UpdateInterior.
        /// </summary>
        private EstadoPlaneta estadoPlaneta;

        // fuentes
        private SpriteFont titulo;
        private SpriteFont texto;
        private SpriteFont lcd;

        // gestores
        private GestorRecursos gestorRecursos;
        /// <summary>
        /// numero del frame asignado por la partida
        /// </summary>
        public int Frame
        {
            // Lets the caller set the orbit step directly; UpdateExterior advances from whatever
            // value it holds.
            set { frame = value; }
        }
        private int frame;
        /// <summary>
        /// Millisecond accumulator shared by the orbit animation and the arrow bob.
        /// </summary>
        private int timeSinceLastUpdate;
        /// <summary>
        /// gamepadestate para comprobar si los botones se han pulsado
        /// </summary>
        GamePadState pad;
        #endregion
    }
}
