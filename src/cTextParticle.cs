/*
 * A short-lived text label that grows, holds, shrinks and fades over one second of game time.
 * Update ages it and derives alpha, scale and a centred origin. Render then draws it with position
 * and size scaled by the view factor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
namespace aliEnd_Game
{
    public class cTextParticle
    {
        // text data
        string m_sText;
        private SpriteFont m_Font;

        //position
        private Vector2 m_vPosition;
        private Vector2 m_vOrigin;

        //size
        private float m_fScale = 1;
        private float m_fBaseScale = 1.5f;

        // color
        Color m_color;

        public double m_fAge;
        float m_fAgeMax = 1;


        public cTextParticle(SpriteFont font, string text, Vector2 pos, Color color, float scale)
        {
            // Starts at full age, so the first Update gives near full alpha and near base scale.
            m_fAge = m_fAgeMax;
            m_Font = font;  // set the font
            m_sText = text; // the text
            m_vPosition = pos; // position of the text
            m_color = color;
            m_fBaseScale = scale;
        }


        public  void Update(GameTime gameTime)
        {
            m_fAge-= (gameTime.ElapsedGameTime.TotalSeconds);
            // origin always centre
            m_vOrigin = m_Font.MeasureString(m_sText) / 2;

            // fade with age
            m_color.A = (byte)(255 * (m_fAge / m_fAgeMax));    //alpha effect

            // Scale by normalised age: from 1 to 0.8 it grows to base+0.6, holds until 0.6,
            // shrinks back to base at 0.4, then sits at base-0.45; at 0.9, for example, it is
            // base+0.3.
            float fAgeNorm = (float)m_fAge / m_fAgeMax;
            if (fAgeNorm > 0.8)
            {
                m_fScale = m_fBaseScale + (3.0f * (1.0f - fAgeNorm));
            }
            else if (fAgeNorm > 0.6)
            {
                m_fScale = m_fBaseScale + (3.0f * 0.2f);
            }
            else if (fAgeNorm > 0.4)
            {
                m_fScale = m_fBaseScale + (3.0f * (fAgeNorm - 0.4f));
            }
            else // 0 - 0.4
            {
                m_fScale = m_fBaseScale - (3.0f * 0.15f);
            }

        }

		/// <summary>
		/// Until Update has run once, m_vOrigin is zero and the text is drawn from its top-left
		/// corner instead of its centre.
		/// </summary>
		public void Render(SpriteBatch batch, Vector2 ScaledView)
		{
            Vector2 textPos = new Vector2(ScaledView.X * m_vPosition.X, ScaledView.Y * m_vPosition.Y);
            // Only the X view factor scales the text, so its size follows the width.
            float fScale = m_fScale * ScaledView.X;
            batch.DrawString(m_Font, m_sText, textPos, m_color, 0, m_vOrigin, fScale, SpriteEffects.None, 0.5f);
		}
		
		
    }
}
