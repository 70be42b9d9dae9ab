/*
 * Steps through story panels one mouse click at a time, showing only the current panel, and plays
 * each sound once on reaching panels 3 and 6.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Story_Script : MonoBehaviour
{
    public GameObject[] Panels;
    public int currPanel;
    public AudioSource SExp;
    public AudioSource STg;
    public bool Exploded;
    public bool Tg;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The Exploded flag keeps the sound from restarting every frame while panel 3 stays up.
        if (currPanel == 3 && !Exploded)
        {
            SExp.Play();
            Exploded = true;
        }
        if (currPanel == 6 && !Tg)
        {
            STg.Play();
            Tg = true;
        }
        if (currPanel < Panels.Length)
        {
            foreach (GameObject Pan in Panels)
            {
                Pan.SetActive(false);
            }
            Panels[currPanel].SetActive(true);
        }
        if (Input.GetMouseButtonDown(0))
        {
            currPanel++;
        }
        // With 8 panels, the click on the last panel makes currPanel 8, which leaves that panel
        // shown; the next click makes it 9 and loads scene 2.
        if (currPanel > Panels.Length)
        {
            SceneManager.LoadScene(2);
        }
    }
}
