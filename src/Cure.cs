/*
 * Pickup that, when an object named exactly "Player" enters its trigger, refills the health bar to
 * 200 and removes itself.
 */
using UnityEngine;

public class Cure : MonoBehaviour {


    void Start()
    {
    }

    void Update()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.name == "Player")
        {
            Debug.Log("Collision");
            PlayerController.playerHealtBarWidht = 200;
            Destroy(this.gameObject);
        }

    }

}
