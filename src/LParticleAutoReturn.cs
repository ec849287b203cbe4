using UnityEngine;

/// <summary>
/// Returns its effect to the pool once the effect has played: when none of its particle systems
/// is playing, or after a short time if it has none.
/// </summary>
public class LParticleAutoReturn : MonoBehaviour
{
    // Seconds an effect without particle systems stays.
    private const float NoParticleTime = 2f;

    private float mTime;

    void OnEnable()
    {
        mTime = 0;
    }

    void Update()
    {
        mTime += Time.deltaTime;
        ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
        if (systems.Length == 0)
        {
            if (mTime >= NoParticleTime)
            {
                PoolManager.Instance.RetrunPrefab(gameObject);
            }
            return;
        }
        for (int i = 0; i < systems.Length; i++)
        {
            if (systems[i].isPlaying)
            {
                return;
            }
        }
        PoolManager.Instance.RetrunPrefab(gameObject);
    }
}
