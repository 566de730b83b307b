using UnityEngine;

public class snapChildrenToGround : MonoBehaviour
{
    /// <summary>
    /// Moves each direct child straight down onto the first collider below its pivot. Children with
    /// nothing below them stay where they are.
    /// </summary>
    void Start()
    {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++) {
            GameObject g = transform.GetChild(i).gameObject;
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(g.transform.position, Vector3.down, out hit, Mathf.Infinity)) {
                g.transform.position = hit.point;
            }
        }
    }
}
