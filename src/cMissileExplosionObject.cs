/*
 * Plays a one-shot ten-frame explosion sprite at a polar position around the planet origin. init
 * cuts the frames from a shared texture and records the planet rotation at spawn. postPhysics,
 * called each update, turns the polar position into screen coordinates, advances the animation
 * through animate and refreshes the view-scaled rectangle. The object clears its own active flag
 * after the last frame, and init must run before the first postPhysics call.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace aliEnd_Game
{
    public class cMissileExplosionObject : cTORVEZA_GameObject
    {
        /// <summary>
        /// Planet rotation captured by init; postPhysics adds it back so that only the rotation
        /// since spawn shifts the explosion's angle.
        /// </summary>
        double InitialExplosionOffset;
        public cMissileExplosionObject()
        {
            m_fAnimationStepElapsed = 0;
            // One frame every 1/15 second, so the ten frames play in about 0.67 seconds.
            m_fAnimationStepMax = 0.06666666667f;
            this.Rotation = 0;
            this.RotationRate = 0;
            this.InitialExplosionOffset = 0;
        }

        public void init(Texture2D texture, double planetRotation)
        {
            gravity = false;
            InitialExplosionOffset = planetRotation;

            int width = 60;
            int height = 120;

            for (int h = 0; h < 2; h++)
            {
                for (int w = 0; w < 6; w++)
                {
                    // The break only leaves the inner loop: indices 0 to 5 fill the first row and
                    // 6 to 9 the second, giving ten frames.
                    if ((h * 6 + w) >= 10)
                        break;

                    cTORVEZA_SpriteData newSprite = new cTORVEZA_SpriteData();

                    newSprite.src_rect.X = 128 + w * width;
                    newSprite.src_rect.Y = 254 + h * height;
                    newSprite.src_rect.Width = width;
                    newSprite.src_rect.Height = height;

                    newSprite.pTexture = texture;
                    newSprite.center.X = width / 2;
                    newSprite.center.Y = height / 2;
                    newSprite.spFX = SpriteEffects.None;

                    m_lSpriteData.Add(newSprite);

                    m_currentSpriteIndex = 0;
                    // Each pass overwrites dest_rect, so it ends at the last frame's 60 by 120
                    // size; its position is replaced in postPhysics.
                    this.dest_rect = newSprite.src_rect;
                }
            }
        }
        
        public void animate(GameTime gameTime)
        {
            m_fAnimationStepElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (m_fAnimationStepElapsed >= m_fAnimationStepMax)
            {
                m_currentSpriteIndex++;

                // Resetting to zero drops any time past the step, so a long update never skips a
                // sprite.
                m_fAnimationStepElapsed = 0;

                // After the tenth frame the index wraps to 0 and the object deactivates, so the
                // explosion plays once.
                if (m_currentSpriteIndex >= m_lSpriteData.Count())
                {
                    m_currentSpriteIndex = 0;
                    active = false;
                }
            }
        }

        public override void postPhysics(GameTime gameTime, cTORVEZA_GameObjectPhysics globalPhysics)
        {
            // Example: spawned at planet rotation 1.0, now at 1.3, with AngPos 0.5, this gives 0.5
            // + 1.0 - 1.3 = 0.2 radians.
            double adjustedAngle = AngPos + InitialExplosionOffset - globalPhysics.m_fPlanetRotation;


            // At angle 0 the sprite sits VertPos pixels along +Y from the origin offset, with X
            // equal to the origin's X.
            dest_rect.X = (int)((float)Math.Sin(adjustedAngle) * VertPos + globalPhysics.m_kOriginOffset.X);
            dest_rect.Y = (int)((float)Math.Cos(adjustedAngle) * VertPos + globalPhysics.m_kOriginOffset.Y);

            // Points the sprite along the radius; at angle 0 the rotation is π.
            Rotation = -adjustedAngle + Math.PI;


            animate(gameTime);

            // Both axes use the X component of the view scale.
            scaled_dest_rect.X = (int) (dest_rect.X * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Y = (int) (dest_rect.Y * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Width = (int)(dest_rect.Width * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Height = (int)(dest_rect.Height * globalPhysics.m_kViewScale.X);

        }


    }
}
