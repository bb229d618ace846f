/*
 * Checks single objects against the physics with no running game, passing each to
 * cTORVEZA_GameObjectPhysics.Update one 1/60 s frame at a time and asserting speeds, positions,
 * states and sprite frames. The physics is built from Constants.IdealScreenSize, and its planet
 * width is the surface height that objects start from. Only the text-particle test loads a game,
 * to get its font, and it reads the particle's private scale and colour through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

namespace aliEnd_Game.Tests
{
    /// <summary>
    /// The rules the objects follow, stepped through the physics as the game steps them.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Each call advances one frame: dt is 1/60 s, about 0.016667.
        /// </summary>
        static readonly GameTime m_kFrame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets fresh physics.
        /// </summary>
        readonly cTORVEZA_GameObjectPhysics m_physics = new cTORVEZA_GameObjectPhysics(Constants.IdealScreenSize);

        [Fact]
        public void PhysicsStepsSpeedsAndGravityAndKeepsTheSpinWithinOneTurn()
        {
            cTORVEZA_GameObject obj = new cTORVEZA_GameObject { AngVel = 1, VertPos = 300, VertVel = 60, gravity = true, RotationRate = -1 };
            double dt = m_kFrame.ElapsedGameTime.TotalSeconds;
            m_physics.Update(m_kFrame, obj);
            Assert.Equal(dt, obj.AngPos, 9);
            // Gravity takes 1500*dt from VertVel, so 60 becomes 60 - 25 = 35, and VertPos then
            // moves by the new speed: 300 + 35/60, about 300.583.
            Assert.Equal(60 - 1500 * dt, obj.VertVel, 9);
            Assert.Equal(300 + obj.VertVel * dt, obj.VertPos, 9);
            // Rotation wraps into one turn, so a step of -1/60 from zero becomes 2pi - 1/60.
            Assert.Equal(Math.PI * 2 - dt, obj.Rotation, 9);

            obj.gravity = false;
            m_physics.Update(m_kFrame, obj);
            // With gravity off, the vertical speed is left as it was.
            Assert.Equal(60 - 1500 * dt, obj.VertVel, 9);
        }

        [Fact]
        public void SatelliteLinesUpThenOpensEjectsAndClosesInTurn()
        {
            float w = m_physics.m_fPlanetWidth;
            cSatelliteObject satellite = new cSatelliteObject { AngPos = 1, VertPos = w + 100, VertVel = -150, RotationRate = 1.2 };
            satellite.init(null);
            // Set after init and 0.1 rad short of pi/2 minus AngPos, so spinning at 1.2 rad/s
            // brings it into line within a few frames.
            satellite.Rotation = -1 + Math.PI / 2 - 0.1;
            List<eSatelliteState> states = new List<eSatelliteState> { satellite.m_opperationState };
            int ejects = 0;
            // The satellite falls at 150 px/s until it passes 200 below the planet's far side.
            while (satellite.VertPos > -(w + 200))
            {
                m_physics.Update(m_kFrame, satellite);
                // A state is recorded only when it changes, so the list is the order of distinct
                // states.
                if (satellite.m_opperationState != states[states.Count - 1])
                {
                    states.Add(satellite.m_opperationState);
                }
                // m_queueEject is counted on every frame it is set, so a total of 1 shows it stays
                // set for exactly one frame.
                ejects += satellite.m_queueEject ? 1 : 0;
                if (satellite.m_opperationState == eSatelliteState.ejecting)
                {
                    Assert.Equal(0, satellite.RotationRate);
                }
            }
            Assert.Equal(new[] { eSatelliteState.spinning, eSatelliteState.ready, eSatelliteState.opening, eSatelliteState.ejecting, eSatelliteState.closing }, states);
            Assert.Equal(1, ejects);
            // The spin stops while ejecting, then goes back to 1.2 and ends on frame 14.
            Assert.Equal(1.2, satellite.RotationRate);
            Assert.Equal(14, satellite.m_currentSpriteIndex);

            // Out of line it keeps spinning; behind the planet it holds its state.
            cSatelliteObject spinning = new cSatelliteObject { AngPos = 1, VertPos = -w, Rotation = 3 };
            spinning.init(null);
            // At Rotation 3 the satellite is not lined up, so it keeps spinning.
            m_physics.Update(m_kFrame, spinning);
            Assert.Equal(eSatelliteState.spinning, spinning.m_opperationState);
            cSatelliteObject behind = new cSatelliteObject { VertPos = -w, m_behindPlanet = true, m_opperationState = eSatelliteState.ready };
            m_physics.Update(m_kFrame, behind);
            Assert.Equal(eSatelliteState.ready, behind.m_opperationState);
        }

        cAlienObject Alive(int planet)
        {
            // Starts on the surface with gravity on, alive and facing left; the test passes 1 to
            // init for jaws and 2 for the robot.
            cAlienObject alien = new cAlienObject { VertPos = m_physics.m_fPlanetWidth, gravity = true, m_eState = eAlienState.alive, m_iFacing = CONSTANTS.cLEFT };
            alien.init(planet, null);
            return alien;
        }

        [Fact]
        public void JawsRollsThenLeapsInPlace()
        {
            cAlienObject jaws = Alive(1);
            double top = 0;
            for (int i = 0; i < 60 * 8; i++)
            {
                m_physics.Update(m_kFrame, jaws);
                if (jaws.m_bAggressionMode)
                {
                    // While aggressive, the jaws frame is the roll counter minus the aggression
                    // index and the alien stays in place, and the highest point of its leap is
                    // tracked.
                    Assert.Equal(jaws.m_iRollCounter - jaws.m_iAggressionIndex, jaws.m_currentSpriteIndex);
                    Assert.Equal(0, jaws.AngVel);
                    top = Math.Max(top, jaws.VertPos - m_physics.m_fPlanetWidth);
                }
                else
                {
                    Assert.Equal(0, jaws.m_currentSpriteIndex);
                    Assert.Equal(0.05f * CONSTANTS.cLEFT, jaws.AngVel, 6);
                }
            }
            // Over 8 s the leap must peak exactly 80 above the surface.
            Assert.Equal(80, top);
        }

        [Fact]
        public void RobotWalksFourLoopsThenStopsAndFlames()
        {
            cAlienObject robot = Alive(2);
            bool stopped = false;
            for (int i = 0; i < 60 * 12; i++)
            {
                m_physics.Update(m_kFrame, robot);
                // Flames are on exactly when the frame is 22 to 28, and walking speed is 0.2*cLEFT
                // except during aggression.
                Assert.Equal(robot.m_currentSpriteIndex >= 22 && robot.m_currentSpriteIndex <= 28, robot.m_bRobotFlames);
                Assert.Equal(robot.m_bAggressionMode ? 0 : 0.2f * CONSTANTS.cLEFT, robot.AngVel, 6);
                stopped |= robot.m_bRobotFlames;
            }
            Assert.True(stopped);
            // The frame it ends on over the 12 s is drawn flipped horizontally.
            Assert.Equal(SpriteEffectsFlip, robot.m_lSpriteData[robot.m_currentSpriteIndex].spFX);
        }

        static readonly Microsoft.Xna.Framework.Graphics.SpriteEffects SpriteEffectsFlip = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;

        [Fact]
        public void TextParticleGrowsHoldsShrinksAndFades()
        {
            // The game is loaded only for its font.
            using (cTestGame game = new cTestGame().Loaded())
            {
                cTextParticle text = new cTextParticle(game.m_fonts.Font1, "100", Vector2.Zero, Color.White, 1.5f);
                FieldInfo scale = typeof(cTextParticle).GetField("m_fScale", BindingFlags.NonPublic | BindingFlags.Instance);
                // A renamed private field makes GetField return null and the test fail.
                FieldInfo color = typeof(cTextParticle).GetField("m_color", BindingFlags.NonPublic | BindingFlags.Instance);
                double[] ages = { 0.1, 0.2, 0.2, 0.2, 0.2 };
                float[] scales = { 1.8f, 2.1f, 1.8f, 1.05f, 1.05f };
                for (int i = 0; i < ages.Length; i++)
                {
                    text.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(ages[i])));
                    // Elapsed times add up to 0.1, 0.3, 0.5, 0.7 and 0.9 s, with scale 1.8, 2.1,
                    // 1.8, 1.05 and 1.05 at those times.
                    Assert.Equal(scales[i], (float)scale.GetValue(text), 3);
                }
                // By 0.9 s the colour's alpha has faded to 25.
                Assert.Equal(25, ((Color)color.GetValue(text)).A);
            }
        }
    }
}
