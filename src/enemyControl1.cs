/*
 * Same behaviour as enemyControl but with a slower speed range: random tilt, a per-step ease
 * toward GM.enemyFlightTarget, and destruction with an explosion when it touches a
 * particleExplode01 clone or the second named object.
 */
using UnityEngine;

public class enemyControl1 : MonoBehaviour
{
    public int enemyTraj;

    public float option01, option02, speed;

    float speedVariance;

    public int rando;

    public Transform explodeObj;

    // Start is called before the first frame update
    void Start()
    {
        // Tilt is -30..29 degrees, since the integer max is excluded.
        rando = Random.Range(-30, 30);
        GetComponent<Transform>().eulerAngles = new Vector3(0, 0, rando);
        // Range 0.01..0.1; at a 0.02 step this closes only 0.02% to 0.2% of the gap per step, so
        // these drift in slowly.
        speedVariance = Random.Range(0.01f, 0.1f);

        

        FindObjectOfType<AudioManager>().Play("aliennoise");

        // Integer range, so enemyTraj is 1 or 2.
        enemyTraj = Random.Range(1, 3);

    }

    // Update is called once per frame
    void Update()
    {

    }


    void FixedUpdate()
    {
        transform.position = Vector2.Lerp(transform.position, GM.enemyFlightTarget, speedVariance * Time.deltaTime);

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "particleExplode01(Clone)")
        {
            FindObjectOfType<AudioManager>().Play("alienexplode");
            Destroy(gameObject);
            Instantiate(explodeObj, transform.position, explodeObj.rotation);
        }

        if (collision.gameObject.name == "godzilla")
        {
            FindObjectOfType<AudioManager>().Play("alienexplode");
            FindObjectOfType<AudioManager>().Play("gzscream");
            Destroy(gameObject);
            // Runs after Destroy in the same call; the object is removed only at frame end, so its
            // position is still readable.
            Instantiate(explodeObj, transform.position, explodeObj.rotation);
        }



    }




}
