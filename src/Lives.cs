/*
 * Tracks the player's lives, starting at 3, with a 2-second cooldown after each loss. LoseLive
 * subtracts only while canLoseALive is true and then clears it. Timer, run every frame, allows
 * losses again once the elapsed time reaches the delay.
 */
using UnityEngine;

public class Lives : MonoBehaviour
{
    public int lives;
    private float lossDelay;
    private float time;

    private bool canLoseALive;
    // Start is called before the first frame update
    void Start()
    {
        time = 0f;
        lives = 3;
        lossDelay = 2;
        canLoseALive = true;
    }

    // Update is called once per frame
    void Update()
    {
        Timer();
    }

    public void LoseLive()
    {
        if (canLoseALive == true)
        {
            lives--;
            canLoseALive = false;
            time = 0;
        }
    }

    public void Timer()
    {
        if(canLoseALive == false)
        {
             time += Time.deltaTime;
            
        }

        if(time >= lossDelay)
        {
            canLoseALive = true;
        }
    }

}
