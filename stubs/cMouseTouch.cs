// Stand-in for the phone's touch screen: MonoGame DesktopGL never feeds TouchPanel, so this
// component forwards the left mouse button as one finger (press, move, release) into
// TouchPanel's own internal AddEvent, and MonoGame's gesture engine makes the taps and drags.
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace aliEnd_Game
{
    /// <summary>
    /// The mouse as one finger on the touch screen.
    /// </summary>
    public class cMouseTouch : GameComponent
    {
        private static readonly MethodInfo m_kAddEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);
        private bool m_bDown;
        private Point m_pLast;

        public cMouseTouch(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Hands one finger event to the touch panel, as the phone's screen would.
        /// </summary>
        public static void Touch(TouchLocationState state, Vector2 position)
        {
            TouchPanel.EnableMouseGestures = true;
            m_kAddEvent.Invoke(null, new object[] { 1, state, position, true });
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            bool bDown = mouse.LeftButton == ButtonState.Pressed;
            if (bDown && !m_bDown)
                Touch(TouchLocationState.Pressed, mouse.Position.ToVector2());
            else if (bDown && mouse.Position != m_pLast)
                Touch(TouchLocationState.Moved, mouse.Position.ToVector2());
            else if (!bDown && m_bDown)
                Touch(TouchLocationState.Released, mouse.Position.ToVector2());
            m_bDown = bDown;
            m_pLast = mouse.Position;
        }
    }
}
