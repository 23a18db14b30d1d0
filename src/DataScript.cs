/*
 * Gathers game state for the UI. Each frame it copies the spawner's next block index and the
 * HeightChecker's tower height. It receives the controlled block's mass, friction and position
 * through GetBlockData. Each frame at a height of 16 or above adds to winDelay, and any frame
 * below 16 resets it to zero.
 */
using UnityEngine;

public class DataScript : MonoBehaviour
{
    SpawnScript spawner;
    HeightChecker heightCheck;
    Lives liveScrpt;

    public float mass;
    public float friction;
    public Vector3 blockPos;
    public int nextBlock;
    public float currentHeight;

    public float winDelay;

    public bool hasWon;

    private void Start()
    {
        spawner = GameObject.Find("SpawnBlocks").GetComponent<SpawnScript>();
        heightCheck = GameObject.Find("HeightDetection").GetComponent<HeightChecker>();
        liveScrpt = GameObject.Find("LiveManager").GetComponent<Lives>();
    }

    private void Update()
    {
        SpawnData();

        currentHeight = heightCheck.currentHeight;

        if(currentHeight >= 16)
        {
            PlayerWin();
            
        }
        else
        {
            winDelay = 0;
        }
    }


    //Gets Data of the block atm and saves it in data
    public void GetBlockData(GameObject currentBlock, float blockFriction)
    {
        mass = currentBlock.GetComponent<Rigidbody2D>().mass;
        friction = blockFriction;
        blockPos = currentBlock.transform.position;
    }

    //gets spawn data
    public void SpawnData()
    {
        nextBlock = spawner.nextBlock;
    }

    public void PlayerWin()
    {
        winDelay += Time.deltaTime;
                //if heighet is reached and you have more then 0 lives you have won
        if(winDelay >= 4f && liveScrpt.lives != 0)
        {
            // Nothing in this class clears hasWon, so once set it stays true for the scene.
            hasWon = true;
        }
    }
}
