/*
 * Builds a starfield backdrop for a board whose size is given in cells: the constructor scatters
 * random positions once for eight star textures and two nebula textures, and Draw later paints
 * only the elements that fall inside a 1280x720 window. The position lists are filled only in the
 * constructor and only read in Draw, so the layout stays fixed for the object's lifetime. A new
 * instance gets a new layout, because each constructor makes its own unseeded Random. Draw issues
 * no Begin or End, so it must be called while the caller's SpriteBatch is already begun.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace EngineEspacio
{
    class FondoEspacio
    {
        /// <summary>
        /// Clase que al iniciarse recibe un tamaño, y genera un tablero izquierda arriba derecha abajo para el fondo,
        /// mediante un bucle determinado por el tamaño del tablero que a la vez que genera el suelo, genera posiciones random
        /// para cada tipo de estrella de profundidad, ademas de 2 tipos de nebulosa para hacer mas espeso el fondo.
        /// Estos elementos tienen posiciones negativas, con lo que se pintan en todo el borde tanto arriba, como derecha y abajo.
        /// </summary>
        Texture2D fondo;
        Texture2D anilloAzul;
        Texture2D anilloRosa;
        Texture2D brilloAzul;
        Texture2D brilloRosa;
        Texture2D anilloAzul50;
        Texture2D anilloRosa50;
        Texture2D brilloAzul50;
        Texture2D brilloRosa50;
        Texture2D nebulosa1;
        Texture2D nebulosa2;

        /// <summary>
        /// Each list holds one point per element of its texture, and each is paired by name with
        /// the texture field of the same name in Draw.
        /// </summary>
        List<Vector2> listaAnilloAzul;
        List<Vector2> listaAnilloRosa;
        List<Vector2> listaBrilloAzul;
        List<Vector2> listaBrilloRosa;

        List<Vector2> listaAnilloAzul50;
        List<Vector2> listaAnilloRosa50;
        List<Vector2> listaBrilloAzul50;
        List<Vector2> listaBrilloRosa50;

        List<Vector2> listaNebulosa1;
        List<Vector2> listaNebulosa2;

        /// <summary>
        /// The tamaño argument is in board cells; it is scaled by 64 to get pixels. A zero-sized
        /// board gives zero elements, and Draw then paints nothing.
        /// </summary>
        public FondoEspacio(GestorRecursos gr, Vector2 tamaño)
        {
            fondo = gr.recursosPartida.BatallaFondo;
            anilloAzul = gr.recursosPartida.AnilloAzul;
            anilloRosa = gr.recursosPartida.AnilloRosa;
            brilloAzul = gr.recursosPartida.BrilloAzul;
            brilloRosa = gr.recursosPartida.BrilloRosa;
            anilloAzul50 = gr.recursosPartida.AnilloAzul50;
            anilloRosa50 = gr.recursosPartida.AnilloRosa50;
            brilloAzul50 = gr.recursosPartida.BrilloAzul50;
            brilloRosa50 = gr.recursosPartida.BrilloRosa50;
            nebulosa1 = gr.recursosPartida.Nebulosa1;
            nebulosa2 = gr.recursosPartida.Nebulosa2;
            Vector2 tamañoCasilla;
            // This is a cell of 64 pixels enlarged by 1.125, so 72 pixels. Its negative is the
            // lower bound for every coordinate, which lets elements start up to 72 pixels beyond
            // the left and top edges.
            tamañoCasilla = new Vector2(64 * 1.125f);
            Vector2 tamañoTablero;
            tamañoTablero = tamaño * 64;
            int tamañoMaximo;
            // The element count for each star list is the larger board side in pixels divided by
            // 15. For example, a 10x8 board gives 640x512 pixels: 640/15 truncates to 42, and
            // 512/15 is about 34.1, so the count stays 42.
            tamañoMaximo = (int)(tamañoTablero.X / 15);
            if (tamañoMaximo < (tamañoTablero.Y / 15))
            {
                tamañoMaximo = (int)(tamañoTablero.Y / 15);
            }

            listaAnilloAzul = new List<Vector2>();
            listaAnilloRosa = new List<Vector2>();
            listaBrilloAzul = new List<Vector2>();
            listaBrilloRosa = new List<Vector2>();

            listaAnilloAzul50 = new List<Vector2>();
            listaAnilloRosa50 = new List<Vector2>();
            listaBrilloAzul50 = new List<Vector2>();
            listaBrilloRosa50 = new List<Vector2>();

            listaNebulosa1 = new List<Vector2>();
            listaNebulosa2 = new List<Vector2>();

            // Random.Next excludes its upper bound, so each X lies in [-72, board width) and each
            // Y lies in [-72, board height).
            Random r = new Random();
            for (int i = 0; i < tamañoMaximo; i++)
            {
                // Each coordinate is limited by its own side of the board.
                listaAnilloAzul.Add(new Vector2(r.Next((int)-tamañoCasilla.X, (int)tamañoTablero.X), r.Next((int)-tamañoCasilla.Y, (int)tamañoTablero.Y)));
                listaAnilloRosa.Add(new Vector2(r.Next((int)-tamañoCasilla.X, (int)tamañoTablero.X), r.Next((int)-tamañoCasilla.Y, (int)tamañoTablero.Y)));
                listaBrilloAzul.Add(new Vector2(r.Next((int)-tamañoCasilla.X, (int)tamañoTablero.X), r.Next((int)-tamañoCasilla.Y, (int)tamañoTablero.Y)));
                listaBrilloRosa.Add(new Vector2(r.Next((int)-tamañoCasilla.X, (int)tamañoTablero.X), r.Next((int)-tamañoCasilla.Y, (int)tamañoTablero.Y)));

                listaAnilloAzul50.Add(new Vector2(r.Next((int)-tamañoCasilla.X, (int)tamañoTablero.X), r.Next((int)-tamañoCasilla.Y, (int)tamañoTablero.Y)));
                listaAnilloRosa50.Add(new Vector2(r.Next((int)-tamañoCasilla.X, (int)tamañoTablero.X), r.Next((int)-tamañoCasilla.Y, (int)tamañoTablero.Y)));
                listaBrilloAzul50.Add(new Vector2(r.Next((int)-tamañoCasilla.X, (int)tamañoTablero.X), r.Next((int)-tamañoCasilla.Y, (int)tamañoTablero.Y)));
                listaBrilloRosa50.Add(new Vector2(r.Next((int)-tamañoCasilla.X, (int)tamañoTablero.X), r.Next((int)-tamañoCasilla.Y, (int)tamañoTablero.Y)));
            }
            // Each nebula list gets a fifth of the star count, using integer division. The 10x8
            // example gives 8 per list, while a 1x1 board (64/15 = 4) gives none.
            for (int i = 0; i < (tamañoMaximo / 5); i++)
            {
                listaNebulosa1.Add(new Vector2(r.Next((int)-tamañoCasilla.X, (int)tamañoTablero.X), r.Next((int)-tamañoCasilla.Y, (int)tamañoTablero.Y)));
                listaNebulosa2.Add(new Vector2(r.Next((int)-tamañoCasilla.X, (int)tamañoTablero.X), r.Next((int)-tamañoCasilla.Y, (int)tamañoTablero.Y)));
            }
        }

        /// <summary>
        /// mediante una suma alternativa va descartando las estrellas o nebulosas que no saldran en pantalla, dejando solo las
        /// que si, para al final ordenarlas según profundida las de atrás y delante.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 pos)
        {
            // The four tests amount to requiring it.X between -pos.X and 1280 - pos.X, and it.Y
            // between -pos.Y and 720 - pos.Y. With pos = (0, 0), only points inside the top-left
            // 1280x720 area are drawn. The test looks only at the element's top-left corner, so a
            // star whose corner lies just left of or above the window is skipped.
            foreach (Vector2 it in listaAnilloAzul)
            {
                if (-it.X <= pos.X && -it.Y <= pos.Y && -it.X >= pos.X - 1280 && -it.Y >= pos.Y - 720)
                {
                    // An alpha of 128 draws the star at half opacity. Every star list uses the
                    // same depth of 0.9, so the star lists differ only in texture and point list.
                    spriteBatch.Draw(anilloAzul, it, null, new Color(255, 255, 255, 128), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
                }
            }
            foreach (Vector2 it in listaAnilloRosa)
            {
                if (-it.X <= pos.X && -it.Y <= pos.Y && -it.X >= pos.X - 1280 && -it.Y >= pos.Y - 720)
                {
                    spriteBatch.Draw(anilloRosa, it, null, new Color(255, 255, 255, 128), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
                }
            }
            foreach (Vector2 it in listaBrilloAzul)
            {
                if (-it.X <= pos.X && -it.Y <= pos.Y && -it.X >= pos.X - 1280 && -it.Y >= pos.Y - 720)
                {
                    spriteBatch.Draw(brilloAzul, it, null, new Color(255, 255, 255, 128), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
                }
            }
            foreach (Vector2 it in listaBrilloRosa)
            {
                if (-it.X <= pos.X && -it.Y <= pos.Y && -it.X >= pos.X - 1280 && -it.Y >= pos.Y - 720)
                {
                    spriteBatch.Draw(brilloRosa, it, null, new Color(255, 255, 255, 128), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
                }
            }
            foreach (Vector2 it in listaAnilloAzul50)
            {
                if (-it.X <= pos.X && -it.Y <= pos.Y && -it.X >= pos.X - 1280 && -it.Y >= pos.Y - 720)
                {
                    spriteBatch.Draw(anilloAzul50, it, null, new Color(255, 255, 255, 128), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
                }
            }
            foreach (Vector2 it in listaAnilloRosa50)
            {
                if (-it.X <= pos.X && -it.Y <= pos.Y && -it.X >= pos.X - 1280 && -it.Y >= pos.Y - 720)
                {
                    spriteBatch.Draw(anilloRosa50, it, null, new Color(255, 255, 255, 128), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
                }
            }
            foreach (Vector2 it in listaBrilloAzul50)
            {
                if (-it.X <= pos.X && -it.Y <= pos.Y && -it.X >= pos.X - 1280 && -it.Y >= pos.Y - 720)
                {
                    spriteBatch.Draw(brilloAzul50, it, null, new Color(255, 255, 255, 128), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
                }
            }
            foreach (Vector2 it in listaBrilloRosa50)
            {
                if (-it.X <= pos.X && -it.Y <= pos.Y && -it.X >= pos.X - 1280 && -it.Y >= pos.Y - 720)
                {
                    spriteBatch.Draw(brilloRosa50, it, null, new Color(255, 255, 255, 128), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
                }
            }
            // Adding the texture width and height to the lower limits widens the window by one
            // nebula size to the left and top. A nebula whose corner lies outside the window, but
            // whose body reaches into it, is still drawn.
            foreach (Vector2 it in listaNebulosa1)
            {
                if (-it.X <= pos.X + nebulosa1.Width && -it.Y <= pos.Y + nebulosa1.Height && -it.X >= pos.X - 1280 && -it.Y >= pos.Y - 720)
                {
                    spriteBatch.Draw(nebulosa1, it, null, new Color(255, 255, 255, 128), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.9f);
                }
            }
            foreach (Vector2 it in listaNebulosa2)
            {
                if (-it.X <= pos.X + nebulosa2.Width && -it.Y <= pos.Y + nebulosa2.Height && -it.X >= pos.X - 1280 && -it.Y >= pos.Y - 720)
                {
                    // This is the only element drawn fully opaque, and at depth 0.91 rather than
                    // 0.9. How that depth ranks it against the stars depends on the sort mode
                    // passed to Begin by the caller.
                    spriteBatch.Draw(nebulosa2, it, null, new Color(255, 255, 255, 255), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.91f);
                }
            }
        }
    }
}
