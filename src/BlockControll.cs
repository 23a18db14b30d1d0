/*
 * Controls a tower block while the player steers it. In control mode 1, keyboard input steps the
 * block sideways, speeds its fall or rotates it. Each frame it also reports the block's data to
 * DataScript and moves the shared guide line over it. On its first collision it switches to a
 * landed mode picked from the spawner's ice and stone flags, applies that mode's physics, and asks
 * the spawner for the next block unless the game is won. ControllSettings is the one place that
 * sets each mode's rigidbody values, physics material, friction and layer.
 */
using UnityEngine;

public class BlockControll : MonoBehaviour
{
    /// <summary>
    /// Scene objects looked up by name in Start; Update, the collision handler and the guide-line
    /// code dereference them without checks, so those named objects must exist.
    /// </summary>
    private SpawnScript Spawner;
    private Lives liveScrpt;
    private DataScript data;
    private LineRenderController lineRender;

    /// <summary>
    /// Indexed by ControllSettings as 0 for the controlled block, 1 for stone and 2 for ice, so it
    /// needs three entries before a stone or ice block lands.
    /// </summary>
    public PhysicsMaterial2D[] pMaterials;

    public bool rotateLeft;
    public bool rotateRight;
    /// <summary>
    /// When set, Update overwrites ControllMode with 2 every frame, which ends player control;
    /// Update itself does not call ControllSettings.
    /// </summary>
    public bool stayChanged;

    /// <summary>
    /// Value shown to the player through DataScript; set per mode in ControllSettings rather than
    /// read from the physics material.
    /// </summary>
    private float friction;

    /// <summary>
    /// Interpolation factor for sideways steps: 1 moves the full 0.5 units, and 0 (set on landing)
    /// makes Lerp return the current x.
    /// </summary>
    private float lerpSpeed;
    private float lRenderWidth;

    //0 = normal, 1 = ControllBlock, 2 = Stone, 3 = Ice

    Vector3 pos;

    public int ControllMode;

    void Start()
    {
        lerpSpeed = 1;
        stayChanged = false;
       
        ControllMode = 1;
        

        Spawner = GameObject.Find("SpawnBlocks").GetComponent<SpawnScript>();
        lineRender = GameObject.Find("LineRender").GetComponent<LineRenderController>();
        liveScrpt = GameObject.Find("LiveManager").GetComponent<Lives>();
        data = GameObject.Find("DataManager").GetComponent<DataScript>();


        pos = transform.position;

        // ControllMode is set to 1 just above, so this applies the controlled-block physics.
        ControllSettings();

        // Starting guide width by block type, for example type 0 gives 0.5, type 3 gives 1 and any
        // other type 1.5.
        if(Spawner.selectedBlock == 0)
        {
            lRenderWidth = 0.5f;
        }else if(Spawner.selectedBlock == 3)
        {
            lRenderWidth = 1f;
        }else
        {
            lRenderWidth = 1.5f;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if(stayChanged == true)
        {
            ControllMode = 2;
        }
        
           if( ControllMode == 1)
        {
            ControlBlock();
            SelectThisBlock();
            // Only the controlled block reports, so the displayed data always follows the active
            // block.
            data.GetBlockData(gameObject, friction);
        }

        // When lives run out only the block still under control is removed; landed blocks stay.
        if(liveScrpt.lives == 0 && ControllMode == 1)
        {
            Destroy(gameObject);
        }
        
        
    }

    //Player Controll the block
    private void ControlBlock()
    {
        {
            pos.x = Mathf.Clamp(transform.position.x, 5f, -5f);

            //movement input 
            if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                // With lerpSpeed 1, Lerp(x, x + 0.5, 1) is x + 0.5, so each key press moves half a
                // unit; GetKeyDown means holding the key does not repeat, and z is reset to 0.
                transform.position = new Vector3(Mathf.Lerp(transform.position.x, transform.position.x + 0.5f, lerpSpeed), transform.position.y, 0);
            }
            else if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                transform.position = new Vector3(Mathf.Lerp(transform.position.x, transform.position.x - 0.5f, lerpSpeed), transform.position.y, 0);
            }

            //accelerated decent
            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                // While held, this adds 4 units per second of downward movement on top of gravity.
                transform.position += Vector3.down * 4 * Time.deltaTime;
            }

            //rotation input
            if (Input.GetKeyDown(KeyCode.Q))
            {
                gameObject.GetComponent<Rigidbody2D>().freezeRotation = false;
                transform.eulerAngles += Vector3.forward * 90f;
                if (Spawner.selectedBlock != 3)
                {
                    // Vector3.left / 4 is (-0.25, 0, 0), so subtracting it shifts the rotated
                    // block 0.25 to the right for every type except 3.
                    transform.position -= Vector3.left / 4;
                }
                

                // Width toggles with each rotation: type 0 swaps 0.5 and 2, type 3 stays 1, others
                // swap 1.5 and 1; for example, type 0 at 0.5 becomes 2 after one Q and 0.5 after a
                // second.
                if (Spawner.selectedBlock == 0)
                {
                    if (lRenderWidth == 0.5f)
                    {
                        lRenderWidth = 2f;
                    }
                    else
                    {
                        lRenderWidth = 0.5f;
                    }

                }
                else if (Spawner.selectedBlock != 3)
                {
                    if (lRenderWidth == 1.5)
                    {
                        lRenderWidth = 1f;
                    }
                    else
                    {
                        lRenderWidth = 1.5f;
                    }

                }
                else
                {
                    lRenderWidth = 1f;
                }

            }
            
            

        }
    }


   //Block Loses controller if first collision happens with ground and creates new block
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the first collision while controlled counts, because the mode is no longer 1
        // afterwards.
        if(ControllMode == 1)
        {
            lerpSpeed = 0;

            // The flags still describe this block here, since the spawner rerolls them only in the
            // SpawnRandomBlock call below; ice wins if both are set.
            if (Spawner.isIce)
            {
                ControllMode = 3;

            }
            else if (Spawner.isStone)
            {
                ControllMode = 2;
            }
            else
            {
                ControllMode = 0;

            }

            ControllSettings();

            if (data.hasWon == false)
            {
                Spawner.SpawnRandomBlock();
            }
        }

        //Destroys itself if collided with DeadZone
        if (collision.gameObject.CompareTag("DeadZone"))
        {
            liveScrpt.LoseLive();
            Destroy(gameObject);
        }
        
    }

    private void ControllSettings()
    {
        switch (ControllMode)
        {
            //Settings of ControlBlock
            case 1:
                gameObject.GetComponent<Rigidbody2D>().freezeRotation = true;
                gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
                gameObject.GetComponent<Rigidbody2D>().drag = 5;
                gameObject.GetComponent<Collider2D>().sharedMaterial = pMaterials[0];
                friction = 0.5f;
                gameObject.layer = 6;
                break;
            //Settings of NormalBlock
            case 0:
                gameObject.GetComponent<Rigidbody2D>().freezeRotation = false;
                gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
                gameObject.GetComponent<Rigidbody2D>().drag = 0;
                gameObject.layer = 7;
                break;
            //Settings of Rock
            case 2:
                // Zero gravity with huge mass and drag keeps a stone block practically fixed where
                // it landed.
                gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
                gameObject.GetComponent<Rigidbody2D>().mass = 100000;
                gameObject.GetComponent<Rigidbody2D>().drag = 1000000;
                gameObject.GetComponent<Collider2D>().sharedMaterial = pMaterials[1];
                gameObject.GetComponent<Rigidbody2D>().freezeRotation = true;
                friction = 1f;
                gameObject.layer = 7;
                break;
            //Settings of Ice
            case 3:
                gameObject.GetComponent<Collider2D>().sharedMaterial = pMaterials[2];
                gameObject.GetComponent<Rigidbody2D>().freezeRotation = false;
                gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
                gameObject.GetComponent<Rigidbody2D>().drag = 0;
                friction = 0.1f;
                gameObject.layer = 7;
                break;

            // Any other mode leaves the current settings unchanged.
            default:
                return;
        }
        
    }


    //Lets player visually see the block they are controlling currently
    public void SelectThisBlock()
    {
        // The guide runs vertically from y 20 to y -30 at the block's x; LineRenderController
        // reads these two transforms into the LineRenderer.
        lineRender.positions[0].transform.position = new Vector3(transform.position.x,20, 0);
        lineRender.positions[1].transform.position = new Vector3(transform.position.x, -30, 0);
        lineRender.lineRender.SetWidth(lRenderWidth, lRenderWidth);
    
    }
}
