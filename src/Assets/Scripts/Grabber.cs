/*
 * Each frame, a small circle is cast from the hand against layer 10, and the result is stored in
 * collidingWithWall. While the Grab axis is positive, the Launcher is asked to grab with this
 * object, and then the hand snaps back to defaultPos.
 */
using UnityEngine;

public class Grabber : MonoBehaviour
{
    [SerializeField] private Launcher jumper;
    [SerializeField] private GameObject hand;
    [SerializeField] Vector2 defaultPos;

    private float grabRadius = .25f;
    public bool collidingWithWall;
    public bool grabbing;

    void Update()
    {
        Grab();
        resetPos();
    }

    void resetPos()
    {
        hand.transform.localPosition = defaultPos;
    }

    void Grab()
    {
        if(CheckRaycast().collider)
        {
            collidingWithWall = true;
            if(Input.GetAxis("Grab") > 0)
            {
                jumper.Grab(gameObject);
            }
        }
        else
        {
            collidingWithWall = false;
        }
    }

    RaycastHit2D CheckRaycast()
    {
        // Only bit 10 is set, so only colliders on layer 10 count; the circle travels grabRadius
        // to the right of the hand.
        int mask = 1 << 10;
        return Physics2D.CircleCast(hand.transform.position, grabRadius, Vector2.right, grabRadius, mask);
    }
}
