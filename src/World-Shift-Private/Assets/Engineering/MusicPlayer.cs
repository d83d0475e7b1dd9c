using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    void Start()
    {
        //this stops multiple instances of the music player from being around at the same time. so the game doesnt sound like a garbled mess.
        if (FindObjectsOfType<AudioSource>().Length > 1)
        {
            Destroy(gameObject);
        }

        //makes sure the audiosource isnt killed when the scene is changed.
        DontDestroyOnLoad(this);
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
