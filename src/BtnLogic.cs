/*
 * Checks shared game state every frame and shows the matching end canvas: a win shows the win
 * canvas, while zero lives without a win shows the end canvas and hides the guide line. StartBtn
 * loads SampleScene and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BtnLogic : MonoBehaviour
{
    public Canvas winScreen;
    public Canvas endScreen;

    Lives liveScrpt;
    LineRenderController LineRender;
    DataScript data;
    private void Start()
    {
        liveScrpt = GameObject.Find("LiveManager").GetComponent<Lives>();
        LineRender = GameObject.Find("LineRender").GetComponent<LineRenderController>();
        data = GameObject.Find("DataManager").GetComponent<DataScript>();

    }
    private void Update()
    {
        // The win is checked first, so losing the last life after winning still shows the win
        // screen.
        if (data.hasWon == true)
        {
            WinScreen();
        }
        else if(liveScrpt.lives == 0 && data.hasWon == false)
        {
            
            EndScreen();
        }
    }

    public void StartBtn()
    {
        SceneManager.LoadScene("SampleScene");
    }

    public void Quit()
    {
        Application.Quit();
    }


    public void EndScreen()
    {
        endScreen.gameObject.SetActive(true);
        LineRender.lineRender.gameObject.SetActive(false);
    }

    public void WinScreen()
    {
        winScreen.gameObject.SetActive(true);
    }
}
