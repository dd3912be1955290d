using UnityEngine;

public class GoToMouseOnDrag : MonoBehaviour
{
    [SerializeField] GameObject dragPoint;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnMouseDrag()
    {
        // The Vector2 cast drops the camera's z, so the dragged object lands at z = 0.
        transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
