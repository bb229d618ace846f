/*
 * Shared build labels, logging switches, game limits, score values and screen positions that the
 * other classes read. The logging flags are const bool, so any check against them is a
 * compile-time constant. The Vector2 entries are static fields rather than const because C# const
 * cannot hold a struct such as Vector2, so unlike the other members they can be reassigned at run
 * time. Scoring mixes int values with one double multiplier, so a score computed with it is a
 * double until the caller converts it.
 */
using Microsoft.Xna.Framework;

/// <summary>
/// Constants class
/// </summary>
namespace aliEnd_Game
{
    public static class Constants
    {
        /// <summary>
        /// Build information
        /// </summary>
        public const string g_sBuildType = "aliEnd";
        /// <summary>
        /// The version and build-date strings are const, so they are baked into any assembly that
        /// reads them at compile time.
        /// </summary>
        public const string g_sVersion = "v0.2.7";
        public const string g_sBuildDate = "22-June-12";

        //logging options
        public const bool ReportContentLoading = false;
        public const bool ReportMemory = false;
        public const bool ReportStateChanges = false;
        public const bool ReportGeneric = false;
        public const bool ReportGraphics = false;
        public const bool ReportGamePlay = false;
        public const bool ReportStorage = false;
        public const bool ReportTouch = false;
        public const bool ReportBackPressed = false;

        /// <summary>
        /// Standard sizes
        /// </summary>
        public static Vector2 IdealScreenSize = new Vector2(1280, 720);

        /// <summary>
        /// Counts used to size game loops and saved data; changing kNumScoresSaved or the layout of
        /// saved data presumably goes with kSaveVersion.
        /// </summary>
        public const int kNumPlanets = 5;
        public const int kNumLives = 3;
        public const int kNumLevels = 32;
        public const int kNumScoresSaved = 3;

        public const int kSaveVersion = 2;


        //Scoring
        public const int kScore_Green = 100;
        public const int kScore_Jaws = 200;
        public const int kScore_Tomato = 300;
        public const int kScore_Robot = 400;
        public const int kScore_LongShotMultiplier = 5;
        public const double kScore_ShortShotMultiplier = 0.5;
        public const int kScore_MissileBonus = 50;
        public const int kScore_LivesBonus = 100;
        public const int kScore_TimeBonus = 50;

        //Front End Specifics
        public const double frontEnd_SlideTimeMax = 600;
        /// <summary>
        /// Static, not const, because Vector2 is a struct; X and Y are separate offsets.
        /// </summary>
        public static Vector2 frontEnd_SlideAmount = new Vector2(1000, -30.0f);
        public const int frontEnd_handCounterMax = 100;

        //Other Transient Cosnts
        public static Vector2 icon_mute_music = new Vector2(256, 600);
        public static Vector2 icon_warp_button = new Vector2(128, 600);
        public static Vector2 icon_help_button = new Vector2(1052, 600);
        



    }

}
