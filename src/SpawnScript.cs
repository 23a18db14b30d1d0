using UnityEngine;

/// <summary>
/// Spawns blocks, chooses the next type ahead of time and rolls for stone or ice.
/// </summary>
public class SpawnScript : MonoBehaviour
{
  
    Lives liveScrpt;

    int amountOfBlocks;
    public GameObject[] blocks;
    public bool canSpawn;

    public bool isStone;
    public bool isIce;

    Vector3 SpawnPos;
    Vector3 oSpawn;
    Vector3 otherSpawn;

    public int selectedBlock; // blockType set 
    public int nextBlock; // next block

    int rareBlockChance;
    int diceRoll;

    float spawnSavety;
    
    // Start is called before the first frame update
    void Start()
    {
        liveScrpt = GameObject.Find("LiveManager").GetComponent<Lives>();
        oSpawn = transform.position;
        otherSpawn = new Vector3(0.25f, transform.position.y, 0);


        // The first block never rolls for stone or ice, so it is always normal.
        selectedBlock = Random.Range(0, blocks.Length);
        //checks if block is of size 3 if not it moves the block at the start
        if (selectedBlock == 3)
        {
            Instantiate(blocks[selectedBlock], oSpawn, Quaternion.identity);
            
            
        }
        else
        {
            // Every type except 3 spawns at x 0.25 rather than at the spawner's x.
            Instantiate(blocks[selectedBlock], otherSpawn, Quaternion.identity);
        }

        //decides next block
        nextBlock = Random.Range(0, blocks.Length);

        
        

    }

    private void FixedUpdate()
    {
        // Time since the last spawn, counted in physics steps.
        spawnSavety += Time.deltaTime;
    }
    public void SpawnRandomBlock()
    {
        //puts the next block to the current one 
        selectedBlock = nextBlock;
        //if it is size 3 move it abit
        if (nextBlock == 3)
        {
            SpawnPos = oSpawn;
        }
        else
        {
            SpawnPos = otherSpawn;
        }

        //prevents 2 blocks spawned at once when someone does a hard drop
        if (spawnSavety >= 0.1f)
        {
            diceRoll = Random.Range(0, 8); //unlocky number
            rareBlockChance = Random.Range(0, 8); // golden number

            //if unlucky and luky numbers are the same it has a chance item spawns as stone or ice

            if (rareBlockChance == diceRoll)
            {
                // One flag is set and the other cleared, so a block is never both.
                if(Random.Range(0, 2) == 1)
                {
                    isIce = true;
                    isStone = false;
                }
                else
                {
                    isStone = true;
                    isIce = false;
                }
                    
            }
            else
            { 
                isIce = false;
                isStone = false; 
            }
           
            
            //spawns block 
            Instantiate(blocks[nextBlock], SpawnPos, Quaternion.identity);
            spawnSavety = 0;
           

            //decides next block
            nextBlock = Random.Range(0, blocks.Length);
            amountOfBlocks++;
        }
    }

}
