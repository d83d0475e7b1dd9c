using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Holds the colors of the client screen, updates when an asset is loaded, and applies the colors on the start of the level.

public class ColorManager : MonoBehaviour
{
    public int activeLayer;
    public ColorPairs colors;
    public Material layer1;
    public Material layer2;
    public Dropdown colorMenu;
    public PlayerController player;
    List<string> _colorOptions = new List<string>();


    void Awake()
    {
        // Needs exactly one object tagged Player with a PlayerController on it.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        // Set in Awake so that colors already holds a pair when the Start of ObjectColorSync and
        // ToggleFilter reads it.
        colors = Resources.Load<ColorPairs>(@"ColorPairs/RedCyan");
    }

    void Start()
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        }
        //this stops multiple instances of the color manager from being around at the same time.
        if (FindObjectsOfType<ColorManager>().Length > 1)
        {
            Destroy(gameObject);
        }
        foreach (ColorPairs cols in Resources.LoadAll<ColorPairs>("ColorPairs"))
        {
            // ToString on an asset gives its name plus " (ColorPairs)", which LoadColors strips
            // off again.
            _colorOptions.Add(cols.ToString());
        }

        //Only activates this if theres a menu, otherwise the menu throws a fit because its not in the scene.
        if (colorMenu != null)
        {
        colorMenu.ClearOptions();
        colorMenu.AddOptions(_colorOptions);
        LoadColors();
        }
        else
        {
            colors = Resources.Load<ColorPairs>(@"ColorPairs/RedCyan");
        }

        UpdateColors();
    }


    //for loading once a pairs of objects is loaded, and to update the lists of the two pairs.
    public void LoadColors()
    {
        // Turns the option text back into a Resources path. For example, "RedCyan (ColorPairs)"
        // becomes "ColorPairs/RedCyan", so asset names must match file names.
        colors = Resources.Load<ColorPairs>(@"ColorPairs/" + colorMenu.options[colorMenu.value].text.Replace(" (ColorPairs)", ""));
        UpdateColors();
    }

    public void UpdateColors()
    {
        // Writes to the material assets, so every renderer that uses layer1 or layer2 changes at
        // once.
        layer1.color = colors.color1.value;
        layer2.color = colors.color2.value;
    }
}
