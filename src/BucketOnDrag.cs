/*
 * Lets the user drag this object with the first touch or the mouse. A press whose ray hits an
 * object with this object's name grabs it. Moves are then projected onto a plane through the
 * grabbed object that faces against the bucket's forward axis, keeping the offset from the first
 * press. GetFingerDistance measures that projected point from the excavator. Reset puts this
 * object back at its starting distance from the bucket along its current direction.
 */
using UnityEngine;

public class BucketOnDrag : MonoBehaviour
{
    GameObject grab;
    Plane objPlane;
    Vector3 offset;
    public Transform bucket;
    public Transform excavator;
    public Transform sphereTargert;
    bool outOfRange;
    float fingerDistance;
    float distance;

    public float radius = 6.5f;
    // Start is called before the first frame update
    void Start()
    {
        // Captured once at start; Reset restores this separation.
        distance = Vector3.Distance(transform.position, bucket.transform.position);
    }

    // The first touch, or the mouse when no finger is down.
    Vector3 InputPosition()
    {
        // A touch takes priority over the mouse.
        return Input.touchCount > 0 ? (Vector3)Input.touches[0].position : Input.mousePosition;
    }

    Ray GenerateMouseRay(Vector3 inputPos)
    {
        // Screen point unprojected at both clip planes; the ray runs from the near point toward
        // the far one.
        Vector3 mousePosFar = new Vector3(inputPos.x, inputPos.y, Camera.main.farClipPlane);
        Vector3 mousePosNear = new Vector3(inputPos.x, inputPos.y, Camera.main.nearClipPlane);

        Vector3 mousePosF = Camera.main.ScreenToWorldPoint(mousePosFar);
        Vector3 mousePosN = Camera.main.ScreenToWorldPoint(mousePosNear);

        return new Ray(mousePosN, mousePosF - mousePosN);
    }

    // Update is called once per frame
    void Update()
    {
        // Press is tested first; a held mouse button reaches TouchMoving even with nothing
        // grabbed, which its null check handles.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            TouchDown();
        }
        else if (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved && grab))
        {
            TouchMoving();
        }
        else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && grab))
        {
            TouchUp();
        }
    }

    public void TouchDown()
    {
        Ray mouseRay = GenerateMouseRay(InputPosition());

        RaycastHit hit;

        if (Physics.Raycast(mouseRay.origin, mouseRay.direction, out hit))
        {
            // Names are compared, not references, so any hit object with the same name becomes
            // grab.
            if (hit.transform.gameObject.name != gameObject.name)
            {
                return;
            }

            grab = hit.transform.gameObject;
            objPlane = new Plane(bucket.transform.forward * -1, grab.transform.position);

            Ray mousepos = Camera.main.ScreenPointToRay(InputPosition());

            float rayd;
            objPlane.Raycast(mousepos, out rayd);
            // The object keeps its distance from the finger: object at x=1 and finger at x=0.8
            // give offset 0.2, so moving the finger to x=2 places the object at x=2.2.
            offset = grab.transform.position - mousepos.GetPoint(rayd);
        }
    }

    public void TouchMoving()
    {
        if (grab == null) { return; }

        Ray mousepos = Camera.main.ScreenPointToRay(InputPosition());
        float rayd;
        if (objPlane.Raycast(mousepos, out rayd))
        {
            // While outOfRange is true the object holds its place even though the finger moves.
            if (!outOfRange)
            {
                grab.transform.position = mousepos.GetPoint(rayd) + offset;
            }
        }
    }

    public float GetFingerDistance()
    {
        Ray mousepos = Camera.main.ScreenPointToRay(InputPosition());
        float rayd;
        if (objPlane.Raycast(mousepos, out rayd))
        {
            // Uses the same projected point plus offset that TouchMoving would apply.
            return Vector3.Distance(mousepos.GetPoint(rayd) + offset, excavator.position); 
        }

        // 0 is returned when the finger ray does not cross the plane in front of the camera.
        return 0;
    }

    public void TouchUp()
    {
        grab = null;
    }

    public void Reset()
    {
        // Keeps the current direction but restores the length: with distance 2 and the object now
        // 5 units from the bucket, it moves to 2 units along that line.
        transform.position = (transform.position - bucket.transform.position).normalized * distance + bucket.transform.position;
    }
}
