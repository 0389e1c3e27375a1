using UnityEngine;

/// <summary>
/// Also runs in the editor, so the object keeps snapping above its target while a scene is laid
/// out; target must be assigned.
/// </summary>
[ExecuteInEditMode]
public class PositionDirectlyAbove : MonoBehaviour
{
	public Transform target;
	public float distAbove = 10f;

	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(target.position.x, target.position.y + distAbove, target.position.z);
	}
}
