/*
 * Drives the weather: SetWeather stores rain and wind strengths and sets rain emission, global
 * light level and skybox from a daylight fraction, and Update uses the stored strengths to roll
 * random thunder and wind gusts each frame. A flash restarts DoLightningStrike, which lifts the
 * light level through UnlitManager to 1 and back twice; Update resets the stage fields that
 * coroutine advances.
 */
using UnityEngine;
using System.Collections;

public class WeatherManager : MonoBehaviour
{
    //Static
    public static WeatherManager Instance;
    
    //Properties
    public Vector2 WindAmount {get;set;}
    
    //Public Variables
    public ParticleSystem RainWorld;
    public ParticleSystem RainSplashController;
    public ParticleSystem Lightning;
    public LensFlare SunFlare;
    public Renderer SkyBox;
    public Material MorningMaterial;
    public Material DayMaterial;
    public Material AlmostNightMaterial;
    public Material NightMaterial;
    
    private float LightningStage;
    private int NumCompleted;
    private float CurRainStrength;
    private float LightLevelStartOfThunder;
    private float CurWindStrength;
    private float LastWindTime;
    private float ThisTotalWindTime;
    private float ThunderCooldown;
    private bool Striking;
    
    void Awake()
    {
        Instance = this;
    }
    
    IEnumerator DoLightningStrike(float UpSpeed, float DownSpeed)
    {
        // Captured before the flash so the fade returns to the weather's base level rather than to
        // full brightness; a strike that cuts into a running one keeps that one's base.
        if (!Striking) LightLevelStartOfThunder = UnlitManager.Instance.CurLightLevel;
        Striking = true;
        // Two flashes: up to 1, down to 0, up again, down again; the NumCompleted check keeps the
        // loop alive at the zero between them.
        while (LightningStage > 0f || LightningUpwards || NumCompleted < 2)
        {
            // UpSpeed 20 at 60 fps adds about 0.33 per frame; DownSpeed 0.5 takes 2 s to fade from
            // 1.
            LightningStage += (LightningUpwards? UpSpeed : -DownSpeed) * Time.deltaTime;
            LightningStage = Mathf.Clamp(LightningStage, 0f, 1f);
            
            UnlitManager.Instance.SetLightLevels(Mathf.Lerp(LightLevelStartOfThunder, 1f, LightningStage));
            
            if (LightningStage >= 1f)
            {
                LightningUpwards = false;
                NumCompleted += 1;
            }
            if (LightningStage <= 0f && NumCompleted < 2)
            LightningUpwards = true;
            
            yield return null;
        }
        Striking = false;
        // A strike replaced by StopAllCoroutines skips this line, leaving emission to the new
        // strike.
        Lightning.enableEmission = false;
    }
    
    private BetterList<float> SLI = new BetterList<float>();
    private BetterList<float> SLICUR = new BetterList<float>();
    
    private bool LightningUpwards = true;
    void Update()
    {
        if (CurRainStrength >= 0.6f)
        {
            ThunderCooldown = ((ThunderCooldown - Time.deltaTime <= 0.0f) ? 0.0f : ThunderCooldown - Time.deltaTime);
            
            // At rain 1 the range is 0..200 and only values under 0.5 round to 0, so about 1 frame
            // in 400; at rain 0.6, about 1 in 560.
            if (Mathf.RoundToInt(Random.Range(0f,(1f + (1-CurRainStrength))*200f)) == 0)
            {
                // The cooldown gates only the sound; the flash below runs on every successful
                // roll.
                if ((ThunderCooldown <= 0f))
                {
	                // Four rolls in five pick the first clip with an 8 s cooldown.
	                if (Random.Range(0,5) != 0)
	                {
	                    SoundHandler.playClip(SoundHandler.self.clip_thunder, true, false, 1);
	                    
	                    ThunderCooldown = 8f;
	                }
	                else
	                {
	                    SoundHandler.playClip(SoundHandler.self.clip_thunder2, true, false, 1);
	                    
	                    ThunderCooldown = 6f;
	                }
				}
                
                //Flash
                LightningStage = 0f;
                LightningUpwards = true;
                NumCompleted = 0;
                Lightning.enableEmission = true;
                Lightning.Play();
                // Rises fast (15 to 25 per second) and fades at a random slower rate, so flashes
                // vary in length. A strike still running stops, as the new one takes over the stage.
                StopAllCoroutines();
                StartCoroutine(DoLightningStrike(Random.Range(15f,25f), Random.Range(0.5f,7f)));
            }
        }
        
        if (CurWindStrength > 0)
        {
            LastWindTime += Time.deltaTime;
            // After 2 s of calm the chance per frame is 0.5/(100-LastWindTime), about 1 in 196 at
            // 2 s, growing as the calm lasts.
            if (LastWindTime >= 2f && Random.Range(LastWindTime, 100) >= 99.5f)
            {
                ThisTotalWindTime = 0f;
                LastWindTime = 0f;
            }
            
            // A gust lasts CurWindStrength*5 seconds, e.g. 2.5 s at 0.5; LastWindTime stays 0
            // during it so calm is counted only afterwards.
            if (ThisTotalWindTime <= (1f * (CurWindStrength*5)))
            {
                ThisTotalWindTime += Time.deltaTime;
                LastWindTime = 0;
                // Eases each frame toward a new random target within plus or minus CurWindStrength
                // per axis, so the wind jitters.
                WindAmount = Vector2.Lerp(WindAmount, new Vector2(Random.Range(-CurWindStrength,CurWindStrength),Random.Range(-CurWindStrength,CurWindStrength)), Time.deltaTime);
            }
            else
            {
                WindAmount = Vector2.zero;
            }
        }
    }
    
    //API
    public void SetWeather(float PercentDay, bool isRaining = false, float rainStrength = 0f, float windStrength = 0f)
    {
        CurRainStrength = rainStrength;
        CurWindStrength = windStrength;
        
        WindAmount = Vector2.zero;
        
        RainWorld.enableEmission = isRaining;
        RainSplashController.enableEmission = isRaining;
        
        if (isRaining)
        {
	        RainWorld.emissionRate = rainStrength * 2000f;
	        RainSplashController.emissionRate = rainStrength * 50f;
        }
        
        // Daylight 0..1 maps to light 0.2..1, e.g. 0.5 gives 0.6; a later lightning flash fades
        // back to this level.
        UnlitManager.Instance.SetLightLevels(0.8f*PercentDay + 0.2f);
        
        // Skybox by threshold: 1 and up day, 0.6 morning, 0.3 almost night, else night; the flare
        // shows only at full day.
        if (PercentDay >= 1f)
        {
        	SkyBox.material = DayMaterial;
        	
        	//Flare
        	if (SunFlare != null)
        		SunFlare.brightness = 1.0f;
        }
        else if (PercentDay >= 0.6f)
        {
        	SkyBox.material = MorningMaterial;
        	
        	//Flare
        	if (SunFlare != null)
        		SunFlare.brightness = 0.0f;
        }
        else if (PercentDay >= 0.3f)
        {
        	SkyBox.material = AlmostNightMaterial;
        	
        	//Flare
        	if (SunFlare != null)
        		SunFlare.brightness = 0.0f;
        }
        else
        {
        	SkyBox.material = NightMaterial;
        	
        	//Flare
        	if (SunFlare != null)
        		SunFlare.brightness = 0.0f;
        }
    }
}
