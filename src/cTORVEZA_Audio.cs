/*
 * Loads and plays every sound effect and music track for the game. LoadContent is called
 * repeatedly with a step number and loads only the group tied to that step (20 to 28), so the
 * caller must run each step before the matching Play method is used. Effects play fire-and-forget
 * through SoundEffect.Play, except the missile flight loop, which is one looped instance paused
 * and restarted. Music goes through the static MediaPlayer, whose state this class mirrors in
 * musicState and whose volume Update re-applies each frame from trackMuted and tracksVolume.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace aliEnd_Game
{
    public class cTORVEZA_Audio
    {
        /// <summary>
        /// Muting lowers the MediaPlayer volume to zero in checkVolumeLevel rather than stopping
        /// the track, so the song keeps its position.
        /// </summary>
        public bool trackMuted = false;
        public SoundEffect snd_alien_spawn;
        public List<SoundEffect> snd_alien1_death;
        public List<SoundEffect> snd_alien2_death;
        public SoundEffect snd_levelend_fail;
        public SoundEffect snd_levelend_success;
        //MENU UK SOUNDS
        public SoundEffect snd_menu_next;
        public SoundEffect snd_menu_error;
        public SoundEffect snd_menu_dblclick;
        public SoundEffect snd_menu_click;

        public SoundEffect snd_thud;
        public SoundEffect snd_jump;
        public SoundEffect snd_jump_land;
        public SoundEffect snd_pickup;
        public SoundEffect snd_missile_launch;
        public SoundEffect snd_missile_impact;
        public SoundEffect snd_missile_reload;
        public SoundEffect snd_missile_fly;
        /// <summary>
        /// Single shared instance created at step 22; fire and stop calls start and pause this one
        /// loop instead of creating new sounds.
        /// </summary>
        public SoundEffectInstance snd_missile_fly_instance;
        public SoundEffect snd_missile_hit_ground;

        //Music
        public enum myState { stopped, playing, paused }
        /// <summary>
        /// Kept in step with MediaPlayer by startMusic, stopMusic, pauseMusic, resumeMusic and
        /// musicStateChangeHandler; resumeMusic relies on it being paused.
        /// </summary>
        public myState musicState;
        public Song snd_track_menu;
        public Song snd_track_moon;
        public Song snd_track_purple;
        public Song snd_track_techno;
        public Song snd_track_lava;
        public Song snd_track_levelend;

        /// <summary>
        /// Source of the random index used to pick an alien death sound.
        /// </summary>
        private Random rand = new Random();

        /// <summary>
        /// Volumes are in the 0 to 1 range XNA uses; the constructor applies both to the global
        /// MediaPlayer and SoundEffect master settings.
        /// </summary>
        public float effectsVolume = 0.5f;
        public float tracksVolume = 0.5f;

        /// <summary>
        /// MediaPlayer.Volume and SoundEffect.MasterVolume are static, so constructing this object
        /// changes the volume for all sound in the game.
        /// </summary>
        public cTORVEZA_Audio()
        {
            musicState = myState.stopped;

            snd_alien1_death = new List<SoundEffect>();
            snd_alien2_death = new List<SoundEffect>();

            MediaPlayer.Volume = tracksVolume;
            SoundEffect.MasterVolume = effectsVolume;
        }

        /// <summary>
        /// Each loopCounter value loads one group of assets and any value outside 20 to 28 loads
        /// nothing, so calling with 20 through 28 once each loads everything; repeating a step adds
        /// another copy of the death sounds to their lists.
        /// </summary>
        public void LoadContent(ContentManager p_Content, int loopCounter)
        {
            // Adding a string to a StringBuilder calls its ToString, so this prefix plus "jump"
            // gives the asset name audio\effects\jump.
            StringBuilder strAssetNameEffects = new StringBuilder("audio\\effects\\");
            StringBuilder strAssetNameTracks = new StringBuilder("audio\\tracks\\");
            //replacements
            StringBuilder strAssetNameEffectsReplace = new StringBuilder("audio\\effects\\replace\\");


            // Step 20 loads two effects from the replace subfolder rather than the main effects
            // folder.
            if (loopCounter == 20)
            {
                //REPLACED
                snd_alien_spawn = p_Content.Load<SoundEffect>(strAssetNameEffectsReplace + "alien_spawn");
                snd_thud = p_Content.Load<SoundEffect>(strAssetNameEffectsReplace + "thud");
            }

            if (loopCounter == 21)
            {
                snd_missile_launch = p_Content.Load<SoundEffect>(strAssetNameEffects + "introShot");
                snd_missile_impact = p_Content.Load<SoundEffect>(strAssetNameEffects + "impact");
                snd_missile_hit_ground = p_Content.Load<SoundEffect>(strAssetNameEffects + "hitGround");
                snd_missile_reload = p_Content.Load<SoundEffect>(strAssetNameEffects + "reload");
            }
            if (loopCounter == 22)
            {
                snd_missile_fly = p_Content.Load<SoundEffect>(strAssetNameEffects + "shotwoosh");
                // An instance is needed so the sound can loop and be paused; a plain
                // SoundEffect.Play cannot be controlled afterwards.
                snd_missile_fly_instance = snd_missile_fly.CreateInstance();
                snd_missile_fly_instance.IsLooped = true;
            }

            if (loopCounter == 23)
            {
                // Five files, death1-1 to death1-5; Play_AlienHit picks one of those loaded.
                for (int i = 0; i < 5; i++)
                {
                    // i + 1 runs 1 to 5, so assets death1-1 through death1-5 are loaded in order.
                    SoundEffect sndDeath = p_Content.Load<SoundEffect>(strAssetNameEffects + "deaths\\death1-" + (i + 1));
                    snd_alien1_death.Add(sndDeath);
                }
            }
            if (loopCounter == 24)
            {
                // Six files, death2-1 to death2-6.
                for (int i = 0; i < 6; i++)
                {
                    SoundEffect sndDeath = p_Content.Load<SoundEffect>(strAssetNameEffects + "deaths\\death2-" + (i + 1));
                    snd_alien2_death.Add(sndDeath);
                }
            }

            if (loopCounter == 25)
            {
                snd_jump = p_Content.Load<SoundEffect>(strAssetNameEffects + "jump");
                snd_jump_land = p_Content.Load<SoundEffect>(strAssetNameEffects + "land");
            }


            //menu
            if (loopCounter == 26)
            {
                snd_menu_error = p_Content.Load<SoundEffect>(strAssetNameEffects + "GUI1");
                snd_menu_dblclick = p_Content.Load<SoundEffect>(strAssetNameEffects + "GUI2");
                snd_menu_click = p_Content.Load<SoundEffect>(strAssetNameEffects + "GUI3");
                snd_menu_next = p_Content.Load<SoundEffect>(strAssetNameEffects + "GUI4");
                snd_levelend_success = p_Content.Load<SoundEffect>(strAssetNameEffects + "levelCompleted");
                snd_levelend_fail = p_Content.Load<SoundEffect>(strAssetNameEffects + "levelLost");
                snd_pickup = p_Content.Load<SoundEffect>(strAssetNameEffects + "pickup");
            }

            //Music
            if (loopCounter == 27)
            {
                // Songs are streamed by MediaPlayer, not played as SoundEffects, so they are
                // started only through startMusic.
                snd_track_menu = p_Content.Load<Song>(strAssetNameTracks + "menu_music");
                snd_track_moon = p_Content.Load<Song>(strAssetNameTracks + "moon_music");
                snd_track_purple = p_Content.Load<Song>(strAssetNameTracks + "purple_music");


            }
            if (loopCounter == 28)
            {
                snd_track_techno = p_Content.Load<Song>(strAssetNameTracks + "techno_music");
                snd_track_lava = p_Content.Load<Song>(strAssetNameTracks + "lava_music");
                snd_track_levelend = p_Content.Load<Song>(strAssetNameTracks + "levelend_music");

            }
        }



        /// <summary>
        /// Menu sound calls assume step 26 has run; before that the field is null and Play throws
        /// NullReferenceException.
        /// </summary>
        public void Play_Error()
        {
            snd_menu_error.Play();

        }
        public void Play_Click()
        {
            snd_menu_click.Play();
        }
        public void Play_DoubleClick()
        {
            snd_menu_dblclick.Play();
        }
        /// <summary>
        /// Green aliens use the first death list, jaws the second, and every other type falls back
        /// to the first list. rand.Next(Count) returns 0 to Count - 1, so with six jaws sounds the
        /// index is 0 to 5.
        /// </summary>
        public void Play_AlienHit(eAlienType p_alienType)
        {

            if (p_alienType == eAlienType.alien_green)
            {

                // If step 23 has not run, the list is empty and the indexer throws
                // ArgumentOutOfRangeException.
                snd_alien1_death[rand.Next(snd_alien1_death.Count)].Play();
            }
            else if (p_alienType == eAlienType.alien_jaws)
            {
                snd_alien2_death[rand.Next(snd_alien2_death.Count)].Play();
            }
            else
            {
                snd_alien1_death[rand.Next(snd_alien1_death.Count)].Play();
            }
        }
        /// <summary>
        /// The impact sound always plays and the flight loop is paused; only a miss adds the
        /// ground-hit sound.
        /// </summary>
        public void Play_MissleImpact(bool p_hitAlien)
        {

            snd_missile_impact.Play();
            Stop_MissleAudio();

            if (p_hitAlien == true)
            {
                //currently no hit special sound
            }
            else
            {
                snd_missile_hit_ground.Play();
            }
        }

        /// <summary>
        /// The null check lets this run before step 22 has created the instance; only a playing
        /// loop is paused, so a stopped or paused one is left alone.
        /// </summary>
        public void Stop_MissleAudio()
        {

            if (snd_missile_fly_instance != null && snd_missile_fly_instance.State == SoundState.Playing)
            {

                snd_missile_fly_instance.Pause();

            }

        }

        /// <summary>
        /// A paused loop has state Paused, not Playing, so each fire restarts it; unlike
        /// Stop_MissleAudio this has no null check and needs step 22 loaded.
        /// </summary>
        public void Play_MissileFire()
        {

            snd_missile_launch.Play();


            if (snd_missile_fly_instance.State != SoundState.Playing)
            {
                snd_missile_fly_instance.Play();
            }
        }

        public void Play_MissileReload()
        {

            snd_missile_reload.Play();
        }

        #region Music Controls

        /// <summary>
        /// Matches the EventHandler signature so it can be attached to a MediaPlayer state event;
        /// it maps MediaState onto myState without touching playback.
        /// </summary>
        public void musicStateChangeHandler(Object sender, EventArgs e)
        {
            if (MediaPlayer.State == MediaState.Playing)
                musicState = myState.playing;
            else if (MediaPlayer.State == MediaState.Stopped)
                musicState = myState.stopped;
            else if (MediaPlayer.State == MediaState.Paused)
                musicState = myState.paused;
        }

        /// <summary>
        /// Tracks 1 to 4 are the level songs, 5 and 6 both play the level-end song, and any other
        /// value, such as 0 or 7, plays the menu song. Volume is applied first so a muted game
        /// starts the song silent, and IsRepeating makes it loop.
        /// </summary>
        public void startMusic(int track)
        {
            checkVolumeLevel();

            MediaPlayer.IsRepeating = true;

            switch (track)
            {
                case 1:
                    MediaPlayer.Play(snd_track_moon);
                    break;
                case 2:
                    MediaPlayer.Play(snd_track_purple);
                    break;
                case 3:
                    MediaPlayer.Play(snd_track_techno);
                    break;
                case 4:
                    MediaPlayer.Play(snd_track_lava);
                    break;
                case 5:
                    MediaPlayer.Play(snd_track_levelend);
                    break;
                case 6:
                    MediaPlayer.Play(snd_track_levelend);
                    break;
                default:
                    MediaPlayer.Play(snd_track_menu);
                    break;
            }
            // Set here directly instead of waiting for musicStateChangeHandler, so musicState is
            // correct straight after the call.
            musicState = myState.playing;
        }

        /// <summary>
        /// Re-applies the mute setting every frame, so toggling trackMuted takes effect on the next
        /// Update.
        /// </summary>
        public void Update()
        {
            checkVolumeLevel();
        }

        public void checkVolumeLevel()
        {
            if (trackMuted)
            {
                MediaPlayer.Volume = 0f;
            }
            else
            {
                MediaPlayer.Volume = tracksVolume;
            }
        }

        public void stopMusic()
        {
            MediaPlayer.Stop();
            musicState = myState.stopped;
        }

        public void pauseMusic()
        {
            MediaPlayer.Pause();
            musicState = myState.paused;
        }

        /// <summary>
        /// Only a paused track is resumed; after stopMusic the state is stopped and this does
        /// nothing.
        /// </summary>
        public void resumeMusic()
        {
            if (musicState == myState.paused)
            {
                MediaPlayer.Resume();
                musicState = myState.playing;
            }
        }
        #endregion

    }
}
