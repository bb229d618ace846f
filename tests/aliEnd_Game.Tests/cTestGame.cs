using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace aliEnd_Game.Tests
{
    /// <summary>
    /// The game as the start makes it, stepped by hand at 60 frames a second; the touch screen
    /// is touched through the same stand-in the mouse uses.
    /// </summary>
    public class cTestGame : Game1
    {
        TimeSpan m_tTotal;
        static List<cTestGame> m_lKept = new List<cTestGame>();

        public cTestGame(bool pLowMemory = false) : base(pLowMemory)
        {
            Microsoft.Xna.Framework.Input.Accelerometer.SetReading(Vector3.Zero);
            m_lKept.Add(this);
            RunOneFrame();
        }

        /// <summary>
        /// Left undisposed, and kept from the finalizer: MonoGame shuts OpenAL down with a game,
        /// and it fails to start again in the same process.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                GameTime gameTime = new GameTime(m_tTotal, TimeSpan.FromSeconds(1 / 60.0));
                m_tTotal += gameTime.ElapsedGameTime;
                Update(gameTime);
                Draw(gameTime);
            }
        }

        /// <summary>
        /// Steps until the front end shows, loading every step.
        /// </summary>
        public cTestGame Loaded()
        {
            while (m_eGameState == eGameStates.STATE_SETUP)
                Step();
            return this;
        }

        /// <summary>
        /// Warps from the front end and steps until the player stands on the planet.
        /// </summary>
        public cTestGame Playing()
        {
            Loaded();
            HoldKeys(Keys.Enter);
            Step();
            HoldKeys();
            while (m_eGameState != eGameStates.STATE_MAIN_GAME || m_eLevelState != renderLevelStateType.playing)
                Step();
            return this;
        }

        /// <summary>
        /// Holds these keys down, and no others, as SDL would report them.
        /// </summary>
        public void HoldKeys(params Keys[] keys)
        {
            List<Keys> held = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            held.Clear();
            held.AddRange(keys);
        }

        public void PressKey(Keys key)
        {
            HoldKeys(key);
            Step();
            HoldKeys();
            Step();
        }

        public void Tap(Vector2 pos)
        {
            cMouseTouch.Touch(TouchLocationState.Pressed, pos);
            Step();
            cMouseTouch.Touch(TouchLocationState.Released, pos);
            Step();
        }

        public void Drag(Vector2 from, float dx)
        {
            cMouseTouch.Touch(TouchLocationState.Pressed, from);
            Step();
            for (int i = 1; i <= 4; i++)
            {
                cMouseTouch.Touch(TouchLocationState.Moved, from + new Vector2(dx * i / 4, 0));
                Step();
            }
            cMouseTouch.Touch(TouchLocationState.Released, from + new Vector2(dx, 0));
            Step();
        }
    }
}
