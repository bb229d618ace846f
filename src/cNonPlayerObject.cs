/*
 * Plays a one-off character sequence. ReInit drops the object toward the top of the planet.
 * postPhysics lands it on the surface and switches it from falling to standing. animate then plays
 * frames 0-44 once and parks on frame 45 in the done state. The object is always drawn at the top
 * of the planet regardless of AngPos, and m_bPhysicsReset stays true from ReInit until the next
 * postPhysics.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace aliEnd_Game
{
    public class cNonPlayerObject : cTORVEZA_GameObject  
    {
        public eNonPlayerState m_eState;
        public int m_iFacing;
        public Boolean m_bPlayerOnGround;
        public Boolean m_bPhysicsReset;

        public cNonPlayerObject() : base() 
        {
            m_bPlayerOnGround = true;
            m_eState = eNonPlayerState.inActive;
            m_fAnimationStepElapsed = 0;
            // About 0.083 s per frame, so the 45-frame standing sequence lasts roughly 3.75 s.
            m_fAnimationStepMax = (float)(0.005*(1000/60d));
            m_iFacing = CONSTANTS.cRIGHT;
            gravity = true;
        }

        public void ReInit(cTORVEZA_GameObjectPhysics globalPhysics)
        {
            m_bPlayerOnGround = false;
            // Cleared again by the next postPhysics.
            m_bPhysicsReset = true;
            Rotation = 0;
            RotationRate = 0;
            AngPos = 0;
            AngVel = 0;
            AngAcc = 0;
            VertPos = 0;
            VertVel = 0;
            VertAcc = 0;
            m_iFacing = CONSTANTS.cRIGHT;

            gravity = true;
            AngPos = Math.PI;

            active = true;

            m_currentSpriteIndex = 0;
            m_eState = eNonPlayerState.falling;
            // Starts half a screen height plus 40 from the origin, moving inward at 300 with
            // gravity on.
            VertPos = globalPhysics.m_kActualScreenSize.Y / 2 + 40;
            VertVel = -300;
        }

        public void init(Texture2D tex)
        {
            // 8 rows of 6 frames, 81x82 each, 48 in all; frame 45 serves as both the falling pose
            // and the held final pose.
            for (int i = 0; i < 8; i++)
            {
                for (int ii = 0; ii < 6; ii++)
                {
                    cTORVEZA_SpriteData sd = new cTORVEZA_SpriteData();
                    sd.pTexture = tex;
                    sd.src_rect.X = ii * 81;
                    sd.src_rect.Y = i * 82;
                    sd.src_rect.Width = 81;
                    sd.src_rect.Height = 82;
                    sd.center = new Vector2(41, 41);
                    sd.spFX = SpriteEffects.None;

                    m_lSpriteData.Add(sd);
                    dest_rect = sd.src_rect;
                }
            }

            m_eState = eNonPlayerState.falling;
            m_currentSpriteIndex = 1;
        }

        public void animate(GameTime gameTime)
        {
            m_fAnimationStepElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (m_eState == eNonPlayerState.standing) {
                if (m_fAnimationStepElapsed >= m_fAnimationStepMax) {
                    m_currentSpriteIndex++;
                    m_fAnimationStepElapsed = 0;

                    // Once index 45 is reached the state becomes done, which animate no longer
                    // advances, so frame 45 stays on screen.
                    if (m_currentSpriteIndex >= 45) {
                        m_eState = eNonPlayerState.done;
                    }
                }
            }

            if (m_eState == eNonPlayerState.falling) {
                m_currentSpriteIndex = 45;
            }
        }



        public override void postPhysics(
            GameTime gameTime,
            cTORVEZA_GameObjectPhysics globalPhysics)
        {
            m_bPhysicsReset = false;
            // Landing: crossing the surface radius turns gravity off, snaps the object to the
            // surface and stops it vertically, and starts the standing sequence from frame 0 only
            // if the object was falling.
            if (VertPos < globalPhysics.m_fPlanetWidth)
            {
                m_bPlayerOnGround = true;
                gravity = false;
                VertPos = (int)globalPhysics.m_fPlanetWidth;
                VertVel = 0;
                if (m_eState == eNonPlayerState.falling) {
                    m_currentSpriteIndex = 0;
                    m_eState = eNonPlayerState.standing;
                    
                }
            }

            // Drawn at the fixed angle π, 10 beyond VertPos. sin π is near 0 and cos π is -1, so
            // the sprite sits directly above the origin at Y = origin - (VertPos + 10), upright
            // with Rotation 0.
            double vp = VertPos + 10;
            double ap = Math.PI;

            dest_rect.X = (int)(vp * (float)Math.Sin(ap) + globalPhysics.m_kOriginOffset.X);
            dest_rect.Y = (int)(vp * (float)Math.Cos(ap) + globalPhysics.m_kOriginOffset.Y);            

            scaled_dest_rect.X = (int)(dest_rect.X * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Y = (int)(dest_rect.Y * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Width = (int)(dest_rect.Width * globalPhysics.m_kViewScale.X);
            scaled_dest_rect.Height = (int)(dest_rect.Height * globalPhysics.m_kViewScale.X);

            Rotation = -ap + Math.PI;

            // UPDATE ANIMATION
            animate(gameTime);
        }
    }

}
