/*
 * Keeps a background-music object alive across scenes through the Singleton component, and decides
 * whether a newly loaded music object replaces it.
 */
using UnityEngine;

namespace Assets.Scripts.Components
{
    ///Bind to a background music object. It keeps the music playing when the scene changes
    [RequireComponent(typeof(Singleton))]
    public class ContinuousPlayback : MonoBehaviour, IConditionalSingleton
    {
        private void Awake()
        {
            AudioSource audioSource = GetComponent<AudioSource>();
            // Playback starts in Awake only if it is not already running, so a surviving instance
            // does not restart its track.
            if (audioSource != null && !audioSource.isPlaying)
            {
                audioSource.Play();
            }
        }

        public bool CanReplaceInstance(GameObject newInstance)
        {
            AudioSource thisAudioSource = GetComponent<AudioSource>();
            AudioSource audioSource = newInstance.GetComponent<AudioSource>();
            // Replacement is allowed if either side lacks an audio source or clip, or the clip
            // names differ; a clip with the same name keeps the existing instance.
            return thisAudioSource == null || audioSource == null || thisAudioSource.clip == null || audioSource.clip == null || thisAudioSource.clip.name != audioSource.clip.name;
        }
    }
}
