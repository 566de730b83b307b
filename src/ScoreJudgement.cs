/*
 * Gathers measurements of one flight from Motorcycle_Controller every frame, lowers plane
 * condition on hard touchdowns, and at the end turns the totals into passenger feedback lines and
 * a score. Update accumulates timers and latches flags, and OnGroundTouchdown charges each landing
 * it is called for. GeneratePilotReport sends the results to FlightReview and then resets every
 * value, so the next flight starts from zero. The static Instance holds whichever instance woke
 * last.
 */
using UnityEngine;

public class ScoreJudgement : MonoBehaviour {

	public static ScoreJudgement Instance;

	private float _TurnWithoutSeatbelt = 0f;
	public float TurnWithoutSeatbelt{
		get{return _TurnWithoutSeatbelt;}
		private set{_TurnWithoutSeatbelt = value;}
	}

	private float _NoTurnWithSeatbelt = 0f;
	public float NoTurnWithSeatbelt {
		get{return _NoTurnWithSeatbelt;}
		private set{_NoTurnWithSeatbelt = value;}
	}

	private float _TimeComUsed = 0f;
	public float TimeComUsed {
		get{return _TimeComUsed;}
		private set{_TimeComUsed = value;}
	}

	/// <summary>
	/// This is plane condition rather than damage taken. It starts at 1, is only ever reduced until
	/// reset, and has no lower clamp, so heavy scraping can take it below zero.
	/// </summary>
	private float _PlaneDamage = 1f;
	public float PlaneDamage {
		get{return _PlaneDamage;}
		private set{_PlaneDamage = value;}
	}

	private bool _DidHitGroundNoWheels = false;
	public bool DidHitGroundNoWheels {
		get{return _DidHitGroundNoWheels;}
		private set{_DidHitGroundNoWheels = value;}
	}

	private float _TotalGroundScrapeTime = 0f;
	public float TotalGroundScrapeTime {
		get{return _TotalGroundScrapeTime;}
		private set{_TotalGroundScrapeTime = value;}
	}

	private float _TotalLowFlightTime = 0f;
	public float TotalLowFlightTime {
		get{return _TotalLowFlightTime;}
		private set{_TotalLowFlightTime = value;}
	}

	private float _TotalDangerousNearTerrain = 0f;
	public float TotalDangerousNearTerrain {
		get{return _TotalDangerousNearTerrain;}
		private set{_TotalDangerousNearTerrain = value;}
	}

	private float _HardestLandingPressure = 0f;
	public float HardestLandingPressure {
		get{return _HardestLandingPressure;}
		private set{_HardestLandingPressure = value;}
	}

	private bool _DidRaiseLandingGear = false;
	public bool DidRaiseLandingGear{
		get{return _DidRaiseLandingGear;}
		private set{_DidRaiseLandingGear = value;}
	}

	/// <summary>
	/// Counts only unpaused frames. A touchdown costs condition only once this reaches five
	/// seconds.
	/// </summary>
	private float TimeInLevel = 0f;

	/// <summary>
	/// Set true once the secondary hint shows, and cleared only by ResetAllValues.
	/// </summary>
	private bool DidNotLandInLandingZone = false;

	/// <summary>
	/// The strings carry colour tags such as [FF0000], closed by [-], for UILabel to render.
	/// </summary>
	private BetterList<string> _PassengerFeedback = new BetterList<string>();
	public BetterList<string> PassengerFeedback {
		get{return _PassengerFeedback;}
		private set{_PassengerFeedback = value;}}

	void Awake(){
		Instance = this;
	}

	/// <summary>
	/// Restores the starting values, with PlaneDamage back to 1 and the feedback list emptied, so
	/// each report covers one flight only.
	/// </summary>
	void ResetAllValues(){
		TurnWithoutSeatbelt = 0f;
		NoTurnWithSeatbelt = 0f;
		TimeComUsed = 0f;
		DidHitGroundNoWheels = false;
		TotalGroundScrapeTime = 0f;
		TotalLowFlightTime = 0f;
		TotalDangerousNearTerrain = 0f;
		HardestLandingPressure = 0f;
		PlaneDamage = 1f;
		TimeInLevel = 0f;
		DidRaiseLandingGear = false;
		DidNotLandInLandingZone = false;
		PassengerFeedback.Clear();
	}

	/// <summary>
	/// Reads falling and forward speed at touchdown and subtracts up to 0.4 of condition. Falls
	/// under 25, and touchdowns in the first five seconds, cost nothing.
	/// </summary>
	public void OnGroundTouchdown(){
		float TouchdownS = Motorcycle_Controller.Instance.fallingSpeed;
		float TouchdownMax = Motorcycle_Controller.Instance.maxFallingSpeed;
		float CurrentS = Motorcycle_Controller.Instance.forwardSpeed;
		float CurrentSMax = Motorcycle_Controller.Instance.maxSpeed;

		float LowLandingPercent = 0.7f;
		// The fraction of top forward speed picks the multiplier: 0.4 at 70% or more, else 0.2.
		// Example: falling at 30 of a 60 maximum while at 80% speed costs 0.5 × 0.4 = 0.2, which
		// leaves 0.8; the same fall at half speed costs 0.1.
		if(CurrentS / CurrentSMax >= LowLandingPercent){
			//Hard landing!
			if(TouchdownS >= 25f){
				//Was there much of a flight time? (airtime)
				if(TimeInLevel >= 5f){
					PlaneDamage -= (TouchdownS / TouchdownMax) * 0.4f;
				}
			}
		}else{
			//Regular landing
			if(TouchdownS >= 25f){
				//Was there much of a flight time? (airtime)
				if(TimeInLevel >= 5f){
					PlaneDamage -= (TouchdownS / TouchdownMax) * 0.2f;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(LevelEvents.Instance.SecondaryHintDisplay){
			//Outside the landing area and the "reach the landing spot..." hint came up.
			DidNotLandInLandingZone = true;
		}

		float FwdSpeed = Motorcycle_Controller.Instance.forwardSpeed;
		float MaxSpeed = Motorcycle_Controller.Instance.maxSpeed;
		float MotoPitch = Motorcycle_Controller.Instance.getPitchDegrees();
		float MotoRoll = Motorcycle_Controller.Instance.getRollDegrees();

		bool IsLowAlt = Motorcycle_Controller.Instance.lowAltitudeActive;
		bool IsNearTerrainHit = Motorcycle_Controller.Instance.terrainHitActive;

		// TimeInLevel stops while paused, but the timers below add Time.deltaTime whether paused
		// or not.
		if(!Persistent.self.paused){
			TimeInLevel += Time.deltaTime;
		}

		// Stays true after the first frame the gear is seen up, even if the gear is lowered again.
		if(!DidRaiseLandingGear){
			if(Motorcycle_Controller.Instance.isLandingGearDown == false){
				DidRaiseLandingGear = true;
			}
		}

		// With the gear up on the ground, condition is scraped away every frame in proportion to
		// speed, so the loss grows with frame rate: at full speed and 60 frames a second it is 0.3
		// per second. Only scrapes inside the landing area count as a wheels-up landing.
		if(Motorcycle_Controller.Instance.isLandingGearDown == false){
			if(Motorcycle_Controller.Instance.onGround){
				PlaneDamage -= (FwdSpeed / MaxSpeed) * 0.005f;
				if(BodyTrigger.inLandingArea){
					DidHitGroundNoWheels = true;
				}
			}
		}

		// Without the belt, a frame counts when roll passes ±20 degrees or pitch passes ±10. The
		// else-if adds one frame time at most, even when both limits are passed.
		if(Motorcycle_Controller.Instance.isSeatbeltOn == false){
			if(MotoRoll >= 20f || MotoRoll <= -20f){
				TurnWithoutSeatbelt += Time.deltaTime;
			}else if(MotoPitch >= 10f || MotoPitch <= -10f){
				TurnWithoutSeatbelt += Time.deltaTime;
			}
		}else{
			// With the belt, a frame counts when roll is within ±5 or pitch is within ±2; either
			// one is enough.
			if(MotoRoll <= 5f && MotoRoll >= -5f){
				NoTurnWithSeatbelt += Time.deltaTime;
			}else if(MotoPitch <= 2f && MotoPitch >= -2f){
				NoTurnWithSeatbelt += Time.deltaTime;
			}
		}

		if(IsLowAlt){
			TotalLowFlightTime += Time.deltaTime;
		}

		if(IsNearTerrainHit){
			TotalDangerousNearTerrain += Time.deltaTime;
		}

		if(Motorcycle_Controller.Instance.isComsOn){
			TimeComUsed += Time.deltaTime;
		}
	}

	/// <summary>
	/// Builds the report from the totals. The score starts at 1, and each section adds one randomly
	/// picked feedback line and may subtract a fixed amount. Taking the worst case of every section
	/// gives 1 − 0.09 − 0.15 − 0.25 − 0.10 − 0.30 − 0.10 = 0.01, so the score stays between 0.01
	/// and 1.
	/// </summary>
	public void GeneratePilotReport(){
		float TotalScore = 1f;
		int Choice = 0;

		if(DidHitGroundNoWheels){
			// Random.Range with ints excludes its upper bound, so this picks 1 to 5 and every case
			// can be reached. The later calls with 4 pick 1 to 3.
			Choice = Random.Range(1, 6);
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[FF0000]What was the pilot thinking?!? Landed without lowering the landing gear![-] [AD0000](-9%)[-]");
				break;
			case 2:
				PassengerFeedback.Add("[FF0000]Extremely dangerous! The pilot landed the plane without lowering the landing gear![-] [AD0000](-9%)[-]");
				break;
			case 3:
				PassengerFeedback.Add("[FF0000]The pilot didn't lower the landing gear when landing![-] [AD0000](-9%)[-]");
				break;
			case 4:
				PassengerFeedback.Add("[FF0000]Insane pilot! They landed the plane without lowering the landing gear!![-] [AD0000](-9%)[-]");
				break;
			case 5:
				PassengerFeedback.Add("[FF0000]Why did the pilot land the plane without lowering the landing gear?!?[-] [AD0000](-9%)[-]");
				break;
			}
			TotalScore -= 0.09f;
		}

		// Low-altitude seconds map to tiers: up to 5 costs nothing, up to 10 costs 0.02, up to 20
		// costs 0.07, and more costs 0.15. Example: 12 seconds falls in the third tier.
		Choice = Random.Range(1, 4);
		if(TotalLowFlightTime <= 5f){
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]Great flight![-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]Nice flight[-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]Good piloting.[-]");
				break;
			}
		}else if(TotalLowFlightTime <= 10f){
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]The pilot needs to be careful of flying too low in future! [AD0000](-2%)[-][-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]The plane dipped a little low, it got pretty scary. [AD0000](-2%)[-][-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]Pilot needs to be careful of their altitude, dipped a little too low. [AD0000](-2%)[-][-]");
				break;
			}
			TotalScore -= 0.02f;
		}else if(TotalLowFlightTime <= 20f){
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]The pilot flew way too low! [AD0000](-7%)[-][-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]Pilot was flying too low for a lot of the flight! [AD0000](-7%)[-][-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]Pilot was pretty dangerous flying at extremely low altitude. [AD0000](-7%)[-][-]");
				break;
			}
			TotalScore -= 0.07f;
		}else{
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]Constant low flying.. This pilot is not safe to fly a plane! [AD0000](-15%)[-][-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]Very dangerous piloting! The plane was at a low altitude constantly! [AD0000](-15%)[-][-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]Constant low altitude, the pilot should fly the plane a lot higher! [AD0000](-15%)[-][-]");
				break;
			}
			TotalScore -= 0.15f;
		}

		Choice = Random.Range(1, 4);
		// Near-terrain seconds map to tiers: up to 10 costs nothing, up to 20 costs 0.10, up to 40
		// costs 0.17, and more costs 0.25.
		if(TotalDangerousNearTerrain <= 10f){
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]Enjoyable flight![-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]Took good care of keeping clear of terrain.[-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]Great piloting.[-]");
				break;
			}
		}else if(TotalDangerousNearTerrain <= 20f){
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]Pilot flew a little too close to the terrain a few times.. [AD0000](-10%)[-][-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]Pilot flew the plane pretty close to the terrain. [AD0000](-10%)[-][-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]Pilot needs to keep the plane clear of terrain. [AD0000](-10%)[-][-]");
				break;
			}
			TotalScore -= 0.10f;
		}else if(TotalDangerousNearTerrain <= 40f){
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]The pilot is not fit to fly! Almost crashed the plane several times during the flight! [AD0000](-20%)[-][-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]Dangerous pilot! Flew way too close to terrain risking a crash! [AD0000](-20%)[-][-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]Flew extremely close to the ground! [AD0000](-17%)[-][-]");
				break;
			}
			TotalScore -= 0.17f;
		}else{
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]Extremely unsafe piloting! Constantly flying us near or toward terrain throughout the flight! [AD0000](-35%)[-][-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]Very dangerous piloting! Flew extremely close to terrain and almost crashed several times! [AD0000](-35%)[-][-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]Not fit to pilot this plane, almost crashed several times! [AD0000](-25%)[-][-]");
				break;
			}
			TotalScore -= 0.25f;
		}

		// Condition tiers fall at 0.9, 0.7, 0.5 and 0.25. Only the two best tiers also depend on a
		// missed landing zone. Example: condition 0.8 with the zone missed costs 0.04.
		if(PlaneDamage >= 0.9f){
			if(DidNotLandInLandingZone){
				PassengerFeedback.Add("[000000]The landing wasn't bumpy but the pilot had to taxi the plane to the landing zone![-][AD0000](-1%)[-]");
				TotalScore -= 0.01f;
			}else{
				PassengerFeedback.Add("[000000]The pilot did a great job of landing the plane smoothly![-]");
			}
		}else if(PlaneDamage >= 0.7f){
			if(DidNotLandInLandingZone){
				PassengerFeedback.Add("[000000]The landing was a little bumpy and the pilot missed the landing zone! The pilot should be more careful not to damage the plane! [AD0000](-4%)[-][-]");
				TotalScore -= 0.04f;
			}else{
				PassengerFeedback.Add("[000000]The landing was a little bumpy, the pilot should be more careful not to damage the plane! [AD0000](-3%)[-][-]");
				TotalScore -= 0.03f;
			}
		}else if(PlaneDamage >= 0.5f){
			PassengerFeedback.Add("[000000]The plane is pretty damaged, the pilot needs to land the plane more gentle and remember to lower the landing gear.. [AD0000](-5%)[-][-]");
			TotalScore -= 0.05f;
		}else if(PlaneDamage >= 0.25f){
			PassengerFeedback.Add("[000000]The plane is in need of serious repair, the pilot was very dangerous scraping and bumped the ground a lot.. [AD0000](-8%)[-][-]");
			TotalScore -= 0.08f;
		}else{
			PassengerFeedback.Add("[000000]The pilot was insane! The plane is wrecked from their constant crashing and scraping of the plane! [AD0000](-10%)[-][-]");
			TotalScore -= 0.1f;
		}

		Choice = Random.Range(1, 4);
		// Any time left above zero counts as on time; zero or less costs 0.30.
		if(Motorcycle_Controller.Instance.timeLeft <= 0f){
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]Flight was late for arrival.. [AD0000](-30%)[-][-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]Late arrival! [AD0000](-30%)[-][-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]Arrival was later than expected.. [AD0000](-30%)[-][-]");
				break;
			}
			TotalScore -= 0.30f;
		}else{
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]Perfectly on time for arrival![-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]On time arrival![-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]Arrival time was good.[-]");
				break;
			}
		}

		Choice = Random.Range(1, 4);
		// Costs 0.1 if the gear was never raised at any point in the flight.
		if(!DidRaiseLandingGear){
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]Didn't raise the landing gear after takeoff! [AD0000](-10%)[-][-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]The pilot didn't raise the landing gear during the flight! [AD0000](-10%)[-][-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]The pilot forgot to raise the landing gear once they were in the air! [AD0000](-10%)[-][-]");
				break;
			}
			TotalScore -= 0.1f;
		}else{
			switch(Choice){
			case 1:
				PassengerFeedback.Add("[000000]Landing gear was raised appropriately during flight.[-]");
				break;
			case 2:
				PassengerFeedback.Add("[000000]The pilot raised the landing gear during flight correctly.[-]");
				break;
			case 3:
				PassengerFeedback.Add("[000000]The pilot remembered to raise the landing gear![-]");
				break;
			}
		}

		// Hands the feedback list and score to FlightReview, then resets, so the next flight is
		// measured from zero and a second call reports fresh values.
		FlightReview.Instance.UpdateValues(PassengerFeedback, TotalScore);
		ResetAllValues();
	}
}
