/*
 * Pins a shadow sprite to a fixed ground height while it follows its parent enemy horizontally.
 */
using UnityEngine;

public class ShadowEnemy : MonoBehaviour
{
    public SpriteRenderer spr;
    Transform parent;
    // Use this for initialization
    void Start()
    {
        parent = transform.parent;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        transform.position = new Vector3(transform.position.x, -2.9f, 0);
        if (parent != null)
        {
            float dt = parent.position.y - -2.4f;
            // Alpha fades with the parent's height: at y = -2.4 it is 150, at y = -0.4 it is 70,
            // and from about y = 1.35 up it is 0.
            int alpha = Mathf.Max(0, (int)(150f - dt * 40));
            spr.color = new Color32(255, 255, 255, (byte)alpha);
        }
    }
}
