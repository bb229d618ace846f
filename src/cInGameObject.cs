/*
 * Models an item that falls onto the planet, bounces twice and comes to rest, drawn as one 128x128
 * frame at half size. init loads the frame. Each postPhysics places the item relative to the
 * rotating planet, flips it by travel direction, then applies the bounce rule, which counts down
 * bouncesLeft.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using LevelParser;

namespace aliEnd_Game
{
    public class cInGameObject : cTORVEZA_GameObject
    {

        public int bouncesLeft;
        public float m_fCollisionRadius = 40;

        public cInGameObject()
            : base()
        {
            //an animation requires an elapsed time (time since last frame animated, a max time
            //( how long between frames, anim speed) and a sprite index (what frame we are on)
            m_fAnimationStepElapsed = 0;
            // About 1/36 s per step; with a single frame, each step only resets the index (see
            // animate).
            m_fAnimationStepMax = 0.027777778f;
            bouncesLeft = 2;
        }



        public void init(Texture2D texture)
        {
            int width = 128;

            cTORVEZA_SpriteData sd = new cTORVEZA_SpriteData();

            sd.src_rect.X = 256 ;
            sd.src_rect.Y = 0;
            sd.src_rect.Width = width;
            sd.src_rect.Height = width;

            sd.pTexture = texture;
            sd.center.X = width / 2;
            sd.center.Y = width / 2;
            sd.spFX = SpriteEffects.None;

            m_lSpriteData.Add(sd);
            dest_rect = sd.src_rect;
            // dest_rect is halved to 64x64, and postPhysics scales that size into
            // scaled_dest_rect.
            dest_rect.Width = (int)(dest_rect.Width * 0.5f);
            dest_rect.Height = (int)(dest_rect.Height * 0.5f);

            m_currentSpriteIndex = 0;

        }



        public void animate(GameTime gameTime)
        {
            m_fAnimationStepElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (m_fAnimationStepElapsed >= m_fAnimationStepMax)
            {
                m_currentSpriteIndex++;
                m_fAnimationStepElapsed = 0;
                // Any index is >= 0, so the frame always returns to 0, the only one loaded.
                if (m_currentSpriteIndex >= 0)
                {
                    m_currentSpriteIndex = 0;
                }
            }
        }





        public override void postPhysics(
            GameTime gameTime,
            cTORVEZA_GameObjectPhysics globalPhysics)
        {



            // Subtracting m_fPlanetRotation ties the item's angle to the planet, so it stays at
            // its spot on the surface as the planet turns.
            double a = AngPos - globalPhysics.m_fPlanetRotation;

            dest_rect.X = (int)(VertPos * (float)Math.Sin(a) + globalPhysics.m_kOriginOffset.X);
            dest_rect.Y = (int)(VertPos * (float)Math.Cos(a) + globalPhysics.m_kOriginOffset.Y);
            Rotation = -a + Math.PI;

            


            // UPDATE ANIMATION
            animate(gameTime);

            if (AngVel > 0)
            {
                // Zero or negative AngVel draws the frame flipped vertically.
                m_lSpriteData[m_currentSpriteIndex].spFX = SpriteEffects.None;
            }
            else
            {
                m_lSpriteData[m_currentSpriteIndex].spFX = SpriteEffects.FlipVertically;
            }
            
           
          // Each bounce reverses vertical speed and cuts it to a third, and cuts angular speed to
          // three quarters; VertVel -300 leaves the ground at 99. With the default two bounces,
          // the third contact stops it dead on the surface. This check runs after dest_rect is
          // set, so scaled_dest_rect for that call still uses the sunken position.
          if (VertPos < globalPhysics.m_fPlanetWidth)
                {
                    if (bouncesLeft > 0)
                    {
                        VertVel *= -0.33f;
                        AngVel *= 0.75;
                        VertPos = globalPhysics.m_fPlanetWidth;
                        bouncesLeft--;
                    }  else {
                        VertVel = 0;
                        VertPos = globalPhysics.m_fPlanetWidth;
                        AngVel = 0;
                    }
                }
            
            scaled_dest_rect.X = (int)(dest_rect.X * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Y = (int)(dest_rect.Y * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Width = (int)(dest_rect.Width * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Height = (int)(dest_rect.Height * globalPhysics.m_kViewScale.X);
        }



    }


}
