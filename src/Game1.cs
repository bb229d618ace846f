using System;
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

        /// <summary>
        /// The last loading step: textures take 0 to 12 and audio 20 to 28.
        /// </summary>
        const int m_kLastLoadStep = 28;
        const int m_kIconWarp = 0;
        const int m_kIconMute = 1;
        const int m_kIconHelp = 2;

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
            m_eGameState = eGameStates.STATE_WARP_TO;
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            m_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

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
