using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class MenuButton : MonoBehaviour
{
    public Animator transition;
    public float transitionTime = 1f;

    //a coroutine loads into the scene after a delay with animations, starts after button press.
    public void PlayGame(string nextLevel)
    {
        StartCoroutine(LoadLevel(nextLevel));
    }

    //quits the game
    public void OnApplicationQuit()
    {
        Application.Quit();
    }



    /// <summary>
    /// Fires the Start trigger, then waits transitionTime seconds of scaled time before loading.
    /// With timeScale at 0 the load never happens.
    /// </summary>
    IEnumerator LoadLevel(string levelName)
    {
        transition.SetTrigger("Start");
        yield return new WaitForSeconds(transitionTime);
        SceneManager.LoadScene(levelName);

    }
}
