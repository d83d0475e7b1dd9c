using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//used on the main menu to allow for basic button prompts.
public class ButtonInteraction : MonoBehaviour
{
    public string gameScene;

    [SerializeField]

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void QuitButton()
    {
        Application.Quit();
    }

    public void PlayGame()
    {
        // Loads by name, so gameScene must match a scene that is in the build settings.
        SceneManager.LoadScene(gameScene);
    }

    public void Back()
    {

    }
}
