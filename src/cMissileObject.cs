/*
 * Animates and moves a projectile around the planet. init cuts seven 40x18 frames from one sheet
 * row. postPhysics places the missile by VertPos and AngPos, tilts it by vertical speed and
 * advances the frame loop. On ground contact it bounces while bouncesLeft lasts and is otherwise
 * deactivated. Its position is not corrected for planet rotation.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace aliEnd_Game
{
    public class cMissileObject : cTORVEZA_GameObject
    {

        public bool longshot;
        public bool shortshot;
        public int bouncesLeft;
        public bool hitAtLeastOneAlien;

        public cMissileObject()
            : base()
        {
            //an animation requires an elapsed time (time since last frame animated, a max time
            //( how long between frames, anim speed) and a sprite index (what frame we are on)
            m_fAnimationStepElapsed = 0;
            // 0.004 x 1000/60 is about 0.067 s per frame, so the 7-frame loop repeats about twice
            // a second.
            m_fAnimationStepMax = (float)(0.004*(1000/60d));

            longshot = false;
            shortshot = false;
            // With zero bounces the missile is deactivated on its first ground contact, unless the
            // caller raises this value.
            bouncesLeft = 0;
        }



        public void init(Texture2D texture)
        {
            int width = 40;
            int height = 18;

            for (int i = 0; i < 1; i++)
            {
                for (int ii = 0; ii < 7; ii++)
                {
                    cTORVEZA_SpriteData sd = new cTORVEZA_SpriteData();

                    // Frames sit side by side from x = 128, y = 192, so frame 3 starts at x = 248.
                    sd.src_rect.X = 128 + (ii * width);
                    sd.src_rect.Y = 192 + (i * height);
                    sd.src_rect.Width = width;
                    sd.src_rect.Height = height;

                    sd.pTexture = texture;
                    sd.center.X = width / 2;
                    sd.center.Y = height / 2;
                    sd.spFX = SpriteEffects.None;

                    m_lSpriteData.Add(sd);
                    m_currentSpriteIndex = 0;
                    dest_rect = sd.src_rect;
                }
            }
        }



        public void animate(GameTime gameTime)
        {
            m_fAnimationStepElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (m_fAnimationStepElapsed >= m_fAnimationStepMax)
            {
                m_currentSpriteIndex++;
                m_fAnimationStepElapsed = 0;
                if (m_currentSpriteIndex >= m_lSpriteData.Count())
                {
                    m_currentSpriteIndex = 0;
                }
            }
        }





        public override void postPhysics(
            GameTime gameTime,
            cTORVEZA_GameObjectPhysics globalPhysics)
        {



            dest_rect.X = (int)(VertPos * (float)Math.Sin(AngPos) + globalPhysics.m_kOriginOffset.X);
            dest_rect.Y = (int)(VertPos * (float)Math.Cos(AngPos) + globalPhysics.m_kOriginOffset.Y);

            // The base angle is the same upright pose the aliens use. VertVel/m_kJumpVelocity then
            // adds up to an eighth of a turn: VertVel equal to m_kJumpVelocity tilts 45°, and half
            // of it tilts 22.5°. The tilt is subtracted or added depending on the sign of AngVel.
            if (AngVel < 0)
            {
                Rotation = -AngPos + Math.PI;
                Rotation -= (VertVel / globalPhysics.m_kJumpVelocity) * (2 * Math.PI / 8);
            }
            else
            {
                Rotation = -AngPos - Math.PI;
                Rotation += (VertVel / globalPhysics.m_kJumpVelocity) * (2 * Math.PI / 8);
            }


            // UPDATE ANIMATION
            animate(gameTime);

            // Zero or negative AngVel draws the current frame flipped vertically; the flag stays
            // on that frame's entry.
            if (AngVel > 0)
            {
                m_lSpriteData[m_currentSpriteIndex].spFX = SpriteEffects.None;
            }
            else
            {
                m_lSpriteData[m_currentSpriteIndex].spFX = SpriteEffects.FlipVertically;
            }
            
          // A bounce reverses vertical speed at full size and cuts AngVel to 0.75; with no bounces
          // left, the missile is deactivated where it is.
          if (VertPos < globalPhysics.m_fPlanetWidth)
                {
                        if (bouncesLeft > 0)
                        {
                            VertVel *= -1;
                            AngVel *= 0.75;
                            VertPos = globalPhysics.m_fPlanetWidth;
                            bouncesLeft--;
                        }  else {
                            active = false;
                        }
                }

            scaled_dest_rect.X = (int)(dest_rect.X * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Y = (int)(dest_rect.Y * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Width = (int)(dest_rect.Width * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Height = (int)(dest_rect.Height * globalPhysics.m_kViewScale.X);
            
        }



    }


}
