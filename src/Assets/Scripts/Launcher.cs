/*
 * Holds the player's flight and grab state. LaunchSlider calls Launch to set the body's velocity
 * and hide the slider, and Grabber calls Grab when a hand touches layer 10 with Grab held. Each
 * frame, CheckForGround shows the slider again and clears launching once the body stops or both
 * hands are grabbing. Ungrab frees every Grabber on launch, and also three seconds after a grab
 * unless both hands are grabbing by then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Launcher : MonoBehaviour
{
    [SerializeField] float powerMultiplier = 10;
    [SerializeField] private LaunchSlider launchSlider;
    [SerializeField] private Grabber hand;
    [SerializeField] private Grabber hand1;
    public bool launching;
    public bool grabbing;
    private Grabber grabHand;

    void Start()
    {

    }

    void Update()
    {
        Rotate();
        CheckForGround();
    }

    public void Grab(GameObject hand)
    {
        Debug.Log("Succesfully grabbing");
        // Pins the hand where it touched; grabHand keeps it as the pivot for RotateAround.
        hand.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
        grabHand = hand.GetComponent<Grabber>();
        grabbing = true;
        grabHand.grabbing = true;
        StartCoroutine(GrabTimer());
    }

    IEnumerator GrabTimer()
    {
        yield return new WaitForSeconds(3);
        if (!hand.grabbing || !hand1.grabbing)
        {
            Ungrab();
        }
    }

    void Rotate()
    {
        if (launching == true && grabbing == false)
        {
            if(Input.GetAxis("Horizontal") > 0)
            {
                // Turns at 180 degrees per second scaled by frame time, and a positive input turns
                // clockwise, as in LaunchSlider.
                transform.Rotate(0,0, -180 * Time.deltaTime);
            }
            else if(Input.GetAxis("Horizontal") < 0)
            {
                transform.Rotate(0, 0, 180 * Time.deltaTime);
            }
        }
        else
        {
            if(launching == true && grabbing == true)
            {
                if(hand.collidingWithWall == false || hand1.collidingWithWall == false)
                {
                    if (Input.GetAxis("Horizontal") > 0)
                    {
                        // Swings the body one degree per frame around the held hand while at least
                        // one hand is off the wall.
                        transform.RotateAround(grabHand.transform.position, Vector3.forward, 1);
                    }
                    else if(Input.GetAxis("Horizontal") < 0)
                    {
                        transform.RotateAround(grabHand.transform.position, Vector3.forward, -1);
                    }
                }
            }

            // This check runs whenever the flying branch does not, and zeroing velocity lets
            // CheckForGround show the slider.
            if(hand.collidingWithWall == true && hand1.collidingWithWall)
            {
                Grab(hand.gameObject);
                Grab(hand1.gameObject);
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
        }
    }

    void CheckForGround()
    {
        if(GetComponent<Rigidbody2D>().velocity == new Vector2(0,0))
        {
            launchSlider.gameObject.SetActive(true);
            launching = false;
        }
        else if(hand.grabbing == true && hand1.grabbing == true)
        {
            launchSlider.gameObject.SetActive(true);
            launching = false;
        }
    }

    public void Launch(float power, float rotatez)
    {
        Debug.Log(rotatez);
        // 2*Asin(z) recovers the z-axis angle, and PI/2 makes zero point up. For example, with
        // rotation 0, power 0.5 and multiplier 10, the velocity is (0, 5).
        GetComponent<Rigidbody2D>().velocity = new Vector2(power * powerMultiplier * Mathf.Cos(2 * Mathf.Asin(rotatez) + Mathf.PI / 2), power * powerMultiplier * Mathf.Sin(2 * Mathf.Asin(rotatez) + Mathf.PI / 2));
        launchSlider.gameObject.SetActive(false);
        
        Ungrab();
    }

    void Ungrab()
    {
        foreach(Grabber g in FindObjectsOfType<Grabber>())
        {
            // ~FreezeAll leaves none of the freeze bits set, so both position and rotation are
            // released.
            g.GetComponent<Rigidbody2D>().constraints = ~RigidbodyConstraints2D.FreezeAll;
            g.grabbing = false;
        }
        grabbing = false;
    }
}
