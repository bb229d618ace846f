/*
 * Runs the game as a state machine: Update dispatches on m_eGameState through loading, the front
 * end, level setup, play and the level-end tally, and Draw picks what to render from the same
 * state. Loading spreads content over frames, one counter step per Update, so the loading text
 * shows until the front end is ready. startLevel resets every list and counter from the chosen
 * Level, then each frame updateMainGame steps either the landing figure or the player, firing and
 * aliens, and moves missiles, effects, pickups and text. Positions are angles and radii around the
 * planet, and m_fPlanetRotation, set from the player's angle, links the world frame to the screen
 * frame that missiles and explosions use.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using LevelParser;

namespace aliEnd_Game
{
    /// <summary>
    /// The game: loads a step a frame, runs the front end, then warps to the levels of the
    /// level list and plays them.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager m_graphics;
        SpriteBatch m_spriteBatch;

        /// <summary>
        /// The shared subsystems, created in Initialize; the input is updated first in every Update
        /// so each state handler sees the same frame's taps and buttons.
        /// </summary>
        public cTORVEZA_Input m_input;
        public cTORVEZA_Textures m_textures;
        public cTORVEZA_Audio m_audio;
        public cTORVEZA_Fonts m_fonts;
        public cTORVEZA_GameObjectPhysics m_physics;
        public cLevelList m_levels;

        /// <summary>
        /// Chooses both which update handler runs and what Draw renders; STATE_NULL matches no
        /// case, so nothing is dispatched until LoadContent moves to setup.
        /// </summary>
        public eGameStates m_eGameState;
        /// <summary>
        /// drawPlanet uses this as an index into its four planet textures, clamped to at least 0,
        /// and draws the planet unrotated while it is menu.
        /// </summary>
        public planetTypes m_ePlanet;
        /// <summary>
        /// Passed to the texture loader on every loading step.
        /// </summary>
        public bool m_bLowMemory;
        /// <summary>
        /// The step number given to both loaders; it runs from 0 through m_kLastLoadStep, so
        /// loading takes 29 frames.
        /// </summary>
        public int m_iLoadCounter;
        /// <summary>
        /// Toggled by the help icon and cleared each time the front end starts.
        /// </summary>
        public bool m_bShowAbout;

        // The level being played.
        public int m_iLevel;
        /// <summary>
        /// Taken from the level list in startLevel; read by checkLevelEnd, spawnAlien and the HUD.
        /// </summary>
        public Level m_level;
        /// <summary>
        /// Sub-state inside the main game: landing, playing, paused, or one of the outcomes that
        /// endLevel stores.
        /// </summary>
        public renderLevelStateType m_eLevelState;
        /// <summary>
        /// Techno planets use tex_alien4 and every other planet shares tex_aliens1_3; debris from a
        /// kill reuses the same sheet.
        /// </summary>
        public Texture2D m_texAliens;
        /// <summary>
        /// Reset only by warp, so it carries over from level to level within a run.
        /// </summary>
        public int m_iScore;
        /// <summary>
        /// Lives, missiles and the clock are reset per level in startLevel; the clock is clamped at
        /// 0 while it runs.
        /// </summary>
        public int m_iLives;
        public int m_iMissiles;
        public float m_fTimeLeft;
        /// <summary>
        /// Cleared by each shot attempt and set again by updateFiring once the input's reload timer
        /// has run out.
        /// </summary>
        public bool m_bWeaponReady;

        /// <summary>
        /// The figure that lands at the start of a level; while it is active it is drawn in place
        /// of the player.
        /// </summary>
        public cNonPlayerObject m_npc;
        public cPlayerObject m_player;
        /// <summary>
        /// Missiles are removed the frame they turn inactive, after missileDied has run for them.
        /// </summary>
        public List<cMissileObject> m_lMissiles = new List<cMissileObject>();
        /// <summary>
        /// Flashes, explosions, debris and particles: stepped and drawn until they end.
        /// </summary>
        public List<cTORVEZA_GameObject> m_lEffects = new List<cTORVEZA_GameObject>();
        public List<cSatelliteObject> m_lSatellites = new List<cSatelliteObject>();
        public List<cAlienObject> m_lAliens = new List<cAlienObject>();
        public List<cInGameObject> m_lPickups = new List<cInGameObject>();
        public List<cTextParticle> m_lTextParticles = new List<cTextParticle>();
        /// <summary>
        /// Aliens killed by each missile in flight, for the combo count.
        /// </summary>
        Dictionary<cMissileObject, int> m_dMissileKills = new Dictionary<cMissileObject, int>();
        /// <summary>
        /// Aliens not yet sent in; each launched satellite and each spawn key press takes one.
        /// </summary>
        public int m_iAliensToDeliver;
        /// <summary>
        /// Compared with the level's alien count to win a killAll level; damaging a robot does not
        /// count.
        /// </summary>
        public int m_iAliensKilled;
        /// <summary>
        /// Starts at 0 in startLevel, so the first satellite launches on the first playing frame.
        /// </summary>
        public float m_fSatelliteTimer;
        public renderScoreStateType m_eScoreState;
        public float m_fTallyTimer;
        Random m_rand = new Random();

        /// <summary>
        /// The last loading step: textures take 0 to 12 and audio 20 to 28.
        /// </summary>
        const int m_kLastLoadStep = 28;
        /// <summary>
        /// Indices into spr_challenges for the three front end icons.
        /// </summary>
        const int m_kIconWarp = 0;
        const int m_kIconMute = 1;
        const int m_kIconHelp = 2;

        // Running: radians a second, and a second squared.
        const double m_kRunSpeed = 1.2;
        /// <summary>
        /// Acceleration applies toward the target speed while a direction is held; friction scales
        /// with the current speed when none is.
        /// </summary>
        const double m_kRunAcceleration = 4;
        const double m_kRunFriction = 5;
        /// <summary>
        /// Reversing only skids when the speed against the new direction is above this.
        /// </summary>
        const double m_kSkidSpeed = 0.6;
        // Missiles: angular speed, launch speed upward and bounces.
        const double m_kMissileSpeed = 3;
        const double m_kMissileLift = 150;
        /// <summary>
        /// Given to each missile as bouncesLeft.
        /// </summary>
        const int m_kMissileBounces = 2;
        // A hit beyond a quarter turn from the player is a long shot, one within this a short one.
        const double m_kLongShotAngle = Math.PI / 2;
        const double m_kShortShotAngle = Math.PI / 12;
        // Satellites: seconds between them, start radius, speed and spin (slow enough for the
        // satellite's 0.02 radian line-up window at 60 frames a second).
        const float m_kSatelliteInterval = 4;
        const double m_kSatelliteStart = 900;
        const double m_kSatelliteSpeed = 150;
        const double m_kSatelliteSpin = 2.2;
        /// <summary>
        /// Debris pieces thrown up per kill, and missiles given per pickup.
        /// </summary>
        const int m_kDebrisChunks = 5;
        const int m_kPickupMissiles = 3;
        // Seconds between the lines of the level-end tally.
        const float m_kTallyStep = 0.5f;
        /// <summary>
        /// Indexed by (int)alien.m_eType, so the order of eAlienType must match this array: green,
        /// jaws, robot, tomato.
        /// </summary>
        static readonly int[] m_kAlienScores = { Constants.kScore_Green, Constants.kScore_Jaws, Constants.kScore_Robot, Constants.kScore_Tomato };

        /// <summary>
        /// Asks for a back buffer of the ideal screen size in landscape; the game state stays NULL
        /// until content starts loading.
        /// </summary>
        public Game1(bool pLowMemory)
        {
            m_graphics = new GraphicsDeviceManager(this);
            m_graphics.PreferredBackBufferWidth = (int)Constants.IdealScreenSize.X;
            m_graphics.PreferredBackBufferHeight = (int)Constants.IdealScreenSize.Y;
            m_graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft;
            Content.RootDirectory = "Content";
            m_bLowMemory = pLowMemory;
            m_eGameState = eGameStates.STATE_NULL;
        }

        protected override void Initialize()
        {
            // Only taps and free drags are read from the touch panel.
            TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag;
            TouchPanel.DisplayOrientation = DisplayOrientation.LandscapeLeft;

            m_input = new cTORVEZA_Input();
            m_textures = new cTORVEZA_Textures();
            m_audio = new cTORVEZA_Audio();
            m_fonts = new cTORVEZA_Fonts();
            // The audio object follows the media player's state changes through this handler.
            MediaPlayer.MediaStateChanged += m_audio.musicStateChangeHandler;

            // The level list is read once at startup; the using block closes the stream as soon as
            // Load returns.
            using (System.IO.Stream stream = TitleContainer.OpenStream("Content/levels.xml"))
            {
                m_levels = cLevelList.Load(stream);
            }

            // The base Initialize calls LoadContent, so the subsystems above already exist when it
            // runs.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            m_spriteBatch = new SpriteBatch(GraphicsDevice);
            // Physics is built from the real viewport size; the view scale and actual screen size
            // used for drawing and tap tests come from it.
            m_physics = new cTORVEZA_GameObjectPhysics(new Vector2(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height));
            // The font comes first, so LOADING can be shown while the rest loads.
            m_fonts.LoadContent(Content);
            m_iLoadCounter = 0;
            m_eGameState = eGameStates.STATE_SETUP;
        }

        protected override void Update(GameTime gameTime)
        {
            m_input.Update(PlayerIndex.One, gameTime);

            switch (m_eGameState)
            {
                case eGameStates.STATE_SETUP:
                    updateLoading();
                    break;
                case eGameStates.STATE_FRONT_END:
                    updateFrontEnd();
                    break;
                case eGameStates.STATE_WARP_TO:
                    // WARP_TO lasts a single frame: startLevel switches straight to MAIN_GAME.
                    startLevel();
                    break;
                case eGameStates.STATE_MAIN_GAME:
                    updateMainGame(gameTime);
                    break;
                case eGameStates.STATE_LEVEL_END:
                    updateLevelEnd(gameTime);
                    break;
                case eGameStates.STATE_EXIT:
                    Exit();
                    break;
            }

            // Audio is updated every frame in every state.
            m_audio.Update();
            base.Update(gameTime);
        }

        /// <summary>
        /// One loading step a frame; each loader skips the steps that are not its own.
        /// </summary>
        void updateLoading()
        {
            // Both loaders see every step number; when the counter goes from 28 to 29 after this
            // pair of calls, the front end starts.
            m_textures.LoadContent(Content, m_iLoadCounter, m_bLowMemory, false);
            m_audio.LoadContent(Content, m_iLoadCounter);
            m_iLoadCounter++;
            if (m_iLoadCounter > m_kLastLoadStep)
            {
                startFrontEnd();
            }
        }

        /// <summary>
        /// Entered after loading, when backing out of a paused level and after a level end; it
        /// stops missile audio and plays track 0.
        /// </summary>
        void startFrontEnd()
        {
            m_eGameState = eGameStates.STATE_FRONT_END;
            m_ePlanet = planetTypes.menu;
            m_bShowAbout = false;
            m_audio.Stop_MissleAudio();
            m_audio.startMusic(0);
        }

        void updateFrontEnd()
        {
            // Icons are tested in order warp, mute, help, so only the first one hit acts on a tap.
            if (m_input.tapRegistered)
            {
                if (iconTapped(Constants.icon_warp_button))
                {
                    warp();
                }
                else if (iconTapped(Constants.icon_mute_music))
                {
                    m_audio.Play_Click();
                    m_audio.trackMuted = !m_audio.trackMuted;
                }
                else if (iconTapped(Constants.icon_help_button))
                {
                    m_audio.Play_Click();
                    m_bShowAbout = !m_bShowAbout;
                }
            }
            // B or start also warps, and back leaves the game: Exit is called on the next Update.
            if (m_input.btnBPressed || m_input.startPressed)
            {
                warp();
            }
            if (m_input.backPressed)
            {
                m_eGameState = eGameStates.STATE_EXIT;
            }
        }

        /// <summary>
        /// Icons hang from their position: it is the bottom left corner of a 128 pixel cell.
        /// </summary>
        bool iconTapped(Vector2 iconPos)
        {
            // Dividing by the view scale turns the tap from real screen pixels into ideal units.
            // For an icon at (100, 500) a tap hits when X is 100 to 228 and Y is 372 to 500, edges
            // included.
            Vector2 tap = m_input.tapLocation / m_physics.m_kViewScale;
            return tap.X >= iconPos.X && tap.X <= iconPos.X + 128 && tap.Y >= iconPos.Y - 128 && tap.Y <= iconPos.Y;
        }

        /// <summary>
        /// Restarts the run from the first level with a zero score; lives, missiles and the clock
        /// are set per level in startLevel.
        /// </summary>
        void warp()
        {
            m_audio.Play_DoubleClick();
            m_iLevel = 0;
            m_iScore = 0;
            m_eGameState = eGameStates.STATE_WARP_TO;
        }

        /// <summary>
        /// Sets up level m_iLevel: its planet, alien sheet and track, and the figure that lands.
        /// </summary>
        void startLevel()
        {
            // m_iLevel must index the level list; updateLevelEnd checks the count before it moves
            // to WARP_TO.
            m_level = m_levels.m_lLevels[m_iLevel];
            m_ePlanet = (planetTypes)m_level.planet;
            m_texAliens = m_ePlanet == planetTypes.techno ? m_textures.tex_alien4 : m_textures.tex_aliens1_3;
            // Level tracks follow the menu track 0, one per planet value; endLevel uses tracks 5
            // and 6.
            m_audio.startMusic(m_level.planet + 1);

            m_iLives = Constants.kNumLives;
            m_iMissiles = m_level.missiles;
            m_fTimeLeft = m_level.time;
            m_bWeaponReady = true;
            // Every list and the combo table is cleared, so nothing from the previous level
            // survives into this one.
            m_lMissiles.Clear();
            m_lEffects.Clear();
            m_lSatellites.Clear();
            m_lAliens.Clear();
            m_lPickups.Clear();
            m_lTextParticles.Clear();
            m_dMissileKills.Clear();
            m_iAliensToDeliver = m_level.aliens;
            m_iAliensKilled = 0;
            m_fSatelliteTimer = 0;

            m_player = new cPlayerObject();
            m_player.init(m_textures.tex_man);
            m_player.ReInit();
            // The player is drawn at screen angle pi, so setting the rotation to his angle minus
            // pi puts him at the top from the first frame.
            m_physics.m_fPlanetRotation = m_player.AngPos - Math.PI;
            m_npc = new cNonPlayerObject();
            m_npc.init(m_textures.tex_newman_land);
            m_npc.ReInit(m_physics);

            // The level opens in landing, where the clock does not run and the level cannot end.
            m_eLevelState = renderLevelStateType.landing;
            m_eGameState = eGameStates.STATE_MAIN_GAME;
        }

        void updateMainGame(GameTime gameTime)
        {
            if (m_eLevelState == renderLevelStateType.paused)
            {
                if (m_input.tapRegistered || m_input.startPressed)
                {
                    // Resuming returns to landing while the figure is still active, otherwise to
                    // playing.
                    m_eLevelState = m_npc.active ? renderLevelStateType.landing : renderLevelStateType.playing;
                    m_audio.resumeMusic();
                }
                else if (m_input.backPressed)
                {
                    // Backing out of a pause abandons the level and returns to the menu without a
                    // tally.
                    m_eLevelState = renderLevelStateType.fail_playerExit;
                    startFrontEnd();
                }
                return;
            }
            // Back pauses the game and returns at once, so nothing moves on that frame.
            if (m_input.backPressed)
            {
                m_eLevelState = renderLevelStateType.paused;
                m_audio.pauseMusic();
                return;
            }

            if (m_eLevelState == renderLevelStateType.landing)
            {
                updateLanding(gameTime);
            }
            else
            {
                // The clock, the player, firing and aliens run only once landing has finished.
                m_fTimeLeft = Math.Max(0, m_fTimeLeft - (float)gameTime.ElapsedGameTime.TotalSeconds);
                updatePlayer(gameTime);
                updateFiring();
                updateAliens(gameTime);
            }

            // Missiles keep flying during landing as well. Each one is moved first, then tested
            // against every living alien; the loop does not stop at a hit, so one missile can kill
            // several aliens in a frame until a robot hit deactivates it.
            foreach (cMissileObject missile in m_lMissiles)
            {
                m_physics.Update(gameTime, missile);
                foreach (cAlienObject alien in m_lAliens)
                {
                    if (missile.active && alien.m_eState != eAlienState.dead && distance(missile, alien) < alien.m_fDangerRadius)
                    {
                        hitAlien(missile, alien);
                    }
                }
                // A missile made inactive by a hit or by physics gets its impact effects once here
                // and is removed just after.
                if (!missile.active)
                {
                    missileDied(missile);
                }
            }
            m_lMissiles.RemoveAll(m => !m.active);
            // stepAll has already removed inactive pickups, so only live ones are tested against
            // the player.
            stepAll(m_lEffects, gameTime);
            stepAll(m_lPickups, gameTime);
            foreach (cInGameObject pickup in m_lPickups)
            {
                if (distance(pickup, m_player) < pickup.m_fCollisionRadius)
                {
                    pickup.active = false;
                    // Each pickup touched adds three missiles and is removed after the loop.
                    m_iMissiles += m_kPickupMissiles;
                    m_audio.snd_pickup.Play();
                }
            }
            m_lPickups.RemoveAll(p => !p.active);
            foreach (cTextParticle text in m_lTextParticles)
            {
                text.Update(gameTime);
            }
            // Text particles are dropped once their age has counted down to zero.
            m_lTextParticles.RemoveAll(t => t.m_fAge <= 0);

            // The outcome is checked only while playing, never during landing.
            if (m_eLevelState == renderLevelStateType.playing)
            {
                checkLevelEnd();
            }
        }

        /// <summary>
        /// No lives left fails any level; a killAll level succeeds once its aliens are all
        /// dead and fails when the clock runs out first; a time level succeeds when it does.
        /// </summary>
        void checkLevelEnd()
        {
            // The order matters: losing the last life on the same frame as the last kill still
            // fails, and a killAll level won on the frame the clock reaches 0 counts as a success
            // because kills are checked before time.
            if (m_iLives <= 0)
                endLevel(renderLevelStateType.fail_lives);
            else if (m_level.challenge == challengeType.killAll && m_iAliensKilled >= m_level.aliens)
                endLevel(renderLevelStateType.success);
            else if (m_fTimeLeft <= 0)
                endLevel(m_level.challenge == challengeType.time ? renderLevelStateType.success : renderLevelStateType.fail_time);
        }

        /// <summary>
        /// Switching to LEVEL_END stops Update from stepping the level, but Draw keeps drawing it
        /// frozen under the tally. Success plays track 5 and a fail track 6.
        /// </summary>
        void endLevel(renderLevelStateType eOutcome)
        {
            bool bSuccess = eOutcome == renderLevelStateType.success;
            m_eLevelState = eOutcome;
            m_eGameState = eGameStates.STATE_LEVEL_END;
            m_eScoreState = renderScoreStateType.init;
            m_fTallyTimer = 0;
            m_audio.Stop_MissleAudio();
            (bSuccess ? m_audio.snd_levelend_success : m_audio.snd_levelend_fail).Play();
            m_audio.startMusic(bSuccess ? 5 : 6);
        }

        int tallyTotal()
        {
            // Seconds are truncated before the bonus: 3 missiles, 12.9 seconds and 2 lives give 3
            // missile bonuses, 12 time bonuses and 2 lives bonuses.
            return m_iMissiles * Constants.kScore_MissileBonus + (int)m_fTimeLeft * Constants.kScore_TimeBonus + m_iLives * Constants.kScore_LivesBonus;
        }

        /// <summary>
        /// After a success the tally counts up a line at a time and adds its total to the score;
        /// then a tap goes to the next level, or to the front end after the last level or a fail.
        /// </summary>
        void updateLevelEnd(GameTime gameTime)
        {
            bool bSuccess = m_eLevelState == renderLevelStateType.success;
            // Taps are ignored until a successful tally completes; a fail skips the tally and
            // takes a tap at once.
            if (bSuccess && m_eScoreState < renderScoreStateType.complete)
            {
                m_fTallyTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (m_fTallyTimer >= m_kTallyStep)
                {
                    // The timer is reset rather than reduced, so each line waits at least half a
                    // second and leftover frame time is dropped.
                    m_fTallyTimer = 0;
                    m_eScoreState++;
                    // The bonus is added exactly once, when the state steps onto caluculate_score;
                    // this relies on the order of renderScoreStateType.
                    if (m_eScoreState == renderScoreStateType.caluculate_score)
                    {
                        m_iScore += tallyTotal();
                    }
                }
                return;
            }
            if (m_input.tapRegistered || m_input.startPressed)
            {
                // The level number advances even on a fail, but a fail goes to the front end, and
                // warp resets it to 0.
                m_iLevel++;
                if (bSuccess && m_iLevel < m_levels.m_lLevels.Count)
                    m_eGameState = eGameStates.STATE_WARP_TO;
                else
                    startFrontEnd();
            }
        }

        static float distance(cTORVEZA_GameObject a, cTORVEZA_GameObject b)
        {
            // Distances are taken between drawn rectangle positions, as left by each object's last
            // physics update.
            return Vector2.Distance(new Vector2(a.dest_rect.X, a.dest_rect.Y), new Vector2(b.dest_rect.X, b.dest_rect.Y));
        }

        /// <summary>
        /// Satellites bring the level's aliens; aliens walk at the player and cost him a life
        /// when they reach him, unless he is blinking.
        /// </summary>
        void updateAliens(GameTime gameTime)
        {
            m_fSatelliteTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            // While aliens remain to be delivered, one satellite launches every four seconds; the
            // timer is not reset once none remain.
            if (m_iAliensToDeliver > 0 && m_fSatelliteTimer <= 0)
            {
                m_fSatelliteTimer = m_kSatelliteInterval;
                launchSatellite();
            }
            if (m_input.spawnPresesed && m_iAliensToDeliver > 0)
            {
                m_iAliensToDeliver--;
                // The spawn key drops an alien within one radian either side of the player, 150
                // above the surface.
                spawnAlien(m_player.AngPos + m_rand.NextDouble() * 2 - 1, m_physics.m_fPlanetWidth + 150);
            }

            foreach (cSatelliteObject satellite in m_lSatellites)
            {
                // Deep inside the planet's disc it is hidden, and holds still.
                satellite.m_behindPlanet = Math.Abs(satellite.VertPos) < m_physics.m_fPlanetWidth / 2;
                m_physics.Update(gameTime, satellite);
                // For a satellite at angle a whose radius has reached -400, the alien appears at a
                // plus pi with radius 400.
                if (satellite.m_queueEject)
                {
                    // Past the centre the radius is negative: the alien is on the other side.
                    spawnAlien(satellite.AngPos + Math.PI, -satellite.VertPos);
                }
            }
            // Satellites that have finished are dropped after the loop.
            m_lSatellites.RemoveAll(s => !s.active);

            foreach (cAlienObject alien in m_lAliens)
            {
                if (alien.m_eState != eAlienState.dead)
                {
                    // Living aliens face the player: a positive sine of the angle from alien to
                    // player means left.
                    alien.m_iFacing = Math.Sin(m_player.AngPos - alien.AngPos) > 0 ? CONSTANTS.cLEFT : CONSTANTS.cRIGHT;
                }
                m_physics.Update(gameTime, alien);
                // A dead alien thrown up by the hit is removed once it falls back below the
                // surface.
                if (alien.m_eState == eAlienState.dead && alien.VertPos < m_physics.m_fPlanetWidth && alien.VertVel < 0)
                {
                    alien.active = false;
                }
                // Only aliens in the alive state hurt; spawning and dead ones do not, and a
                // blinking player is immune until his spawning time runs out.
                if (alien.m_eState == eAlienState.alive && !m_player.m_bSpawning && distance(alien, m_player) < alien.m_fDangerRadius)
                {
                    m_iLives--;
                    m_player.m_bSpawning = true;
                    m_player.m_fSpawningTime = m_player.m_kSpawnMax;
                }
            }
            m_lAliens.RemoveAll(a => !a.active);
        }

        /// <summary>
        /// A satellite flies in spinning from below the screen, through the planet, and drops
        /// its alien above the top half, off to one side of the player.
        /// </summary>
        void launchSatellite()
        {
            m_iAliensToDeliver--;
            cSatelliteObject satellite = new cSatelliteObject();
            satellite.init(m_textures.tex_satellite);
            // Next(2) * 2 - 1 gives -1 or +1, so the satellite starts 0.4 to 1.0 radians to one
            // side of the player's view; for example -1 with 0.5 gives the rotation minus 0.7.
            satellite.AngPos = m_physics.m_fPlanetRotation + (m_rand.Next(2) * 2 - 1) * (0.4 + m_rand.NextDouble() * 0.6);
            satellite.VertPos = m_kSatelliteStart;
            satellite.VertVel = -m_kSatelliteSpeed;
            satellite.Rotation = m_rand.NextDouble() * Math.PI * 2;
            satellite.RotationRate = m_kSatelliteSpin;
            m_lSatellites.Add(satellite);
        }

        /// <summary>
        /// Aliens start with an upward speed of 100 under gravity in the spawning state; the
        /// level's planet value is passed to init with the alien sheet.
        /// </summary>
        internal void spawnAlien(double fAngle, double fVertPos)
        {
            cAlienObject alien = new cAlienObject();
            alien.init(m_level.planet, m_texAliens);
            alien.AngPos = fAngle;
            alien.VertPos = fVertPos;
            alien.VertVel = 100;
            alien.gravity = true;
            alien.m_eState = eAlienState.spawning;
            m_lAliens.Add(alien);
            m_audio.snd_alien_spawn.Play();
        }

        /// <summary>
        /// A robot is damaged first, and stops the missile; any other alien dies, throws up
        /// debris, may drop a pickup and scores, more for a long shot and less for a short one.
        /// </summary>
        void hitAlien(cMissileObject missile, cAlienObject alien)
        {
            // Explosions and debris are placed at screen angles, so the alien's world angle has
            // the planet's rotation taken off.
            double fScreenAngle = alien.AngPos - m_physics.m_fPlanetRotation;
            missile.hitAtLeastOneAlien = true;
            // A robot needs two hits: the first marks it damaged, puffs grey smoke at its world
            // angle and stops the missile.
            if (alien.m_eType == eAlienType.alien_robot && !alien.m_bDamaged)
            {
                alien.m_bDamaged = true;
                addParticle(eParticleType.damagedRobot, alien.AngPos, alien.VertPos);
                missile.active = false;
                return;
            }

            alien.m_eState = eAlienState.dead;
            alien.gravity = true;
            alien.AngVel = 0;
            alien.VertVel = 300;
            m_iAliensKilled++;
            m_audio.Play_AlienHit(alien.m_eType);
            explode(fScreenAngle, alien.VertPos + 30);
            for (int i = 0; i < m_kDebrisChunks; i++)
            {
                cDebrisObject debris = new cDebrisObject();
                debris.init(m_texAliens);
                debris.AngPos = fScreenAngle;
                debris.VertPos = alien.VertPos;
                debris.VertVel = 300 + m_rand.NextDouble() * 300;
                debris.AngVel = m_rand.NextDouble() - 0.5;
                debris.RotationRate = (m_rand.NextDouble() - 0.5) * 12;
                debris.gravity = true;
                m_lEffects.Add(debris);
            }
            // One kill in three, on average, drops a pickup.
            if (m_rand.Next(3) == 0)
            {
                dropPickup(alien);
            }

            // The missile started at screen angle pi, so this is how far round it has flown: a hit
            // at pi + 2.0 is a long shot and multiplies the points, one at pi + 0.1 is under pi/12
            // and a short shot.
            double fShotAngle = Math.Abs(missile.AngPos - Math.PI);
            missile.longshot = fShotAngle > m_kLongShotAngle;
            missile.shortshot = fShotAngle < m_kShortShotAngle;
            int iPoints = m_kAlienScores[(int)alien.m_eType];
            if (missile.longshot)
                iPoints *= Constants.kScore_LongShotMultiplier;
            else if (missile.shortshot)
                iPoints = (int)(iPoints * Constants.kScore_ShortShotMultiplier);
            m_iScore += iPoints;

            int iKills;
            // TryGetValue leaves 0 for a missile's first kill, so the count becomes 1 on the first
            // hit and 2 on the second.
            m_dMissileKills.TryGetValue(missile, out iKills);
            m_dMissileKills[missile] = ++iKills;
            // Two or more kills by one missile show the combo text, otherwise a long shot shows
            // its text and any other hit shows the points.
            string sText = iKills > 1 ? string.Format(GameText.SCORE_COMBO, iKills) : missile.longshot ? GameText.SCORE_LONGSHOT : iPoints.ToString();
            m_lTextParticles.Add(new cTextParticle(m_fonts.Font1, sText, new Vector2(alien.dest_rect.X, alien.dest_rect.Y - 40), Color.Yellow, 1.5f));
        }

        /// <summary>
        /// The pickup starts at the alien's world angle and radius and is thrown up at 300 under
        /// gravity.
        /// </summary>
        public void dropPickup(cAlienObject alien)
        {
            cInGameObject pickup = new cInGameObject();
            pickup.init(m_textures.tex_hud);
            pickup.AngPos = alien.AngPos;
            pickup.VertPos = alien.VertPos;
            pickup.VertVel = 300;
            pickup.gravity = true;
            m_lPickups.Add(pickup);
        }

        void stepAll<T>(List<T> list, GameTime gameTime) where T : cTORVEZA_GameObject
        {
            // All objects are stepped before inactive ones are removed, so the list is not changed
            // while it is walked.
            for (int i = 0; i < list.Count; i++)
            {
                m_physics.Update(gameTime, list[i]);
            }
            list.RemoveAll(o => !o.active);
        }

        /// <summary>
        /// The figure falls and stands up; then the player appears in its place, blinking.
        /// </summary>
        void updateLanding(GameTime gameTime)
        {
            // The state is read before the step so the thud plays once, on the frame the figure
            // stops falling.
            bool bFalling = m_npc.m_eState == eNonPlayerState.falling;
            m_physics.Update(gameTime, m_npc);
            if (bFalling && m_npc.m_eState != eNonPlayerState.falling)
            {
                m_audio.snd_thud.Play();
            }
            if (m_npc.m_eState == eNonPlayerState.done)
            {
                m_npc.active = false;
                // The player is stepped once here because the playing branch did not run this
                // frame.
                m_physics.Update(gameTime, m_player);
                m_player.m_bSpawning = true;
                m_player.m_fSpawningTime = m_player.m_kSpawnMax;
                m_eLevelState = renderLevelStateType.playing;
            }
        }

        /// <summary>
        /// Left and right set the target speed; reversing at speed skids; a jump leaves the
        /// ground and the landing stops the fall.
        /// </summary>
        void updatePlayer(GameTime gameTime)
        {
            cPlayerObject p = m_player;
            // The target is cleared each frame, so releasing the pad stops running; left wins when
            // both are held.
            p.TarAngVel = 0;
            if (m_input.leftPressed)
            {
                p.m_iFacing = CONSTANTS.cLEFT;
                p.TarAngVel = m_kRunSpeed * CONSTANTS.cLEFT;
            }
            else if (m_input.rightPressed)
            {
                p.m_iFacing = CONSTANTS.cRIGHT;
                p.TarAngVel = m_kRunSpeed * CONSTANTS.cRIGHT;
            }
            // With no input the speed decays in proportion to itself; with input a fixed 4 pushes
            // toward the target. At 1.2 toward a 1.2 target the sign is 0 and nothing changes; at
            // 0.5 toward -1.2 the push is -4.
            p.AngAcc = p.TarAngVel == 0 ? -p.AngVel * m_kRunFriction : Math.Sign(p.TarAngVel - p.AngVel) * m_kRunAcceleration;

            if (p.m_bPlayerOnGround)
            {
                ePlayerState eLast = p.m_eState;
                // A skid needs input against the current motion at more than 0.6; the cloud
                // appears only on the frame the skid starts.
                if (p.TarAngVel != 0 && Math.Sign(p.AngVel) == -Math.Sign(p.TarAngVel) && Math.Abs(p.AngVel) > m_kSkidSpeed)
                {
                    p.m_eState = p.AngVel > 0 ? ePlayerState.skidLeft : ePlayerState.skidRight;
                    if (p.m_eState != eLast)
                    {
                        addParticle(eParticleType.skidCloud, p.AngPos, m_physics.m_fPlanetWidth);
                    }
                }
                else if (p.TarAngVel != 0)
                {
                    p.m_eState = p.m_iFacing == CONSTANTS.cLEFT ? ePlayerState.runLeft : ePlayerState.runRight;
                }
                else
                {
                    p.m_eState = ePlayerState.stopped;
                }

                // A jump hands the vertical motion to gravity until the landing test below.
                if (m_input.jumpPressed)
                {
                    p.m_bPlayerOnGround = false;
                    p.gravity = true;
                    p.VertVel = m_physics.m_kJumpVelocity;
                    p.m_eState = p.m_iFacing == CONSTANTS.cLEFT ? ePlayerState.jumpingLeft : ePlayerState.jumpingRight;
                    m_audio.snd_jump.Play();
                }
            }

            m_physics.Update(gameTime, p);
            // The world turns beneath the player, who stays drawn at the top.
            m_physics.m_fPlanetRotation = p.AngPos - Math.PI;

            // Landing needs the player airborne, at or below the surface and moving down; the fall
            // speed is zeroed but the radius is left as it is.
            if (!p.m_bPlayerOnGround && p.VertPos <= m_physics.m_fPlanetWidth && p.VertVel < 0)
            {
                p.m_bPlayerOnGround = true;
                p.gravity = false;
                p.VertVel = 0;
                p.m_eState = ePlayerState.stopped;
                m_audio.snd_jump_land.Play();
                addParticle(eParticleType.landCloud, p.AngPos, m_physics.m_fPlanetWidth);
            }
        }

        /// <summary>
        /// One shot while the weapon is ready: a drag keeps the input's reload timer full, so
        /// the weapon is ready again only once the drag has ended and the timer has run out.
        /// </summary>
        void updateFiring()
        {
            // The reload sound plays only when there is a missile left to fire.
            if (!m_bWeaponReady && m_input.weaponFireTimer <= 0)
            {
                m_bWeaponReady = true;
                if (m_iMissiles > 0)
                {
                    m_audio.Play_MissileReload();
                }
            }

            // A left or right fire sets the direction, and a plain fire uses the way the player
            // faces.
            int iDirection = 0;
            if (m_input.weaponFiredLeft)
                iDirection = CONSTANTS.cLEFT;
            else if (m_input.weaponFiredRight)
                iDirection = CONSTANTS.cRIGHT;
            else if (m_input.weaponFired)
                iDirection = m_player.m_iFacing;

            if (iDirection != 0 && m_bWeaponReady)
            {
                m_bWeaponReady = false;
                // Trying to fire with no missiles still uses up the ready state and plays the
                // error sound.
                if (m_iMissiles > 0)
                {
                    fireMissile(iDirection);
                }
                else
                {
                    m_audio.Play_Error();
                }
            }
        }

        /// <summary>
        /// Missiles and flashes fly at screen angles, from the player at the top (pi).
        /// </summary>
        void fireMissile(int iDirection)
        {
            m_iMissiles--;
            cMissileObject missile = new cMissileObject();
            missile.init(m_textures.tex_hud);
            missile.AngPos = Math.PI;
            missile.VertPos = m_player.VertPos + 10;
            // The missile starts just above the player, circles in the firing direction at 3
            // radians a second, is launched upward at 150 under gravity and has two bounces.
            missile.AngVel = m_kMissileSpeed * iDirection;
            missile.VertVel = m_kMissileLift;
            missile.gravity = true;
            missile.bouncesLeft = m_kMissileBounces;
            m_lMissiles.Add(missile);

            cMussleFlashObject flash = new cMussleFlashObject();
            flash.init(m_textures.tex_hud, m_physics.m_fPlanetRotation);
            // The flash sits 0.1 radians ahead in the firing direction, 20 above the player.
            flash.AngPos = Math.PI + 0.1 * iDirection;
            flash.VertPos = m_player.VertPos + 20;
            m_lEffects.Add(flash);

            m_audio.Play_MissileFire();
        }

        void missileDied(cMissileObject missile)
        {
            // Dropping the missile's entry keeps the combo table from growing with spent missiles.
            m_dMissileKills.Remove(missile);
            m_audio.Play_MissleImpact(missile.hitAtLeastOneAlien);
            // The explosion takes the missile's screen angle, while addParticle needs a world
            // angle, so the rotation is added back for the cloud.
            explode(missile.AngPos, m_physics.m_fPlanetWidth + 60);
            addParticle(eParticleType.missileCloud, missile.AngPos + m_physics.m_fPlanetRotation, m_physics.m_fPlanetWidth);
        }

        /// <summary>
        /// An explosion at a screen angle; it then stays on its spot of the turning surface.
        /// </summary>
        void explode(double fScreenAngle, double fVertPos)
        {
            cMissileExplosionObject explosion = new cMissileExplosionObject();
            // The explosion is given the rotation at the moment it starts.
            explosion.init(m_textures.tex_hud, m_physics.m_fPlanetRotation);
            explosion.AngPos = fScreenAngle;
            explosion.VertPos = fVertPos;
            m_lEffects.Add(explosion);
        }

        /// <summary>
        /// A cloud at a world angle; the damaged robot's smoke is grey.
        /// </summary>
        void addParticle(eParticleType type, double fAngle, double fVertPos)
        {
            cParticleObject particle = new cParticleObject();
            particle.init(m_textures.tex_hud);
            particle.AngPos = fAngle;
            particle.VertPos = fVertPos;
            // Every cloud rises at 40 when it starts.
            particle.VertVel = 40;
            if (type == eParticleType.damagedRobot)
            {
                particle.color = Color.Gray;
            }
            m_lEffects.Add(particle);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // Everything is drawn in one sprite batch, so draw order sets layering.
            m_spriteBatch.Begin();

            if (m_eGameState == eGameStates.STATE_SETUP)
            {
                // During setup only the loading text is drawn, which is why the font is loaded
                // before the rest.
                drawText(GameText.FRONTEND_LOADING, Constants.IdealScreenSize / 2, Color.White);
            }
            else
            {
                // The starfield is stretched over the actual screen.
                m_spriteBatch.Draw(m_textures.tex_starfield, new Rectangle(0, 0, (int)m_physics.m_kActualScreenSize.X, (int)m_physics.m_kActualScreenSize.Y), Color.White);
                if (m_eGameState == eGameStates.STATE_MAIN_GAME)
                {
                    // Satellites inside the disc are drawn before the planet so they pass behind
                    // it.
                    drawSatellites(true);
                }
                drawPlanet();
            }

            if (m_eGameState == eGameStates.STATE_FRONT_END)
            {
                drawIcon(m_kIconWarp, Constants.icon_warp_button, GameText.FRONTEND_WARP);
                drawIcon(m_kIconMute, Constants.icon_mute_music, GameText.FRONTEND_MUTE);
                drawIcon(m_kIconHelp, Constants.icon_help_button, GameText.FRONTEND_ABOUT);
                drawText(GameText.FRONTEND_WARPBUTTON, new Vector2(640, 680), Color.White);
                if (m_bShowAbout)
                {
                    // The about line shows build type, version and build date.
                    drawText(Constants.g_sBuildType + " " + Constants.g_sVersion + " " + Constants.g_sBuildDate, new Vector2(640, 60), Color.White);
                }
            }
            else if (m_eGameState == eGameStates.STATE_MAIN_GAME)
            {
                drawLevel();
            }
            else if (m_eGameState == eGameStates.STATE_LEVEL_END)
            {
                // At level end the frozen level is drawn under the tally.
                drawLevel();
                drawLevelEnd();
            }

            m_spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// The menu planet, or the level's turned by the world's rotation, centred on the origin at
        /// the surface radius.
        /// </summary>
        void drawPlanet()
        {
            Texture2D[] planets = { m_textures.tex_planet1, m_textures.tex_planet2, m_textures.tex_planet3, m_textures.tex_planet4 };
            // The rectangle's position is the planet centre because the origin is the texture
            // centre; the size is the diameter, twice the surface radius, in screen pixels.
            Texture2D tex = planets[Math.Max(0, (int)m_ePlanet)];
            float size = m_physics.m_fPlanetWidth * 2 * m_physics.m_kViewScale.X;
            Vector2 centre = m_physics.m_kOriginOffset * m_physics.m_kViewScale.X;
            float rotation = m_ePlanet == planetTypes.menu ? 0 : (float)m_physics.m_fPlanetRotation;
            m_spriteBatch.Draw(tex, new Rectangle((int)centre.X, (int)centre.Y, (int)size, (int)size), null, Color.White, rotation, new Vector2(tex.Width, tex.Height) / 2, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Satellites inside the planet's disc pass behind it.
        /// </summary>
        void drawSatellites(bool bBehind)
        {
            foreach (cSatelliteObject satellite in m_lSatellites)
            {
                // The draw test uses the full surface radius, while updateAliens marks satellites
                // hidden only within half of it.
                if ((Math.Abs(satellite.VertPos) < m_physics.m_fPlanetWidth) == bBehind)
                {
                    satellite.Draw(m_spriteBatch, Color.White);
                }
            }
        }

        void drawLevel()
        {
            // Order sets layering: pickups, aliens, the figure or player, missiles, effects, outer
            // satellites, text particles, then the HUD.
            foreach (cInGameObject pickup in m_lPickups)
            {
                pickup.Draw(m_spriteBatch, Color.White);
            }
            foreach (cAlienObject alien in m_lAliens)
            {
                alien.Draw(m_spriteBatch, Color.White);
                if (alien.m_bRobotFlames)
                {
                    // The flames burn ahead of the robot, turning with it.
                    cTORVEZA_SpriteData flame = m_textures.spr_flames[alien.m_currentSpriteIndex - 22];
                    // The offset is 40 in ideal units on the side away from facing, turned by the
                    // robot's rotation and then scaled with its position.
                    Vector2 ahead = Vector2.Transform(new Vector2(-40 * alien.m_iFacing, 0), Matrix.CreateRotationZ((float)alien.Rotation));
                    m_spriteBatch.Draw(flame.pTexture, (new Vector2(alien.dest_rect.X, alien.dest_rect.Y) + ahead) * m_physics.m_kViewScale.X, flame.src_rect, Color.White, (float)alien.Rotation, flame.center, m_physics.m_kViewScale.X, flame.spFX, 0);
                }
            }
            if (m_npc.active)
            {
                m_npc.Draw(m_spriteBatch, Color.White);
            }
            else
            {
                // The player's colour is multiplied by his alpha.
                m_player.Draw(m_spriteBatch, Color.White * m_player.alpha);
            }
            foreach (cMissileObject missile in m_lMissiles)
            {
                missile.Draw(m_spriteBatch, Color.White);
            }
            foreach (cTORVEZA_GameObject effect in m_lEffects)
            {
                cParticleObject particle = effect as cParticleObject;
                // Particles use their own colour times their alpha; all other effects are drawn
                // white.
                effect.Draw(m_spriteBatch, particle == null ? Color.White : particle.color * particle.alpha);
            }
            drawSatellites(false);
            foreach (cTextParticle text in m_lTextParticles)
            {
                text.Render(m_spriteBatch, m_physics.m_kViewScale);
            }

            // The HUD.
            drawText(string.Format(GameText.HUD_SCORE, m_iScore), new Vector2(160, 30), Color.White);
            drawText(string.Format(GameText.HUD_LIVES, m_iLives), new Vector2(160, 70), Color.White);
            drawText(string.Format(GameText.HUD_MISSILES, m_iMissiles), new Vector2(1120, 30), Color.White);
            // The time rounds up, so 0.2 seconds left shows as 1.
            drawText(string.Format(GameText.HUD_TIME, (int)Math.Ceiling(m_fTimeLeft)), new Vector2(1120, 70), Color.White);
            // killAll levels show the normal label and every other challenge the survival label.
            drawText(m_level.challenge == challengeType.killAll ? GameText.GAME_TYPE_NORMAL : GameText.GAME_TYPE_SURIVIAL, new Vector2(640, 30), Color.White);
            if (m_eLevelState == renderLevelStateType.paused)
            {
                drawText(GameText.GAME_PAUSED, new Vector2(640, 100), Color.White);
            }
        }

        void drawLevelEnd()
        {
            // Any outcome that is neither success nor a lives fail shows the time fail text.
            string sOutcome = m_eLevelState == renderLevelStateType.success ? GameText.LEVEL_SUCCESS : m_eLevelState == renderLevelStateType.fail_lives ? GameText.LEVEL_FAIL_LIVES : GameText.LEVEL_FAIL_TIME;
            drawText(sOutcome, new Vector2(640, 250), Color.White);
            // The time line truncates seconds as tallyTotal does, so the shown bonus matches the
            // one added.
            string[] lines =
            {
                string.Format(GameText.TALLY_KILLS, m_iAliensKilled),
                string.Format(GameText.TALLY_BONUS, GameText.TALLY_MISSILES, m_iMissiles, Constants.kScore_MissileBonus, m_iMissiles * Constants.kScore_MissileBonus),
                string.Format(GameText.TALLY_BONUS, GameText.TALLY_TIME, (int)m_fTimeLeft, Constants.kScore_TimeBonus, (int)m_fTimeLeft * Constants.kScore_TimeBonus),
                string.Format(GameText.TALLY_BONUS, GameText.TALLY_LIVES, m_iLives, Constants.kScore_LivesBonus, m_iLives * Constants.kScore_LivesBonus),
                string.Format(GameText.TALLY_TOTAL, m_iScore)
            };
            // Each line shows once the tally has reached it.
            for (int i = 0; i < lines.Length && m_eScoreState >= renderScoreStateType.kills + i; i++)
            {
                drawText(lines[i], new Vector2(640, 310 + 45 * i), Color.White);
            }
            // The tap prompt shows at once after a fail, and after a success only when the tally
            // is complete.
            if (m_eLevelState != renderLevelStateType.success || m_eScoreState == renderScoreStateType.complete)
            {
                drawText(GameText.LEVEL_TAP, new Vector2(640, 560), Color.White);
            }
        }

        void drawIcon(int index, Vector2 pos, string label)
        {
            cTORVEZA_SpriteData sd = m_textures.spr_challenges[index];
            m_spriteBatch.Draw(sd.pTexture, pos * m_physics.m_kViewScale, sd.src_rect, Color.White, 0, sd.center, m_physics.m_kViewScale.X, sd.spFX, 0);
            // An x offset of 64 is half the 128 cell, so the label is centred across the icon's
            // cell.
            drawText(label, pos + new Vector2(64, 24), Color.White);
        }

        /// <summary>
        /// Draws text centred on pos, given in ideal screen units.
        /// </summary>
        void drawText(string text, Vector2 pos, Color color)
        {
            Vector2 origin = m_fonts.Font1.MeasureString(text) / 2;
            // Position is scaled by both axes of the view scale, size by its X component only.
            m_spriteBatch.DrawString(m_fonts.Font1, text, pos * m_physics.m_kViewScale, color, 0, origin, m_physics.m_kViewScale.X, SpriteEffects.None, 0);
        }
    }
}
