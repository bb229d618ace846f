/*
 * Tests the start of the game: loading from STATE_SETUP to the menu, the low-memory pictures, and
 * the menu icons. Each test builds a cTestGame; Loaded() finishes loading and leaves the game on
 * the front end, and Tap presses a screen point. The checks cover the loaded textures, sprite
 * sheet rectangles, sound lists and MediaPlayer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace aliEnd_Game.Tests
{
    public class FrontEndTests
    {
        /// <summary>
        /// Added to an icon's position, this gives the point each tap uses: 64 units right of it
        /// and 64 above it.
        /// </summary>
        static readonly Vector2 m_kIconMiddle = new Vector2(64, -64);

        [Fact]
        public void LoadingFillsEveryStepThenPlaysTheMenu()
        {
            using (cTestGame game = new cTestGame())
            {
                // One step is not enough to leave STATE_SETUP; Loaded() completes the rest of the
                // loading.
                game.Step();
                Assert.Equal(eGameStates.STATE_SETUP, game.m_eGameState);
                game.Loaded();

                Assert.Equal(eGameStates.STATE_FRONT_END, game.m_eGameState);
                Assert.Equal(planetTypes.menu, game.m_ePlanet);
                cTORVEZA_Textures t = game.m_textures;
                Assert.All(new Texture2D[] { t.tex_planet1, t.tex_planet2, t.tex_planet3, t.tex_planet4, t.tex_icons, t.tex_newman_land, t.tex_alien4, t.tex_satellite, t.tex_hud, t.tex_aliens1_3, t.tex_man, t.tex_starfield }, Assert.NotNull);
                Assert.Equal(512, t.tex_planet1.Width);
                // These lines pin where sprites sit on their sheets, so any change to the sheet
                // layout or to the sprite tables fails here.
                Assert.Equal(new Rectangle(128, 128, 128, 128), t.spr_challenges[5].src_rect);
                Assert.Equal(new Rectangle(64, 448, 64, 64), t.spr_challenges[21].src_rect);
                Assert.Same(t.tex_icons, t.spr_challenges[27].pTexture);
                Assert.Equal(new Rectangle(180, 360, 60, 60), t.spr_flames[3].src_rect);
                Assert.Same(t.tex_alien4, t.spr_flames[7].pTexture);

                cTORVEZA_Audio a = game.m_audio;
                // Each death sound is a list of variants: five for the first alien kind and six
                // for the second.
                Assert.Equal(5, a.snd_alien1_death.Count);
                Assert.Equal(6, a.snd_alien2_death.Count);
                Assert.All(new object[] { a.snd_alien_spawn, a.snd_missile_fly_instance, a.snd_jump, a.snd_pickup, a.snd_levelend_fail, a.snd_track_purple, a.snd_track_levelend }, Assert.NotNull);
                Assert.Same(a.snd_track_menu, MediaPlayer.Queue.ActiveSong);

                // The music state follows MediaPlayer through the handler the game registered.
                MediaPlayer.Pause();
                Assert.Equal(cTORVEZA_Audio.myState.paused, a.musicState);
            }
        }

        [Fact]
        public void LowMemoryLoadsTheSmallPictures()
        {
            // Passing true asks for low memory; the smaller widths show that the small pictures
            // were loaded.
            using (cTestGame game = new cTestGame(true).Loaded())
            {
                Assert.Equal(256, game.m_textures.tex_planet4.Width);
                Assert.Equal(512, game.m_textures.tex_starfield.Width);
            }
        }

        [Fact]
        public void MenuIconsMuteShowAboutAndWarp()
        {
            using (cTestGame game = new cTestGame().Loaded())
            {
                // Two taps on the mute icon turn the music off, with volume 0, and then back to
                // tracksVolume.
                game.Tap(Constants.icon_mute_music + m_kIconMiddle);
                Assert.True(game.m_audio.trackMuted);
                Assert.Equal(0f, MediaPlayer.Volume);
                game.Tap(Constants.icon_mute_music + m_kIconMiddle);
                Assert.False(game.m_audio.trackMuted);
                Assert.Equal(game.m_audio.tracksVolume, MediaPlayer.Volume);

                game.Tap(Constants.icon_help_button + m_kIconMiddle);
                Assert.True(game.m_bShowAbout);

                // A tap away from every icon does nothing.
                game.Tap(new Vector2(640, 300));
                Assert.Equal(eGameStates.STATE_FRONT_END, game.m_eGameState);

                // Warp leaves the front end; the state it moves to is not pinned here.
                game.Tap(Constants.icon_warp_button + m_kIconMiddle);
                Assert.NotEqual(eGameStates.STATE_FRONT_END, game.m_eGameState);
            }
        }
    }
}
