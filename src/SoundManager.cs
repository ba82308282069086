/*
 * Plays music, voice and one-shot sound clips loaded by name from Resources, each scaled by a
 * player volume set through UpdatePlayerVolumes. Music and voice each use a pair of AudioSources.
 * The first request plays directly on source 1; later requests load the new clip into the idle
 * source and start a crossfade. Update advances that crossfade each frame from Time.time, and once
 * the fade time has passed it stops the old source and swaps the active index. Start must run
 * first, since it finds the sources, and the player volumes begin at 0, so everything stays silent
 * until UpdatePlayerVolumes is called.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
    /// <summary>
    /// Crossfade durations are in seconds; the *_VOL values are base volumes that the player
    /// volumes multiply.
    /// </summary>
    public const float MUSIC_FADINGOUT_TIME = 1.2f;
    public const float MUSIC_VOL = 0.8f;

    public const float VOICE_FADINGOUT_TIME = 0.2f;
    public const float VOICE_VOL = 1.0f;

    /// <summary>
    /// Shared by every FireSound call; PlayOneShot lets effects overlap on this one source.
    /// </summary>
    private AudioSource m_OneShotSource;

    private AudioSource m_MusicSource1;
    private AudioSource m_VoiceSource1;

    private AudioSource m_MusicSource2;
    private AudioSource m_VoiceSource2;

    /// <summary>
    /// Marks the source holding the current track; the other source is where the next crossfade
    /// loads its clip.
    /// </summary>
    private int m_MusicActive; // 1 or 2
    private bool m_MusicFading; // if true crossfading
    private float m_MusicStartFadingTime;
    /// <summary>
    /// Set by the first successful PlayMusic and never cleared here, so every later PlayMusic goes
    /// through CrossFadeMusic.
    /// </summary>
    private bool m_WasMusicPlaying;

    private int m_VoiceActive; // 1 or 2
    private bool m_VoiceFading; // if true crossfading
    private float m_VoiceStartFadingTime;
    private bool m_WasVoicePlaying;    

    private GameManager m_GameManager;

    // these are the controller variables used to create volume while the music is playing
    private float m_PlayerMusicVolume;
    private float m_PlayerVoiceVolume;
    private float m_PlayerSoundVolume;
    

    // Use this for initialization
    void Start ()
    {
        // Each named object must exist in the scene with an AudioSource, otherwise Find returns
        // null and Start throws.
        m_OneShotSource = GameObject.Find ("SoundSource").GetComponent<AudioSource> ();

        m_MusicSource1 = GameObject.Find("MusicSource").GetComponent<AudioSource>();
        m_MusicSource2 = GameObject.Find("MusicSource2").GetComponent<AudioSource>();
        m_VoiceSource1 = GameObject.Find("VoiceSource").GetComponent<AudioSource>();
        m_VoiceSource2 = GameObject.Find("VoiceSource2").GetComponent<AudioSource>();

        // Music sources loop and voice sources play once, which is why the isPlaying check in
        // CrossFadeVoice can see a voice as finished.
        m_MusicSource1.playOnAwake = false;
        m_MusicSource1.loop = true;
        m_MusicSource2.playOnAwake = false;
        m_MusicSource2.loop = true;
        m_MusicActive = 1;
        m_MusicFading = false;
        m_MusicStartFadingTime = 0.0f;
        m_WasMusicPlaying = false;

        m_VoiceSource1.playOnAwake = false;
        m_VoiceSource1.loop = false;
        m_VoiceSource2.playOnAwake = false;
        m_VoiceSource2.loop = false;
        m_VoiceActive = 1;
        m_VoiceFading = false;
        m_VoiceStartFadingTime = 0.0f;
        m_WasVoicePlaying = false;

        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // With all player volumes at 0, music and voice play silently and FireSound returns early
        // until UpdatePlayerVolumes supplies real values.
        m_PlayerMusicVolume = 0.0f;
        m_PlayerSoundVolume = 0.0f;
        m_PlayerVoiceVolume = 0.0f;
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (m_MusicFading)
        {
            // Strictly greater than, so the fade completes only on a frame after the full duration
            // has passed.
            if ((Time.time - m_MusicStartFadingTime) > MUSIC_FADINGOUT_TIME)
            {
                if (m_MusicActive == 1) 
                {
                    m_MusicSource1.volume = 0.0f;
                    m_MusicSource1.Stop();
                    // The incoming source gets exact full volume and the active index flips, so
                    // the next crossfade loads into the source just stopped.
                    m_MusicSource2.volume = MUSIC_VOL * m_PlayerMusicVolume;
                    m_MusicActive = 2;
                }
                else
                {
                    m_MusicSource2.volume = 0.0f;
                    m_MusicSource2.Stop();
                    m_MusicSource1.volume = MUSIC_VOL * m_PlayerMusicVolume;
                    m_MusicActive = 1;
                }
                m_MusicFading = false;
            }
            else
            {
                if (m_MusicActive == 1)
                {
                    // Linear crossfade: with player music volume 1, at 0.3 s into the 1.2 s fade
                    // the old source is at 0.8 × 0.75 = 0.6 and the new one at 0.8 × 0.25 = 0.2,
                    // the two always summing to full volume.
                    m_MusicSource1.volume = MUSIC_VOL * m_PlayerMusicVolume * (1.0f - (Time.time - m_MusicStartFadingTime) / MUSIC_FADINGOUT_TIME);
                    m_MusicSource2.volume = MUSIC_VOL * m_PlayerMusicVolume * (0.0f + (Time.time - m_MusicStartFadingTime) / MUSIC_FADINGOUT_TIME);
                }
                else
                {
                    m_MusicSource2.volume = MUSIC_VOL * m_PlayerMusicVolume * (1.0f - (Time.time - m_MusicStartFadingTime) / MUSIC_FADINGOUT_TIME);
                    m_MusicSource1.volume = MUSIC_VOL * m_PlayerMusicVolume * (0.0f + (Time.time - m_MusicStartFadingTime) / MUSIC_FADINGOUT_TIME);
                }
            }
           
        }// <-- if (m_MusicFading)

        if (m_VoiceFading)
        {
            // Same crossfade as the music block, over the shorter VOICE_FADINGOUT_TIME of 0.2 s.
            if ((Time.time - m_VoiceStartFadingTime) > VOICE_FADINGOUT_TIME)
            {
                if (m_VoiceActive == 1) 
                {
                    m_VoiceSource1.volume = 0.0f;
                    m_VoiceSource1.Stop();
                    m_VoiceSource2.volume = VOICE_VOL * m_PlayerVoiceVolume;
                    m_VoiceActive = 2;
                }
                else
                {
                    m_VoiceSource2.volume = 0.0f;
                    m_VoiceSource2.Stop();
                    m_VoiceSource1.volume = VOICE_VOL * m_PlayerVoiceVolume;
                    m_VoiceActive = 1;
                }
                m_VoiceFading = false;
            }
            else
            {
                if (m_VoiceActive == 1)
                {
                    m_VoiceSource1.volume = VOICE_VOL * m_PlayerVoiceVolume * (1.0f - (Time.time - m_VoiceStartFadingTime) / VOICE_FADINGOUT_TIME);
                    m_VoiceSource2.volume = VOICE_VOL * m_PlayerVoiceVolume * (0.0f + (Time.time - m_VoiceStartFadingTime) / VOICE_FADINGOUT_TIME);
                }
                else
                {
                    m_VoiceSource2.volume = VOICE_VOL * m_PlayerVoiceVolume * (1.0f - (Time.time - m_VoiceStartFadingTime) / VOICE_FADINGOUT_TIME);
                    m_VoiceSource1.volume = VOICE_VOL * m_PlayerVoiceVolume * (0.0f + (Time.time - m_VoiceStartFadingTime) / VOICE_FADINGOUT_TIME);
                }
            }
           
        }// <-- if (m_VoiceFading) 
    }
    
    public void PauseMusic()
    {
        // During a fade both sources are audible, so both are paused. Update keeps advancing the
        // fade from Time.time meanwhile, so a fade can complete during the pause.
        if (m_MusicFading == false)
        {
            if (m_MusicActive == 1)
            {
                m_MusicSource1.Pause();
            }
            else
            {
                m_MusicSource2.Pause();
            }
        }
        else
        {
            m_MusicSource1.Pause();
            m_MusicSource2.Pause();            
        }
    } // <- PauseMusic()
    
    public void ResumeMusic()
    {
        // Mirrors PauseMusic, calling Play on the same source or sources it would have paused in
        // the current state.
        if (m_MusicFading == false)
        {
            if (m_MusicActive == 1)
            {
                m_MusicSource1.Play();
            }
            else
            {
                m_MusicSource2.Play();
            }
        }
        else
        {
            m_MusicSource1.Play();
            m_MusicSource2.Play();  
        }
    } // <- ResumeMusic

    public void PlayMusicIfAlmostDone(string newSndName)
    {           
        // The played fraction time / clip.length is compared against MUSIC_VOL (0.8), so the
        // switch happens only once at least 80% of the active clip has played; 100 s into a 120 s
        // clip gives 0.83 and proceeds. The active source must already have a clip for clip.length
        // to be read.
        if (m_MusicActive == 1)
        {
            if ((m_MusicSource1.time / m_MusicSource1.clip.length) < MUSIC_VOL ) return;
        }
        else 
        {
            if ((m_MusicSource2.time / m_MusicSource2.clip.length) < MUSIC_VOL ) return;
        }

        PlayMusic(newSndName);
    } // <- PlayMusicIfAlmostDone()

    public void PlayMusic (string sndName)
    {
        // Before any music has started this plays on source 1 with no fade; afterwards every
        // request crossfades.
        if (m_WasMusicPlaying == true)
        {
            // we either fade with previous sound
            CrossFadeMusic (sndName);
            
        } 
        else
        {
            AudioClip newClip = Resources.Load (sndName) as AudioClip;

            if (newClip != null)
            {
                // or we play music directly on source 1
                m_MusicSource1.clip = newClip;
                m_MusicSource1.volume = MUSIC_VOL * m_PlayerMusicVolume;
                m_MusicSource1.Play ();
                m_WasMusicPlaying = true;
            }
            else
            {            
                Debug.LogWarning ("Clip not found in Resources: " + sndName);
            }
        }     
    } // <-- PlayMusic

    public void CrossFadeMusic (string sndName)
    {
        // A request arriving mid-fade is dropped, not queued.
        if (m_MusicFading == true)
        {
            // we're already fading out so let's skip
            return;
         }

        if (m_MusicActive == 1)
        {
            // Unlike CrossFadeVoice, this ignores isPlaying, so asking for the current track does
            // nothing even while it is paused.
            if ((m_MusicSource1.clip != null) && (m_MusicSource1.clip.name == sndName)) 
            {
                return; // trying to play music that is already playing
            }
        }
        else
        {
            if ((m_MusicSource2.clip != null) && (m_MusicSource2.clip.name == sndName)) 
            {
                return; // trying to play music that is already playing
            }
        }

        if (m_MusicActive == 1)
        {
            AudioClip newClip = Resources.Load (sndName) as AudioClip;

            if (newClip != null)
            {
                // If the load fails, no fade starts and the active music plays on.
                m_MusicSource2.clip = newClip;
                m_MusicSource2.volume = 0.0f;
            }
            else
            {
                Debug.LogWarning ("Clip not found in Resources: " + sndName);
                return;
            }   
        }
        else
        {
            AudioClip newClip = Resources.Load (sndName) as AudioClip;

            if (newClip != null)
            {
                m_MusicSource1.clip = newClip;
                m_MusicSource1.volume = 0.0f;
            }
            else
            {
                Debug.LogWarning ("Clip not found in Resources: " + sndName);
                return;
            }  
        }

        // Start fading
        m_MusicFading = true; 
        // Update measures fade progress from this moment, so it is set before the new source
        // starts playing.
        m_MusicStartFadingTime = Time.time;

        // play the new track
        if (m_MusicActive == 1)
        {
            m_MusicSource2.Play();
        }
        else
        {
            m_MusicSource1.Play();
        }
    } // <-- CrossFadeMusic

    public void FireSound (string sndName)
    {
        // An exact zero skips loading altogether; any other value is applied to the shared source
        // just before the one-shot.
        if (m_PlayerSoundVolume == 0.0f)
        {
            return ;
        }

        AudioClip onClip = Resources.Load (sndName) as AudioClip;
        
        if (onClip != null)
        {
            m_OneShotSource.volume = m_PlayerSoundVolume;
            m_OneShotSource.PlayOneShot(onClip);
        }
    }

    public void UpdatePlayerVolumes (float newMusicVol, float newSoundVol, float newVoiceVol)
    {
        m_PlayerSoundVolume = newSoundVol;
        m_PlayerMusicVolume = newMusicVol;
        m_PlayerVoiceVolume = newVoiceVol;

        // Only the active source is set here; during a fade, Update recomputes both volumes from
        // the new player volume on the next frame.
        if (m_MusicActive == 1)
        {
            m_MusicSource1.volume = MUSIC_VOL * m_PlayerMusicVolume;
        }
        else
        {
            m_MusicSource2.volume = MUSIC_VOL * m_PlayerMusicVolume;
        }

        if (m_VoiceActive == 1)
        {
            m_VoiceSource1.volume = VOICE_VOL * m_PlayerVoiceVolume;
        }
        else
        {
            m_VoiceSource2.volume = VOICE_VOL * m_PlayerVoiceVolume;
        }
    } // <-- UpdatePlayerVolumes

    public void PlayVoice(string sndName)
    {
        // Same split as PlayMusic: direct play on source 1 the first time, a crossfade on every
        // later call.
        if (m_WasVoicePlaying == true)
        {
            // we either fade with previous sound
            CrossFadeVoice (sndName);
            
        } 
        else
        {
            AudioClip newClip = Resources.Load (sndName) as AudioClip;
            
            if (newClip != null)
            {                
                // or we play the voice directly on source 1
                m_VoiceSource1.clip = newClip;
                m_VoiceSource1.volume = VOICE_VOL * m_PlayerVoiceVolume;
                m_VoiceSource1.Play ();
                m_WasVoicePlaying = true;
            }
            else
            {            
                Debug.LogWarning ("Clip not found in Resources: " + sndName);
            }
        }   
    } // <-- PlayVoice()

    /// <summary>
    /// Stops only the active voice. A crossfade in progress keeps running in Update and will still
    /// raise the incoming source to full volume.
    /// </summary>
    public void StopVoice()
    {
        if (m_VoiceActive == 1)
        {
            // Mutes and stops the source; the clip stays set as the active clip.
            m_VoiceSource1.volume = 0.0f; 
            m_VoiceSource1.Stop();
        }
        else 
        {
            m_VoiceSource2.volume = 0.0f; 
            m_VoiceSource2.Stop();
        }
    }

    public void CrossFadeVoice(string sndName)
    {
        if (m_VoiceFading == true)
        {
            // we're already fading out so let's skip
            return;
        }

        if (m_VoiceActive == 1)
        {
            // Asking again for the voice that is still playing does nothing; a finished voice
            // plays again.
            if ((m_VoiceSource1.clip != null) && (m_VoiceSource1.clip.name == sndName) && m_VoiceSource1.isPlaying) {
                return; // trying to play a voice that is already playing
            }
        }
        else
        {
            if ((m_VoiceSource2.clip != null) && (m_VoiceSource2.clip.name == sndName) && m_VoiceSource2.isPlaying) {
                return; // trying to play a voice that is already playing
            }
        }

        if (m_VoiceActive == 1)
        {
            AudioClip newClip = Resources.Load (sndName) as AudioClip;

            if (newClip != null)
            {
                m_VoiceSource2.clip = newClip;
                m_VoiceSource2.volume = 0.0f;
            }
            else
            {
                Debug.LogWarning ("Clip not found in Resources: " + sndName);
                return;
            }   
        }
        else
        {
            AudioClip newClip = Resources.Load (sndName) as AudioClip;

            if (newClip != null)
            {
                m_VoiceSource1.clip = newClip;
                m_VoiceSource1.volume = 0.0f;
            }
            else
            {
                Debug.LogWarning ("Clip not found in Resources: " + sndName);
                return;
            }  
        }

        // Start fading
        m_VoiceFading = true; 
        m_VoiceStartFadingTime = Time.time;

        // play the new track
        if (m_VoiceActive == 1)
        {
            m_VoiceSource2.Play();
        }
        else
        {
            m_VoiceSource1.Play();
        }
    } // <-- CrossFadeVoice
} // <-- class SoundManager
