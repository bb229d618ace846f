using System;
using Microsoft.Xna.Framework;


namespace aliEnd_Game
{
    /// <summary>
    /// Represents a Windows Phone Accelerometer Device
    /// </summary>
    public static class Accelerometer
    {
        /// <summary>
        /// Process-wide flags shared by every caller of this static class.
        /// </summary>
        private static bool isInitialized;
        private static bool isActive;


        /// <summary>
        /// Initialize must be called once before you may use the Accelerometer class.
        /// </summary>
        public static void Initialize()
        {
            // A second call throws, so only one place may initialize.
            if (isInitialized)
            {
                throw new System.InvalidOperationException("Initialize can only be called once");
            }

            isInitialized = true;
        }

        public static AccelerometerState GetState()
        {
            // Precondition: Initialize must have run first.
            if (!isInitialized)
            {
                throw new System.InvalidOperationException("You must Initialize before you can call GetState");
            }

            // new Vector3() is zero on all three axes, so every snapshot reports no tilt.
            AccelerometerState accelerometerState = new AccelerometerState(new Vector3(), isActive);

            return accelerometerState;
        }
    }

    /// <summary>
    /// Represents a snapshot of the Windows Phone Accelerometer
    /// </summary>
    public struct AccelerometerState
    {
        /// <summary>
        /// State of acceleration along the X, Y and Z axes relative to the device orientation
        /// </summary>
        public Vector3 Acceleration { get; private set; }

        /// <summary>
        /// Returns true if the sensor is active and sending reports, otherwise false.
        /// </summary>
        public bool IsActive { get; private set; }

        /// <summary>
        /// Creates an AccelerometerState object.
        /// </summary>
        /// <param name="acceleration"></param>
        /// <param name="isActive"></param>
        public AccelerometerState(Vector3 acceleration, bool isActive)
            : this()
        {
            // The this() chain in the constructor fully initializes the struct, which C# requires
            // before auto-property setters can be assigned here.
            Acceleration = acceleration;
            IsActive = isActive;
        }
        /// <summary>
        /// Returns debugging information for this AccelerometerState.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("Acceleration: {0}, IsActive: {1}", Acceleration, IsActive);
        }

    }
}
