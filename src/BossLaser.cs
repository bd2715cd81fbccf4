/*
 * Aims a beam at endPoint each frame and shortens it to the first collider hit on the masked
 * layers.
 */
using UnityEngine;

public class BossLaser : MonoBehaviour
{
    public F3DBeam laser;
    public Transform endPoint;
    public LayerMask mask;
	void Start ()
    {
	
	}

    void OnEnable()
    {
        float angle = GetAngle(transform.position, endPoint.position);
        // Atan2 measures from the x axis while the beam runs along transform.up, hence the -90: an
        // endPoint straight to the right gives 0, a z-rotation of -90 and up pointing right.
        transform.rotation = Quaternion.Euler(0, 0, angle - 90);
    }
    void Update ()
    {
        float angle = GetAngle(transform.position, endPoint.position);
        transform.rotation = Quaternion.Euler(0, 0, angle - 90);
        // Casts up to 100 units; when nothing is hit, MaxBeamLength keeps its previous value.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, 100, mask);
        if (hit.collider != null)
        {
            laser.MaxBeamLength = Vector2.Distance(transform.position, hit.point);
        }
    }

    public float GetAngle(Vector2 a, Vector2 b)
    {
        Vector3 dir = b - a;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        return angle;
    }
}
