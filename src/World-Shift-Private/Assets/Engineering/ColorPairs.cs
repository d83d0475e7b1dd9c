using UnityEngine;
using UnityEngine.Rendering;

//basic object holding the two colors for the level.

[CreateAssetMenu(fileName = "New Color Pair")]
public class ColorPairs : ScriptableObject
{
    //all of this for just two colors. The serializefield is probably redundant, but I didnt want to risk us breaking something.
    [SerializeField]
    public ColorParameter color1;
    /// <summary>
    /// color1 tints layer1 objects. color2 tints layer2 objects and is the background filter color
    /// while the player is on layer1.
    /// </summary>
    [SerializeField]
    public ColorParameter color2;
}
