/*
 * Holds one 64x64 single-frame object placed in polar coordinates around the origin. init loads
 * its frame, and postPhysics converts VertPos and AngPos to screen space each call, deactivating
 * the object once VertPos is more than two screen widths below zero.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace aliEnd_Game
{
    public class cDebrisObject : cTORVEZA_GameObject
    {
        public bool background;
        
        public cDebrisObject()
            : base()
        {
            background = false;
        }



        public void init(Texture2D texture)
        {
            
            cTORVEZA_SpriteData sd = new cTORVEZA_SpriteData();

            sd.src_rect.X = 0;
            sd.src_rect.Y = 0;
            sd.src_rect.Width = 64;
            sd.src_rect.Height = 64;

            sd.pTexture = texture;
            // The pivot sits off centre, at (12, 40) inside the 64x64 frame.
            sd.center.X = 12;
            sd.center.Y = 40;
            sd.spFX = SpriteEffects.None;

            m_lSpriteData.Add(sd);
            m_currentSpriteIndex = 0;
            dest_rect = sd.src_rect;
        }



        public override void postPhysics(
            GameTime gameTime,
            cTORVEZA_GameObjectPhysics globalPhysics)
        {

            // AngPos is used directly, without subtracting the planet rotation, so this object
            // does not turn with the planet; Rotation is never set here.
            dest_rect.X = (int)(VertPos * (float)Math.Sin(AngPos) + globalPhysics.m_kOriginOffset.X);
            dest_rect.Y = (int)(VertPos * (float)Math.Cos(AngPos) + globalPhysics.m_kOriginOffset.Y);

            if (VertPos < -(globalPhysics.m_kActualScreenSize.X*2))
            {
                active = false;
            }

            scaled_dest_rect.X = (int)(dest_rect.X * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Y = (int)(dest_rect.Y * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Width = (int)(dest_rect.Width * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Height = (int)(dest_rect.Height * globalPhysics.m_kViewScale.X);
            
        }



    }
}
