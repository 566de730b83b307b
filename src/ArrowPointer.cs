/*
 * Rotates an arrow toward the goal position, with the vehicle body's pitch and yaw taken out.
 * After TriggerMalfunction it alternates between that tracking and random spinning, and swaps to a
 * red material while spinning.
 */
using UnityEngine;

public class ArrowPointer : MonoBehaviour {

	public static ArrowPointer Instance;

	public Renderer ArrowRenderer;
	public Material GreenArrowMat;
	public Material RedArrowMat;

	/// <summary>
	/// These timers drive the cycle: two seconds of normal tracking, then five seconds of
	/// malfunction.
	/// </summary>
	private float LastMalfunction = 0f;
	private float LastNoMalfunction = 0f;

	//Arrows always point at the target but when the arrow gets hit it starts rotating oddly.
	public bool Malfunction {get; private set;}
	public bool InMalfunction {get; private set;}

	void Awake(){
		Instance = this;
	}

	// Update is called once per frame
	void Update () {

		// Nothing in this class clears Malfunction, so once it is triggered the cycle repeats for
		// as long as the object lives.
		if(Malfunction){
			//Malfunction false
			if(!InMalfunction){

				LastMalfunction += Time.deltaTime;
				if(LastMalfunction >= 2f){
					InMalfunction = true;
					LastMalfunction = 0f;
					ArrowRenderer.material = RedArrowMat;
				}
			}else{
				//Malfunction true
				LastNoMalfunction += Time.deltaTime;
				if(LastNoMalfunction >= 5f){
					InMalfunction = false;
					LastNoMalfunction = 0f;
					ArrowRenderer.material = GreenArrowMat;
				}
			}
		}

		if(!InMalfunction){
			Quaternion QTarget = Quaternion.LookRotation((Persistent.self.goalPosition - Motorcycle_Controller.Instance.body.transform.position).normalized);
			Quaternion QPlaneRot = Quaternion.Euler(new Vector3(Motorcycle_Controller.Instance.body.transform.rotation.eulerAngles.x,  Motorcycle_Controller.Instance.body.transform.rotation.eulerAngles.y,0));

			// The inverse of the body's pitch and yaw is applied to the look rotation. A Slerp
			// factor of twice the frame time eases the arrow toward the result instead of snapping
			// it there.
			transform.rotation = Quaternion.Slerp(transform.rotation, QTarget * (Quaternion.Inverse(QPlaneRot)),Time.deltaTime * 2);
		}else{
			transform.Rotate(new Vector3(Random.Range(-5f,5f), Random.Range(-5f,5f), Random.Range(-5f,5f)));
		}
	}

	public void TriggerMalfunction(){
		Malfunction = true;
	}
}
