/*
 * Every frame, including in the editor, points this projector's PositionDirectlyAbove and
 * DrawTargetObject components at dropShadowTarget's transform so the shadow follows that object.
 * The required components exist before Start caches them.
 */
using UnityEngine;
using DynamicShadowProjector;
[RequireComponent(typeof(Projector))]
[RequireComponent(typeof(PositionDirectlyAbove))]
[RequireComponent(typeof(ShadowTextureRenderer))]
[RequireComponent(typeof(DrawTargetObject))]
[ExecuteInEditMode]
public class AddDropShadow : MonoBehaviour
{
    public GameObject dropShadowTarget;
    PositionDirectlyAbove pda;
    DrawTargetObject dto;
    // Start is called before the first frame update
    void Start()
    {
        pda = GetComponent<PositionDirectlyAbove>();
        dto = GetComponent<DrawTargetObject>();
    }

    // Update is called once per frame
    void Update()
    {
        // With no target assigned, both components keep whatever target they already had.
        if(dropShadowTarget != null)
        {
            pda.target = dropShadowTarget.transform;
            dto.target = dropShadowTarget.transform;
        }
    }
}
