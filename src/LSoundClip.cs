using UnityEngine;

namespace BRALERELClient
{
    /// <summary>
    /// The component on each pkAudio_ view: plays the view's AudioSource. A one-shot clip goes
    /// back to the pool when it ends; a looping one stays until its owner returns it.
    /// </summary>
    public class LSoundClip : MonoBehaviour
    {
        private AudioSource mAudio;
        private bool mOneShot;

        void Awake()
        {
            mAudio = GetComponent<AudioSource>();
        }

        public void Init(bool loop)
        {
            Init(loop, SaveManager._inst.Setting_Sound ? 1f : 0f);
        }

        public void Init(bool loop, float volume)
        {
            mOneShot = !loop;
            mAudio.loop = loop;
            mAudio.volume = volume;
            mAudio.Play();
        }

        void Update()
        {
            if (mOneShot && !mAudio.isPlaying)
            {
                mOneShot = false;
                PoolManager.Instance.RetrunPrefab(gameObject);
            }
        }

        void OnDisable()
        {
            mAudio.Stop();
        }
    }
}
