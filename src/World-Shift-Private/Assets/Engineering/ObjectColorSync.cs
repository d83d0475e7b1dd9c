using UnityEngine;
using UnityEngine.Rendering;

//sets the colors of the assets to their proper colors, by comparing their layers to the player layers.
public class ObjectColorSync : MonoBehaviour
{
    private SpriteRenderer _renderer;
    public ColorManager colMan;
    public int layer1;
    public int layer2;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        // Relies on ColorManager.Awake having found the player and loaded colors. Objects on
        // neither layer keep their sprite color.
        colMan = FindObjectOfType<ColorManager>();
        layer1 = colMan.player.layer1;
        layer2 = colMan.player.layer2;
        if (gameObject.layer == layer1)
        {
            _renderer.color = colMan.colors.color1.value;
        }
         else if (gameObject.layer == layer2)
        {
        _renderer.color = colMan.colors.color2.value;
        }
    }
}
