/*
 * Animates a block's appearance through a dissolve shader value. Awake writes 1 to the shared
 * material. Each physics step then lowers the value through a per-renderer property block until it
 * reaches 0, after which the appear step stops running. The spawner's ice or stone flag sets the
 * matching shader flag on the same property block.
 */
using UnityEngine;

public class DissolveEffect : MonoBehaviour
{
    SpawnScript Spawner;

    [SerializeField]
    private Material material;

    MaterialPropertyBlock m_PropertyBlock;
    private Renderer myRenderer;

    private float dissolveAmount;
    private bool isDissolving;
    private bool donePlaying;

    Color[] colors;

    private void Awake()
    {
        Spawner = GameObject.Find("SpawnBlocks").GetComponent<SpawnScript>();
        DissolveDisapear();
        donePlaying = false;
    }

    void Start()
    {
        myRenderer = GetComponent<SpriteRenderer>();
        m_PropertyBlock = new MaterialPropertyBlock();
        m_PropertyBlock.SetColor("_Color", Color.red);
    }



    private void LateUpdate()
    {

        
    }

    private void FixedUpdate()
    {
        if(donePlaying == false)
        {
            DissolveAppear(); 
        }

        if(dissolveAmount == 0)
        {
            donePlaying = true;
        }
        

        if (Spawner.isIce)
        {
            TurnToIce();
            
        }

        if (Spawner.isStone)
        {
            TurnToStone();
        }

        
    }

    void DissolveAppear()
    {
        // Starting at 1 and subtracting the step time, this reaches 0 after about one second of
        // physics time; the clamp stops it going negative, which the equality check against 0
        // depends on.
        dissolveAmount = Mathf.Clamp01(dissolveAmount - Time.deltaTime);

        m_PropertyBlock.SetFloat("_DissolveAmount", dissolveAmount);
        myRenderer.SetPropertyBlock(m_PropertyBlock);
    }

    void DissolveDisapear()
    {
        dissolveAmount = Mathf.Clamp01(1f);
        material.SetFloat("_DissolveAmount", dissolveAmount);
    }

    void TurnToIce()
    {
        m_PropertyBlock.SetFloat("_IsIce", 1);
    }

    void TurnToStone()
    {
        m_PropertyBlock.SetFloat("_IsStone", 1);
    }
}
