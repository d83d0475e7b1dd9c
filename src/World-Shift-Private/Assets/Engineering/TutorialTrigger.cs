using TMPro;
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public GameObject tutorialUI;
    public TMP_Text tutorialText;
    public string instructions;
    public AudioClip pingClip;
    AudioSource audioSource;

    void Start()
    {
        // Hidden from the start. The ping needs an AudioSource on this object.
        tutorialUI.SetActive(false);
        audioSource = GetComponent<AudioSource>();
    }

    //when the player triggers a trigger, it activates a tutorial prop.
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            tutorialUI.SetActive(true);
            tutorialText.text = instructions;
            audioSource.clip = pingClip;
            audioSource.Play();
        }
    }
    //when the player leaves the area, it destroys the tutorial prop.
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any collider leaving the trigger hides the prompt, not only the player.
        tutorialUI.SetActive(false);
        tutorialText.text = "";
    }
}
