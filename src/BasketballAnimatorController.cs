using UnityEngine;

public class BasketballAnimatorController : MonoBehaviour
{
    Animator anim;

    float normTime;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Replays Fill each frame at the stored time, holding the bucket pose at the current fill
        // level.
        anim.Play("Fill", 0, normTime);
    }

    public void SetBucketFill(float normalizedTime) => normTime = normalizedTime;
}
