/*
 * Drives the aim before a launch. Each frame it turns with the Horizontal axis and sweeps the
 * Slider value back and forth between its limits as the launch power. When Fire1 reads exactly 1,
 * it passes that value and its rotation to the player's Launcher.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaunchSlider : MonoBehaviour
{
    [SerializeField] private GameObject player;
    private float sliderSpeed = 1;
    private bool oscillating = true;
    private bool direction = true;

    // Start is called before the first frame update
    void Start()
    {
        transform.position = player.transform.position;
        oscillating = true;
    }

    // Update is called once per frame
    void Update()
    {
        Rotate();
        Oscillate();
        Fire();
    }

    void Rotate()
    {
        // The sign is negative so a positive Horizontal input turns clockwise, up to one degree
        // per frame at full input.
        transform.Rotate(0,0,-Input.GetAxis("Horizontal"), Space.Self);
    }

    void Fire()
    {
        if(Input.GetAxis("Fire1") == 1)
        {
            Debug.Log("Launching 0");
            // rotation.z is the quaternion component, not an angle, and Launch turns it back into
            // a direction.
            player.GetComponent<Launcher>().Launch(GetComponent<Slider>().value, transform.rotation.z);
            Debug.Log("Launching 1");
            FindObjectOfType<Launcher>().launching = true;
            Debug.Log("Launching 2");
        }
    }

    void Oscillate()
    {
        Slider slider = GetComponent<Slider>();
        if(oscillating == true)
        {
            if(direction == true)
            {
                if(slider.value < slider.maxValue)
                {
                    slider.value += sliderSpeed * Time.deltaTime;
                }
                else
                {
                    Debug.Log("Switching dirrections");
                    direction = false;
                }
            }
            // This is not an else, so when direction flips to false at maxValue, the downward step
            // runs in the same frame.
            if(direction == false)
            {
                if(slider.value > slider.minValue)
                {
                    slider.value -= sliderSpeed * Time.deltaTime;
                }
                else
                {
                    direction = true;
                }
            }
        }
    }
}
