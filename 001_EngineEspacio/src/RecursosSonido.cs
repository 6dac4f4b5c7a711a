/*
 * Loads the game's music tracks and robot selection sound effects once through the game's content
 * manager and exposes them as public fields for other code to play.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
 
namespace EngineEspacio
{
    public class RecursosSonido
    {
        public Song Intro;
        public Song Batalla1;
        public Song Batalla2;
        public Song Batalla3;

        public Song Espacio;

        public SoundEffect RobotSeleccion1;
        public SoundEffect RobotSeleccion2;
        public SoundEffect RobotSeleccion3;
        public SoundEffect RobotSeleccion4;

        /// <summary>
        /// Every asset loads here, so each "Sonidos/..." path must resolve in the content manager
        /// or Load throws and construction fails.
        /// </summary>
        public RecursosSonido(Game g)
        {
            Intro = g.Content.Load<Song>("Sonidos/intro");
            Batalla1 = g.Content.Load<Song>("Sonidos/batalla1");
            Batalla2 = g.Content.Load<Song>("Sonidos/batalla2");
            Batalla3 = g.Content.Load<Song>("Sonidos/batalla3");
            Espacio = g.Content.Load<Song>("Sonidos/espacio");
            RobotSeleccion1 = g.Content.Load<SoundEffect>("Sonidos/robot1");
            RobotSeleccion2 = g.Content.Load<SoundEffect>("Sonidos/robot2");
        }
    }
}
