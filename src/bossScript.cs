/*
 * Bobs the object up and down around its starting height until isDead is set, then eases it toward
 * the deathPath marker.
 */
using UnityEngine;

public class bossScript : MonoBehaviour
{
    public float floatStrength = 3;
    private float originalY;

    public bool isDead;
    public Transform deathPath;

    public Vector2 deathPathCoords;


    // Start is called before the first frame update
    void Start()
    {
        originalY = this.transform.position.y;

        // Captured once, so later movement of deathPath is ignored.
        deathPathCoords = new Vector2(deathPath.position.x, deathPath.position.y);

    }

    void FixedUpdate()
    {
        if (!isDead)
        {
            // Sine of total game time keeps the object between originalY ± floatStrength, ±3 units
            // by default.
            this.transform.position = new Vector3(this.transform.position.x, originalY + (Mathf.Sin(Time.time) * floatStrength), this.transform.position.z);
        }

        if (isDead)
        {
            // Each step closes 0.09 × deltaTime of the remaining distance, e.g. 0.0018 at a 0.02
            // step, so it slows as it nears.
            this.transform.position = Vector2.Lerp(this.transform.position, deathPathCoords, 0.09f * Time.deltaTime);
        }

    }
}
