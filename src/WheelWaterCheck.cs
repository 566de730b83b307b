/*
 * Crashes the car through BodyTrigger when this trigger touches a collider on the Water layer.
 */
using UnityEngine;

public class WheelWaterCheck : MonoBehaviour
{
	void OnTriggerEnter(Collider Obj)
	{
		if (Obj.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
        	//Instantly crash this car
			BodyTrigger.self.doCrash(Obj.gameObject);
        }
	}
}
