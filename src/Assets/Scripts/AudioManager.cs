/*
 * Plays background music and one-shot sound effects through two AudioSources that the scene object
 * hands over in Awake and that then live in static fields, so other scripts drive audio through
 * static calls. Clips are loaded from Resources in a menu group and an in-game group, and the
 * matching Unload methods drop them again. PlayMusic, PauseMusic and StopMusic change nothing at
 * once; they only set fadeState. Update then fades the music source's volume to zero, swaps the
 * clip, plays, pauses or stops it, and fades back up to the volume captured in Awake. Awake must
 * run before PlayMusic or PlaySoundFX, because both read the stored sources.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// The number spaces overlap: music ids are 0 and 1, effect ids run from 0 to 14 and the fade
    /// states below from 0 to 3, so MENU_MUSIC, UI_BUTTON_PRESSED and MUSIC_FADE_IN are all 0. A
    /// value only means something to the method it is passed to, and NONE (-1) serves fadeState as
    /// the idle marker and currentMusic as the keep-current-clip marker.
    /// </summary>
    [NonSerialized]
    public static int MENU_MUSIC;
    [NonSerialized]
    public static int INGAME_MUSIC = 1;
    [NonSerialized]
    public static int UI_BUTTON_PRESSED;
    [NonSerialized]
    public static int UI_CLEAR_DATA = 1;
    [NonSerialized]
    public static int CANNON_SHOOT = 2;
    [NonSerialized]
    public static int COMET_BOUNCE = 3;
    [NonSerialized]
    public static int ENERGY_ABSORB = 4;
    [NonSerialized]
    public static int POWER_UP = 5;
    [NonSerialized]
    public static int GENERATOR = 6;
    [NonSerialized]
    public static int WALL_IMPACT = 7;
    [NonSerialized]
    public static int STAR_CATCH = 8;
    [NonSerialized]
    public static int KING_ABSORB = 9;
    [NonSerialized]
    public static int ENERGY_BALLOON = 10;
    [NonSerialized]
    public static int ENERGY_GHOST = 11;
    [NonSerialized]
    public static int SCREEN_FREEZE = 12;
    [NonSerialized]
    public static int LASER_BEAM = 13;
    [NonSerialized]
    public static int VORTEX_BOMB = 14;
    [NonSerialized]
    public static int NONE = -1;
    [NonSerialized]
    public static int MUSIC_FADE_IN;
    [NonSerialized]
    public static int MUSIC_FADE_OUT_THEN_PLAY = 1;
    [NonSerialized]
    public static int MUSIC_FADE_OUT_THEN_PAUSE = 2;
    [NonSerialized]
    public static int MUSIC_FADE_OUT_THEN_STOP = 3;
    /// <summary>
    /// Current fade step. It is 0 (MUSIC_FADE_IN) until Awake sets NONE. Any PlayMusic, PauseMusic
    /// or StopMusic call overwrites it at once, even mid-fade, so the latest request wins and the
    /// new fade continues from the current volume.
    /// </summary>
    [NonSerialized]
    public static int fadeState;
    /// <summary>
    /// Which clip Update puts on the music source once the volume reaches zero; NONE keeps the clip
    /// already there.
    /// </summary>
    [NonSerialized]
    private static int currentMusic;
    [NonSerialized]
    private static AudioSource aSourceMusic;
    [NonSerialized]
    private static AudioSource aSourceSounds;
    [NonSerialized]
    private static AudioClip menuMusicClip;
    [NonSerialized]
    private static AudioClip inGameMusicClip;
    /// <summary>
    /// Target of every fade-in. Awake takes it from the music source's own volume, so fades restore
    /// that level rather than 1.
    /// </summary>
    [NonSerialized]
    private static float defaultMusicVolume = 1f;
    [NonSerialized]
    private static AudioClip uiButtonPressedSFX;
    [NonSerialized]
    private static AudioClip uiClearDataSFX;
    [NonSerialized]
    private static AudioClip cannonShootSFX;
    [NonSerialized]
    private static AudioClip cometBounceSFX;
    [NonSerialized]
    private static AudioClip energyAbsorbSFX;
    [NonSerialized]
    private static AudioClip powerupSFX;
    [NonSerialized]
    private static AudioClip generatorSFX;
    [NonSerialized]
    private static AudioClip wallSFX;
    [NonSerialized]
    private static AudioClip starSFX;
    [NonSerialized]
    private static AudioClip kingAbsorbSFX;
    [NonSerialized]
    private static AudioClip energyBalloonSFX;
    [NonSerialized]
    private static AudioClip energyGhostSFX;
    [NonSerialized]
    private static AudioClip screenFreezeSFX;
    [NonSerialized]
    private static AudioClip laserBeamSFX;
    [NonSerialized]
    private static AudioClip vortexBombSFX;
    public AudioSource ASMusic;
    public AudioSource ASSounds;
    /// <summary>
    /// Copies the inspector-assigned sources into the statics. If a second AudioManager awakes, its
    /// sources replace the first ones, and fadeState and currentMusic are reset to NONE.
    /// </summary>
    public virtual void Awake()
    {
        fadeState = NONE;
        currentMusic = NONE;
        AudioManager.aSourceMusic = this.ASMusic;
        AudioManager.aSourceSounds = this.ASSounds;
        AudioManager.defaultMusicVolume = AudioManager.aSourceMusic.volume;
    }
    /// <summary>
    /// The menu music is loaded only once and kept across unloads, while the two UI effects are
    /// reloaded on every call.
    /// </summary>
    public static void LoadMenuAssets()
    {
        if ((AudioManager.menuMusicClip == null))
            AudioManager.menuMusicClip = ((AudioClip)Resources.Load("Audio/crazy_kangaroo_full_loop"));
        AudioManager.uiButtonPressedSFX = ((AudioClip)Resources.Load("Audio/Effects/ui_button_pressed"));
        AudioManager.uiClearDataSFX = ((AudioClip)Resources.Load("Audio/Effects/ui_clear_data"));
    }
    public static void LoadInGameAssets()
    {
        // In-game music reuses the menu clip, so LoadMenuAssets must have run first; otherwise
        // inGameMusicClip stays null until a later call finds the menu clip loaded.
        if ((AudioManager.inGameMusicClip == null))
            AudioManager.inGameMusicClip = AudioManager.menuMusicClip;
        AudioManager.cannonShootSFX = ((AudioClip)Resources.Load("Audio/Effects/cannon_shoot"));
        AudioManager.cometBounceSFX = ((AudioClip)Resources.Load("Audio/Effects/comet_bounce"));
        AudioManager.energyAbsorbSFX = ((AudioClip)Resources.Load("Audio/Effects/energy_absorb"));
        AudioManager.powerupSFX = ((AudioClip)Resources.Load("Audio/Effects/power_up"));
        AudioManager.generatorSFX = ((AudioClip)Resources.Load("Audio/Effects/generator"));
        AudioManager.wallSFX = ((AudioClip)Resources.Load("Audio/Effects/wall_impact"));
        // The star effect loads the same asset as the clear-data UI effect.
        AudioManager.starSFX = ((AudioClip)Resources.Load("Audio/Effects/ui_clear_data"));
        AudioManager.kingAbsorbSFX = ((AudioClip)Resources.Load("Audio/Effects/king_absorb"));
        AudioManager.energyBalloonSFX = ((AudioClip)Resources.Load("Audio/Effects/energy_balloon"));
        AudioManager.energyGhostSFX = ((AudioClip)Resources.Load("Audio/Effects/ghost_moan"));
        AudioManager.screenFreezeSFX = ((AudioClip)Resources.Load("Audio/Effects/screen_freeze"));
        AudioManager.laserBeamSFX = ((AudioClip)Resources.Load("Audio/Effects/laser_beam"));
        AudioManager.vortexBombSFX = ((AudioClip)Resources.Load("Audio/Effects/vortex_bomb"));
    }
    /// <summary>
    /// Both unload methods clear only effect references; the music clips stay set, so a later
    /// PlayMusic still has a clip to swap in.
    /// </summary>
    public static void UnloadMenuAssets()
    {
        AudioManager.uiButtonPressedSFX = null;
        AudioManager.uiClearDataSFX = null;
    }
    public static void UnloadInGameAssets()
    {
        AudioManager.cannonShootSFX = null;
        AudioManager.cometBounceSFX = null;
        AudioManager.energyAbsorbSFX = null;
        AudioManager.powerupSFX = null;
        AudioManager.generatorSFX = null;
        AudioManager.wallSFX = null;
        AudioManager.starSFX = null;
        AudioManager.kingAbsorbSFX = null;
        AudioManager.energyBalloonSFX = null;
        AudioManager.energyGhostSFX = null;
        AudioManager.screenFreezeSFX = null;
        AudioManager.laserBeamSFX = null;
        AudioManager.vortexBombSFX = null;
    }
    public virtual void Update()
    {
        // While the game is paused Update still runs an active fade, so music changes requested
        // during a pause finish; with no fade it does nothing.
        if ((LoopHandler.gameInPause && AudioManager.fadeState == NONE))
            return;
        // Unscaled time keeps fades independent of the time scale. The step is capped at 0.0625 s,
        // so one long frame changes the volume by at most 0.0625. Volume moves one unit per
        // second, so a fade-out from 1 takes about one second.
        float dT = Time.unscaledDeltaTime;
        if (!(dT < 0.0625f))
            dT = 0.0625f;
        if (AudioManager.fadeState == MUSIC_FADE_OUT_THEN_PLAY)
        {
            AudioManager.aSourceMusic.volume = (AudioManager.aSourceMusic.volume - dT);
            // At zero the clip is swapped while silent, the state flips to fading in, and playback
            // starts only if music is enabled; with music disabled the volume still climbs back
            // but nothing plays.
            if (!(AudioManager.aSourceMusic.volume > 0))
            {
                AudioManager.aSourceMusic.volume = 0;
                AudioManager.fadeState = MUSIC_FADE_IN;
                if ((AudioManager.currentMusic != NONE))
                    if ((AudioManager.currentMusic == MENU_MUSIC))
                        AudioManager.aSourceMusic.clip = AudioManager.menuMusicClip;
                    else if ((AudioManager.currentMusic == INGAME_MUSIC))
                        AudioManager.aSourceMusic.clip = AudioManager.inGameMusicClip;
                if (((LoopHandler.enableMusic == 1) && !AudioManager.aSourceMusic.isPlaying))
                    AudioManager.aSourceMusic.Play();
            }
        }
        else
        {
            // Pause and stop fades do the same clip swap at zero, then leave fadeState at NONE
            // with volume 0, so nothing is heard until a PlayMusic call. On that call, the first
            // Update finds 0 - dT not above 0, so it goes straight to fading in and calls Play,
            // because a paused or stopped source is not playing.
            if ((AudioManager.fadeState == MUSIC_FADE_OUT_THEN_PAUSE))
            {
                AudioManager.aSourceMusic.volume = (AudioManager.aSourceMusic.volume - dT);
                if (!(AudioManager.aSourceMusic.volume > 0))
                {
                    AudioManager.aSourceMusic.volume = 0;
                    AudioManager.fadeState = NONE;
                    if ((AudioManager.currentMusic != NONE))
                        if ((AudioManager.currentMusic == MENU_MUSIC))
                            AudioManager.aSourceMusic.clip = AudioManager.menuMusicClip;
                        else if ((AudioManager.currentMusic == INGAME_MUSIC))
                            AudioManager.aSourceMusic.clip = AudioManager.inGameMusicClip;
                    if (AudioManager.aSourceMusic.isPlaying)
                        AudioManager.aSourceMusic.Pause();
                }
            }
            else
            {
                if ((AudioManager.fadeState == MUSIC_FADE_OUT_THEN_STOP))
                {
                    AudioManager.aSourceMusic.volume = (AudioManager.aSourceMusic.volume - dT);
                    if (!(AudioManager.aSourceMusic.volume > 0))
                    {
                        AudioManager.aSourceMusic.volume = 0;
                        AudioManager.fadeState = NONE;
                        if ((AudioManager.currentMusic != NONE))
                            if ((AudioManager.currentMusic == MENU_MUSIC))
                                AudioManager.aSourceMusic.clip = AudioManager.menuMusicClip;
                            else if ((AudioManager.currentMusic == INGAME_MUSIC))
                                AudioManager.aSourceMusic.clip = AudioManager.inGameMusicClip;
                        if (AudioManager.aSourceMusic.isPlaying)
                            AudioManager.aSourceMusic.Stop();
                    }
                }
                else if ((AudioManager.fadeState == MUSIC_FADE_IN))
                {
                    // Fade-in climbs by dT per frame and clamps at defaultMusicVolume; with a
                    // default of 0.8 at 60 fps it takes about 48 frames.
                    AudioManager.aSourceMusic.volume = (AudioManager.aSourceMusic.volume + dT);
                    if (!(AudioManager.aSourceMusic.volume < AudioManager.defaultMusicVolume))
                    {
                        AudioManager.aSourceMusic.volume = AudioManager.defaultMusicVolume;
                        AudioManager.fadeState = NONE;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Compares the wanted clip with the source's current one. A different clip is stored in
    /// currentMusic for the swap at silence. The same clip gets currentMusic NONE, so the track
    /// only dips to zero and fades back up, and Play is called if it is not playing. Ids other than
    /// MENU_MUSIC and INGAME_MUSIC are ignored.
    /// </summary>
    public static void PlayMusic(int music)
    {
        if ((music == MENU_MUSIC))
            if ((AudioManager.aSourceMusic.clip != AudioManager.menuMusicClip))
            {
                AudioManager.fadeState = MUSIC_FADE_OUT_THEN_PLAY;
                AudioManager.currentMusic = music;
            }
            else
            {
                AudioManager.fadeState = MUSIC_FADE_OUT_THEN_PLAY;
                AudioManager.currentMusic = NONE;
            }
        else if ((music == INGAME_MUSIC))
            if ((AudioManager.aSourceMusic.clip != AudioManager.inGameMusicClip))
            {
                // Since LoadInGameAssets points inGameMusicClip at the menu clip, a move from menu
                // to in-game music normally finds the same clip and takes the else branch.
                AudioManager.fadeState = MUSIC_FADE_OUT_THEN_PLAY;
                AudioManager.currentMusic = music;
            }
            else
                if (!LoopHandler.gameInPause)
                {
                    // For the current in-game clip no fade is requested while the game is paused,
                    // so any pause fade already set stays in place.
                    AudioManager.fadeState = MUSIC_FADE_OUT_THEN_PLAY;
                    AudioManager.currentMusic = NONE;
                }
    }
    /// <summary>
    /// Pause and stop only request a fade; Update carries it out.
    /// </summary>
    public static void PauseMusic()
    {
        AudioManager.fadeState = MUSIC_FADE_OUT_THEN_PAUSE;
    }
    public static void StopMusic()
    {
        AudioManager.fadeState = MUSIC_FADE_OUT_THEN_STOP;
    }
    /// <summary>
    /// Effects play with PlayOneShot on one shared source, so several can overlap without cutting
    /// each other. Nothing plays when enableSound is 0, and ids outside 0 to 14 match no branch and
    /// are ignored.
    /// </summary>
    public static void PlaySoundFX(int fx)
    {
        if ((LoopHandler.enableSound == 0))
            return;
        if ((fx == UI_BUTTON_PRESSED))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.uiButtonPressedSFX);
        else if ((fx == UI_CLEAR_DATA))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.uiClearDataSFX);
        else if ((fx == CANNON_SHOOT))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.cannonShootSFX);
        else if ((fx == COMET_BOUNCE))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.cometBounceSFX);
        else if ((fx == ENERGY_ABSORB))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.energyAbsorbSFX);
        else if ((fx == POWER_UP))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.powerupSFX);
        else if ((fx == GENERATOR))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.generatorSFX);
        else if ((fx == WALL_IMPACT))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.wallSFX);
        else if ((fx == STAR_CATCH))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.starSFX);
        else if ((fx == KING_ABSORB))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.kingAbsorbSFX);
        else if ((fx == ENERGY_BALLOON))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.energyBalloonSFX);
        else if ((fx == ENERGY_GHOST))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.energyGhostSFX);
        else if ((fx == SCREEN_FREEZE))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.screenFreezeSFX);
        else if ((fx == LASER_BEAM))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.laserBeamSFX);
        else if ((fx == VORTEX_BOMB))
            AudioManager.aSourceSounds.PlayOneShot(AudioManager.vortexBombSFX);
    }
}
