/*
 * Tests cTORVEZA_Input on its own: tilt readings under each screen orientation, and touch taps and
 * drags fed in through cMouseTouch. Tilt sets the static orientation and accelerometer reading,
 * then updates the input once, outside the game loop. The touch tests step the game so that the
 * gesture engine runs. A last test checks an Accelerometer whose GetState and Initialize throw
 * when called out of order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace aliEnd_Game.Tests
{
    public class InputTests
    {
        static void Tilt(cTestGame game, DisplayOrientation orientation, Vector3 reading)
        {
            // Both settings are static, so they last beyond this test.
            TouchPanel.DisplayOrientation = orientation;
            Microsoft.Xna.Framework.Input.Accelerometer.SetReading(reading);
            game.m_input.Update(PlayerIndex.One, new GameTime());
        }

        [Fact]
        public void TiltRunsByOrientationPastTheDeadZone()
        {
            using (cTestGame game = new cTestGame())
            {
                cTORVEZA_Input input = game.m_input;
                // The same tilt runs opposite ways under opposite orientations: the Y reading
                // drives landscape and the X reading drives portrait.
                Tilt(game, DisplayOrientation.LandscapeLeft, new Vector3(0, 0.5f, 0));
                Assert.True(input.rightPressed);
                Tilt(game, DisplayOrientation.LandscapeRight, new Vector3(0, 0.5f, 0));
                Assert.True(input.leftPressed);
                Tilt(game, DisplayOrientation.Portrait, new Vector3(-0.5f, 0, 0));
                Assert.True(input.leftPressed);
                Tilt(game, DisplayOrientation.PortraitDown, new Vector3(-0.5f, 0, 0));
                Assert.True(input.rightPressed);

                // A tilt of 0.3 sets neither flag yet still reads as an amount of 0.3, so the dead
                // zone lies above 0.3 and at most at 0.5.
                Tilt(game, DisplayOrientation.LandscapeLeft, new Vector3(0, -0.3f, 0));
                Assert.False(input.leftPressed || input.rightPressed);
                Assert.Equal(0.3f, input.accelerometerAmount, 3);
                // Puts the orientation back for the other tests.
                TouchPanel.DisplayOrientation = DisplayOrientation.LandscapeLeft;
            }
        }

        [Fact]
        public void TouchTapsAndDragsFireByDirection()
        {
            using (cTestGame game = new cTestGame())
            {
                cTORVEZA_Input input = game.m_input;
                game.Tap(new Vector2(300, 200));
                Assert.True(input.tapRegistered && input.jumpPressed);
                Assert.Equal(new Vector2(300, 200), input.tapLocation);

                bool left = false, right = false;
                cMouseTouch.Touch(TouchLocationState.Pressed, new Vector2(600, 300));
                game.Step();
                // Moves the finger 60 units left on each step, from 600 to 360, which makes a
                // leftward drag.
                for (int i = 1; i <= 4; i++)
                {
                    cMouseTouch.Touch(TouchLocationState.Moved, new Vector2(600 - 60 * i, 300));
                    game.Step();
                    left |= input.weaponFiredLeft;
                    right |= input.weaponFiredRight;
                }
                cMouseTouch.Touch(TouchLocationState.Released, new Vector2(360, 300));
                game.Step();
                Assert.True(left && !right);
                Assert.True(input.weaponFireTimer > 0);
            }
        }

        [Fact]
        public void WindowsPhoneShimInitializesOnceAndReadsFlat()
        {
            // Order matters here: GetState before Initialize throws, and so does a second
            // Initialize.
            Assert.Throws<System.InvalidOperationException>(() => Accelerometer.GetState());
            Accelerometer.Initialize();
            Assert.Equal(Vector3.Zero, Accelerometer.GetState().Acceleration);
            Assert.Throws<System.InvalidOperationException>(() => Accelerometer.Initialize());
        }
    }
}
