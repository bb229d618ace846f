/*
 * Runs the player's sprite and movement limits. postPhysics caps AngVel at TarAngVel, keeps
 * VertPos on or above the surface, draws the player at a fixed spot above the origin, then calls
 * animate. animate picks frames from m_eState: fixed frames for jumps and skids, looping runs, and
 * an idle cycle. It also fades alpha in a blink while m_bSpawning holds. AngPos never affects
 * where the player is drawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
namespace aliEnd_Game
{
    public class cPlayerObject : cTORVEZA_GameObject  
    {
        /// <summary>
        /// Target angular speed; postPhysics only caps AngVel at it and never pushes AngVel toward
        /// it.
        /// </summary>
        public double TarAngVel;
        /// <summary>
        /// The spawn blink ends when m_fSpawningTime counts down to zero or below; it is set
        /// elsewhere and never reset here.
        /// </summary>
        public Boolean m_bSpawning;     // spawning state of player
        public float m_fSpawningTime;
        /// <summary>
        /// Draw opacity from 0 to 1, computed in animate.
        /// </summary>
        public float alpha;

        /// <summary>
        /// Length in seconds of the spawn blink, which alpha is normalised against.
        /// </summary>
        public float m_kSpawnMax = 2;

        public ePlayerState m_eState;
        public int m_iFacing;
        public Boolean m_bPlayerOnGround;
        public int m_iIdleCounter;
        /// <summary>
        /// Seconds spent in the stopped state; zeroed whenever the state is anything else.
        /// </summary>
        public float m_fIdleTime;
        /// <summary>
        /// Accumulates on every animate call and is zeroed only by the constructor and ReInit.
        /// </summary>
        public float m_fRunningTime;

        public cPlayerObject() : base() 
        {
            m_bPlayerOnGround = true;
            m_eState = ePlayerState.inActive;
            m_fAnimationStepElapsed = 0;
		    // About 0.067 s per frame.
		    m_fAnimationStepMax = (float)(0.004*(1000/60d));
            
            m_iFacing = CONSTANTS.cLEFT;
            m_iIdleCounter = 0;
            m_fRunningTime = 0;
        }

        /// <summary>
        /// Resets motion and counters for a new life. VertPos 0 is lifted onto the surface by the
        /// next postPhysics, and m_bSpawning and m_fSpawningTime are left untouched.
        /// </summary>
        public void ReInit()
        {
            m_bPlayerOnGround = true;
            Rotation = 0;
            RotationRate = 0;
            AngPos = 0;
            AngVel = 0;
            AngAcc = 0;
            VertPos = 0;
            VertVel = 0;
            VertAcc = 0;
            m_iFacing = CONSTANTS.cLEFT;
            m_iIdleCounter = 0;
            m_fRunningTime = 0;
            alpha = 1.0f;
            m_eState = ePlayerState.stopped;
        }

        public void init(Texture2D tex)
        {
            // 6 rows of 8 frames of 60x60, used by animate as: 0-11 run right, 12-23 run left, 8
            // and 16 sliding, 25 and 27 jumps, 28 and 29 skids, 30-41 idle.
            for (int i = 0; i < 6; i++)
            {
                for (int ii = 0; ii < 8; ii++)
                {
                    cTORVEZA_SpriteData sd = new cTORVEZA_SpriteData();

                    sd.src_rect.X = ii * 60;
                    sd.src_rect.Y = i * 60;
                    sd.src_rect.Width = 60;
                    sd.src_rect.Height = 60;

                    sd.pTexture = tex;
                    sd.center.X = 30;
                    sd.center.Y = 30;
                    sd.spFX = SpriteEffects.None;

                    m_lSpriteData.Add(sd);
                    dest_rect = sd.src_rect;
                }
            }

            m_currentSpriteIndex = 0;
            m_iIdleCounter = 0;
            

        }

        public void animate(GameTime gameTime)
        {
            m_fIdleTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            m_fRunningTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            m_fAnimationStepElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            m_fSpawningTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (m_fSpawningTime <= 0)
            {
                m_bSpawning = false;
            }

            if (m_bSpawning)
            {
                // With m_kSpawnMax at 2, the blink runs two full cosine cycles as the time falls
                // from 2 to 0: 2 s gives alpha 1, 1.75 s gives 0.5, and 1.5 s gives 0. A time
                // above m_kSpawnMax just adds cycles.
                alpha = ((float)Math.Cos((m_fSpawningTime / m_kSpawnMax) * Math.PI * 4) + 1) / 2;
            }
            else
            {
                alpha = 1.0f;
            }

            // Jumps and skids each hold one frame; the run and idle code below only touches the
            // index in their own states.
            if (m_eState == ePlayerState.jumpingRight)
            {
                m_currentSpriteIndex = 25;
            }
            if (m_eState == ePlayerState.jumpingLeft)
            {
                m_currentSpriteIndex = 27;
            }
            if (m_eState == ePlayerState.skidLeft)
            {
                m_currentSpriteIndex = 28;
            }
            if (m_eState == ePlayerState.skidRight)
            {
                m_currentSpriteIndex = 29;
            }

            /// Running
            if (m_eState == ePlayerState.runRight)
            {
                if (m_fAnimationStepElapsed >= m_fAnimationStepMax)
                {
                    m_currentSpriteIndex++;
                    m_fAnimationStepElapsed = 0;

                    // Run-right cycle wraps from 12 back to 0; run-left below wraps from 24 back
                    // to 12, and starts at 12 from a run-right frame.
                    if (m_currentSpriteIndex >= 12)
                    {
                        m_currentSpriteIndex = 0;
                    }
                }
            }

            /// Running
            if (m_eState == ePlayerState.runLeft)
            {
                if (m_fAnimationStepElapsed >= m_fAnimationStepMax)
                {
                    m_currentSpriteIndex++;
                    m_fAnimationStepElapsed = 0;

                    // This also catches an index left below 12 by another state: run-right frame 5
                    // becomes 12 rather than 6.
                    if (m_currentSpriteIndex >= 24 || m_currentSpriteIndex < 12)
                    {
                        m_currentSpriteIndex = 12;
                    }
                }
            }

            /// Idle
            if (m_eState == ePlayerState.stopped)
            {
                // The idle cycle starts only once |AngVel| is below 0.005; while the player is
                // still sliding, it holds frame 16 facing left or frame 8 facing right.
                if (Math.Abs(AngVel) < 0.005f)
                {
                    if (m_fAnimationStepElapsed >= m_fAnimationStepMax) { 
                       m_fAnimationStepElapsed = 0;
                        m_iIdleCounter++;
                        if (m_iIdleCounter >= 12)
                        {
                            m_iIdleCounter = 0;
                        }
                        // The counter advances before display, so the cycle shows 31 to 41 and
                        // then 30, as counter 11 wraps to 0.
                        m_currentSpriteIndex = 30 + m_iIdleCounter;
                    }
                } else {
                    if (m_iFacing == CONSTANTS.cLEFT)
                    {
                        m_currentSpriteIndex = 16;
                    }
                    
                    if (m_iFacing == CONSTANTS.cRIGHT)
                    {
                        m_currentSpriteIndex = 8;
                    }
                }
            }
            else
            {
                m_fIdleTime = 0;
            }
        }



        public override void postPhysics(
            GameTime gameTime,
            cTORVEZA_GameObjectPhysics globalPhysics)
        {
            // Speed cap: TarAngVel 0.1 with AngVel 0.12 gives 0.1, while AngVel 0.05 is left
            // alone. With a target of zero, AngVel is snapped to 0 only once its size is below
            // 0.01; above that it is left as it is.
            if (TarAngVel > 0)
            {
                if (AngVel >= TarAngVel)
                {
                    AngVel = TarAngVel;
                }
            }

            if (TarAngVel < 0)
            {
                if (AngVel <= TarAngVel)
                {
                    AngVel = TarAngVel;
                }
            }

            if (TarAngVel == 0)
            {
                if (Math.Abs(AngVel) < 0.01) // gradually slow down and stop
                {
                    AngVel = TarAngVel;
                }
            }

            // Surface floor: VertPos is raised to the planet radius, truncated to a whole number.
            if (VertPos < globalPhysics.m_fPlanetWidth) {
                VertPos = (int)globalPhysics.m_fPlanetWidth;
            }

            // Same fixed top placement as the non-player object: angle π and radius VertPos + 10
            // put the player straight above the origin, with Rotation 0.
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
