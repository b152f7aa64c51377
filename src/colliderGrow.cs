using UnityEngine;

public class colliderGrow : MonoBehaviour
{
    CircleCollider2D myCollider;


    // Start is called before the first frame update
    void Start()
    {
        myCollider = GetComponent<CircleCollider2D>();
        myCollider.radius = 0f;
    }

    void FixedUpdate()
    {
        // At 0.01 per physics step, the radius reaches 0.6 after about 60 steps.
        if (myCollider.radius < 0.6)
        {
            myCollider.radius += 0.01f;
        }
        
    }
}
