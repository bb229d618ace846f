/*
 * Declares the shared enums and two small structs used by the game's state machines and save data.
 * In each enum except planetTypes the first member has value 0, so an unset field of that type
 * reads as its first member, such as STATE_NULL or inActive. Reordering members changes that
 * default.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace aliEnd_Game
{
    /// <summary>
    /// Holds one score as the only saved value.
    /// </summary>
    public struct saveDataType
    {
        public int iScore;
    }


    public enum eGameStates
    {
        STATE_NULL,
        STATE_SETUP,
        STATE_FRONT_END,
        //WARP TO/FROM MAIN GAME
        STATE_WARP_TO,
        STATE_MAIN_GAME,
        STATE_LEVEL_END,
        STATE_EXIT
    }

    public enum planetTypes
    {
        
        /// <summary>
        /// Explicit values: menu is -1 and the four planets are 0 to 3, so a default planetTypes
        /// field reads as moon, not menu.
        /// </summary>
        menu    = -1,
        moon    = 0,
        purple  = 1,
        techno  = 2,
        lava    = 3
    }

    public enum ePlayerState
    {
        inActive,
        stopped,
        runLeft,
        runRight,
        skidLeft,
        skidRight,
        jumpingLeft,
        jumpingRight,
        dead
    }

    public enum eAlienState
    {
        inActive,
        spawning,
        alive,
        dead
    }

    public enum eAlienType
    {
        alien_green,
        alien_jaws,
        alien_robot,
        alien_tomato
    }

    public enum eSatelliteState
    {
        inActive,
        spinning,
        ready,
        opening,
        ejecting,
        closing
    }

    public enum eNonPlayerState
    {
        inActive,
        falling,
        standing,
        done,
        hit,
        dead
    }

    public enum eParticleType
    {
        missileCloud,
        skidCloud,
        landCloud,
        damagedRobot
    }

    public struct dangerZoneType
    {
        public float start;
        public float end;
    }

    public enum challengeType
    {
        killAll,
        time
    }

    public enum eTransitionStates
    {
        FADE_IN,
        FULL,
        FADE_OUT
    }

    //Render Level States
    public enum renderLevelStateType
    {
        inactive,
        landing,
        playing,
        paused,
        fail_time,
        fail_lives,
        fail_playerExit,
        success
    }

    public enum renderScoreStateType
    {
        init,
        start, // start counting
        kills, // kills......
        missiles, // missiles......
        time, // time to complete
        lives, //   ........ lives
        caluculate_score,
        complete, //tot up the score
        fadingOut // fade away
    }

    public enum eVideoStates
    {
        NULL,
        READY,
        PLAYING,
        COMPLETE
    }

    /// <summary>
    /// The planet commands follow LOAD_MENU, so LOAD_PLANET1 to LOAD_PLANET4 have values 1 to 4,
    /// while planetTypes numbers the planets 0 to 3.
    /// </summary>
    public enum eCommandQueue
    {
        LOAD_MENU,
        LOAD_PLANET1,
        LOAD_PLANET2,
        LOAD_PLANET3,
        LOAD_PLANET4
    }

    public enum eTrainingStates
    {
        FIRE_LEFT,
        FIRE_RIGHT,
        MOVE_LEFT,
        MOVE_RIGHT,
        JUMP,
        COMPLETE
    }
}
