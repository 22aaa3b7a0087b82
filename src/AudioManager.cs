/*
 * Keeps the background-music name, a music source and two mute flags, but plays no sound itself.
 * Every Play overload ends in Play(name, int channel), which does nothing. A looping Play creates
 * the BgmSource object on first use and sets its volume from the music mute.
 */
using System;
using UnityEngine;

namespace BeldeVia
{
    public class AudioManager : Singleton<AudioManager>
    {
        public enum AUDIO_TYPE
        {
            AUDIOUI,
        }

        public enum AudioType
        {
            Audio_Sound_UI,
        }

        public enum EAudioChannelMask
        {
            EACM_Effect1,
        }

        private AudioSource mBgmSource;
        private string mBgmName;
        private bool mMuteOfMusic;
        private bool mMuteOfAudioEffect;

        public AudioSource BgmSource
        {
            get { return mBgmSource; }
        }

        public bool MuteOfMusic
        {
            get { return mMuteOfMusic; }
            set
            {
                mMuteOfMusic = value;
                if (mBgmSource != null)
                {
                    // Muting sets the volume to 0 and unmuting sets it to 1, whatever the volume
                    // was before.
                    mBgmSource.volume = value ? 0f : 1f;
                }
            }
        }

        public bool MuteOfAudioEffect
        {
            get { return mMuteOfAudioEffect; }
            set { mMuteOfAudioEffect = value; }
        }

        public void Play(string name)
        {
            Play(name, 0);
        }

        public void Play(string name, Enum channel)
        {
            // An enum channel is turned into its integer value, so AUDIO_TYPE.AUDIOUI gives 0.
            Play(name, Convert.ToInt32(channel));
        }

        // no sound device here: an effect has nothing to play
        public void Play(string name, int channel)
        {
        }

        public void Play(string name, bool loop)
        {
            // Sounds that do not loop take the effect path on channel 0.
            if (!loop)
            {
                Play(name, 0);
                return;
            }
            if (mBgmSource == null)
            {
                // The music source is created on the first looping play and reused after that.
                mBgmSource = new GameObject("BgmSource").AddComponent<AudioSource>();
            }
            mBgmName = name;
            mBgmSource.volume = mMuteOfMusic ? 0f : 1f;
        }

        public void Stop(string name, bool fade)
        {
            // Only the current music name is cleared. Stopping any other name changes nothing.
            if (name == mBgmName)
            {
                mBgmName = null;
            }
        }

        public void Update(float fTick)
        {
        }
    }
}
