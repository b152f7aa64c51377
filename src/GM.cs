/*
 * Runs the level from one component: it moves through phases (intro, main, faster, boss), clearing
 * the previous phase flag and calling the matching spawn routine every frame, and counts spawns in
 * winCrate until a crate appears. Each Update turns the mouse into a world aim point and copies
 * marker positions into static fields that spawned enemies and drones read. Firing puts a missile
 * at the launcher and a lock-on marker at the aim point, then blocks the rest of Update for a
 * reload unless rapid fire is on. Rapid fire lasts as long as the red overlay takes to fade in and
 * back out. Radio lines play once per phase through coroutines guarded by the isCom flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GM : MonoBehaviour
{
    public Vector2 hotSpot = Vector2.zero;

    public GameObject audioToKill;
    public Vector2 mousePosition;
    /// <summary>
    /// Static so other scripts can read them without a reference to GM; Update overwrites them
    /// every frame, and objPosition is also where fireWeapon and rapidBullets drop the lock-on
    /// marker.
    /// </summary>
    public static Vector2 objPosition;
    public static Vector2 targetPosition;
    public static Vector2 enemyFlightTarget;
    public static Vector2 missleLauncherCoords;
    public static Vector2 crateDeliveryTargetCoords;

    public static Vector2 droneTarget;

    /// <summary>
    /// During rapid fire, currentAlpha moves from startAlpha to maxAlpha and back; alphaUpduration
    /// and alphaDownduration set roughly how many seconds each half of that fade takes (see
    /// LerpAlphaUp).
    /// </summary>
    public float currentAlpha;
    public float startAlpha;
    public float maxAlpha = 0.3f;
    public float alphaUpduration = 0.7f;
    public float alphaDownduration = 10f;
    /// <summary>
    /// Fully transparent red; Start puts it on the overlay material and caches it in Colour, and
    /// every later fade reuses that RGB and changes only alpha.
    /// </summary>
    private Color MinForceColour = new Color(1f, 0f, 0f, 0f);
    private Color Colour;
    private ToggleMute thingA;

    public Texture2D defaultTexture;
    public CursorMode curMode;



    public KeyCode fireMissile;
    public GameObject redOverlay;
    public SpriteRenderer redOverlaySR;
    public int spawnChoice;

    public int spawnCrateChoice;

    /// <summary>
    /// winCrate counts spawned enemies and drones; when it reaches winNum, crateSpawn drops a crate
    /// and picks a new target from 10..19.
    /// </summary>
    public int winCrate;
    public int winNum;

    /// <summary>
    /// While true, Update returns early after advancing loadingTimer, so no input, fade step or
    /// rapid-fire request is handled until reloadSpeed seconds pass.
    /// </summary>
    public bool loadingWeapon;
    /// <summary>
    /// Static, so other scripts can request rapid fire by setting turnOnRapid; Update turns that
    /// request into rapidFire.
    /// </summary>
    public static bool rapidFire, turnOnRapid;
    public bool testt, lerpUpSuccess;

    
    public float loadingTimer, reloadSpeed;

    /// <summary>
    /// Each later phase clears the one before it in Update, but this class never sets introFight,
    /// beginFight or bossFight to true itself.
    /// </summary>
    public bool beginFight, introFight, fasterFight, bossFight, bossFightTakeItUpANotch, bossWaitCoDone;

    public bool isCom1done, isCom2done, isCom3done;

    public Transform lockOnTarget, enemyObj, droneObj, enemyObj2, crateObj, enemyPath, spawnCenter, droneSpawnSpot, spawnCenter2, spawnCenter3, missleObj, missleLauncherLoc, crateDeliveryTargetMarker;

    public Transform droneTargetMarker;

    

    /// <summary>
    /// spawnTimer is shared by all three enemy spawn routines and reset by crateSpawn;
    /// spawnTimerDrone is separate, so drones and faster enemies keep their own clocks in the boss
    /// phase.
    /// </summary>
    public float spawnTimer, spawnTimerDrone, spawnPos, spawnPos2, spawnPosD, spawnPosD2;

    public float mouseOffsetX, mouseOffsetY;

    public float rapidFireColor;

    ToggleMute muteToggle;

    bool enterRapidCo;





    // Start is called before the first frame update
    void Start()
    {
    
        Cursor.SetCursor(defaultTexture, hotSpot, curMode);

        loadingWeapon = false;
        rapidFire = false;
        rapidFireColor = 0.4f;

        // Material starts transparent and Colour keeps that value, so the fades below change only
        // alpha.
        redOverlaySR.material.color = MinForceColour;
        Colour = redOverlaySR.material.color;

        muteToggle = FindObjectOfType<ToggleMute>();
        // Flips the mute of the found object's AudioSource once at start; two calls would restore
        // it.
        muteToggle.ToggleMuteOn();
        

        // Sets the renderer's own tint, which is separate from the material colour that the fades
        // change.
        redOverlaySR.color = new Color(1f, 0f, 0f, 0.3f);

        testt = true;
        lerpUpSuccess = false;

        winCrate = 0;
        // First crate comes after 10 spawns; crateSpawn draws each later target from 10..19.
        winNum = 10;

        beginFight = false;
        isCom1done = false;
        isCom2done = false;
        isCom3done = false;
        introFight = false;
        fasterFight = false;
        bossFight = false;

        bossFightTakeItUpANotch = false;
        bossWaitCoDone = false;
        
    }

    // Update is called once per frame
    void Update()
    {

        // Flag is set before the coroutine starts, so the first radio line is queued only once, on
        // the first frame.
        if (!isCom1done)
        {
            isCom1done = true;
            StartCoroutine(Com1play());
        }

        if (introFight)
        {
            introenemySpawn();
        }

        if (beginFight)
        {
            introFight = false;

            enemySpawn();
            if (!isCom2done)
            {

                isCom2done = true;
                StartCoroutine(Com2play());
            }
        }

        // fasterFight is switched back on during the boss phase after BossTakeItUpANotch ends, so
        // faster enemies then spawn alongside drones.
        if (fasterFight)
        {
            beginFight = false;

            fasterenemySpawn();

        }

        // Boss phase first spawns drones only; 8 seconds after BossTakeItUpANotch starts, the
        // second branch below takes over.
        if (bossFight && !bossFightTakeItUpANotch)
        {
            fasterFight = false;

            droneSpawn();
            if (!isCom3done)
            {
                isCom3done = true;
                StartCoroutine(Com3play());
            }

            if (!bossWaitCoDone)
            {
                StartCoroutine(BossTakeItUpANotch());
            }
        }

        // Setting fasterFight here takes effect from the next frame, because the fasterFight check
        // runs earlier in Update.
        if (bossFight && bossFightTakeItUpANotch)
        {
            fasterFight = true;
            droneSpawn();
        }

        // crateSpawn resets winCrate, so this runs once each time the target is reached.
        if (winCrate >= winNum)
        {
            crateSpawn();

            

        }

        mousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        // The Vector2 becomes a Vector3 with z = 0 for the conversion; the offsets then shift the
        // aim point in world units.
        objPosition = Camera.main.ScreenToWorldPoint(mousePosition);
        objPosition.x += mouseOffsetX;
        objPosition.y += mouseOffsetY;

        // Copied every frame, so enemies that read enemyFlightTarget each physics step follow the
        // marker if it moves; drones copy droneTarget only once when they start.
        enemyFlightTarget = new Vector2(enemyPath.position.x, enemyPath.position.y);
        missleLauncherCoords = new Vector2(missleLauncherLoc.position.x, missleLauncherLoc.position.y);

        crateDeliveryTargetCoords = new Vector2(crateDeliveryTargetMarker.position.x, crateDeliveryTargetMarker.position.y);

        droneTarget = new Vector2(droneTargetMarker.position.x, droneTargetMarker.position.y);

        // E.g. reloadSpeed 1 at 60 fps: about 60 frames skip the rest of Update, then one more
        // frame clears the flag and also returns, so input is read again from the frame after.
        if (loadingWeapon == true)
        {
            if (loadingTimer < reloadSpeed)
            {
                loadingTimer += Time.deltaTime;
                return;
            }
            else if (loadingTimer >= reloadSpeed)
            {
                loadingWeapon = false;
                loadingTimer = 0f;
                return;
            }
        }


        // LerpAlphaDown clears rapidFire when the fade-out finishes, so the fade itself sets how
        // long rapid fire lasts.
        if (rapidFire)
        {
            if (!lerpUpSuccess)
            {
                LerpAlphaUp();

            }
            if (lerpUpSuccess)
            {
                LerpAlphaDown();
            }
        }




        // On the press frame in rapid mode, fireWeapon shoots and, since GetKey is also true that
        // frame, the block below can start rapidBullets too, launching a second missile.
        if (Input.GetKeyDown(fireMissile) || Input.GetMouseButtonDown(0))
        {

            fireWeapon();
        }

        if (Input.GetKey(fireMissile) || Input.GetMouseButton(0))
        {

            // enterRapidCo stays true for 0.4 s inside rapidBullets, so holding the button fires
            // about 2.5 shots per second.
            if (rapidFire == true && enterRapidCo == false)
            {
                StartCoroutine(rapidBullets());


            }
        }


        // Checked last, so a request made during a reload waits until loading ends.
        if (turnOnRapid == true)
        {
            turnOnRapidFire();
        }












    }


    void droneSpawn()
    {
        spawnTimerDrone += Time.deltaTime;

        // Integer Random.Range excludes the max: the threshold is redrawn every frame as 5, 6 or
        // 7, so a drone can appear as soon as the timer passes 5 s and surely does after 7 s.
        if (spawnTimerDrone > Random.Range(5, 8))
        {

            spawnPosD = Random.Range(-2, 2);
            // Random.Range(1, 2) always returns 1, so drones appear one unit above the spawn spot
            // and -2..1 units across.
            spawnPosD2 = Random.Range(1, 2);

            spawnTimerDrone = 0f;


            
            Instantiate(droneObj, new Vector2((droneSpawnSpot.position.x + spawnPosD), (droneSpawnSpot.position.y + spawnPosD2)), droneObj.rotation );
            // Drones count toward the next crate just like enemies.
            winCrate += 1;
            



        }



    }

    void enemySpawn()
    {
        // spawnChoice is 1, 2 or 3 and picks the spawn point; it is redrawn every frame, not only
        // when an enemy spawns.
        spawnChoice = Random.Range(1, 4);

        spawnTimer += Time.deltaTime;

        // Threshold is redrawn each frame as 3, 4 or 5, so a spawn comes some time after 3 s and
        // by just over 5 s.
        if (spawnTimer > Random.Range(3, 6))
        {

            if (spawnChoice == 1)
            {
                // Integer offsets: x in -3..2, y 1 or 2.
                spawnPos = Random.Range(-3, 3);
                spawnPos2 = Random.Range(1, 3);

                spawnTimer = 0f;

                Instantiate(enemyObj, new Vector2((spawnCenter.position.x + spawnPos), (spawnCenter.position.y + spawnPos2)), enemyObj.rotation);
                winCrate += 1;

            }

            if (spawnChoice == 2)
            {
                spawnPos = Random.Range(-3, 3);
                spawnPos2 = Random.Range(1, 3);

                spawnTimer = 0f;

                Instantiate(enemyObj, new Vector2((spawnCenter2.position.x + spawnPos), (spawnCenter2.position.y + spawnPos2)), enemyObj.rotation);
                winCrate += 1;
            }

            if (spawnChoice >= 3)
            {
                spawnPos = Random.Range(-3, 3);
                spawnPos2 = Random.Range(1, 3);

                spawnTimer = 0f;

                // The third spawn point takes only the vertical offset, never the horizontal one.
                Instantiate(enemyObj, new Vector2((spawnCenter3.position.x), (spawnCenter3.position.y + spawnPos2)), enemyObj.rotation);
                winCrate += 1;

            }


        }


    }

    void fasterenemySpawn()
    {
        spawnChoice = Random.Range(1, 4);

        spawnTimer += Time.deltaTime;

        // Shorter gaps (2..4 s) and a wider spread (x -4..3, y 1..3) than enemySpawn.
        if (spawnTimer > Random.Range(2, 5))
        {

            if (spawnChoice == 1)
            {
                spawnPos = Random.Range(-4, 4);
                spawnPos2 = Random.Range(1, 4);

                spawnTimer = 0f;

                Instantiate(enemyObj, new Vector2((spawnCenter.position.x + spawnPos), (spawnCenter.position.y + spawnPos2)), enemyObj.rotation);
                winCrate += 1;
            }

            if (spawnChoice == 2)
            {
                spawnPos = Random.Range(-4, 4);
                spawnPos2 = Random.Range(1, 4);

                spawnTimer = 0f;

                Instantiate(enemyObj, new Vector2((spawnCenter2.position.x + spawnPos), (spawnCenter2.position.y + spawnPos2)), enemyObj.rotation);
                winCrate += 1;
            }

            if (spawnChoice >= 3)
            {
                spawnPos = Random.Range(-4, 4);
                spawnPos2 = Random.Range(1, 4);

                spawnTimer = 0f;

                Instantiate(enemyObj, new Vector2((spawnCenter3.position.x), (spawnCenter3.position.y + spawnPos2)), enemyObj.rotation);
                winCrate += 1;
            }


        }

    }

    void introenemySpawn()
    {
        spawnChoice = Random.Range(1, 4);

        spawnTimer += Time.deltaTime;
        
        // Threshold is 4 or 5 s, and the intro spawns enemyObj2 instead of enemyObj.
        if (spawnTimer > Random.Range(4, 6))
        {

            if (spawnChoice == 1)
            {

                spawnPos = Random.Range(-3, 3);
                spawnPos2 = Random.Range(1, 3);

                spawnTimer = 0f;
                
                Instantiate(enemyObj2, new Vector2((spawnCenter.position.x + spawnPos), (spawnCenter.position.y + spawnPos2)), enemyObj2.rotation);
                winCrate += 1;
                

            }

            if (spawnChoice == 2)
            {

                spawnPos = Random.Range(-3, 3);
                spawnPos2 = Random.Range(1, 3);

                spawnTimer = 0f;
                
                Instantiate(enemyObj2, new Vector2((spawnCenter2.position.x + spawnPos), (spawnCenter2.position.y + spawnPos2)), enemyObj2.rotation);
                winCrate += 1;
                

            }

            if (spawnChoice >= 3)
            {
                spawnPos = Random.Range(-3, 3);
                spawnPos2 = Random.Range(1, 3);

                spawnTimer = 0f;
                
                Instantiate(enemyObj2, new Vector2((spawnCenter3.position.x), (spawnCenter3.position.y + spawnPos2)), enemyObj2.rotation);
                winCrate += 1;
                
            }


        }


    }


    /// <summary>
    /// Fires one shot like fireWeapon without starting a reload, then holds enterRapidCo for 0.4 s
    /// so Update cannot start another meanwhile.
    /// </summary>
    IEnumerator rapidBullets()
    {
        enterRapidCo = true;

        

        Instantiate(missleObj, missleLauncherCoords, missleObj.rotation);
        Instantiate(lockOnTarget, objPosition, lockOnTarget.rotation);
        FindObjectOfType<AudioManager>().Play("cannon");

        yield return new WaitForSeconds(0.4f);
        enterRapidCo = false;



    }


    IEnumerator Com1play()
    {
        Debug.Log("com1play");

        yield return new WaitForSeconds(2);

        FindObjectOfType<AudioManager>().Play("com1");

        Debug.Log("com1play done");
    }

    IEnumerator Com2play()
    {
        Debug.Log("com2play");

        yield return new WaitForSeconds(2);

        FindObjectOfType<AudioManager>().Play("com2");

        isCom2done = true;
        Debug.Log("com2play done");

    }

    IEnumerator Com3play()
    {
        yield return new WaitForSeconds(0.1f);

        FindObjectOfType<AudioManager>().Play("com3");

        isCom3done = true;

    }



    IEnumerator BossTakeItUpANotch()
    {
        // Set before the yield, so the flag is already true on the next Update check and this
        // coroutine starts only once.
        bossWaitCoDone = true;
        yield return new WaitForSeconds(8);

        bossFightTakeItUpANotch = true;
    }





    void fireWeapon()
    {
        // A normal shot starts the reload that Update counts down; in rapid mode this branch is
        // skipped and held fire is handled by rapidBullets.
        if (loadingWeapon == false && rapidFire == false)
        {

            Instantiate(missleObj, missleLauncherCoords, missleObj.rotation);
            Instantiate(lockOnTarget, objPosition, lockOnTarget.rotation);
            FindObjectOfType<AudioManager>().Play("cannon");
            loadingWeapon = true;
        }

        if (rapidFire == true)
        {
            // Clears any reload so rapid shots are never blocked by it.
            loadingWeapon = false;
            Instantiate(missleObj, missleLauncherCoords, missleObj.rotation);
            Instantiate(lockOnTarget, objPosition, lockOnTarget.rotation);
            FindObjectOfType<AudioManager>().Play("cannon");

        }



    }

    void crateSpawn()
    {
        // Resetting spawnTimer below also postpones the next regular enemy spawn, since that timer
        // is shared.
        winCrate = 0;
        // Integer range, so the next crate needs 10..19 more spawns.
        winNum = Random.Range(10, 20);


        spawnCrateChoice = Random.Range(1, 4);

        if (spawnCrateChoice == 1)
        {
            spawnPos = Random.Range(-3, 3);
            spawnPos2 = Random.Range(1, 3);

            spawnTimer = 0f;
            
            Instantiate(crateObj, new Vector2((spawnCenter.position.x + spawnPos), (spawnCenter.position.y + spawnPos2)), crateObj.rotation);
            

        }

        if (spawnCrateChoice == 2)
        {
            spawnPos = Random.Range(-3, 3);
            spawnPos2 = Random.Range(1, 3);

            spawnTimer = 0f;
            
            Instantiate(crateObj, new Vector2((spawnCenter2.position.x + spawnPos), (spawnCenter2.position.y + spawnPos2)), crateObj.rotation);
            

        }

        if (spawnCrateChoice >= 3)
        {
            spawnPos = Random.Range(-3, 3);
            spawnPos2 = Random.Range(1, 3);

            spawnTimer = 0f;
            
            Instantiate(crateObj, new Vector2((spawnCenter3.position.x), (spawnCenter3.position.y + spawnPos2)), crateObj.rotation);
            

        }


    }


    void turnOnRapidFire()
    {

        // The request is cleared so it is handled once; a new request while active keeps rapidFire
        // true without restarting the fade.
        rapidFire = true;
        turnOnRapid = false;
    }


    void LerpAlphaUp()
    {
        redOverlaySR.material.color = MinForceColour;

        // Once alpha passes maxAlpha it is clamped and lerpUpSuccess turns the fade around.
        if (currentAlpha >= maxAlpha)
        {

            currentAlpha = maxAlpha;
            redOverlaySR.material.color = new Color(Colour.r, Colour.g, Colour.b, currentAlpha);
            lerpUpSuccess = true;

        }
        else if (currentAlpha < maxAlpha)
        {
            // Each frame adds Lerp(startAlpha, maxAlpha, dt / alphaUpduration); with startAlpha 0,
            // maxAlpha 0.3, dt 0.02 and 0.7 s that is 0.3 × 0.0286 ≈ 0.0086, reaching 0.3 in about
            // 35 frames ≈ 0.7 s.
            currentAlpha += Mathf.Lerp(startAlpha, maxAlpha, Time.deltaTime / alphaUpduration);
            redOverlaySR.material.color = new Color(Colour.r, Colour.g, Colour.b, currentAlpha);
        }


    }

    void LerpAlphaDown()
    {
        if (currentAlpha <= startAlpha)
        {
            // Reaching startAlpha ends rapid fire and resets lerpUpSuccess so the next activation
            // fades in again.
            FindObjectOfType<AudioManager>().Play("norapid");
            currentAlpha = startAlpha;
            redOverlaySR.material.color = new Color(Colour.r, Colour.g, Colour.b, currentAlpha);
            rapidFire = false;

            lerpUpSuccess = false;

        }
        else if (currentAlpha > startAlpha)
        {
            // Same step formula with alphaDownduration: with the numbers above and 10 s, 0.3 ×
            // 0.002 = 0.0006 per frame, about 500 frames ≈ 10 s back to 0.
            currentAlpha -= Mathf.Lerp(startAlpha, maxAlpha, Time.deltaTime / alphaDownduration);
            redOverlaySR.material.color = new Color(Colour.r, Colour.g, Colour.b, currentAlpha);
        }


    }


    /// <summary>
    /// Only waits 7 seconds; it changes no state.
    /// </summary>
    IEnumerator waitingStuff()
    {
        yield return new WaitForSeconds(7);

    }


}
