/*
 * Drives one enemy that walks to a randomly chosen waypoint through its NavMeshAgent. Once it has
 * nearly stopped, it turns toward the object named "So" and fires raycasts at up to two per
 * second. Update looks that object up by name each frame, then runs EnemiesBehaviour. Body and
 * head shots from other code set the isDestroy flag. That flag stops all movement and firing,
 * updates the static wave counters in StartWaves and removes the object three seconds later.
 * Damage goes straight to the static health width in PlayerController.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    private bool isRunning = false;
    /// <summary>
    /// Time.time after which the enemy picks a new waypoint; next is refreshed every
    /// waypointInterval (15) seconds while standing.
    /// </summary>
    private float next = 0.01f;
    private float waypointInterval = 15.0f;

    /// <summary>
    /// Next allowed shot time; fireInterval of 0.5 gives at most two shots per second.
    /// </summary>
    private float nextFire = 0.01f;
    private float fireInterval = 0.5f;

    public float rotation = 8;
    public Transform[] target;
    public RaycastHit hit;
    /// <summary>
    /// Remaining body shots; with 2, the first body shot only plays a sound and the second kills.
    /// </summary>
    int bulletHits = 2;
    public bool isDestroy;
    public int indexes;
    public EnemyMuzzulFlash other;
    GameObject hitTarget;
    public StartUpSoundController_Script startUpSoundController;
    void Start()
    {
        isDestroy = false;
        // Random.Range with ints excludes the upper bound, so indexes is 0 to 3 and target needs
        // at least four entries.
        indexes = Random.Range(0, 4);
        startUpSoundController = (StartUpSoundController_Script)FindObjectOfType(typeof(StartUpSoundController_Script));         
    }

    void Update()
    {
        hitTarget = GameObject.Find("So");

        EnemiesBehaviour();

    }

    public void EnemyBodyShot()
    {
        if (isDestroy == false)
        {
            if (bulletHits > 0)
            {
                bulletHits = bulletHits - 1;
				startUpSoundController.SendMessage("fireButtonSound");
            }



            if (bulletHits == 0)
            {
				startUpSoundController.SendMessage("deathSound");
                gameObject.GetComponent<NavMeshAgent>().enabled = false;
                isDestroy = true;

                // The counters move only while EnemiesCounter is positive; a kill at zero resets
                // EnemiesDie instead.
                if (StartWaves.EnemiesCounter > 0)
                {
                    StartWaves.EnemiesCounter = StartWaves.EnemiesCounter - 1;
                    StartWaves.EnemiesDie = StartWaves.EnemiesDie + 1;
                }
                else
                {
                    StartWaves.EnemiesDie = 0;
                }
                animation.Play("MG_Die_on_belt");
                // The three-second delay lets the death animation play before the object goes.
                Destroy(transform.gameObject, 3);

            }

        }
        else {
			// A hit on an enemy that is already dying still plays the shot sound.
			startUpSoundController.SendMessage ("fireButtonSound");
		
		}
    }

   /// <summary>
   /// A head shot kills at once and counts toward the wave like a body shot.
   /// </summary>
   public void EnemyHeadShot()
    {
        if (isDestroy==false)
        {
            Debug.Log("I m Head");
            isDestroy = true;
            if (StartWaves.EnemiesCounter > 0)
            {
                StartWaves.EnemiesCounter = StartWaves.EnemiesCounter - 1;
                StartWaves.EnemiesDie = StartWaves.EnemiesDie + 1;
            }
            animation.Play("MG_Die_on_belt");
            Destroy(transform.gameObject, 3);
        }
    }
    public void EnemiesBehaviour()

    {
        if (isDestroy == false)
        {

            NavMeshAgent agent = gameObject.GetComponent<NavMeshAgent>();
            // The destination is set again every frame, so a new indexes takes effect on the next
            // Update.
            agent.SetDestination(target[indexes].transform.position);
            Vector3 position;
            // Below 0.2 the agent counts as arrived, and the enemy stands, aims and fires;
            // otherwise it plays the run animation.
            if (agent.velocity.magnitude < 0.2f && isRunning == false)
            {
                // Slerp by rotation * deltaTime turns a fraction of the remaining angle each
                // frame, e.g. 8 * 1/60 ≈ 0.13 at 60 fps.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(hitTarget.transform.position - transform.position), rotation * Time.deltaTime);

                if (Time.time > nextFire)
                {
                    other.enemyMuzzulFlash = true;
                    nextFire = Time.time + fireInterval;
                    position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 1.5f, gameObject.transform.position.z);

                    // The ray starts 1.5 units above the enemy's origin and follows its forward
                    // axis with no range limit, so only what it faces can be hit.
                    if (Physics.Raycast(position, gameObject.transform.forward, out hit, Mathf.Infinity))
                    {

                        if (hit.transform.tag == "Player")
                        {
                            // Each hit removes 1, so a full bar of 200 takes 200 hits, which is at
                            // least 100 seconds of fire at two shots per second; this check stops
                            // it at 0.
                            if (PlayerController.playerHealtBarWidht > 0.06f)
                            {
                                PlayerController.playerHealtBarWidht--;

                            }

                            Instantiate(bloodeffect, hitTarget.transform.position, Quaternion.identity);

                            Instantiate(blood, new Vector3(0.5f, 0.5f, 0), Quaternion.identity);


                        }
                        Debug.DrawLine(position, hit.point, Color.red);
                    }

                }

                if (Time.time > next)
                {

                    // Setting isRunning makes the next frame take the run branch, which clears it
                    // again.
                    isRunning = true;
                    indexes = Random.Range(0, 4);
                    next = Time.time + waypointInterval;
                    animation.Play("MRG_Run");
                }
                // Restarting only when not already playing keeps the fire animation from resetting
                // every frame; not on the frame the run starts.
                else if (!animation["Fire_standing"].enabled)
                {
                    animation["Fire_standing"].speed = 2.5f;

                    animation.Play("Fire_standing");
                }
            }
            else
            {

                animation.Play("MRG_Run");
                isRunning = false;


            }
        }


    }

    public GameObject bloodeffect;
    public GameObject blood;
}
