/*
 * Measures the tower height by casting rays straight down from a row of points above the play
 * area, ignoring the Falling layer. Each frame the hit heights are collected into a list. The
 * highest hit plus an offset of 6.5 becomes currentHeight, and the list is emptied again.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeightChecker : MonoBehaviour
{
    LayerMask ignoredLayer;
    public List<Vector2> castPos;

    RaycastHit2D hit;
    
    public List<float> heights;

    float heightOffset = 6.5f;

    float scanDistance =  0.25f;
    float scanStartPos = -5f;
    [SerializeField]
    public float currentHeight;
    private void Start()
    {
        ignoredLayer = LayerMask.GetMask("Falling");
        MakePos();
    }
    
    private void Update()
    {
        MakeRayCasts();
        CheckHeight();
    }

    private void MakeRayCasts()
    {
        for(int i = 0; i < castPos.Count -1; i++)
        {
            hit = Physics2D.Raycast(castPos[i], -Vector2.up, 50, ~ignoredLayer );
            // A ray that hits nothing gives a default hit whose point is (0, 0), so an empty
            // column counts as height 0.
            heights.Add(hit.point.y);
            
        }
    }

    private void CheckHeight()
    {
        currentHeight= Mathf.Max(heights.ToArray()) + heightOffset;
        Debug.Log(currentHeight);
        
        
        for(int i = 0; i < castPos.Count ; i++)
        {
            if(heights.Count != 0)
            {
                heights.RemoveAt(0);
            }
        }
    }
    private void MakePos()
    {
       
        for(int i = 0; i < 40 ; i++)
        {
            // The += inside the call advances scanStartPos before each use, so the first point is
            // at x -4.75 and the fortieth at x 5, all at y 20.
            castPos.Add(new Vector2(scanStartPos += scanDistance, 20f));
        }
        
    }
}
