/*
 * Drives a satellite that orbits the planet and runs a door sequence as it passes: spinning,
 * ready, opening, ejecting, closing. init loads a 6 by 6 sheet of 70 by 140 frames. postPhysics,
 * called each update, clears the one-update event flags, advances the frame through animate,
 * converts the polar position to screen coordinates relative to the rotating planet, then moves
 * the state forward as VertPos drops below thresholds tied to the planet width. The m_queue flags
 * are true only in the update where their transition happens, so other code must read them after
 * postPhysics and before its next call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace aliEnd_Game
{
    public class cSatelliteObject : cTORVEZA_GameObject
    {
        /// <summary>
        /// Current step of the door sequence; it starts at spinning and only postPhysics advances
        /// it.
        /// </summary>
        public eSatelliteState m_opperationState;

        /// <summary>
        /// Frame indices where the animations hold: opening stops at frame 8, closing at 14.
        /// </summary>
        private int m_iAnimOpenEnd;
        private int m_iAnimCloseEnd;
        public cSatelliteObject()
        {
            m_iAnimOpenEnd = 8;
            m_iAnimCloseEnd = 14;

            m_opperationState = eSatelliteState.spinning;
            m_behindPlanet = false;
            m_queueDoorOpen = false;
            m_queueDoorClose = false;
            m_queueEject = false;
            m_prevRotationRate = 0.0;
        }


        public void init(Texture2D texture)
        {
            for (int h = 0; h < 6; h++)
            {
                for (int w = 0; w < 6; w++)
                {
                    cTORVEZA_SpriteData newSprite = new cTORVEZA_SpriteData();

                    newSprite.src_rect.X = w * 70;
                    newSprite.src_rect.Y = h * 140;
                    newSprite.src_rect.Width = 70;
                    newSprite.src_rect.Height = 140;

                    newSprite.pTexture = texture;
                    // The pivot is at (30, 70), left of the frame's horizontal middle at 35.
                    newSprite.center.X = 30;
                    newSprite.center.Y = 70;
                    newSprite.spFX = SpriteEffects.None;

                    m_lSpriteData.Add(newSprite);

                    // The last pass leaves dest_rect at 70 by 140; postPhysics sets its position.
                    this.dest_rect = newSprite.src_rect;
                }
            }


            m_currentSpriteIndex = 0;
        }

        public void animate(GameTime gameTime)
        {
            // Time accumulates in every state, so the first opening step can fire at once if time
            // built up while spinning or ready.
            m_fAnimationStepElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (m_opperationState == eSatelliteState.spinning)
            {
                // Spinning always shows frame 0; ready and ejecting add no steps and keep the
                // current frame.
                m_currentSpriteIndex = 0;
            }


            if (m_opperationState == eSatelliteState.opening)
            {
                if (m_fAnimationStepElapsed >= m_fAnimationStepMax)
                {
                    m_currentSpriteIndex++;
                    m_fAnimationStepElapsed = 0;

                    // Holds the open pose at frame 8 until the state changes.
                    if (m_currentSpriteIndex >= m_iAnimOpenEnd)
                    {
                        m_currentSpriteIndex = m_iAnimOpenEnd;
                    }
                }
            }

            if (m_opperationState == eSatelliteState.closing)
            {
                if (m_fAnimationStepElapsed >= m_fAnimationStepMax)
                {
                    // Closing steps on from the current frame up to 14 and holds there.
                    m_currentSpriteIndex++;
                    m_fAnimationStepElapsed = 0;

                    if (m_currentSpriteIndex >= m_iAnimCloseEnd)
                    {
                        m_currentSpriteIndex = m_iAnimCloseEnd;
                    }
                }
            }

        }

        // behind planet
        public bool m_behindPlanet;

        /// <summary>
        /// RotationRate saved when the satellite stops at ready and restored when closing starts.
        /// </summary>
        double m_prevRotationRate;
        /// <summary>
        /// One-update signals raised on the opening, ejecting and closing transitions.
        /// </summary>
        public bool m_queueDoorOpen;
        public bool m_queueDoorClose;
        public bool m_queueEject;
        public override void postPhysics(GameTime gameTime, cTORVEZA_GameObjectPhysics globalPhysics)
        {
            // Cleared first so each flag stays true for at most the one update in which its
            // transition fired.
            m_queueDoorOpen     = false;
            m_queueDoorClose    = false;
            m_queueEject        = false;
            
            animate(gameTime);
            // Convert polar to cartesian
            double adjustedAngle = AngPos - globalPhysics.m_fPlanetRotation;


            dest_rect.X = (int)((float)Math.Sin(adjustedAngle) * VertPos + globalPhysics.m_kOriginOffset.X);
            dest_rect.Y = (int)((float)Math.Cos(adjustedAngle) * VertPos + globalPhysics.m_kOriginOffset.Y);

            // kill satellite if out of screen
            if (VertPos < -(globalPhysics.m_kActualScreenSize.X * 2))
            {
                // The off-screen limit is twice the screen width, negated, compared against
                // VertPos.
                this.active = false;
            }
            
            // is the satellite behind the planet?
            if (m_behindPlanet == false)
            {
                // Spinning to ready: once VertPos is under the planet width plus 200, the
                // satellite waits until its spin lines up with the approach angle.
                if (VertPos < (globalPhysics.m_fPlanetWidth + 200) && m_opperationState == eSatelliteState.spinning)
                {
                    // Example: AngPos 0 gives π/2; AngPos 2π gives π/2 - 2π, which one addition of
                    // 2π lifts back to π/2.
                    double approachPos = -AngPos + Math.PI / 2;

                    if (approachPos > Math.PI * 2)
                    {
                        approachPos -= Math.PI * 2;
                    }
                    if (approachPos < 0.0)
                    {
                        approachPos += Math.PI * 2;
                    }

                    // Tolerance is ±0.02 radians, so with AngPos 0 Rotation must lie between about
                    // 1.551 and 1.591.
                    if (this.Rotation >= (approachPos - 0.02f) && this.Rotation <= (approachPos + 0.02f))
                    {
                        m_opperationState = eSatelliteState.ready;
                        m_prevRotationRate = RotationRate;
                        // Stopping the spin holds the aligned pose through opening and ejecting.
                        RotationRate = 0.0;
                    }
                }

                // Each later step needs VertPos further negative; with planet width 300: opening
                // below -225, ejecting below -350, closing below -450. The checks run in order in
                // one call, so several can fire in the same update.
                if (VertPos < -(globalPhysics.m_fPlanetWidth - 75) && m_opperationState == eSatelliteState.ready)
                {
                    m_opperationState = eSatelliteState.opening;
                    m_queueDoorOpen = true;
                }

                if (VertPos < -(globalPhysics.m_fPlanetWidth + 50) && m_opperationState == eSatelliteState.opening)
                {
                    m_opperationState = eSatelliteState.ejecting;
                    m_queueEject = true;
                }

                if (VertPos < -(globalPhysics.m_fPlanetWidth + 150) && m_opperationState == eSatelliteState.ejecting)
                {
                    m_opperationState = eSatelliteState.closing;
                    // Restores the spin saved when the satellite became ready.
                    RotationRate = m_prevRotationRate;
                    m_queueDoorClose = true;
                }

                // Only refreshed while m_behindPlanet is false; otherwise the previous scaled
                // rectangle is kept.
                scaled_dest_rect.X = (int) (dest_rect.X * globalPhysics.m_kViewScale.X);
                scaled_dest_rect.Y = (int) (dest_rect.Y * globalPhysics.m_kViewScale.X);
                scaled_dest_rect.Width = (int)(dest_rect.Width * globalPhysics.m_kViewScale.X);
                scaled_dest_rect.Height = (int)(dest_rect.Height * globalPhysics.m_kViewScale.X);

            }
        }

    }
}
