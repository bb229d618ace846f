/*
 * Plays whole levels through cTestGame, which steps one 1/60 s frame of Update and Draw at a time,
 * feeding in keys, taps, drags and accelerometer readings and then checking the game's public
 * state. Each test builds its own game and starts it either at the front end (Loaded) or with the
 * player standing on the planet (Playing). PressKey and Tap take two frames and Drag takes six, so
 * any check after them sees the state several frames after the input began. The keyboard list, the
 * accelerometer reading and MediaPlayer are process-wide, so tests run one at a time and put held
 * keys and the tilt back to rest.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace aliEnd_Game.Tests
{
    public class LevelTests
    {
        [Fact]
        public void WarpLandsTheFigureThenTheBlinkingPlayer()
        {
            using (cTestGame game = new cTestGame().Loaded())
            {
                // PressKey holds Enter for one frame and releases it for the next, and the extra
                // Step lets the warp set up the first level.
                game.PressKey(Keys.Enter);
                game.Step();
                Assert.Equal(planetTypes.moon, game.m_ePlanet);
                Assert.Same(game.m_textures.tex_aliens1_3, game.m_texAliens);
                Assert.Same(game.m_audio.snd_track_moon, MediaPlayer.Queue.ActiveSong);
                // On the first level the planet is the moon, with the tex_aliens1_3 aliens and the
                // moon track, and the falling figure arrives before the player does.
                Assert.Equal(eNonPlayerState.falling, game.m_npc.m_eState);

                // This loop has no frame limit, so a figure that never lands hangs the test
                // instead of failing it.
                while (game.m_npc.m_eState == eNonPlayerState.falling)
                    game.Step();
                Assert.Equal(renderLevelStateType.landing, game.m_eLevelState);
                // The figure has landed when its height equals the planet width, the radius the
                // physics uses for the surface.
                Assert.Equal(game.m_physics.m_fPlanetWidth, game.m_npc.VertPos);
                while (game.m_eLevelState == renderLevelStateType.landing)
                    game.Step();
                Assert.False(game.m_npc.active);
                Assert.True(game.m_player.m_bSpawning);
                // Once landing ends, the figure is switched off and the player blinks into place
                // at screen x 640.
                Assert.Equal(640, game.m_player.dest_rect.X);

                // 150 frames is 2.5 s, after which the blink must have finished at full opacity.
                game.Step(150);
                Assert.False(game.m_player.m_bSpawning);
                Assert.Equal(1f, game.m_player.alpha);

                // The third level is on the robot planet.
                game.m_iLevel = 2;
                // m_iLevel counts from zero, and setting STATE_WARP_TO directly skips the front
                // end, so one Step loads the robot planet's aliens and music.
                game.m_eGameState = eGameStates.STATE_WARP_TO;
                game.Step();
                Assert.Equal(planetTypes.techno, game.m_ePlanet);
                Assert.Same(game.m_textures.tex_alien4, game.m_texAliens);
                Assert.Same(game.m_audio.snd_track_techno, MediaPlayer.Queue.ActiveSong);
            }
        }

        [Fact]
        public void TiltRunsThePlayerAndTheWorldTurnsBeneathHim()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                double rotation = game.m_physics.m_fPlanetRotation;
                // A y reading of 0.6 counts as tilting right, which the next checks expect to give
                // runRight.
                Microsoft.Xna.Framework.Input.Accelerometer.SetReading(new Vector3(0, 0.6f, 0));
                game.Step(60);
                Assert.Equal(ePlayerState.runRight, game.m_player.m_eState);
                Assert.True(game.m_player.AngVel < 0);
                Assert.True(game.m_physics.m_fPlanetRotation < rotation - 0.5);
                // The player's AngVel is negative and the planet has turned more than 0.5 rad in
                // one second, yet the player stays at x 640: the world turns under him.
                Assert.Equal(640, game.m_player.dest_rect.X);

                // A red mark at the top of the moon's picture turns with the surface, and stands
                // where a surface object at angle pi is placed.
                Texture2D marked = new Texture2D(game.GraphicsDevice, 64, 64);
                Color[] texels = Enumerable.Repeat(Color.Gray, 64 * 64).ToArray();
                // For i below 8*64 the texel sits in the top 8 rows, and i % 64 is its column, so
                // columns 28 to 35 of those rows form a red mark centred at the top.
                for (int i = 0; i < 8 * 64; i++)
                    texels[i] = i % 64 >= 28 && i % 64 < 36 ? Color.Red : Color.Gray;
                marked.SetData(texels);
                // Swapping the moon's texture in place means the next Step draws the marked
                // planet.
                game.m_textures.tex_planet1 = marked;
                game.Step();
                int width = game.GraphicsDevice.PresentationParameters.BackBufferWidth;
                Color[] screen = new Color[width * game.GraphicsDevice.PresentationParameters.BackBufferHeight];
                game.GraphicsDevice.GetBackBufferData(screen);
                double a = Math.PI - game.m_physics.m_fPlanetRotation;
                // A surface point at angle a is drawn at origin + r(sin a, cos a), sampled 10
                // pixels inside the rim; for example, with rotation 0, a is pi, giving (0,
                // -(r-10)) from the origin, straight above the centre.
                Vector2 mark = game.m_physics.m_kOriginOffset + (game.m_physics.m_fPlanetWidth - 10) * new Vector2((float)Math.Sin(a), (float)Math.Cos(a));
                Assert.Equal(Color.Red, screen[(int)mark.Y * width + (int)mark.X]);

                Microsoft.Xna.Framework.Input.Accelerometer.SetReading(Vector3.Zero);
                // With the tilt back at zero, 90 frames let the run wind down to a stop with
                // AngVel 0 and a frame in the stopped range 30 to 41.
                game.Step(90);
                Assert.Equal(ePlayerState.stopped, game.m_player.m_eState);
                Assert.Equal(0, game.m_player.AngVel);
                Assert.InRange(game.m_player.m_currentSpriteIndex, 30, 41);
            }
        }

        [Fact]
        public void ReversingAtSpeedSkidsWithACloud()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                // HoldKeys keeps Left down through every Step until it is called again.
                game.HoldKeys(Keys.Left);
                game.Step(60);
                Assert.Equal(ePlayerState.runLeft, game.m_player.m_eState);
                // The count is taken just before reversing, so exactly one new effect can be
                // checked.
                int effects = game.m_lEffects.Count;
                game.HoldKeys(Keys.Right);
                game.Step();
                // Reversing after a second of running left gives skidLeft on frame 28 in that same
                // frame, and adds one cParticleObject as the cloud.
                Assert.Equal(ePlayerState.skidLeft, game.m_player.m_eState);
                Assert.Equal(28, game.m_player.m_currentSpriteIndex);
                Assert.IsType<cParticleObject>(game.m_lEffects.Last());
                Assert.Equal(effects + 1, game.m_lEffects.Count);
                game.Step(60);
                // Holding Right for another second lets the skid end in a run to the right.
                Assert.Equal(ePlayerState.runRight, game.m_player.m_eState);

                // Sliding slower than a skid while facing right, then running left, goes straight
                // to the run-left frames.
                game.HoldKeys();
                game.Step(20);
                // With no keys held for 20 frames, the player slides and shows frame 8.
                Assert.Equal(8, game.m_player.m_currentSpriteIndex);
                game.HoldKeys(Keys.Left);
                game.Step(5);
                // Five frames of Left go straight to runLeft frames 12 to 23, with no skid,
                // because the slide is slower than a skid.
                Assert.Equal(ePlayerState.runLeft, game.m_player.m_eState);
                Assert.InRange(game.m_player.m_currentSpriteIndex, 12, 23);
                // The held-key list is static, so it is emptied to keep it from carrying into the
                // next test.
                game.HoldKeys();
            }
        }

        [Fact]
        public void TapJumpsAndTheLandingStopsTheFall()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                // The tap lands at the player's x of 640; after its two frames the player is
                // already in the air.
                game.Tap(new Vector2(640, 400));
                Assert.Equal(ePlayerState.jumpingLeft, game.m_player.m_eState);
                Assert.True(game.m_player.VertPos > game.m_physics.m_fPlanetWidth);
                Assert.Equal(27, game.m_player.m_currentSpriteIndex);
                // This loop has no frame limit, so it hangs if the player never lands.
                while (!game.m_player.m_bPlayerOnGround)
                    game.Step();
                Assert.Equal(0, game.m_player.VertVel);
                Assert.False(game.m_player.gravity);
                // Landing zeroes the vertical speed, turns gravity off, stops the player and adds
                // a particle effect.
                Assert.Equal(ePlayerState.stopped, game.m_player.m_eState);
                Assert.IsType<cParticleObject>(game.m_lEffects.Last());
            }
        }

        [Fact]
        public void OneMissileADragThatBouncesAndExplodes()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                int missiles = game.m_iMissiles;
                // A six-frame drag of 200 px to the left fires one missile with positive AngVel,
                // uses one from the count and adds a muzzle flash.
                game.Drag(new Vector2(700, 300), -200);
                Assert.Single(game.m_lMissiles);
                Assert.True(game.m_lMissiles[0].AngVel > 0);
                Assert.Equal(missiles - 1, game.m_iMissiles);
                Assert.Contains(game.m_lEffects, e => e is cMussleFlashObject);

                // A second drag straight after finds the weapon still reloading.
                game.Drag(new Vector2(500, 300), 200);
                Assert.Single(game.m_lMissiles);
                // 45 frames (0.75 s) are enough for the weapon to reload.
                game.Step(45);
                Assert.True(game.m_bWeaponReady);
                game.Drag(new Vector2(500, 300), 200);
                Assert.Equal(missiles - 2, game.m_iMissiles);
                cMissileObject last = game.m_lMissiles.Last();
                // A drag to the right fires with negative AngVel, the opposite sign of the
                // leftward drag.
                Assert.True(last.AngVel < 0);

                bool bounced = false;
                while (game.m_lMissiles.Contains(last))
                {
                    double angVel = last.AngVel;
                    game.Step();
                    // Any change in AngVel across a frame counts as a bounce; the loop ends once
                    // the missile is removed from the list, by which point an explosion effect
                    // exists.
                    bounced |= last.AngVel != angVel;
                }
                Assert.True(bounced);
                Assert.Contains(game.m_lEffects, e => e is cMissileExplosionObject);

                // Keys fire the way the player faces; with none left a shot fires nothing.
                game.Step(45);
                game.PressKey(Keys.LeftControl);
                // Once reloaded, LeftControl fires a missile with negative AngVel, the same sign a
                // rightward drag gives.
                Assert.True(game.m_lMissiles.Last().AngVel < 0);
                game.m_iMissiles = 0;
                game.Step(45);
                int flying = game.m_lMissiles.Count;
                game.PressKey(Keys.LeftControl);
                // The check is <= rather than == because missiles already flying may explode
                // during the 45 frames; with zero missiles left, the shot adds none and the weapon
                // is not ready.
                Assert.True(game.m_lMissiles.Count <= flying);
                Assert.False(game.m_bWeaponReady);
            }
        }

        [Fact]
        public void BackPausesTapResumesAndBackAgainLeaves()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                game.PressKey(Keys.Escape);
                Assert.Equal(renderLevelStateType.paused, game.m_eLevelState);
                // Escape pauses both the level and the music, and the 30 frames that follow leave
                // the time left unchanged.
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
                float time = game.m_fTimeLeft;
                game.Step(30);
                Assert.Equal(time, game.m_fTimeLeft);

                // A tap anywhere on screen while paused resumes both play and music.
                game.Tap(new Vector2(640, 400));
                Assert.Equal(renderLevelStateType.playing, game.m_eLevelState);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);

                game.PressKey(Keys.Escape);
                // The first Escape pauses again and the second leaves for the front end, which
                // switches to the menu track.
                game.PressKey(Keys.Escape);
                Assert.Equal(eGameStates.STATE_FRONT_END, game.m_eGameState);
                Assert.Same(game.m_audio.snd_track_menu, MediaPlayer.Queue.ActiveSong);
            }
        }
    }
}
