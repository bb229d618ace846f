/*
 * Holds the game's single sprite font; LoadContent must run before any drawing uses Font1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace aliEnd_Game
{
    public class cTORVEZA_Fonts
    {
        public SpriteFont Font1;

        public void LoadContent(ContentManager p_Content)
        {
            Font1 = p_Content.Load<SpriteFont>("fonts\\Miramonte");

        }
    }
}
