using UnityEngine;

/// <summary>
/// The player's finger on a tissue or toy figure: held from the touch to the release, and while dragged
/// the body follows the finger up and down, keeping its x and z.
/// </summary>
public class DraggingScript : MonoBehaviour
{
    public bool FingerHeldDown;
    private float offsetY;

    void OnMouseDown()
    {
        FingerHeldDown = true;
        offsetY = transform.position.y - FingerWorldPoint().y;
    }

    void OnMouseDrag()
    {
        transform.position = new Vector3(transform.position.x, FingerWorldPoint().y + offsetY, transform.position.z);
    }

    void OnMouseUp()
    {
        FingerHeldDown = false;
    }

    Vector3 FingerWorldPoint()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
