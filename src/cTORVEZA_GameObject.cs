using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace aliEnd_Game
{
    /// <summary>
    /// Base of every game object: its sprites and animation timers, its polar motion about the
    /// planet centre (angle and radius, each with speed and acceleration) and its spin.
    /// cTORVEZA_GameObjectPhysics moves it, then its postPhysics places it on screen.
    /// </summary>
    public class cTORVEZA_GameObject
    {
        public List<cTORVEZA_SpriteData> m_lSpriteData = new List<cTORVEZA_SpriteData>();
        public int m_currentSpriteIndex;
        public float m_fAnimationStepElapsed;
        public float m_fAnimationStepMax;

        /// <summary>
        /// Position (X, Y) in ideal 1280x720 units and draw size; scaled_dest_rect is the same
        /// for the actual screen.
        /// </summary>
        public Rectangle dest_rect;
        public Rectangle scaled_dest_rect;

        public double AngPos, AngVel, AngAcc;
        public double VertPos, VertVel, VertAcc;
        public double Rotation, RotationRate;

        public bool gravity;
        public bool active;

        public cTORVEZA_GameObject()
        {
            gravity = false;
            active = true;
        }

        public virtual void postPhysics(GameTime gameTime, cTORVEZA_GameObjectPhysics globalPhysics)
        {
        }

        /// <summary>
        /// Draws the current sprite about its centre at scaled_dest_rect.
        /// </summary>
        public void Draw(SpriteBatch batch, Color color)
        {
            cTORVEZA_SpriteData sd = m_lSpriteData[m_currentSpriteIndex];
            batch.Draw(sd.pTexture, scaled_dest_rect, sd.src_rect, color, (float)Rotation, sd.center, sd.spFX, 0);
        }
    }

    /// <summary>
    /// Facing values, used as the sign of angular speed: a positive angle runs left across the
    /// top of the planet, so facing right is the negative one.
    /// </summary>
    public static class CONSTANTS
    {
        public const int cLEFT = 1;
        public const int cRIGHT = -1;
    }
}
