/*
 * Plain data for drawing one sprite: its texture, source rectangle, centre point and flip effects.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace aliEnd_Game
{
    public class cTORVEZA_SpriteData
    {
        public Rectangle src_rect;
        public Vector2 center;
        public Texture2D pTexture;
        public SpriteEffects spFX;
    }
}
