/*
 * Deactivates its own game object as soon as it awakes.
 */
using UnityEngine;

public class debugHide : MonoBehaviour
{
	void Awake()
	{
		gameObject.SetActive(false);
	}
}
