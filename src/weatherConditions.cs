/*
 * Scales the snow effect's particle cap with the level: 300 plus 100 per level ID, capped at 2000.
 * Level 5 gives 800, and the cap applies from level 17 upward.
 */
using UnityEngine;

public class weatherConditions : MonoBehaviour 
{
    public static weatherConditions Instance;
    public ParticleSystem SnowEffect;

    void Awake() 
    {
        Instance = this;
    }

    public void setWeather() 
    {
        int maxParticles = 300 + ((Menu_LevelSelect_NGUI.Instance.currentLevelID * 100));
        maxParticles = maxParticles >= 2000 ? 2000 : maxParticles;
        SnowEffect.maxParticles = maxParticles;
    }
}
