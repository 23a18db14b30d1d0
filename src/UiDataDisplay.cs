/*
 * Refreshes the HUD every frame from the DataScript on the same GameObject. It shows the block's
 * rounded position, mass, friction and height, the sprite of the upcoming block, and the final
 * height against the target of 16.
 */
using UnityEngine;
using TMPro;
using System;
using UnityEngine.UI;

public class UiDataDisplay : MonoBehaviour
{
    DataScript data;
    public TextMeshProUGUI dataText;

    public TextMeshProUGUI winText;
    public TextMeshProUGUI endScrHeight;
    public Sprite[] nextBlockDisplaySprites;
    public GameObject nextBlockDisplay;

    void Start()
    {
        data = gameObject.GetComponent<DataScript>();

    }

    // Update is called once per frame
    void Update()
    {
        ShowData();
    }

    void ShowData()
    {

        //Writes down multiple values so player can see what it currently is.
        dataText.text = "x: " + Math.Round(data.blockPos.x) + "\n y: " + Math.Round(data.blockPos.y) + "\n mass: " + data.mass + "\n friction: " + data.friction + "\n Height: " + Math.Round(data.currentHeight, 2);
        // data.nextBlock is used directly as an index, so this array needs a sprite for every
        // block index the spawner can pick.
        nextBlockDisplay.GetComponent<SpriteRenderer>().sprite = nextBlockDisplaySprites[data.nextBlock];

       //shows how long until the win screen is shown
        if(data.winDelay >= 3f)
        {
            winText.text = 0 + "";

        }else if(data.winDelay >= 2f)
        {
            winText.text = 1 + "";
        }else if(data.winDelay >= 1f)
        {
            winText.text = 2 + "";
        }else if(data.winDelay >= 0.1f)
        {
            winText.text = 3 + "";
            winText.gameObject.SetActive(true);

        }else
        {
            winText.gameObject.SetActive(false);
        }

        endScrHeight.text = "FinalHeight: \n" + Math.Round(data.currentHeight, 2) + " / 16";
    }
}
