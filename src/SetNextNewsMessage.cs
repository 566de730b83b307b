/*
 * Drives a scrolling news ticker. It sets the label text, then sizes a position tween so the text
 * slides from one side to the other at a steady speed. On enable it shows a story for the current
 * level. Each call to OnTweenComplete picks a random filler story and restarts the scroll from the
 * beginning, so the ticker keeps cycling as long as that method is called at the end of each pass.
 */
using UnityEngine;

public class SetNextNewsMessage : MonoBehaviour 
{
	public UILabel SelfLabel;
	public TweenPosition SelfTween;
	/// <summary>
	/// When false, no story is chosen and the label is set to an empty string.
	/// </summary>
	public bool LevelIntro = true;
	
	public bool ForceUpper = true;

	private void OnEnable()
	{
		// Passing true makes the first message the one tied to the current level.
		SetNewsStory(true);
	}
	
	public void OnTweenComplete()
	{
		SetNewsStory(false);
		
		// Resetting before PlayForward restarts the scroll from the newly set start position
		// instead of leaving the tween at its end.
		SelfTween.ResetToBeginning();
		SelfTween.PlayForward();
	}
	
	/// <summary>
	/// RealNews selects the level-specific story; false picks one of the random filler stories.
	/// </summary>
	void SetNewsStory(bool RealNews) {
		string StoryMessage = string.Empty;
		
		if(LevelIntro) {
			if(RealNews) {
				// Level IDs 1 to 20 each have their own story; any other ID gets the default text.
				switch(Menu_LevelSelect_NGUI.Instance.currentLevelID) {
				case 1:
					StoryMessage = "New pilot arrives at Sunny Dale Airport ready for training!";
					break;
				case 2:
					StoryMessage = "Cessna pilot still needs more training before they're ready for a solo flight!";
					break;
				case 3:
					StoryMessage = "Tonight's forecast will be light showers! Pilots remember to switch you panel lights on!";
					break;
				case 4:
					StoryMessage = "New pilot's first passenger flight!";
					break;
				case 5:
					StoryMessage = "We have readings of a storm coming very soon with thunder, wind and heavy showers!";
					break;
				case 6:
					StoryMessage = "Warning our reports show that this storm is only going to get worse!";
					break;
				case 7:
					StoryMessage = "Extreme weather alert! All planes are not safe for flight until the storm has ended!";
					break;
				case 8:
					StoryMessage = "Storm alert! Do not leave you homes during the storm, all planes must be kept grounded!";
					break;
				case 9:
					StoryMessage = "The storm has finally ended, airports are reporting that flights are going to continue as scheduled.";
					break;
				case 10:
					StoryMessage = "The sunny weather continues!";
					break;
				case 11:
					StoryMessage = "The new Cessna pilot has been doing great! Tons of passengers praising the quick and easy flights!";
					break;
				case 12:
					StoryMessage = "We've had reports of a large commercial plane dropping unknown objects from its cargo, we'll learn more soon!";
					break;
				case 13:
					StoryMessage = "A pilot has dropped passenger luggage into the ocean! The cessna pilot has been asked to help collect the items!";
					break;
				case 14:
					StoryMessage = "All dropped passenger luggage has been recovered successfully!";
					break;
				case 15:
					StoryMessage = "Reports from Long Island airport have reported that they are out of plane fuel! Incoming flights may be stranded!";
					break;
				case 16:
					StoryMessage = "Tonight's forecast is medium showers, nothing too heavy that will affect planes much!";
					break;
				case 17:
					StoryMessage = "The sky was ablaze last night as a Cessna caught fire mid-flight. Centity Airport stated that the plane overheated!";
					break;
				case 18:
					StoryMessage = "Slight rain this afternoon which isn't much to worry about but over the next few days the weather is going to get wose!";
					break;
				case 19:
					StoryMessage = "Thunder, strong winds and heavy rain is expected tomorrow!";
					break;
				case 20:
					StoryMessage = "Warning! Weather reports show heavy rain and thunder!";
					break;
				default:
					StoryMessage = "No news today..";
					break;
				}
			} else {
				// The integer overload of Random.Range excludes the upper bound, so RandomNum runs
				// from 0 to 9, one value per numbered case below.
				int RandomNum = Random.Range(0, 10);
				switch(RandomNum) {
				case 0:
					StoryMessage = "New pilot school open near SeaCove Airstrip!";
					break;
				case 1:
					StoryMessage = "More pilots hired after complaints of not enough transport between islands!";
					break;
				case 2:
					// The crash count falls into bands: 0 or less, 1-5, 6-15, 16-30, 31-50,
					// 51-100, and above 100. For example, 12 crashes gives the "instructors aren't
					// happy" line with the count inserted.
					if(Persistent.self.TotalCrashes <= 0) {
						StoryMessage = "Plane instructors new Cessna pilot is doing great with no planes damaged yet!";
					} else if(Persistent.self.TotalCrashes <= 5) {
						StoryMessage = "Local Cessna pilot has destroyed " + Persistent.self.TotalCrashes + " planes!";
					} else if(Persistent.self.TotalCrashes <= 15) {
						StoryMessage = "Plane instructors aren't happy as new Cessna pilot destroys " + Persistent.self.TotalCrashes + " planes!";
					} else if(Persistent.self.TotalCrashes <= 30) {
						StoryMessage = "Cessna pilot's flight history isn't looking great.. with " + Persistent.self.TotalCrashes + " planes destroyed!";
					} else if(Persistent.self.TotalCrashes <= 50) {
						StoryMessage = "A total of " + Persistent.self.TotalCrashes + " planes have been destroyed by the local Cessna pilot!";
					} else if(Persistent.self.TotalCrashes <= 100) {
						StoryMessage = "Disaster as local Cessna pilot as destroyed a total of " + Persistent.self.TotalCrashes + " planes!";
					} else {
						StoryMessage = "Plane instructors may go out of business after local Cessna pilot destroys " + Persistent.self.TotalCrashes + " of their planes!";
					}
					break;
				case 3:
					StoryMessage = "SeaGrove Terminal 3 expansion delayed, works expected to continue into late 2018";
					break;
				case 4:
					StoryMessage = "Farmer caught smuggling chickens onto flight X2121";
					break;
				case 5:
					StoryMessage = "Arrowpoint airline announces investment in new fleet of 747's, company president Tony Clark claims it's the beginning of a newer, greener age of airliners.";
					break;
				case 6:
					StoryMessage = "Investigations continue into the downed flight X1647, crash investigators not suspecting foul play.";
					break;
				case 7:
					StoryMessage = "Air traffic grounded in Centity Airport while police investigate a possible fuel leak on internatial runway 4.";
					break;
				case 8:
					StoryMessage = "Scientists create a new virtual plane simulator capable of unseen realism!";
					break;
				case 9:
					StoryMessage = "Baggage crisis as Redpoint Airport accused of losing the baggage of over 200 customers";
					break;
				default:
					StoryMessage = "No news today..";
					break;
				}
			}
		}
		
		// The text is set before its printed width is read below, so the tween is sized for this
		// message.
		SelfLabel.text = ForceUpper ? StoryMessage.ToUpper() :
			StoryMessage;
		// Moving from +width to -width shifts the label by twice its printed width, at a fixed y
		// of -2.
		SelfTween.from = new Vector3(SelfLabel.printedSize.x,-2, 0);
		SelfTween.to = new Vector3(-SelfLabel.printedSize.x,-2, 0);
		// Duration grows with width, so speed stays at 2*width / (20*width/1300) = 130 units per
		// second. A 650-wide message therefore scrolls for 10 seconds.
		SelfTween.duration = 20f * (SelfLabel.printedSize.x/1300f);
	}
}
