/*
 * Handles the main menu buttons. Play loads build index 1, Credits and Back hide every panel
 * before showing panel 1 or panel 0, and Quit closes the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu_Script : MonoBehaviour
{
    public GameObject[] Panels;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayBtn()
    {
        SceneManager.LoadScene(1);
    }
    public void CreditsBtn()
    {
        foreach (GameObject Pan in Panels)
        {
            Pan.SetActive(false);
        }
        Panels[1].SetActive(true);
    }
    public void BackBtn()
    {
        foreach (GameObject Pan in Panels)
        {
            Pan.SetActive(false);
        }
        Panels[0].SetActive(true);
    }
    public void QuitBtn()
    {
        Application.Quit();
    }
}
