/*
 * Tests the end of a level: success by clearing the planet or by outlasting a time level, failure
 * by lives or by the clock, the bonus tally, and where a tap leads next. Each test plays from
 * Playing() and forces an outcome by setting lives, time, level index or challenge. It then steps
 * until the state changes. Taps land on the planet centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace aliEnd_Game.Tests
{
    public class LevelEndTests
    {
        static readonly Vector2 m_kTapPoint = new Vector2(640, 400);

        [Fact]
        public void ClearingThePlanetTalliesTheBonusAndLeadsToTheNextPlanet()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                for (int i = 0; i < game.m_level.aliens; i++)
                {
                    // Lines up the level's full count of aliens 0.2 rad apart, starting 0.4 rad
                    // from the player, so that one missile fired that way can clear them all.
                    game.spawnAlien(game.m_player.AngPos + 0.4 + 0.2 * i, game.m_physics.m_fPlanetWidth);
                }
                game.Step(10);
                game.Drag(new Vector2(700, 300), -200);
                while (game.m_eGameState == eGameStates.STATE_MAIN_GAME)
                    game.Step();
                Assert.Equal(renderLevelStateType.success, game.m_eLevelState);
                Assert.Same(game.m_audio.snd_track_levelend, MediaPlayer.Queue.ActiveSong);
                int kills = game.m_iScore;
                // The bonus is 50 per missile left, 50 per whole second left and 100 per life; for
                // example, 4 missiles, 12.8 s and 3 lives give 200 + 600 + 300 = 1100.
                int bonus = game.m_iMissiles * 50 + (int)game.m_fTimeLeft * 50 + game.m_iLives * 100;

                // A tap before the tally is done does nothing.
                game.Tap(m_kTapPoint);
                Assert.Equal(eGameStates.STATE_LEVEL_END, game.m_eGameState);
                // 240 steps are enough for the tally to finish and add the bonus.
                game.Step(60 * 4);
                Assert.Equal(renderScoreStateType.complete, game.m_eScoreState);
                Assert.Equal(kills + bonus, game.m_iScore);

                game.Tap(m_kTapPoint);
                game.Step();
                Assert.Equal(1, game.m_iLevel);
                Assert.Equal(planetTypes.purple, game.m_ePlanet);
                Assert.Equal(kills + bonus, game.m_iScore);

                // After the last level a success leads to the front end.
                game.m_iLevel = Constants.kNumLevels - 1;
                game.m_fTimeLeft = 0;
                game.m_level.challenge = challengeType.time;
                while (game.m_eGameState == eGameStates.STATE_MAIN_GAME)
                    game.Step();
                game.Step(60 * 4);
                game.Tap(m_kTapPoint);
                Assert.Equal(eGameStates.STATE_FRONT_END, game.m_eGameState);
            }
        }

        [Fact]
        public void LosingTheLastLifeFailsAndATapReturnsToTheMenu()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                game.Step(130);
                game.m_iLives = 1;
                game.spawnAlien(game.m_player.AngPos, game.m_physics.m_fPlanetWidth);
                game.Step(20);
                Assert.Equal(eGameStates.STATE_LEVEL_END, game.m_eGameState);
                Assert.Equal(renderLevelStateType.fail_lives, game.m_eLevelState);
                int score = game.m_iScore;
                // After a failure no bonus is added, however long the tally runs.
                game.Step(60 * 4);
                Assert.Equal(score, game.m_iScore);

                game.Tap(m_kTapPoint);
                // After a failure, one tap goes straight to the front end and back to the menu
                // music.
                Assert.Equal(eGameStates.STATE_FRONT_END, game.m_eGameState);
                Assert.Same(game.m_audio.snd_track_menu, MediaPlayer.Queue.ActiveSong);
            }
        }

        [Fact]
        public void TheClockFailsAKillAllLevelAndWinsATimeLevel()
        {
            using (cTestGame game = new cTestGame().Playing())
            {
                game.m_fTimeLeft = 0.1f;
                game.Step(10);
                Assert.Equal(renderLevelStateType.fail_time, game.m_eLevelState);

                game.Tap(m_kTapPoint);
                // Level index 4 is a time challenge, where running out the clock counts as a
                // success.
                game.m_iLevel = 4;
                game.m_eGameState = eGameStates.STATE_WARP_TO;
                game.Step();
                Assert.Equal(challengeType.time, game.m_level.challenge);
                while (game.m_eLevelState != renderLevelStateType.playing)
                    game.Step();
                game.m_fTimeLeft = 0.1f;
                game.Step(10);
                Assert.Equal(renderLevelStateType.success, game.m_eLevelState);
            }
        }
    }
}
