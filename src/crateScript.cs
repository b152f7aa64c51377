using UnityEngine;

public class crateScript : MonoBehaviour
{
    public float speed;


    void FixedUpdate()
    {
        // The target is read from GM on every step, like the enemies' target; the Lerp slows the
        // crate as it closes in.
        transform.position = Vector2.Lerp(transform.position, GM.crateDeliveryTargetCoords, speed * Time.deltaTime);

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A blast on the crate requests rapid fire from GM.
        if (collision.gameObject.name == "particleExplode01(Clone)")
        {
            GM.turnOnRapid = true;
            Destroy(gameObject);
        }
    }
}
