// Stand-in for the phone's tilt sensor: the old MonoGame-for-Android Accelerometer API
// (SetupAccelerometer, GetState, AccelerometerState.Acceleration) that MonoGame 3.8 dropped.
// A desktop has no tilt sensor, so the reading is zero (the phone lying flat) until
// SetReading tilts it.
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The tilt sensor: one reading, shared by every caller.
    /// </summary>
    public static class Accelerometer
    {
        private static Vector3 m_vReading;

        public static void SetupAccelerometer()
        {
        }

        /// <summary>
        /// Tilts the phone: the next GetState reports this acceleration.
        /// </summary>
        public static void SetReading(Vector3 reading)
        {
            m_vReading = reading;
        }

        public static AccelerometerState GetState()
        {
            return new AccelerometerState(m_vReading);
        }
    }

    /// <summary>
    /// One snapshot of the tilt sensor.
    /// </summary>
    public struct AccelerometerState
    {
        public Vector3 Acceleration { get; private set; }

        public AccelerometerState(Vector3 acceleration)
            : this()
        {
            Acceleration = acceleration;
        }
    }
}
