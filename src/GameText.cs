/*
 * Holds the game's fixed on-screen strings as compile-time constants in one static class, so the
 * screens share one wording. Plain entries are drawn as they are. Entries holding {0} to {3} are
 * format strings that a caller fills with string.Format before drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace aliEnd_Game
{
    public static class GameText
    {
        public const string TRAIN_RUN_LEFT = "TILT DEVICE TO RUN LEFT";
        public const string TRAIN_RUN_RIGHT = "NOW RUN RIGHT";
        public const string TRAIN_FIRE_LEFT = "FLICK LEFT TO FIRE MISSILE";
        public const string TRAIN_FIRE_RIGHT = "NOW FIRE RIGHT";
        public const string TRAIN_JUMP = "TAP TO JUMP";
        public const string SCORE_LONGSHOT = "LONGSHOT";
        /// <summary>
        /// Filled with the combo count, so string.Format(SCORE_COMBO, 3) gives "COMBO x3".
        /// </summary>
        public const string SCORE_COMBO = "COMBO x{0}";

        public const string GAME_TYPE_SURIVIAL = "SURVIVE";
        public const string GAME_TYPE_NORMAL = "CLEAR PLANET";
        public const string GAME_TYPE_TIMED = "TIMED CHALLENGE";

        public const string FRONTEND_MUTE = "MUTE";
        public const string FRONTEND_WARP = "WARP";
        public const string FRONTEND_WARPBUTTON = "B  TO WARP";
        public const string FRONTEND_ABOUT = "ABOUT";
        public const string FRONTEND_LOADING = "LOADING";

        /// <summary>
        /// HUD formats for string.Format; {0} takes the value.
        /// </summary>
        public const string HUD_SCORE = "SCORE {0}";
        public const string HUD_LIVES = "LIVES {0}";
        public const string HUD_MISSILES = "MISSILES {0}";
        public const string HUD_TIME = "TIME {0}";
        public const string GAME_PAUSED = "PAUSED - TAP TO PLAY";

        public const string LEVEL_SUCCESS = "PLANET CLEARED";
        public const string LEVEL_FAIL_TIME = "OUT OF TIME";
        public const string LEVEL_FAIL_LIVES = "NO LIVES LEFT";
        public const string LEVEL_TAP = "TAP TO GO ON";
        /// <summary>
        /// Level-end tally formats; a bonus line takes its name, count, points each and sum.
        /// </summary>
        public const string TALLY_KILLS = "KILLS {0}";
        /// <summary>
        /// Example: string.Format(TALLY_BONUS, TALLY_MISSILES, 4, 50, 200) gives "MISSILES 4 x 50 =
        /// 200"; the sum is passed in by the caller, not computed here.
        /// </summary>
        public const string TALLY_BONUS = "{0} {1} x {2} = {3}";
        public const string TALLY_MISSILES = "MISSILES";
        public const string TALLY_TIME = "TIME";
        public const string TALLY_LIVES = "LIVES";
        public const string TALLY_TOTAL = "TOTAL {0}";
    }
}
