/*
 * Gathers the textures and sounds a match needs, grouped as battle, space-map and general assets,
 * and loads them all from the game's content in the constructor. After construction every field
 * holds a loaded asset that callers read directly. Nothing here unloads them, so their lifetime
 * follows the game's content manager. Texture loads need the graphics device, so the object is
 * built once the game has one, for example from LoadContent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace EngineEspacio
{
    /// <summary>
    /// Esta clase me guarda todos los recursos de la partida.
    /// </summary>
    public class RecursosPartida
    {
        /// <summary>
        /// Recursos de batalla.
        /// </summary>
        public Texture2D BatallaFondo;
        /// <summary>
        /// Three battle backdrops, one per planet resource kind (credits, metal, technology), sit
        /// beside the general battle background.
        /// </summary>
        public Texture2D BatallaFondoPlanetaCreditos;
        public Texture2D BatallaFondoPlanetaMetal;
        public Texture2D BatallaFondoPlanetaTecnologia;
        public Texture2D AnilloAzul;
        public Texture2D AnilloRosa;
        public Texture2D BrilloAzul;
        public Texture2D BrilloRosa;
        /// <summary>
        /// The 50 variants load their own assets whose names start with 50, so they are distinct
        /// textures from the plain rings and glows.
        /// </summary>
        public Texture2D AnilloAzul50;
        public Texture2D AnilloRosa50;
        public Texture2D BrilloAzul50;
        public Texture2D BrilloRosa50;
        public Texture2D Nebulosa1;
        public Texture2D Nebulosa2;
        public Texture2D BatallaExplosion;
        public Texture2D BatallaDisparo;
        public Texture2D BatallaDisparoAlien;
        public Texture2D BatallaGolpeAlien;
        public Texture2D BatallaGolpe;
        public Texture2D BatallaSelector;
        public Texture2D BatallaPuntoMira;
        /// <summary>
        /// Held as SoundEffect, so each sound can be played repeatedly and its plays may overlap.
        /// </summary>
        public SoundEffect BatallaSonidoExplosion;
        public SoundEffect BatallaSonidoAtaque;

        /// <summary>
        /// Recursos de espacio.
        /// </summary>
        public Texture2D EspacioMenuUnidadOK;
        public Texture2D EspacioMenuUnidadNoOK;

        /// <summary>
        /// Recursos generales .
        /// </summary>
        public Texture2D SelectorFlecha;
        public Texture2D SelectorPuntoMira;
        public Texture2D SelectorBatalla;
        /// <summary>
        /// The field name keeps the ñ, but the asset path uses selectorPequeno. Renaming one does
        /// not require renaming the other.
        /// </summary>
        public Texture2D SelectorEspacioPequeño;
        public Texture2D SelectorEspacioGrande;
        public Texture2D SelectorPosicionesValidas;
        public Texture2D PantallaPasarTurno;
        public Texture2D PantallaPremioAsteroide;

        /// <summary>
        /// Victory screens: one for the CPU and one for each of players one to four.
        /// </summary>
        public Texture2D CPUWin;
        public Texture2D Player1Win;
        public Texture2D Player2Win;
        public Texture2D Player3Win;
        public Texture2D Player4Win;

        /// <summary>
        /// Constructora de clase.
        /// </summary>
        public RecursosPartida(Game g)
        {
            /// <summary>
            /// Recursos de batalla.
            /// </summary>
            BatallaFondo = g.Content.Load<Texture2D>("Fondo/fondoBatalla");
            // Backdrop, ring, glow and nebula assets all come from the Fondo folder.
            BatallaFondoPlanetaCreditos = g.Content.Load<Texture2D>("Fondo/batallaCreditos");
            BatallaFondoPlanetaMetal = g.Content.Load<Texture2D>("Fondo/batallaMetal");
            BatallaFondoPlanetaTecnologia = g.Content.Load<Texture2D>("Fondo/batallaTecnologia");
            AnilloAzul = g.Content.Load<Texture2D>("Fondo/anillo_azul");
            AnilloRosa = g.Content.Load<Texture2D>("Fondo/anillo_rosa");
            BrilloAzul = g.Content.Load<Texture2D>("Fondo/brillo_azul");
            BrilloRosa = g.Content.Load<Texture2D>("Fondo/brillo_rosa");
            AnilloAzul50 = g.Content.Load<Texture2D>("Fondo/50anillo_azul"); 
            AnilloRosa50 = g.Content.Load<Texture2D>("Fondo/50anillo_rosa");
            BrilloAzul50 = g.Content.Load<Texture2D>("Fondo/50brillo_azul");
            BrilloRosa50 = g.Content.Load<Texture2D>("Fondo/50brillo_rosa");
            Nebulosa1 = g.Content.Load<Texture2D>("Fondo/nebulosa1");
            Nebulosa2 = g.Content.Load<Texture2D>("Fondo/nebulosa2");
            // Battle effects come from the Generales folder. The alien variants load separate
            // assets whose names end in A.
            BatallaExplosion = g.Content.Load<Texture2D>("Generales/explosion");
            BatallaDisparo = g.Content.Load<Texture2D>("Generales/disparo");
            BatallaDisparoAlien = g.Content.Load<Texture2D>("Generales/disparoA");
            // These two load in the reverse order of their field declarations. This is harmless
            // because each load is independent.
            BatallaGolpe = g.Content.Load<Texture2D>("Generales/golpe");
            BatallaGolpeAlien = g.Content.Load<Texture2D>("Generales/golpeA");
            // The type argument must match how the asset was built; asking for SoundEffect on a
            // texture asset makes the load throw.
            BatallaSonidoExplosion = g.Content.Load<SoundEffect>("Sonidos/explosionSonido");
            BatallaSonidoAtaque = g.Content.Load<SoundEffect>("Sonidos/ataqueSonido");
            
            /// <summary>
            /// Recursos de espacio.
            /// </summary>
            EspacioMenuUnidadOK = g.Content.Load<Texture2D>("Generales/unidadOk");
            // Both unit-status textures load from Generales, next to the battle effects.
            EspacioMenuUnidadNoOK = g.Content.Load<Texture2D>("Generales/unidadNoOk");

            /// <summary>
            /// Recursos generales .
            /// </summary>
            SelectorFlecha = g.Content.Load<Texture2D>("Generales/Selector/selectorFlecha");
            // Every selector texture comes from the Generales/Selector subfolder.
            SelectorPuntoMira = g.Content.Load<Texture2D>("Generales/Selector/selectorPuntoMira");
            SelectorBatalla = g.Content.Load<Texture2D>("Generales/Selector/selectorBatalla");
            SelectorEspacioPequeño = g.Content.Load<Texture2D>("Generales/Selector/selectorPequeno");
            SelectorEspacioGrande = g.Content.Load<Texture2D>("Generales/Selector/selectorGrande");
            SelectorPosicionesValidas = g.Content.Load<Texture2D>("Generales/Selector/posicionesValidas");
            PantallaPasarTurno = g.Content.Load<Texture2D>("Generales/pantallaPasarTurno");
            PantallaPremioAsteroide = g.Content.Load<Texture2D>("Generales/pantallaPremioAsteroide");

            // The CPU screen asset keeps upper-case CPU in its name, while the player screens are
            // all lower case.
            CPUWin = g.Content.Load<Texture2D>("Generales/Wins/CPUwin");
            Player1Win = g.Content.Load<Texture2D>("Generales/Wins/player1win");
            Player2Win = g.Content.Load<Texture2D>("Generales/Wins/player2win");
            Player3Win = g.Content.Load<Texture2D>("Generales/Wins/player3win");
            Player4Win = g.Content.Load<Texture2D>("Generales/Wins/player4win");
        }
    }
}
