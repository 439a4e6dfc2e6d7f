using UnityEngine;

public class ExplosionTermination : MonoBehaviour
{
    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        // Lifetime equals the length of layer 0's current state at Start.
        Destroy(gameObject, anim.GetCurrentAnimatorStateInfo(0).length);
    }
}
