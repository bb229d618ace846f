/*
 * Ages a single-frame 128x128 particle each postPhysics, fading alpha linearly from 1 toward 0
 * over lifeSpan seconds and deactivating the particle once age passes lifeSpan, while placing it
 * relative to the rotating planet.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace aliEnd_Game
{
    public class cParticleObject : cTORVEZA_GameObject
    {
        /// <summary>
        /// Seconds until the particle expires; alpha divides by it, so zero gives a non-finite
        /// alpha.
        /// </summary>
        public float lifeSpan;
        public float age;
        public float alpha;
        public bool m_bInFront;
        public Color color;
        

        public cParticleObject()
            : base()
        {
            lifeSpan = 1.0f;
            age = 0.0f;
            alpha = 1.0f;
            m_bInFront = true;

            color = Color.White;
        }


        public void init(Texture2D texture)
        {

            cTORVEZA_SpriteData sd = new cTORVEZA_SpriteData();

            sd.src_rect.X = 384;
            sd.src_rect.Y = 128;
            sd.src_rect.Width = 128;
            sd.src_rect.Height = 128;

            sd.pTexture = texture;
            sd.center.X = 64;
            sd.center.Y = 64;
            sd.spFX = SpriteEffects.None;

            m_lSpriteData.Add(sd);
            m_currentSpriteIndex = 0;
            dest_rect = sd.src_rect;
           
        }



        public override void postPhysics(
            GameTime gameTime,
            cTORVEZA_GameObjectPhysics globalPhysics)
        {

            age +=  (float)gameTime.ElapsedGameTime.TotalSeconds; 

            // Linear fade: lifeSpan 1 and age 0.25 give alpha 0.75. In the call where age first
            // exceeds lifeSpan, alpha is slightly negative and the particle is deactivated.
            alpha = 1 - (age / lifeSpan);

            // Same polar placement as the aliens: AngPos is taken relative to m_fPlanetRotation.
            double a = AngPos - globalPhysics.m_fPlanetRotation;

            dest_rect.X = (int)(VertPos * (float)Math.Sin(a) + globalPhysics.m_kOriginOffset.X);
            dest_rect.Y = (int)(VertPos * (float)Math.Cos(a) + globalPhysics.m_kOriginOffset.Y);
            Rotation = -a + Math.PI;
            
            // DETERMINE PARTICLE DIRECT FROM ANGULAR VELOCITY
           // MAKE SURE ROTATION POINTS IN DIRECTION OF ANGULAR VELOCITY
            if (AngVel < 0)
            {
                Rotation = -a + Math.PI;
            }
            else
            {
                Rotation = -a - Math.PI;
            }
          
            if (age > lifeSpan)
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
