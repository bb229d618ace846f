/*
 * Drives aliens, satellites, missiles and pickups through cTestGame, which steps the game and
 * feeds it taps, drags and held keys. Most tests start from Playing(), put aliens on the surface
 * at an angle measured from the player, step, and then check states, score and effects. A positive
 * offset lies the way the Left key walks the player, and that is where a drag of -200 fires.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

namespace aliEnd_Game.Tests
{
    public class AlienTests
    {
        /// <summary>
        /// Places an alien on the surface fFromPlayer radians from the player and returns the
        /// list's last entry, so spawnAlien must append the new alien.
        /// </summary>
        static cAlienObject Alien(cTestGame game, double fFromPlayer)
        {
            game.spawnAlien(game.m_player.AngPos + fFromPlayer, game.m_physics.m_fPlanetWidth);
            return game.m_lAliens.Last();
        }

        [Fact]
        public void SatellitesDeliverTheLevelsAliensOntoTheSurface()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                game.Step();
                Assert.Single(game.m_lSatellites);
                cSatelliteObject satellite = game.m_lSatellites[0];
                // A single step launches the first satellite and has already taken one alien off
                // the number left to deliver.
                Assert.Equal(game.m_level.aliens - 1, game.m_iAliensToDeliver);
                bool behind = false;
                // Steps until the first alien lands, noting whether the satellite went behind the
                // planet at any point on the way.
                while (game.m_lAliens.Count == 0)
                {
                    game.Step();
                    behind |= satellite.m_behindPlanet;
                }
                Assert.True(behind);
                // One that lines up late passes every threshold at once, and is closing already.
                Assert.True(satellite.m_opperationState >= eSatelliteState.ejecting);
                cAlienObject alien = game.m_lAliens[0];
                Assert.Equal(eAlienType.alien_green, alien.m_eType);
                Assert.Equal(eAlienState.spawning, alien.m_eState);

                game.Step(60);
                Assert.Equal(eAlienState.alive, alien.m_eState);
                Assert.Equal(game.m_physics.m_fPlanetWidth, alien.VertPos);
                // The alien walks toward the player by the shorter way round: with the player at
                // 1.0 and the alien at 0.5, sin(0.5) is above zero, so AngVel must be positive.
                Assert.Equal(Math.Sign(Math.Sin(game.m_player.AngPos - alien.AngPos)), Math.Sign(alien.AngVel));
                Assert.Equal(eSatelliteState.closing, satellite.m_opperationState);
            }
        }

        [Fact]
        public void AnAlienReachingThePlayerCostsOneLife()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                // Waits until the player has finished spawning, as the next line checks; an offset
                // of 0.02 rad puts the alien almost on the player.
                game.Step(130);
                Assert.False(game.m_player.m_bSpawning);
                Alien(game, 0.02);
                game.Step(20);
                Assert.Equal(Constants.kNumLives - 1, game.m_iLives);
                Assert.True(game.m_player.m_bSpawning);
                // While the player respawns, sixty more steps cost no second life.
                game.Step(60);
                Assert.Equal(Constants.kNumLives - 1, game.m_iLives);
            }
        }

        [Fact]
        public void MissileKillsScoreShortLongAndCombo()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                cAlienObject near = Alien(game, 0.2);
                cAlienObject far = Alien(game, 1.85);
                game.Step(10);
                game.Drag(new Vector2(700, 300), -200);
                game.Step(10);
                Assert.Equal(eAlienState.dead, near.m_eState);
                // A short-range kill pays half of kScore_Green and makes an explosion and five
                // debris, while the missile stays in flight.
                Assert.Equal(Constants.kScore_Green / 2, game.m_iScore);
                Assert.Contains(game.m_lEffects, e => e is cMissileExplosionObject);
                Assert.Equal(5, game.m_lEffects.Count(e => e is cDebrisObject));
                Assert.True(game.m_lMissiles[0].hitAtLeastOneAlien);
                // Follows the same missile on to the far alien; the loop also ends if the missile
                // is gone, so a miss cannot hang the test.
                while (far.m_eState != eAlienState.dead && game.m_lMissiles.Count > 0)
                    game.Step();
                Assert.Equal(Constants.kScore_Green / 2 + Constants.kScore_Green * Constants.kScore_LongShotMultiplier, game.m_iScore);
                // Two kills by one missile bring a combo popup.
                Assert.Equal(new[] { "50", "COMBO x2" }, game.m_lTextParticles.Select(Text));

                // Dead aliens pop up, fall back and go; the popups fade away.
                game.Step(70);
                Assert.Empty(game.m_lAliens);
                Assert.Empty(game.m_lTextParticles);

                // A lone alien on the other side, hit by a rightward drag, shows only the
                // long-shot text, because a single kill makes no combo.
                Alien(game, -1.85);
                game.Step(50);
                game.Drag(new Vector2(500, 300), 200);
                game.Step(50);
                Assert.Equal(new[] { GameText.SCORE_LONGSHOT }, game.m_lTextParticles.Select(Text));
            }
        }

        /// <summary>
        /// Reads the private popup text; if m_sText is renamed, GetField returns null and this line
        /// throws.
        /// </summary>
        static string Text(cTextParticle particle)
        {
            return (string)typeof(cTextParticle).GetField("m_sText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(particle);
        }

        [Fact]
        public void ARobotIsDamagedBeforeItDies()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                // Warps to level index 2, whose aliens are robots, and steps until the level is
                // playing.
                game.m_iLevel = 2;
                game.m_eGameState = eGameStates.STATE_WARP_TO;
                game.Step();
                while (game.m_eLevelState != renderLevelStateType.playing)
                    game.Step();
                cAlienObject robot = Alien(game, 1.0);
                game.Step(10);
                game.Drag(new Vector2(700, 300), -200);
                game.Step(20);
                // The first hit only damages the robot: it stays alive, the missile is spent and
                // gray particles fly.
                Assert.True(robot.m_bDamaged);
                Assert.Equal(eAlienState.alive, robot.m_eState);
                Assert.Empty(game.m_lMissiles);
                Assert.Contains(game.m_lEffects, e => e is cParticleObject p && p.color == Color.Gray);

                game.Step(45);
                game.Drag(new Vector2(700, 300), -200);
                game.Step(20);
                Assert.Equal(eAlienState.dead, robot.m_eState);
                Assert.Equal(Constants.kScore_Robot, game.m_iScore);
            }
        }

        [Fact]
        public void APickupBouncesRestsAndGivesMissilesBack()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                int missiles = game.m_iMissiles;
                // A bare alien placed half a radian from the player on the surface drops the
                // pickup.
                game.dropPickup(new cAlienObject { AngPos = game.m_player.AngPos + 0.5, VertPos = game.m_physics.m_fPlanetWidth });
                cInGameObject pickup = game.m_lPickups[0];
                game.Step(120);
                Assert.Equal(0, pickup.bouncesLeft);
                Assert.Equal(game.m_physics.m_fPlanetWidth, pickup.VertPos);
                Assert.Equal(new Point(64, 64), pickup.scaled_dest_rect.Size);

                game.HoldKeys(Microsoft.Xna.Framework.Input.Keys.Left);
                // Holding Left walks the player toward higher angles; the loop ends when the
                // pickup is taken or the player is 0.5 rad past it.
                while (game.m_lPickups.Count > 0 && game.m_player.AngPos < pickup.AngPos + 0.5)
                    game.Step();
                // Calling HoldKeys with no keys releases Left; the pickup gives exactly three
                // missiles.
                game.HoldKeys();
                Assert.Empty(game.m_lPickups);
                Assert.Equal(missiles + 3, game.m_iMissiles);
            }
        }
    }
}
