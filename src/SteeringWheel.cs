using UnityEngine;

/// <summary>
/// A wheel of the simulator controls. A touch that starts on it turns it by its horizontal drag
/// (one degree a pixel, up to maxAngle); released, it turns back to 0. Each frame it aims the gun:
/// upDown wheels pitch it, the others turn it.
/// </summary>
public class SteeringWheel : MonoBehaviour
{
    public bool upDown;
    [SerializeField]
    private float maxAngle = 90f;
    [SerializeField]
    private float returnSpeed = 360f;
    private float angle;
    private int fingerId = -1;
    private float startX;
    private RectTransform rect;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    /// <summary>
    /// The wheel's turn from -1 to 1.
    /// </summary>
    public float GetClampedValue()
    {
        return angle / maxAngle;
    }

    void Update()
    {
        bool held = false;
        foreach (Touch t in Input.touches)
        {
            if (fingerId < 0 && t.phase == TouchPhase.Began && OnWheel(t.position))
            {
                fingerId = t.fingerId;
                startX = t.position.x;
            }
            if (t.fingerId != fingerId)
                continue;
            if (t.phase == TouchPhase.Ended)
                break;
            held = true;
            angle = Mathf.Clamp(t.position.x - startX, -maxAngle, maxAngle);
        }
        // A wheel at rest leaves the aim alone, so other aim input (MoveGunSide/MoveGunUp calls) holds.
        bool turned = held || angle != 0;
        if (!held)
        {
            fingerId = -1;
            angle = Mathf.MoveTowards(angle, 0, returnSpeed * Time.deltaTime);
        }
        rect.localEulerAngles = new Vector3(0, 0, -angle);
        if (Player_Controller.init == null || !turned)
            return;
        if (upDown)
            Player_Controller.init.MoveGunUp(GetClampedValue());
        else
            Player_Controller.init.MoveGunSide(GetClampedValue());
    }

    bool OnWheel(Vector2 _pos)
    {
        Vector2 half = rect.sizeDelta / 2;
        return Mathf.Abs(_pos.x - rect.position.x) <= half.x && Mathf.Abs(_pos.y - rect.position.y) <= half.y;
    }
}
