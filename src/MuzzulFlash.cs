using UnityEngine;

/// <summary>
/// Player muzzle flash; the static flag lets any script trigger a one-frame flash.
/// </summary>
public class MuzzulFlash : MonoBehaviour {


    public static bool playerMuzzulFlash;
    // Use this for initialization
    void Start()
    {
        // Reset on start because the static value survives scene loads.
        playerMuzzulFlash = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (playerMuzzulFlash)
        {
           
            gameObject.renderer.enabled = true;
            playerMuzzulFlash = false;
        }
        else
        {
            gameObject.renderer.enabled = false;
        }
    }
}
