/*
 * Debug helper that draws a solid sphere of the set radius and colour at the object's position in
 * the Scene view and logs each collider entering, staying in or leaving its trigger.
 */
using UnityEngine;

public class GizmoPoint : MonoBehaviour
{
    public float radius = 10f;
    public Color color = Color.yellow;

    private void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawSphere(transform.position, radius);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name + " enter to " + name);
    }

    private void OnTriggerStay(Collider other)
    {
              Debug.Log(other.name + " stay in " + name);   
    }

    private void OnTriggerExit(Collider other)
    {
        Debug.Log(other.name + " exit from " + name);
    }
}
