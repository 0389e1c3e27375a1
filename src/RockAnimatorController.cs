using UnityEngine;

public class RockAnimatorController : MonoBehaviour
{

    private Animator anim;
    float normTime;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Holds the Fill clip at the stored normalized time every frame, so the bucket shows its
        // fill level instead of playing the clip.
        anim.Play("Fill", 0, normTime);
    }

    public void SetBucketFill(float normalizedTime)
    {
        normTime = normalizedTime;
    }
}
