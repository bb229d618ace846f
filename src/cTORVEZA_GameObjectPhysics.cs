using System;
using Microsoft.Xna.Framework;

namespace aliEnd_Game
{
    /// <summary>
    /// The world every object moves in: a planet turning about m_kOriginOffset with its surface
    /// at radius m_fPlanetWidth. Speeds are per second; angles are in radians.
    /// </summary>
    public class cTORVEZA_GameObjectPhysics
    {
        public double m_fPlanetRotation;
        public Vector2 m_kOriginOffset;
        public float m_fPlanetWidth;
        public Vector2 m_kActualScreenSize;
        /// <summary>
        /// Actual screen size over Constants.IdealScreenSize.
        /// </summary>
        public Vector2 m_kViewScale;
        public double m_kJumpVelocity;
        public double m_fGravity;

        public cTORVEZA_GameObjectPhysics(Vector2 actualScreenSize)
        {
            m_kActualScreenSize = actualScreenSize;
            m_kViewScale = actualScreenSize / Constants.IdealScreenSize;
            m_kOriginOffset = new Vector2(640, 400);
            m_fPlanetWidth = 220;
            m_kJumpVelocity = 600;
            m_fGravity = -1500;
            m_fPlanetRotation = 0;
        }

        /// <summary>
        /// Steps one object: accelerations, gravity while it has it, speeds, then spin kept
        /// within 0 to 2pi, and last its own postPhysics.
        /// </summary>
        public void Update(GameTime gameTime, cTORVEZA_GameObject obj)
        {
            double dt = gameTime.ElapsedGameTime.TotalSeconds;

            obj.AngVel += obj.AngAcc * dt;
            obj.VertVel += obj.VertAcc * dt;
            if (obj.gravity)
            {
                obj.VertVel += m_fGravity * dt;
            }
            obj.AngPos += obj.AngVel * dt;
            obj.VertPos += obj.VertVel * dt;

            obj.Rotation += obj.RotationRate * dt;
            obj.Rotation %= Math.PI * 2;
            if (obj.Rotation < 0)
            {
                obj.Rotation += Math.PI * 2;
            }

            obj.postPhysics(gameTime, this);
        }
    }
}
