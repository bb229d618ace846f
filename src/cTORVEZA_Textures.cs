/*
 * Loads the game's textures one asset per call, then cuts two sprite tables out of the loaded
 * sheets. LoadContent takes a step number from 0 to 12 and loads only the asset for that step. The
 * last step, 12, reads tex_icons and tex_alien4, so steps 4 and 6 must already have run or its
 * sprites get null textures. The low-memory flag swaps in smaller planet and starfield images.
 */
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace aliEnd_Game
{
    // Textures
    public class cTORVEZA_Textures
    {
        public Texture2D tex_title;
		public Texture2D tex_pad0;
		public Texture2D tex_pad1;
		public Texture2D tex_hand;
        
        public Texture2D tex_speed1;
        public Texture2D tex_speed2;
        public Texture2D tex_speed3;
        public Texture2D tex_gunpile;
        public Texture2D tex_musicCredit;
        public Texture2D tex_pause;
        public Texture2D tex_howto;

        // textures for planets.
        public Texture2D tex_objects;
        public Texture2D tex_planet4_crust;
        public Texture2D tex_planet4_core;

        public Texture2D tex_overlay;
		public Texture2D tex_planet1;
		public Texture2D tex_planet2;
		public Texture2D tex_planet3;
		public Texture2D tex_planet4;
		public Texture2D tex_hud;
		public Texture2D tex_man;
		public Texture2D tex_icons;
		
		public Texture2D tex_newman_land, tex_starfield;
        public Texture2D tex_aliens1_3, tex_alien4,tex_satellite;
		public int newman_land_counter = 0;

        /// <summary>
        /// Has 28 slots: indices 0 to 11 hold twelve 128 pixel icons and 12 to 27 hold sixteen 64
        /// pixel icons, all filled in step 12; spr_flames holds the 8 flame frames.
        /// </summary>
        public cTORVEZA_SpriteData[] spr_challenges = new cTORVEZA_SpriteData[28];
        public cTORVEZA_SpriteData[] spr_flames = new cTORVEZA_SpriteData[8];
		
		public void LoadContent(ContentManager p_Content, int loopNumber, bool pLowMemory, bool debugMode)
		{
			// A loopNumber outside 0 to 12 matches no case and loads nothing; repeating a number
			// assigns that same field again.
			switch(loopNumber)
			{
			case 0:
				// With pLowMemory the _sm asset is used; the fields tex_planet2 to tex_planet4
				// take the assets numbered 3 to 5.
				if (pLowMemory)
					tex_planet1= 		p_Content.Load<Texture2D>("sprites\\planet_1_sm");
				else
					tex_planet1= 		p_Content.Load<Texture2D>("sprites\\planet_1");
					
				break;
			case 1:
				if (pLowMemory)
					tex_planet2= 		p_Content.Load<Texture2D>("sprites\\planet_3_sm");
				else
					tex_planet2= 		p_Content.Load<Texture2D>("sprites\\planet_3");
				break;
			case 2:
				if (pLowMemory)
					tex_planet3= 		p_Content.Load<Texture2D>("sprites\\planet_4_sm");
				else
					tex_planet3= 		p_Content.Load<Texture2D>("sprites\\planet_4");
					
				break;
			case 3:
				if (pLowMemory)
					tex_planet4= 		p_Content.Load<Texture2D>("sprites\\planet_5_sm");
				else
					tex_planet4= 		p_Content.Load<Texture2D>("sprites\\planet_5");
				break;
				
			case 4:
				tex_icons= 		p_Content.Load<Texture2D>("sprites\\icons");
					
				break;
				
			case 5:
				tex_newman_land=	p_Content.Load<Texture2D>("sprites\\newman_land");
				break;
				
			case 6:
                tex_alien4 =       p_Content.Load<Texture2D>("sprites\\alien4");
				break;
            case 7:
                tex_satellite = p_Content.Load<Texture2D>("sprites\\satellite");
                break;
			case 8:
				tex_hud = p_Content.Load<Texture2D>("sprites\\newHud");
				break;
            case 9:
				tex_aliens1_3 = p_Content.Load<Texture2D>("sprites\\aliens1-3");
				break;
                
			case 10:
				tex_man = p_Content.Load<Texture2D>("sprites\\newman");
				break;
				
			case 11:
				// Here the test is inverted: full memory gets the 1024 image, low memory the 512
				// one.
				if (!pLowMemory)
					tex_starfield = p_Content.Load<Texture2D>("sprites\\bgt_1024");
				else
					tex_starfield = p_Content.Load<Texture2D>("sprites\\bgt_512");
				break;
				
			case 12:
				// Challenges.
				for (int j=0; j<3; j++)
				{
					for (int i=0; i<4; i++)
					{
						spr_challenges[j*4 + i] = new cTORVEZA_SpriteData();
						spr_challenges[j*4 + i].pTexture = tex_icons;
					    spr_challenges[j*4 + i].src_rect.X = i  * 128;
					    spr_challenges[j*4 + i].src_rect.Y = j  * 128;
					    spr_challenges[j*4 + i].src_rect.Width = 128;
					    spr_challenges[j*4 + i].src_rect.Height = 128;
						// Origin (0,128) is the cell's bottom-left corner, so these icons are
						// placed by that corner rather than by their centre.
						spr_challenges[j*4 + i].center = new Vector2(0,(128) );
						spr_challenges[j*4 + i].spFX = SpriteEffects.None;
					}
				}
				// Two rows of eight 64 pixel cells below the 384 pixels used above: slot 12+j*8+i,
				// so slot 21 (j=1, i=1) reads (64, 448); the loop ends exactly at slot 27, filling
				// the 28-slot array.
				for (int j=0; j<2; j++)
				{
					for (int i=0; i<8; i++)
					{
						spr_challenges[12 + j*8 + i] = new cTORVEZA_SpriteData();
						spr_challenges[12 + j*8 + i].pTexture = tex_icons;
					    spr_challenges[12 + j*8 + i].src_rect.X = i  *(64) ;
					    spr_challenges[12 + j*8 + i].src_rect.Y = (256 + 128) + j * (64) ;
					    spr_challenges[12 + j*8 + i].src_rect.Width = 64;
					    spr_challenges[12 + j*8 + i].src_rect.Height = 64;
						// Unlike the large icons, these are placed around the centre of their
						// cell.
						spr_challenges[12 + j*8 + i].center = new Vector2(32,32);
						spr_challenges[12 + j*8 + i].spFX = SpriteEffects.None;
					}
				}
				
				// Each of the 8 flame frames is the cell in column i of the seventh 60 pixel row
				// (y=360) of tex_alien4.
				for (int i = 0; i < 8; i++) 
                {
                    spr_flames[i] = new cTORVEZA_SpriteData();
                    spr_flames[i].pTexture = tex_alien4;
                    spr_flames[i].src_rect.X = i *  60;
                    spr_flames[i].src_rect.Y = 6 * 60;
                    spr_flames[i].src_rect.Width = 60;
                    spr_flames[i].src_rect.Height = 60;
                    spr_flames[i].center = new Vector2(30, 30);
                    spr_flames[i].spFX = SpriteEffects.None;
                }	
				
				break;
			}
			
		}
		
    }
}
