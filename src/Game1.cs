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

        public cTORVEZA_Input m_input;
        public cTORVEZA_Textures m_textures;
        public cTORVEZA_Audio m_audio;
        public cTORVEZA_Fonts m_fonts;
        public cTORVEZA_GameObjectPhysics m_physics;
        public cLevelList m_levels;

        public eGameStates m_eGameState;
        public planetTypes m_ePlanet;
        public bool m_bLowMemory;
        public int m_iLoadCounter;
        public bool m_bShowAbout;

        // The level being played.
        public int m_iLevel;
        public Level m_level;
        public renderLevelStateType m_eLevelState;
        public Texture2D m_texAliens;
        public int m_iScore;
        public int m_iLives;
        public int m_iMissiles;
        public float m_fTimeLeft;
        public bool m_bWeaponReady;

        public cNonPlayerObject m_npc;
        public cPlayerObject m_player;
        public List<cMissileObject> m_lMissiles = new List<cMissileObject>();
        /// <summary>
        /// Flashes, explosions, debris and particles: stepped and drawn until they end.
        /// </summary>
        public List<cTORVEZA_GameObject> m_lEffects = new List<cTORVEZA_GameObject>();

        /// <summary>
        /// The last loading step: textures take 0 to 12 and audio 20 to 28.
        /// </summary>
        const int m_kLastLoadStep = 28;
        const int m_kIconWarp = 0;
        const int m_kIconMute = 1;
        const int m_kIconHelp = 2;

        // Running: radians a second, and a second squared.
        const double m_kRunSpeed = 1.2;
        const double m_kRunAcceleration = 4;
        const double m_kRunFriction = 5;
        const double m_kSkidSpeed = 0.6;
        // Missiles: angular speed, launch speed upward and bounces.
        const double m_kMissileSpeed = 2;
        const double m_kMissileLift = 400;
        const int m_kMissileBounces = 2;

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
            TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag;
            TouchPanel.DisplayOrientation = DisplayOrientation.LandscapeLeft;

            m_input = new cTORVEZA_Input();
            m_textures = new cTORVEZA_Textures();
            m_audio = new cTORVEZA_Audio();
            m_fonts = new cTORVEZA_Fonts();
            MediaPlayer.MediaStateChanged += m_audio.musicStateChangeHandler;

            using (System.IO.Stream stream = TitleContainer.OpenStream("Content/levels.xml"))
            {
                m_levels = cLevelList.Load(stream);
            }

            base.Initialize();
        }

        protected override void LoadContent()
        {
            m_spriteBatch = new SpriteBatch(GraphicsDevice);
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
                    startLevel();
                    break;
                case eGameStates.STATE_MAIN_GAME:
                    updateMainGame(gameTime);
                    break;
                case eGameStates.STATE_EXIT:
                    Exit();
                    break;
            }

            m_audio.Update();
            base.Update(gameTime);
        }

        /// <summary>
        /// One loading step a frame; each loader skips the steps that are not its own.
        /// </summary>
        void updateLoading()
        {
            m_textures.LoadContent(Content, m_iLoadCounter, m_bLowMemory, false);
            m_audio.LoadContent(Content, m_iLoadCounter);
            m_iLoadCounter++;
            if (m_iLoadCounter > m_kLastLoadStep)
            {
                startFrontEnd();
            }
        }

        void startFrontEnd()
        {
            m_eGameState = eGameStates.STATE_FRONT_END;
            m_ePlanet = planetTypes.menu;
            m_bShowAbout = false;
            m_audio.startMusic(0);
        }

        void updateFrontEnd()
        {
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
            Vector2 tap = m_input.tapLocation / m_physics.m_kViewScale;
            return tap.X >= iconPos.X && tap.X <= iconPos.X + 128 && tap.Y >= iconPos.Y - 128 && tap.Y <= iconPos.Y;
        }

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
            m_level = m_levels.m_lLevels[m_iLevel];
            m_ePlanet = (planetTypes)m_level.planet;
            m_texAliens = m_ePlanet == planetTypes.techno ? m_textures.tex_alien4 : m_textures.tex_aliens1_3;
            m_audio.startMusic(m_level.planet + 1);

            m_iLives = Constants.kNumLives;
            m_iMissiles = m_level.missiles;
            m_fTimeLeft = m_level.time;
            m_bWeaponReady = true;
            m_lMissiles.Clear();
            m_lEffects.Clear();

            m_player = new cPlayerObject();
            m_player.init(m_textures.tex_man);
            m_player.ReInit();
            m_physics.m_fPlanetRotation = m_player.AngPos - Math.PI;
            m_npc = new cNonPlayerObject();
            m_npc.init(m_textures.tex_newman_land);
            m_npc.ReInit(m_physics);

            m_eLevelState = renderLevelStateType.landing;
            m_eGameState = eGameStates.STATE_MAIN_GAME;
        }

        void updateMainGame(GameTime gameTime)
        {
            if (m_eLevelState == renderLevelStateType.paused)
            {
                if (m_input.tapRegistered || m_input.startPressed)
                {
                    m_eLevelState = m_npc.active ? renderLevelStateType.landing : renderLevelStateType.playing;
                    m_audio.resumeMusic();
                }
                else if (m_input.backPressed)
                {
                    m_eLevelState = renderLevelStateType.fail_playerExit;
                    startFrontEnd();
                }
                return;
            }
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
                m_fTimeLeft = Math.Max(0, m_fTimeLeft - (float)gameTime.ElapsedGameTime.TotalSeconds);
                updatePlayer(gameTime);
                updateFiring();
            }

            // The world turns beneath the player, who stays drawn at the top.
            m_physics.m_fPlanetRotation = m_player.AngPos - Math.PI;
            for (int i = 0; i < m_lMissiles.Count; i++)
            {
                m_physics.Update(gameTime, m_lMissiles[i]);
                if (!m_lMissiles[i].active)
                {
                    missileDied(m_lMissiles[i]);
                }
            }
            stepAll(m_lEffects, gameTime);
            m_lMissiles.RemoveAll(m => !m.active);
        }

        void stepAll<T>(List<T> list, GameTime gameTime) where T : cTORVEZA_GameObject
        {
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
            bool bFalling = m_npc.m_eState == eNonPlayerState.falling;
            m_physics.Update(gameTime, m_npc);
            if (bFalling && m_npc.m_eState != eNonPlayerState.falling)
            {
                m_audio.snd_thud.Play();
            }
            if (m_npc.m_eState == eNonPlayerState.done)
            {
                m_npc.active = false;
                m_physics.Update(gameTime, m_player);
                m_player.m_bSpawning = true;
                m_player.m_bSpawningTime = m_player.m_kSpawnMax;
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
            p.AngAcc = p.TarAngVel == 0 ? -p.AngVel * m_kRunFriction : Math.Sign(p.TarAngVel - p.AngVel) * m_kRunAcceleration;

            if (p.m_bPlayerOnGround)
            {
                ePlayerState eLast = p.m_eState;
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
            if (!m_bWeaponReady && m_input.weaponFireTimer <= 0)
            {
                m_bWeaponReady = true;
                if (m_iMissiles > 0)
                {
                    m_audio.Play_MissileReload();
                }
            }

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
            missile.VertPos = m_player.VertPos + 20;
            missile.AngVel = m_kMissileSpeed * iDirection;
            missile.VertVel = m_kMissileLift;
            missile.gravity = true;
            missile.bouncesLeft = m_kMissileBounces;
            m_lMissiles.Add(missile);

            cMussleFlashObject flash = new cMussleFlashObject();
            flash.init(m_textures.tex_hud, m_physics.m_fPlanetRotation);
            flash.AngPos = Math.PI + 0.1 * iDirection;
            flash.VertPos = m_player.VertPos + 20;
            m_lEffects.Add(flash);

            m_audio.Play_MissileFire();
        }

        void missileDied(cMissileObject missile)
        {
            m_audio.Play_MissleImpact(missile.hitAtLeastOneAlien);
            explode(missile.AngPos, m_physics.m_fPlanetWidth + 60);
            addParticle(eParticleType.missileCloud, missile.AngPos + m_physics.m_fPlanetRotation, m_physics.m_fPlanetWidth);
        }

        /// <summary>
        /// An explosion at a screen angle; it then stays on its spot of the turning surface.
        /// </summary>
        void explode(double fScreenAngle, double fVertPos)
        {
            cMissileExplosionObject explosion = new cMissileExplosionObject();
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
            m_spriteBatch.Begin();

            if (m_eGameState == eGameStates.STATE_SETUP)
            {
                drawText(GameText.FRONTEND_LOADING, Constants.IdealScreenSize / 2, Color.White);
            }
            else
            {
                m_spriteBatch.Draw(m_textures.tex_starfield, new Rectangle(0, 0, (int)m_physics.m_kActualScreenSize.X, (int)m_physics.m_kActualScreenSize.Y), Color.White);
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
                    drawText(Constants.g_sBuildType + " " + Constants.g_sVersion + " " + Constants.g_sBuildDate, new Vector2(640, 60), Color.White);
                }
            }
            else if (m_eGameState == eGameStates.STATE_MAIN_GAME)
            {
                drawLevel();
            }

            m_spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// The menu planet, or the level's, centred on the origin at the surface radius.
        /// </summary>
        void drawPlanet()
        {
            Texture2D[] planets = { m_textures.tex_planet1, m_textures.tex_planet2, m_textures.tex_planet3, m_textures.tex_planet4 };
            Texture2D tex = planets[Math.Max(0, (int)m_ePlanet)];
            float size = m_physics.m_fPlanetWidth * 2 * m_physics.m_kViewScale.X;
            Vector2 centre = m_physics.m_kOriginOffset * m_physics.m_kViewScale.X;
            m_spriteBatch.Draw(tex, new Rectangle((int)(centre.X - size / 2), (int)(centre.Y - size / 2), (int)size, (int)size), Color.White);
        }

        void drawLevel()
        {
            if (m_npc.active)
            {
                m_npc.Draw(m_spriteBatch, Color.White);
            }
            else
            {
                m_player.Draw(m_spriteBatch, Color.White * m_player.alpha);
            }
            foreach (cMissileObject missile in m_lMissiles)
            {
                missile.Draw(m_spriteBatch, Color.White);
            }
            foreach (cTORVEZA_GameObject effect in m_lEffects)
            {
                cParticleObject particle = effect as cParticleObject;
                effect.Draw(m_spriteBatch, particle == null ? Color.White : particle.color * particle.alpha);
            }

            // The HUD.
            drawText(string.Format(GameText.HUD_SCORE, m_iScore), new Vector2(160, 30), Color.White);
            drawText(string.Format(GameText.HUD_LIVES, m_iLives), new Vector2(160, 70), Color.White);
            drawText(string.Format(GameText.HUD_MISSILES, m_iMissiles), new Vector2(1120, 30), Color.White);
            drawText(string.Format(GameText.HUD_TIME, (int)Math.Ceiling(m_fTimeLeft)), new Vector2(1120, 70), Color.White);
            drawText(m_level.challenge == challengeType.killAll ? GameText.GAME_TYPE_NORMAL : GameText.GAME_TYPE_SURIVIAL, new Vector2(640, 30), Color.White);
            if (m_eLevelState == renderLevelStateType.paused)
            {
                drawText(GameText.GAME_PAUSED, new Vector2(640, 100), Color.White);
            }
        }

        void drawIcon(int index, Vector2 pos, string label)
        {
            cTORVEZA_SpriteData sd = m_textures.spr_challenges[index];
            m_spriteBatch.Draw(sd.pTexture, pos * m_physics.m_kViewScale, sd.src_rect, Color.White, 0, sd.center, m_physics.m_kViewScale.X, sd.spFX, 0);
            drawText(label, pos + new Vector2(64, 24), Color.White);
        }

        /// <summary>
        /// Draws text centred on pos, given in ideal screen units.
        /// </summary>
        void drawText(string text, Vector2 pos, Color color)
        {
            Vector2 origin = m_fonts.Font1.MeasureString(text) / 2;
            m_spriteBatch.DrawString(m_fonts.Font1, text, pos * m_physics.m_kViewScale, color, 0, origin, m_physics.m_kViewScale.X, SpriteEffects.None, 0);
        }
    }
}
