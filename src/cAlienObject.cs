/*
 * Drives one enemy on the planet's rim. init picks one of four kinds from planetType, loads that
 * kind's 60x60 frames, and sets its radius, speed and frame ranges. postPhysics first calls
 * animate to choose the frame, then turns the polar position into screen coordinates, where
 * VertPos is the distance from the origin and AngPos is the angle. The state field selects the
 * work: spawning holds one frame and drifts until it turns alive, alive walks or runs the jaws
 * roll-and-hop or robot loop, and dead freezes the frame and rotation. The aggression flag that
 * animate sets is read later in the same postPhysics call to stop or lift the alien.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace aliEnd_Game
{
    public class cAlienObject : cTORVEZA_GameObject
    {
        public eAlienState m_eState;
        public eAlienType m_eType;
        /// <summary>
        /// Per-kind radius set by init: 30 for green, 35 for tomato, 25 for jaws and robot.
        /// </summary>
        public float m_fDangerRadius;
        /// <summary>
        /// Direction multiplier: every horizontal speed set in postPhysics is a base speed times
        /// this value, so its sign picks the direction of travel around the planet.
        /// </summary>
        public int m_iFacing;
        /// <summary>
        /// Surface walking speed in AngVel units; init raises it to 0.2 for tomato and robot and
        /// 0.15 for jaws.
        /// </summary>
        public float m_fMaxVelocity;
        public bool m_bDamaged;
        public bool m_bRobotFlames;     // show robot flames or not
        public int m_iRobotFlamesIndex; // index to disable flames on final loop
        public bool m_bAggressionMode;  // for the jaws type alien
        public int m_iAggressionIndex;  // counter for the jaws type alien
        /// <summary>
        /// Jaws tick counter, advanced once per animation step; it wraps at m_iRollCounterMax, and
        /// counts above m_iAggressionIndex are the hop phase.
        /// </summary>
        public int m_iRollCounter;
        public int m_iRollCounterMax;
        public int m_iAnimLoopCounter;  // extra loop counter for the robot alien
        public int m_iVerticalOffset;   // some animations we have to pop up 
        /// <summary>
        /// The walk cycle runs from m_iAnimWalkStart up to but excluding m_iAnimWalkEnd; the spawn
        /// and dead frames are single indices into the loaded frame list.
        /// </summary>
        public int m_iAnimWalkStart;
        public int m_iAnimWalkEnd=4;
        public int m_iAnimFrameSpawn=6;
        public int m_iAnimFrameDead=5;

        public cAlienObject()
            : base()
        {
            m_fDangerRadius = 30;
            m_eType = eAlienType.alien_green;
            m_eState = eAlienState.inActive;
            m_bDamaged = false;

            //an animation requires an elapsed time (time since last frame animated, a max time
            //( how long between frames, anim speed) and a sprite index (what frame we are on)
            m_fAnimationStepElapsed = 0;
            // Seconds per animation step; init lowers it to 0.1 for jaws.
            m_fAnimationStepMax = 0.15f;
            
            m_iAnimWalkStart = 0;
            m_iAnimWalkEnd = 4;
            m_iAnimFrameSpawn = 6;
            m_iAnimFrameDead = 5;

            m_bAggressionMode = false;
            m_iAggressionIndex = 40;

            m_iRollCounter = 0;
            // 68 ticks per jaws cycle, fixed here from the constructor's aggression index of 40;
            // init does not recompute it.
            m_iRollCounterMax = 28 + m_iAggressionIndex;
            m_iVerticalOffset = 0;
            m_iAnimLoopCounter = 0;

            m_iRobotFlamesIndex = 0;
            m_bRobotFlames = false;

            m_fMaxVelocity = 0.05f;

        }



        /// <summary>
        /// planetType 0 to 3 selects green, jaws, robot or tomato, and any other value keeps the
        /// current type. The frame indices set below are positions in m_lSpriteData, not sheet
        /// cells.
        /// </summary>
        public void init(int planetType, Texture2D tex)
        {
            // rows, first row and columns of the sprite sheet
            int rows = 2;
            int firstRow = 0;  // zero unless we use a the last sheet
            int columns = 8;

            m_bDamaged = false;

            if (planetType == 0) {
                m_eType = eAlienType.alien_green;
            }
            if (planetType == 1)
            {
                m_eType = eAlienType.alien_jaws;
            }
            if (planetType == 2)
            {
                m_eType = eAlienType.alien_robot;
            }
            if (planetType == 3)
            {
                m_eType = eAlienType.alien_tomato;
            }

            // Green and tomato keep the constructor's frame layout (walk 0-3, dead 5, spawn 6) and
            // each load one row of 8 frames.
            switch (m_eType) {
                case eAlienType.alien_green:
                    m_fDangerRadius = 30;
                    rows = 1; 
                    firstRow = 0;
                    break;
                case eAlienType.alien_tomato:
                    m_fDangerRadius = 35;
                    rows = 1;
                    firstRow = 1;
                    m_fMaxVelocity = 0.2f;
                    break;
                case eAlienType.alien_jaws:
                    m_fDangerRadius = 25;
                    rows = 5;
                    // Jaws loads 40 frames. While alive, animate replaces the walk-wrapped index
                    // with one derived from the roll counter, giving frame 0 or frames 1 to 27.
                    firstRow = 2;
                    m_iAnimWalkStart = 0;
                    m_iAnimWalkEnd = 27;
                    m_iAnimFrameSpawn = 27;
                    m_iAnimFrameDead = 8;
                    m_iAggressionIndex = 40;
                    m_fAnimationStepMax = 0.1f; // normally 0.15
                    m_fMaxVelocity = 0.15f;
                    break;
                case eAlienType.alien_robot:
                    m_fDangerRadius = 25;
                    rows = 6;
                    columns = 8;
                    m_iAnimWalkStart = 1;
                    m_iAnimWalkEnd = 42;
                    m_iAnimFrameSpawn=0;
                    m_iAnimFrameDead = 42;
                    // Robot frames 1-6 are its calm walk loop; reaching frame 7 either restarts
                    // that loop or begins the aggressive run through frame 41 (see animate).
                    m_iAggressionIndex = 7;
                    // 28 + 20 = 48, larger than every walk frame (1-41), so a walk never reaches
                    // this index.
                    m_iRobotFlamesIndex = 28+20;
                    m_fAnimationStepMax = 0.15f;
                    m_fMaxVelocity = 0.2f;
                    break;
                default:
                    m_fDangerRadius = 25;
                    break;
            }


            
            // Loads rows from firstRow on, each 8 frames of 60x60. For example, jaws loads rows
            // 2-6, which is 40 frames; the robot loads rows 0-5, which is 48.
            for (int i = firstRow; i < (rows+firstRow); i++)
            {
                for (int ii = 0; ii < columns; ii++)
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
                    // Only the Width and Height (60) of this rectangle matter, since postPhysics
                    // overwrites X and Y every call.
                    dest_rect = sd.src_rect;
                }
            }
            

            m_currentSpriteIndex = 0;
        }
        

        /// <summary>
        /// Picks the frame for the current state. postPhysics calls it before any movement code, so
        /// the m_bAggressionMode it sets steers that same call. It zeroes m_iVerticalOffset, so
        /// only the jaws hop code in postPhysics can raise it again.
        /// </summary>
        public void animate(GameTime gameTime)
        {
            m_iVerticalOffset = 0;

            

            // Elapsed time accumulates in every state, but it is only consumed and zeroed while
            // alive.
            m_fAnimationStepElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

            /// spawning
            if (m_eState == eAlienState.spawning)
            {
                m_currentSpriteIndex = m_iAnimFrameSpawn;
            }

            /// walking
            if (m_eState == eAlienState.alive)
            {
                if (m_fAnimationStepElapsed >= m_fAnimationStepMax)
                {
                    m_currentSpriteIndex++;
                    m_fAnimationStepElapsed = 0;
                    // For green, index 3 advances to 4, which reaches m_iAnimWalkEnd and wraps to
                    // 0, so frames 0-3 loop.
                    if (m_currentSpriteIndex >= m_iAnimWalkEnd) {
                        m_currentSpriteIndex = m_iAnimWalkStart;
                    }
                    /// jaws special case
                    if (m_eType == eAlienType.alien_jaws)
                    {
                        /// jaws index loop
                        m_iRollCounter++;
                        // With a maximum of 68 the counter runs 0 to 67, then starts again at 0.
                        if (m_iRollCounter >= m_iRollCounterMax)
                        {
                            m_iRollCounter = 0;
                        }

                        // aggression mode
                        if (m_iRollCounter > m_iAggressionIndex)
                        {
                            // Ticks 41-67 are the hop: the frame is the counter minus 40, so tick
                            // 50 shows frame 10 and tick 67 shows frame 27.
                            m_bAggressionMode = true;
                            m_currentSpriteIndex = m_iRollCounter - m_iAggressionIndex;
                        } else {
                            // Ticks 0-40 hold frame 0 while postPhysics rolls the whole sprite.
                            m_bAggressionMode = false;
                            m_currentSpriteIndex = 0;
                        }
                    }

                    //robot
                    if (m_eType == eAlienType.alien_robot && 
                        m_currentSpriteIndex >= m_iAnimWalkStart &&
                        m_currentSpriteIndex < m_iAnimWalkEnd)
                    {
                        // Frames below 7 are the calm walk. The first four arrivals at frame 7
                        // send the index back to 1 and bump m_iAnimLoopCounter. On the fifth
                        // arrival the counter resets, aggression turns on, and the index carries
                        // on through 8-41 until the walk-end wrap returns it to 1, where this
                        // branch clears aggression again.
                        if (m_currentSpriteIndex < m_iAggressionIndex)
                        {
                            m_bAggressionMode = false;
                        }
                        else if (m_currentSpriteIndex == m_iAggressionIndex)
                        {
                            if(m_iAnimLoopCounter < 4) {
                                m_iAnimLoopCounter++;
                                m_currentSpriteIndex = m_iAnimWalkStart;
                                m_bAggressionMode = false;
                            } else {
                                m_iAnimLoopCounter = 0;
                                m_bAggressionMode = true;
                            }
                            
                        }

                        // Flames show on frames 22-28 of the aggressive run; any other frame in
                        // the walk range clears them.
                        if (m_currentSpriteIndex >= 22 && m_currentSpriteIndex <= 28)
                        {
                            m_bRobotFlames = true;
                        }
                        else
                        {
                            m_bRobotFlames = false;
                        }
                    }
                }
            }

            /// alien is dead
            if (m_eState == eAlienState.dead)
            {
                m_currentSpriteIndex = m_iAnimFrameDead;
            }
        }



        /// <summary>
        /// The order inside matters: animate runs first, because the landing, jaws hop and robot
        /// stop below read the frame and aggression flag it has just set. Those branches then
        /// overwrite AngVel, VertVel and VertPos.
        /// </summary>
        public override void postPhysics(
            GameTime gameTime,
            cTORVEZA_GameObjectPhysics globalPhysics)
        {

            // UPDATE ANIMATION
            animate(gameTime);

            
// dest_rect is not neccesarilly our rotation but it does hold X and Y, A.K.A. VedtorPosition in the world space. This is the world position of our stuff 
            double a = AngPos - globalPhysics.m_fPlanetRotation;

            // Polar to screen: the angle a is measured from the screen's down axis, with VertPos
            // as the radius. a = 0 puts the alien VertPos pixels below the origin, and a = π/2
            // puts it that far to the right.
            dest_rect.X = (int)(VertPos * (float)Math.Sin(a) + globalPhysics.m_kOriginOffset.X);
            dest_rect.Y = (int)(VertPos * (float)Math.Cos(a) + globalPhysics.m_kOriginOffset.Y);
            
            if(m_eState != eAlienState.dead) {
                // Rotation π - a keeps the sprite's feet toward the origin, so at a = 0 it hangs
                // upside down beneath it. Skipping this while dead leaves the body at its last
                // orientation.
                Rotation = -a + Math.PI; // set rotation but not while dead
            }
            /// check if alien is alive
            if (m_eState == eAlienState.alive)
            { 
           
                    // An alive alien at or inside the surface radius is put back on it, loses its
                    // vertical speed and walks at its own speed; the type branches below may then
                    // override AngVel.
                    if (VertPos <= globalPhysics.m_fPlanetWidth)
                    {
                       VertPos = (int)globalPhysics.m_fPlanetWidth + m_iVerticalOffset*5; // increase jaws shake offset
                       VertVel = 0;
                       AngVel = m_fMaxVelocity * m_iFacing; 
                    }


                    if (m_eType == eAlienType.alien_jaws)
                    {
                            // Gravity stays on only while rolling; the hop branch turns it off
                            // because it sets VertPos directly.
                            gravity = true;

                        if (m_bAggressionMode)
                        {
                            
                            m_iVerticalOffset = 0;
                            double h = 80.0;
                           
                            // Hop height follows a sine over frames 6-21: offset =
                            // 80·sin(π·(frame-5)/16). Frame 9 gives 56 and frame 21 gives 0, and
                            // frames 13-15 are pinned at the 80 peak. Any other aggressive frame
                            // stays on the surface.
                            if (m_currentSpriteIndex > 5 && m_currentSpriteIndex < 22)
                            {
                                m_iVerticalOffset = (int)(h * (Math.Sin((Math.PI * ((m_currentSpriteIndex - 5) / 16d)))));
                                if (m_currentSpriteIndex > 12 && m_currentSpriteIndex < 16)
                                {
                                    m_iVerticalOffset = 80;
                                }
                            }
                            
                            // The hop replaces physics motion: the alien stays at its angle, with
                            // no gravity and no angular speed.
                            VertPos = (int)globalPhysics.m_fPlanetWidth + m_iVerticalOffset;

                            gravity = false;
                            AngVel = 0;
                            
                        } else {
                        
                            // Roll angle: every 10 ticks add a quarter turn, eased in and out by
                            // (1 - cos(π·f))/2, where f is the fraction through those 10 ticks. At
                            // tick 25, f = 0.5 eases to 0.5, giving π/4 plus π/2·2, or 5π/4 in
                            // total. At tick 40 the total is a full turn, so the roll ends at the
                            // orientation it started from.
                            double cuspPos = (m_iRollCounter % 10) / 10d;
                            cuspPos *= Math.PI;
                            cuspPos = 1 - Math.Cos(cuspPos);
                            cuspPos *= 0.5;
                            cuspPos *= 0.25;
                            cuspPos *= (2 * Math.PI);
                            cuspPos += (Math.PI / 2) * Math.Floor(m_iRollCounter / 10d);
                            Rotation -= m_iFacing * cuspPos; // roll around
                            // The angle is taken off the base Rotation set above, signed by
                            // facing, and a rolling jaws moves at a fixed 0.05 instead of
                            // m_fMaxVelocity.
                            AngVel = 0.05f * m_iFacing;
                        }
                    }

                    if (m_eType == eAlienType.alien_robot)
                    {
                        // Facing > 0 flips the current frame horizontally; the flag is stored on
                        // that frame's entry, so each frame keeps the flip last written to it.
                        if (m_iFacing > 0)
                        {
                            m_lSpriteData[m_currentSpriteIndex].spFX = SpriteEffects.FlipHorizontally;
                        }
                        else
                        {
                            m_lSpriteData[m_currentSpriteIndex].spFX = SpriteEffects.None;
                        }
// Next is robot stuff for robot aggression mode  
// agression mode alien robot stop moving.  
                        if (m_bAggressionMode)
                        {
                            // The robot stands still for the whole aggressive run, frames 7-41.
                            AngVel = 0 * m_iFacing;
                        }
                        else
                        {
                            AngVel = m_fMaxVelocity * m_iFacing;
                        }
                    }
            }

             // A spawning alien drifts at 0.05 and becomes alive once VertVel goes negative, that
             // is, once VertPos starts shrinking toward the planet; the alive branch lands it on a
             // later call.
             if (m_eState == eAlienState.spawning)
             {
                 // Alien Spawning, Alien Falling onto the planet surface
                 AngVel = 0.05f * m_iFacing;
                 if (VertVel < 0)
                 {
                     m_eState = eAlienState.alive;
                 }
             }

             // catch offscreen aliens
             if (VertPos > globalPhysics.m_kOriginOffset.X)
             {
                 // A radius beyond the origin's X offset deactivates the alien; with the origin at
                 // x = 400, that is any alien farther than 400 from it.
                 active = false;
                 m_eState = eAlienState.inActive;
             }

             // The screen rectangle is scaled by m_kViewScale.X on both axes, for position and
             // size alike.
             scaled_dest_rect.X = (int)(dest_rect.X * globalPhysics.m_kViewScale.X);
             scaled_dest_rect.Y = (int)(dest_rect.Y * globalPhysics.m_kViewScale.X);
             scaled_dest_rect.Width = (int)(dest_rect.Width * globalPhysics.m_kViewScale.X);
             scaled_dest_rect.Height = (int)(dest_rect.Height * globalPhysics.m_kViewScale.X);



        }
    }


}
