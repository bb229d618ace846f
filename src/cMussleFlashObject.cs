/*
 * Plays an eight-frame muzzle-flash sprite once at a polar position around the planet origin, then
 * deactivates itself. init slices a single row of 36 by 44 frames from the texture. Each
 * postPhysics call maps AngPos and VertPos to screen coordinates, points the sprite along the
 * radius, steps the animation and recomputes the view-scaled rectangle. The angle is used as
 * given, with no planet rotation subtracted.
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
    public class cMussleFlashObject : cTORVEZA_GameObject
    {
        double InitialExplosionOffset;
        public cMussleFlashObject()
        {
            m_fAnimationStepElapsed = 0;
            // 1/15 second per frame, so the eight frames last about 0.53 seconds.
            m_fAnimationStepMax = 0.06666666667f;
            this.Rotation = 0;
            this.RotationRate = 0;
            this.InitialExplosionOffset = 0;
        }

        public void init(Texture2D texture, double planetRotation)
        {
            gravity = false;
            InitialExplosionOffset = planetRotation;

            int width = 36;
            int height = 44;

            // The outer loop runs once with h at 0, so frames sit at y 210 and x 128, 164, up to
            // 380.
            for (int h = 0; h < 1; h++)
            {
                for (int w = 0; w < 8; w++)
                {

                    cTORVEZA_SpriteData newSprite = new cTORVEZA_SpriteData();

                    newSprite.src_rect.X = 128 + w * width;
                    newSprite.src_rect.Y = 210 + h * height;
                    newSprite.src_rect.Width = width;
                    newSprite.src_rect.Height = height;

                    newSprite.pTexture = texture;
                    newSprite.center.X = width / 2;
                    newSprite.center.Y = height / 2;
                    newSprite.spFX = SpriteEffects.None;

                    m_lSpriteData.Add(newSprite);

                    m_currentSpriteIndex = 0;
                    // The last pass leaves dest_rect at 36 by 44; postPhysics replaces its
                    // position.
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

                // Time beyond the step is discarded, not carried into the next frame.
                m_fAnimationStepElapsed = 0;

                // Past frame 7 the flash ends by clearing active.
                if (m_currentSpriteIndex >= m_lSpriteData.Count())
                {
                    m_currentSpriteIndex = 0;
                    active = false;
                }
            }
        }

        public override void postPhysics(GameTime gameTime, cTORVEZA_GameObjectPhysics globalPhysics)
        {
            // Example: AngPos π/2 and VertPos 100 put the flash 100 pixels right of the origin, at
            // the origin's Y.
            dest_rect.X = (int)((float)Math.Sin(AngPos) * VertPos + globalPhysics.m_kOriginOffset.X);
            dest_rect.Y = (int)((float)Math.Cos(AngPos) * VertPos + globalPhysics.m_kOriginOffset.Y);

            Rotation = -AngPos + Math.PI;


            animate(gameTime);

            // Position and size all scale by m_kViewScale.X; the Y component is not used.
            scaled_dest_rect.X = (int)(dest_rect.X * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Y = (int)(dest_rect.Y * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Width = (int)(dest_rect.Width * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Height = (int)(dest_rect.Height * globalPhysics.m_kViewScale.X);

        }


    }
}
