namespace ralnelin.config {
    using UnityEngine;

    /// <summary>
    /// Audio Config.
    /// </summary>
    public class AudioConfig : MonoBehaviour {
        /// <summary>
        /// The type of the audio.
        /// </summary>
        public AudioType audioType;

        /// <summary>
        /// The audio sources.
        /// </summary>
        private AudioSource[] audioSources;

        /// <summary>
        /// The volume.
        /// </summary>
        private float volume;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake() {
            // Only AudioSources on this GameObject are collected, once. Sources added later are
            // not adjusted.
            audioSources = GetComponents<AudioSource>();
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start() {
            volume = GetAudioVolume();
            SetAudioVolumeToAudioSources();
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        private void Update() {
            // Polled every frame, so a volume saved elsewhere applies without reloading the scene.
            float newVolume = GetAudioVolume();
            if (volume != newVolume) {
                volume = newVolume;
                SetAudioVolumeToAudioSources();
            }
        }

        /// <summary>
        /// Gets the volume.
        /// </summary>
        private float GetAudioVolume() {
            switch (audioType) {
            case AudioType.Music: {
                    // A missing key means full volume. The pref key suffixes are fixed strings,
                    // not the enum values.
                    return PlayerPrefs.GetFloat("AUDIO_VOLUME_0", 1.0f);
                }
            case AudioType.Sfx: {
                    return PlayerPrefs.GetFloat("AUDIO_VOLUME_2", 1.0f);
                }
            default: {
                    // Any other audio type plays at full volume.
                    return 1.0f;
                }
            }
        }

        /// <summary>
        /// Sets the volume to audio sources.
        /// </summary>
        private void SetAudioVolumeToAudioSources() {
            for (int i = 0, count = this.audioSources.Length; i < count; i++) {
                audioSources[i].volume = volume;
            }
        }

        /// <summary>
        /// Audio type.
        /// </summary>
        public enum AudioType {
            Music = 0,
            Sfx = 1,
        }
    } // End class
} // End namespace
