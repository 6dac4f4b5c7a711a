/*
 * Plays a timed intro as a state machine: the screen shows a sequence of text lines, then a robot
 * and an alien slide in, sounds play, speech bubbles appear, and a logo ends it. Update adds up
 * elapsed milliseconds and moves Estado one step forward each time the current stage's time is up
 * or an arrival finishes. Draw reads the same Estado and the positions Update has changed. The
 * caller creates the object, calls Update and Draw every frame, and reads Estado until it becomes
 * terminado.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using EngineEspacio;

namespace MARVELOUS_GALAXY
{
    #region Intro
    class Intro
    {
        /// <summary>
        /// The order of these values is the order of the intro, because Update moves forward with
        /// Estado++. Inserting or reordering a value changes the sequence and how long each stage
        /// lasts.
        /// </summary>
        public enum EstadoIntro
        {
            frase1,
            frase2,
            frase3,
            frase4,
            frase5,
            frase6,
            frase7,
            frase8,
            frase9,
            llegadaRobot,
            llegadaAlien,
            sonidoRobot,
            sonidoAlien,
            bocadilloRobot,
            bocadilloAlien,
            frase10,
            logodarix,
            terminado
        }


        SpriteFont fuente;
        SoundEffect alienSound, robotSound;
        Texture2D alienTextura, alienBocadillo, robotTextura, robotBocadillo,logodarix;
        /// <summary>
        /// The origin vectors are the current sprite positions; Update moves them in place during
        /// the arrival stages.
        /// </summary>
        Vector2 origenAlien, destinoAlien, velocidadAlien;
        Vector2 origenRobot, destinoRobot, velocidadRobot;
        /// <summary>
        /// Milliseconds added up since the last stage change; each timed stage compares this with
        /// its own limit and resets it to zero when it moves on.
        /// </summary>
        int milisegundos;

        /// <summary>
        /// Public so the caller can check for terminado, which Update never leaves.
        /// </summary>
        public EstadoIntro Estado;

        public Intro(Game game)
        {
            fuente = game.Content.Load<SpriteFont>("Intro/fuente");
            alienSound = game.Content.Load<SoundEffect>("Intro/alienSonido");
            robotSound = game.Content.Load<SoundEffect>("Intro/robotSonido");
            alienTextura = game.Content.Load<Texture2D>("Intro/alienTextura");
            robotTextura = game.Content.Load<Texture2D>("Intro/robotTextura");
            alienBocadillo = game.Content.Load<Texture2D>("Intro/bocadillo2");
            robotBocadillo = game.Content.Load<Texture2D>("Intro/bocadillo1");
            logodarix = game.Content.Load<Texture2D>("Intro/logo");

            origenRobot = new Vector2(1300, 100);
            origenAlien = new Vector2(1300, 500);

            destinoRobot = new Vector2(850, 250);
            destinoAlien = new Vector2(880, 350);

            // Displacement per millisecond that covers the path in about 2000 ms. For the robot:
            // (850-1300, 250-100)/2000 = (-0.225, 0.075). It is fixed from the starting positions,
            // and the positions are moved in place, so this object plays the arrival only once.
            velocidadRobot = (destinoRobot - origenRobot)/2000f;
            velocidadAlien = (destinoAlien - origenAlien)/2000f;

            milisegundos = 0;

            Estado = EstadoIntro.frase1;
        }

        public void Update(GameTime gameTime) 
        {
            // Each frame adds its time here. The arrival stages use it up at once, and the timed
            // stages wait until it passes their limit.
            milisegundos += gameTime.ElapsedGameTime.Milliseconds;

            switch(Estado)
            {
                case EstadoIntro.llegadaRobot:
                    // Moves by velocity times the time elapsed since the last frame. Resetting the
                    // counter right afterwards keeps that time from being counted twice.
                    origenRobot += velocidadRobot * milisegundos;
                    milisegundos = 0;
                    // Arrival happens when the X and Y distances add up to less than 20 pixels.
                    // The position is then set exactly to the destination, so the sprites and
                    // bubbles stop at fixed points whatever the frame timing.
                    if (MathHelper.Distance(origenRobot.X, destinoRobot.X) + MathHelper.Distance(origenRobot.Y, destinoRobot.Y) < 20f)
                    {
                        origenRobot = destinoRobot;
                        Estado++;
                    }
                    break;
                case EstadoIntro.llegadaAlien:
                    origenAlien += velocidadAlien * milisegundos;
                    milisegundos = 0;
                    if (MathHelper.Distance(origenAlien.X, destinoAlien.X) + MathHelper.Distance(origenAlien.Y, destinoAlien.Y) < 20f)
                    {
                        origenAlien = destinoAlien;
                        Estado++;
                        // The robot sound starts on entering sonidoRobot, the stage that draws the
                        // robot's bubble.
                        robotSound.Play();
                    }
                    break;
                case EstadoIntro.sonidoRobot:
                    // After 1.5 s the alien sound starts as the stage changes to sonidoAlien,
                    // which draws the alien's bubble instead.
                    if (milisegundos > 1500)
                    {
                        milisegundos = 0;
                        alienSound.Play();
                        Estado++;
                    }
                    break;
                case EstadoIntro.sonidoAlien:
                    if (milisegundos > 1500)
                    {
                        milisegundos = 0;
                        Estado++;
                    }
                    break;
                // The two bocadillo stages only wait 1 s each. In Draw they show both sprites with
                // no bubble.
                case EstadoIntro.bocadilloRobot:
                    if (milisegundos > 1000)
                    {
                        milisegundos = 0;
                        Estado++;
                    }
                    break;
                case EstadoIntro.bocadilloAlien:
                    if (milisegundos > 1000)
                    {
                        milisegundos = 0;
                        Estado++;
                    }
                    break;
                case EstadoIntro.logodarix:
                    // The logo stays on screen for 3 s before the final stage.
                    if (milisegundos > 3000)
                    {
                        Estado++;
                        milisegundos = 0;
                    }
                    break;
                // Final stage: nothing changes any more, so the intro stays here.
                case EstadoIntro.terminado:
                    break;
                // Covers frase1 to frase9 and frase10: each line of text stays on screen for 2.5
                // s.
                default:
                    if (milisegundos > 2500)
                    {
                        Estado++;
                        milisegundos = 0;
                    }
                    break;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Stays empty for terminado, so only an empty string is drawn then.
            String texto = "";
            switch (Estado)
            {

                case EstadoIntro.frase1:
                    texto = "I come to tell you what universe is.".ToUpper();
                    break;

                case EstadoIntro.frase2:
                    texto = "Universe is an infinite place filled with lights, fires, rocks...".ToUpper();
                    break;

                case EstadoIntro.frase3:
                    texto = "But this lights, fires, rocks...".ToUpper();
                    break;

                case EstadoIntro.frase4:
                    texto = "float along the space,".ToUpper();
                    break;

                case EstadoIntro.frase5:
                    texto = "lonely,".ToUpper();
                    break;

                case EstadoIntro.frase6:
                    texto = "far far away with nothing to do.".ToUpper();
                    break;

                case EstadoIntro.frase7:
                    texto = "And years pass.".ToUpper();
                    break;

                case EstadoIntro.frase8:
                    texto = "In short,".ToUpper();
                    break;

                case EstadoIntro.frase9:
                    texto = "universe is a place where nothing happens...".ToUpper();
                    break;

                // The last line of text stays on screen while the sprites arrive and talk.
                case EstadoIntro.llegadaRobot:
                    spriteBatch.Draw(robotTextura, origenRobot, Color.White);
                    texto = "universe is a place where nothing happens...".ToUpper();
                    break;
                case EstadoIntro.llegadaAlien:
                    texto = "universe is a place where nothing happens...".ToUpper();
                    spriteBatch.Draw(robotTextura, origenRobot, Color.White);
                    spriteBatch.Draw(alienTextura, origenAlien, Color.White);
                    break;
                case EstadoIntro.sonidoRobot:
                    texto = "universe is a place where nothing happens...".ToUpper();
                    spriteBatch.Draw(robotTextura, origenRobot, Color.White);
                    spriteBatch.Draw(alienTextura, origenAlien, Color.White);
                    // The bubble is drawn after both sprites, so it appears on top of them (the
                    // batch draws in call order). Its offset is relative to the robot's final
                    // position.
                    spriteBatch.Draw(robotBocadillo, origenRobot + new Vector2(-35, -35), Color.White);
                    break;
                case EstadoIntro.sonidoAlien:
                    texto = "universe is a place where nothing happens...".ToUpper();
                    spriteBatch.Draw(robotTextura, origenRobot, Color.White);
                    spriteBatch.Draw(alienTextura, origenAlien, Color.White);
                    spriteBatch.Draw(alienBocadillo, origenAlien + new Vector2(30, -30), Color.White);
                    break;
                case EstadoIntro.bocadilloRobot:
                    texto = "universe is a place where nothing happens...".ToUpper();
                    spriteBatch.Draw(robotTextura, origenRobot, Color.White);
                    spriteBatch.Draw(alienTextura, origenAlien, Color.White);
                    break;
                case EstadoIntro.bocadilloAlien:
                    texto = "universe is a place where nothing happens...".ToUpper();
                    spriteBatch.Draw(robotTextura, origenRobot, Color.White);
                    spriteBatch.Draw(alienTextura, origenAlien, Color.White);
                    break;
                case EstadoIntro.frase10:
                    texto = "universe is a place where nothing happens?  ".ToUpper();
                    spriteBatch.Draw(robotTextura, origenRobot, Color.White);
                    spriteBatch.Draw(alienTextura, origenAlien, Color.White);
                    break;
                case EstadoIntro.logodarix:
                    // A single space keeps the centering arithmetic below valid while nothing
                    // readable shows over the logo.
                    texto = " ";
                    // Centers the logo on a 1280x720 screen using the texture's own size.
                    spriteBatch.Draw(logodarix, new Vector2((1280 - logodarix.Width) / 2, (720 - logodarix.Height) / 2), Color.White);
                    break;            
            }
            // Centers the text by assuming 11 pixels per character. For "I COME TO TELL YOU WHAT
            // UNIVERSE IS." (36 characters), x = (1280 - 396) / 2 = 442. The text is drawn last,
            // so it sits above everything else.
            spriteBatch.DrawString(fuente, texto, new Vector2((1280 - texto.Length * 11) / 2, 355), Color.Gray);
            spriteBatch.End();
        }
    }
    #endregion
}
