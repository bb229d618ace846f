/*
 * Turns touch, tilt, keyboard and gamepad input into one set of per-frame flags the game reads.
 * Update lowers the fire and menu-stick timers, clears every flag, then polls touch, keyboard and
 * gamepad in that order, each source only setting flags to true. Presses are detected as edges by
 * comparing with the previous keyboard and gamepad snapshots kept between frames. Firing is rate
 * limited by weaponFireTimer, which keyboard, gamepad and touch drags all set to the reload time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace aliEnd_Game
{
    public class cTORVEZA_Input
    {
        /// <summary>
        /// Starts as a default state with every button released, so a button already held on the
        /// first frame counts as a new press.
        /// </summary>
        GamePadState previousState;
        KeyboardState previousKeyboardState;
        /// <summary>
        /// Fully qualified so the Microsoft.Xna.Framework.Input type is used rather than the
        /// AccelerometerState declared in this namespace.
        /// </summary>
        Microsoft.Xna.Framework.Input.AccelerometerState accelerometerState;
        /// <summary>
        /// Tilt beyond ±0.4 counts as a left or right press; a reading of 0.3 sets no direction but
        /// still sets accelerometerAmount to 0.3.
        /// </summary>
        public float accelerometerDeadZone;

        public bool rightFlicked, leftFlicked;
        public bool tapRegistered;
        public Vector2 tapLocation;
        /// <summary>
        /// These stay true every frame the control is held, unlike the menu flags, which are true
        /// only on the frame a press begins.
        /// </summary>
        public bool rightPressed, leftPressed, upPressed, downPressed, jumpPressed;
        public float accelerometerAmount;
        public bool weaponFired;
        public bool weaponFiredRight;
        public bool weaponFiredLeft;

        /// <summary>
        /// Seconds between shots. The timer falls by elapsed seconds each Update and a shot is
        /// allowed once it is at or below zero; at 60 frames per second it drops about 0.0167 a
        /// frame, so 0.65 frees the next shot after roughly 39 frames.
        /// </summary>
        public float weaponFireReload;
        public float weaponFireTimer;

        public bool spawnPresesed;
        public bool debugPressed;

        public bool startPressed, backPressed, homePressed;
        public bool btnAPressed, btnBPressed;
        public bool menuUp, menuDown, menuLeft, menuRight;
        bool keyboardEnabled = true;

        public bool menuLeftStick_Right;
        public bool menuLeftStick_Left;
        public bool menuLeftStick_Up;
        public bool menuLeftStick_Down;

        /// <summary>
        /// Limits stick-driven menu moves to one every menuStickRate seconds while the stick is
        /// held.
        /// </summary>
        public float menuStickTimer;
        public float menuStickRate;

        public bool accelActive;



        /// <summary>
        /// Sets up the accelerometer and turns tilt polling on, so UpdateTouchInput reads it from
        /// the first frame.
        /// </summary>
        public cTORVEZA_Input()
        {
            accelerometerDeadZone = 0.4f;
            previousState = new GamePadState();
            ClearInput();

            weaponFireReload = 0.65f;
            weaponFireTimer = 0.0f;

            menuStickRate = 0.5f;
            menuStickTimer = 0f;

            Microsoft.Xna.Framework.Input.Accelerometer.SetupAccelerometer();
            accelActive = true;

        }

        /// <summary>
        /// Resets only the per-frame flags; timers and previous snapshots are kept so rate limits
        /// and edge detection carry over between frames.
        /// </summary>
        public void ClearInput()
        {
            jumpPressed = false;
            btnAPressed = false;
            btnBPressed = false;
            rightFlicked = false;
            leftFlicked = false;
            tapRegistered = false;
            tapLocation = Vector2.Zero;
            rightPressed = false;
            leftPressed = false;
            upPressed = false;
            downPressed = false;
            accelerometerAmount = 0;
            weaponFired = false;
            weaponFiredRight = false;
            weaponFiredLeft = false;
            spawnPresesed = false;
            startPressed = false;
            backPressed = false;
            homePressed = false;
            menuUp = false;
            menuDown = false;
            menuRight = false;
            menuLeft = false;

            menuLeftStick_Right = false;
            menuLeftStick_Left = false;
            menuLeftStick_Up = false;
            menuLeftStick_Down = false;

            debugPressed = false;
        }

        /// <summary>
        /// Clearing must come before polling, or flags from the last frame would stay set. The
        /// gamepad runs last, so when a pad is connected its accelerometerAmount replaces the tilt
        /// value. Timers may go below zero; the checks only test for at or below zero.
        /// </summary>
        public void Update(PlayerIndex pPlayerIndex, GameTime gameTime)
        {
            weaponFireTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            menuStickTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            ClearInput();
            UpdateTouchInput();
            UpdateKeyboardInput();
            UpdateGamePadInput(pPlayerIndex);
        }

        private void UpdateTouchInput()
        {
            if (accelActive == true)
            {
                accelerometerState = Microsoft.Xna.Framework.Input.Accelerometer.GetState();

                // Landscape orientations read the Y axis and portrait ones the X axis, with the
                // sign reversed in the flipped orientation so tilting toward the player's right
                // always sets rightPressed.
                if (TouchPanel.DisplayOrientation == DisplayOrientation.LandscapeLeft)
                {
                    if (accelerometerState.Acceleration.Y > accelerometerDeadZone)
                        rightPressed = true;
                    else if (accelerometerState.Acceleration.Y < -accelerometerDeadZone)
                        leftPressed = true;

                    accelerometerAmount = Math.Abs(accelerometerState.Acceleration.Y);
                }
                else if (TouchPanel.DisplayOrientation == DisplayOrientation.LandscapeRight)
                {
                    if (accelerometerState.Acceleration.Y > accelerometerDeadZone)
                        leftPressed = true;
                    else if (accelerometerState.Acceleration.Y < -accelerometerDeadZone)
                        rightPressed = true;

                    accelerometerAmount = Math.Abs(accelerometerState.Acceleration.Y);
                }
                else if (TouchPanel.DisplayOrientation == DisplayOrientation.Portrait)
                {
                    if (accelerometerState.Acceleration.X > accelerometerDeadZone)
                        rightPressed = true;
                    else if (accelerometerState.Acceleration.X < -accelerometerDeadZone)
                        leftPressed = true;

                    accelerometerAmount = Math.Abs(accelerometerState.Acceleration.X);
                }
                else if (TouchPanel.DisplayOrientation == DisplayOrientation.PortraitDown)
                {
                    if (accelerometerState.Acceleration.X > accelerometerDeadZone)
                        leftPressed = true;
                    else if (accelerometerState.Acceleration.X < -accelerometerDeadZone)
                        rightPressed = true;

                    accelerometerAmount = Math.Abs(accelerometerState.Acceleration.X);
                }
            }

            // Reads every queued gesture so none carry into the next frame; only Tap and FreeDrag
            // act, others are read and dropped.
            while (TouchPanel.IsGestureAvailable)
            {

                GestureSample gs = TouchPanel.ReadGesture();

                switch (gs.GestureType)
                {
                    case GestureType.Tap:
                        jumpPressed = true;
                        tapRegistered = true;
                        tapLocation = gs.Position;
                        break;

                    case GestureType.FreeDrag:

                        // Drags act only in the two landscape orientations, with the direction
                        // mapping mirrored between them; in portrait a drag sets nothing. A drag
                        // fires without checking weaponFireTimer, so every drag sample fires.
                        if (TouchPanel.DisplayOrientation == DisplayOrientation.LandscapeLeft)
                        {
                            if (gs.Delta.X < 0f)
                            {
                                weaponFiredLeft = true;
                                weaponFireTimer = weaponFireReload;

                                menuLeftStick_Right = true;
                                leftPressed = weaponFiredLeft;
                            }
                            if (gs.Delta.X > 0f)
                            {
                                weaponFiredRight = true;
                                weaponFireTimer = weaponFireReload;


                                menuLeftStick_Left = true;
                                rightPressed = weaponFiredRight;
                            }
                        }
                        else if (TouchPanel.DisplayOrientation == DisplayOrientation.LandscapeRight)
                        {
                            if (gs.Delta.X < 0f)
                            {
                                weaponFiredRight = true;
                                weaponFireTimer = weaponFireReload;


                                menuLeftStick_Left = true;
                                rightPressed = weaponFiredRight;
                            }
                            if (gs.Delta.X > 0f)
                            {
                                weaponFiredLeft = true;
                                weaponFireTimer = weaponFireReload;

                                menuLeftStick_Right = true;
                                leftPressed = weaponFiredLeft;
                            }
                        }

                        break;
                }

            }
        }

        /// <summary>
        /// The previous state is stored even when the keyboard is disabled, so turning it back on
        /// does not turn held keys into new presses.
        /// </summary>
        private void UpdateKeyboardInput()
        {
            KeyboardState keyboardState = Keyboard.GetState();
            if (keyboardEnabled == true)
            {
                if (keyboardState.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter))
                {
                    startPressed = true;
                }
                if (keyboardState.IsKeyDown(Keys.Escape) && previousKeyboardState.IsKeyUp(Keys.Escape))
                {
                    backPressed = true;
                }
                if (keyboardState.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up))
                {
                    jumpPressed = true;
                }


                // A and Z act as up and down: holding sets upPressed or downPressed every frame,
                // while menuUp or menuDown is set only on the first frame.
                if (keyboardState.IsKeyDown(Keys.A))
                {
                    upPressed = true;
                    if (previousKeyboardState.IsKeyUp(Keys.A))
                    {
                        menuUp = true;
                    }

                }
                if (keyboardState.IsKeyDown(Keys.Z))
                {
                    downPressed = true;
                    if (previousKeyboardState.IsKeyUp(Keys.Z))
                    {
                        menuDown = true;
                    }
                }

                if (keyboardState.IsKeyDown(Keys.Left))
                {
                    leftPressed = true;
                    if (previousKeyboardState.IsKeyUp(Keys.Left))
                    {
                        menuLeft = true;
                    }
                }
                if (keyboardState.IsKeyDown(Keys.Right))
                {
                    rightPressed = true;
                    if (previousKeyboardState.IsKeyUp(Keys.Right))
                    {
                        menuRight = true;
                    }
                }


                // Needs a fresh press and an expired timer, so holding the key does not repeat
                // fire.
                if (keyboardState.IsKeyDown(Keys.LeftControl) && previousKeyboardState.IsKeyUp(Keys.LeftControl) && weaponFireTimer <= 0f)
                {
                    weaponFired = true;
                    weaponFireTimer = weaponFireReload;
                }
            }

            previousKeyboardState = keyboardState;
        }

        private void UpdateGamePadInput(PlayerIndex pPlayerIndex)
        {
            // Get the game pad state.
            GamePadState currentState = GamePad.GetState(pPlayerIndex);

            // A disconnected pad sets nothing, leaving touch and keyboard results as they are, but
            // its state is still stored as previous.
            if (currentState.IsConnected)
            {
                if (currentState.Buttons.Start == ButtonState.Pressed && currentState.Buttons.Start != previousState.Buttons.Start)
                    startPressed = true;
                if (currentState.Buttons.Back == ButtonState.Pressed && currentState.Buttons.Back != previousState.Buttons.Back)
                    backPressed = true;
                if (currentState.Buttons.A == ButtonState.Pressed && currentState.Buttons.A != previousState.Buttons.A)
                {
                    btnAPressed = true;
                    jumpPressed = true;
                }
                // B also fires below when the timer has expired, so one press can set both
                // btnBPressed and weaponFired.
                if (currentState.Buttons.B == ButtonState.Pressed && currentState.Buttons.B != previousState.Buttons.B)
                    btnBPressed = true;
                if (currentState.Buttons.LeftShoulder == ButtonState.Pressed && currentState.Buttons.LeftShoulder != previousState.Buttons.LeftShoulder)
                    spawnPresesed = true;

                if (currentState.DPad.Left == ButtonState.Pressed && currentState.DPad.Left != previousState.DPad.Left)
                    menuLeft = true;
                if (currentState.DPad.Right == ButtonState.Pressed && currentState.DPad.Right != previousState.DPad.Right)
                    menuRight = true;
                if (currentState.DPad.Up == ButtonState.Pressed && currentState.DPad.Up != previousState.DPad.Up)
                    menuUp = true;
                if (currentState.DPad.Down == ButtonState.Pressed && currentState.DPad.Down != previousState.DPad.Down)
                    menuDown = true;

                // All four stick directions share one menu timer, so with the stick at X 0.5 and Y
                // 0.5 only menuLeftStick_Right is set and the Up check finds the timer already
                // reset to 0.5.
                if (currentState.ThumbSticks.Left.X > 0.1f)
                {
                    rightPressed = true;

                    if (menuStickTimer <= 0)
                    {
                        menuStickTimer = menuStickRate;
                        menuLeftStick_Right = true;
                    }
                }
                if (currentState.ThumbSticks.Left.X < -0.1f)
                {
                    leftPressed = true;

                    if (menuStickTimer <= 0)
                    {
                        menuStickTimer = menuStickRate;
                        menuLeftStick_Left = true;
                    }
                }
                if (currentState.ThumbSticks.Left.Y > 0.1f)
                {
                    upPressed = true;

                    if (menuStickTimer <= 0)
                    {
                        menuStickTimer = menuStickRate;
                        menuLeftStick_Up = true;
                    }
                }
                if (currentState.ThumbSticks.Left.Y < -0.1f)
                {
                    downPressed = true;

                    if (menuStickTimer <= 0)
                    {
                        menuStickTimer = menuStickRate;
                        menuLeftStick_Down = true;
                    }
                }
                // Replaces any tilt amount whenever a pad is connected, even with the stick
                // centred, where it gives 0; X of 0.5 gives 1.0 and full deflection gives 2.0.
                accelerometerAmount = Math.Abs(currentState.ThumbSticks.Left.X) * 2.0f;

                if (currentState.Buttons.B == ButtonState.Pressed && currentState.Buttons.B != previousState.Buttons.B && weaponFireTimer <= 0)
                {
                    weaponFired = true;
                    weaponFireTimer = weaponFireReload;
                }
                // The trigger is checked by level, not edge, so holding it fires again each time
                // the 0.65 second timer runs out.
                if (currentState.Triggers.Right > 0.1f && weaponFireTimer <= 0)
                {
                    weaponFired = true;
                    weaponFireTimer = weaponFireReload;
                }
            }

            previousState = currentState;


        }
    }
}
