using UnityEngine;
using UnityEngine.SceneManagement;

//basic scene switcher, animations are for testing purposes only
public class SceneSwitch : MonoBehaviour
{

    public Animator transition;
    public float transitionTime = 1f;

    [SerializeField]
    private string loadScene;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // Loads on the first Player contact. loadScene must be in the build settings.
            SceneManager.LoadScene(loadScene);
            Debug.Log("Yo");
        }
    }
}
