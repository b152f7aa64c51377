/*
 * Eases a spawned drone toward the drone target GM published at spawn time, and reacts to triggers
 * by object name: reaching the target removes it, a particleExplode01 clone swaps in broken-drone
 * children, and a second named object destroys it with an explosion. Each drone is also scheduled
 * for removal 20 seconds after it starts.
 */
using UnityEngine;

public class droneScript : MonoBehaviour
{
    
        public int enemyTraj;

        public float option01, option02, speed;

        float speedVariance;

        public int rando;
        public Transform explodeObj;

        public Transform droneFlightTarget;

        public Vector2 droneFlightTargetCoords;

        public GameObject drBroke, drWhole, drPart, drGoo, drGooTrigger;



        // Start is called before the first frame update
        void Start()
        {
            // Integer Random.Range excludes the max, so the tilt is -10..9 degrees.
            rando = Random.Range(-10, 10);
            GetComponent<Transform>().eulerAngles = new Vector3(0, 0, rando);
            speedVariance = Random.Range(0.07f, 0.15f);

            // Copied once, so the drone keeps heading to where the marker was when it spawned.
            droneFlightTargetCoords = GM.droneTarget;
            
            Destroy(gameObject, 20);
        }

        void FixedUpdate()
        {        

            // Closes speedVariance × deltaTime of the remaining gap per step, e.g. 0.1 × 0.02 =
            // 0.2%, so it slows near the target.
            transform.position = Vector2.Lerp(transform.position, droneFlightTargetCoords, speedVariance * Time.deltaTime);

        }

        private void OnTriggerEnter2D(Collider2D collision)
        {

            if (collision.gameObject.name == "droneTarget")
            {
                Destroy(gameObject);
            }

            if (collision.gameObject.name == "particleExplode01(Clone)")
            {
                FindObjectOfType<AudioManager>().Play("alienexplode");

                drPart.SetActive(true);
                drGoo.SetActive(true);
                drGooTrigger.SetActive(true);

                // Only the intact child is destroyed; the drone itself stays and keeps moving
                // until another trigger or the 20-second timer removes it.
                Destroy(drWhole);
            
        }

            if (collision.gameObject.name == "godzilla")
            {
                FindObjectOfType<AudioManager>().Play("alienexplode");
                FindObjectOfType<AudioManager>().Play("gzscream");
                Destroy(gameObject);
                // Destroy takes effect at the end of the frame, so transform.position is still
                // valid here.
                Instantiate(explodeObj, transform.position, explodeObj.rotation);
            }



    }

}
