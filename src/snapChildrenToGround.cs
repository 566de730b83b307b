/*
 * On Start, moves each direct child onto the first collider hit by a ray cast straight down from
 * it. Children with nothing below stay where they are.
 */
using UnityEngine;

public class snapChildrenToGround : MonoBehaviour
{
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++) {
            GameObject g = transform.GetChild(i).gameObject;
            RaycastHit hit;
            if (Physics.Raycast(g.transform.position, Vector3.down, out hit, Mathf.Infinity)) {
                g.transform.position = hit.point;
            }
        }
    }
}
