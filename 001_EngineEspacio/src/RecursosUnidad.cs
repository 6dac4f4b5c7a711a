/*
 * Loads every unit and enemy texture from the content folders in one pass at construction. The
 * defensive, offensive and fast families each get a color and a base texture, plus three numbered
 * levels in C and NC forms loaded from matching n1c and n1nc style assets. The normal family has
 * only its color and base pair. Enemies get a blank base plus five alien group images.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace EngineEspacio
{
    public class RecursosUnidad
    {
        /// <summary>
        /// Recursos de unidades
        /// </summary>
        public Texture2D DefensivoColor;
        /// <summary>
        /// NoColor fields load the asset named base in each family folder, so field names and file
        /// names differ.
        /// </summary>
        public Texture2D DefensivoNoColor;
        public Texture2D DefensivoN1C;
        public Texture2D DefensivoN1NC;
        public Texture2D DefensivoN2C;
        public Texture2D DefensivoN2NC;
        public Texture2D DefensivoN3C;
        public Texture2D DefensivoN3NC;
        /// <summary>
        /// Normal gets only this pair; no N1 to N3 fields exist for it.
        /// </summary>
        public Texture2D NormalColor;
        public Texture2D NormalNoColor;
        public Texture2D OfensivoColor;
        public Texture2D OfensivoNoColor;
        public Texture2D OfensivoN1C;
        public Texture2D OfensivoN1NC;
        public Texture2D OfensivoN2C;
        public Texture2D OfensivoN2NC;
        public Texture2D OfensivoN3C;
        public Texture2D OfensivoN3NC;
        public Texture2D RapidoColor;
        public Texture2D RapidoNoColor;
        public Texture2D RapidoN1C;
        public Texture2D RapidoN1NC;
        public Texture2D RapidoN2C;
        public Texture2D RapidoN2NC;
        public Texture2D RapidoN3C;
        public Texture2D RapidoN3NC;

        /// <summary>
        /// Recursos de enemigos
        /// </summary>
        public Texture2D EnemigoBase;
        public Texture2D Enemigo1;
        public Texture2D Enemigo2;
        public Texture2D Enemigo3;
        public Texture2D Enemigo4;
        public Texture2D Enemigo5;

        public RecursosUnidad(Game g)
        {
            // Each family folder under Unidades follows the same layout of color, base and n1c
            // through n3nc, which keeps these loads parallel. Adding a level means adding two
            // fields and two loads per family.
            DefensivoColor = g.Content.Load<Texture2D>("Unidades/Defensivo/color");
            DefensivoNoColor = g.Content.Load<Texture2D>("Unidades/Defensivo/base");
            DefensivoN1C = g.Content.Load<Texture2D>("Unidades/Defensivo/n1c");
            DefensivoN1NC = g.Content.Load<Texture2D>("Unidades/Defensivo/n1nc");
            DefensivoN2C = g.Content.Load<Texture2D>("Unidades/Defensivo/n2c");
            DefensivoN2NC = g.Content.Load<Texture2D>("Unidades/Defensivo/n2nc");
            DefensivoN3C = g.Content.Load<Texture2D>("Unidades/Defensivo/n3c");
            DefensivoN3NC = g.Content.Load<Texture2D>("Unidades/Defensivo/n3nc");
            NormalColor = g.Content.Load<Texture2D>("Unidades/Normal/color");
            NormalNoColor = g.Content.Load<Texture2D>("Unidades/Normal/base");
            OfensivoColor = g.Content.Load<Texture2D>("Unidades/Ofensivo/color");
            OfensivoNoColor = g.Content.Load<Texture2D>("Unidades/Ofensivo/base");
            OfensivoN1C = g.Content.Load<Texture2D>("Unidades/Ofensivo/n1c");
            OfensivoN1NC = g.Content.Load<Texture2D>("Unidades/Ofensivo/n1nc");
            OfensivoN2C = g.Content.Load<Texture2D>("Unidades/Ofensivo/n2c");
            OfensivoN2NC = g.Content.Load<Texture2D>("Unidades/Ofensivo/n2nc");
            OfensivoN3C = g.Content.Load<Texture2D>("Unidades/Ofensivo/n3c");
            OfensivoN3NC = g.Content.Load<Texture2D>("Unidades/Ofensivo/n3nc");
            RapidoColor = g.Content.Load<Texture2D>("Unidades/Rapido/color");
            RapidoNoColor = g.Content.Load<Texture2D>("Unidades/Rapido/base");
            RapidoN1C = g.Content.Load<Texture2D>("Unidades/Rapido/n1c");
            RapidoN1NC = g.Content.Load<Texture2D>("Unidades/Rapido/n1nc");
            RapidoN2C = g.Content.Load<Texture2D>("Unidades/Rapido/n2c");
            RapidoN2NC = g.Content.Load<Texture2D>("Unidades/Rapido/n2nc");
            RapidoN3C = g.Content.Load<Texture2D>("Unidades/Rapido/n3c");
            RapidoN3NC = g.Content.Load<Texture2D>("Unidades/Rapido/n3nc");
            // The numbered enemy fields load grupo_alien1 through grupo_alien5 in the same order
            // as their numbers, so Enemigo3 holds grupo_alien3.
            EnemigoBase = g.Content.Load<Texture2D>("Enemigos/blank");
            Enemigo1 = g.Content.Load<Texture2D>("Enemigos/grupo_alien1");
            Enemigo2 = g.Content.Load<Texture2D>("Enemigos/grupo_alien2");
            Enemigo3 = g.Content.Load<Texture2D>("Enemigos/grupo_alien3");
            Enemigo4 = g.Content.Load<Texture2D>("Enemigos/grupo_alien4");
            Enemigo5 = g.Content.Load<Texture2D>("Enemigos/grupo_alien5");
        }
    }
}
