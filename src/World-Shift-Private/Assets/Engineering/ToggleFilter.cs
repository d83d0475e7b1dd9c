using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

//handles the background color flip when the player is on a certain layer

public class ToggleFilter : MonoBehaviour
{
    //same process as changing the colors of the assets, but uses light volumes. I did get some errors messages about the bool being redundant? but I didnt understand and I didnt want to break it.
    Volume volume;
    ColorAdjustments colorFilter;
    ColorManager colMan;
    
    void Awake()
    {

    }

    void Start()
    {
        colMan = FindObjectOfType<ColorManager>();
        volume = GetComponent<Volume>();
        // The Volume profile needs a Color Adjustments override, because Update writes to it every
        // frame.
        if (volume.profile.TryGet(out ColorAdjustments filter))
        {
            colorFilter = filter;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        //sets the color of the scene to the opposite layer, and updates the active layer.
        if (colMan.player.layer1Collision)
        {
            colorFilter.colorFilter.value = colMan.colors.color2.value;
            // PushableBlock reads activeLayer. If both collision flags were set, layer1 would win
            // here.
            colMan.activeLayer = colMan.player.layer1;
        }
        else if (colMan.player.layer2Collision)
        {
            colorFilter.colorFilter.value = colMan.colors.color1.value;
            colMan.activeLayer = colMan.player.layer2;
        }
        else
        {
            // A white filter leaves the scene colors unchanged. activeLayer 0 stops pushables on
            // layer1 or layer2 from colliding with the player.
            colorFilter.colorFilter.value = Color.white;
            colMan.activeLayer = 0;
        }
    }
}
