/*
 * Applies the color palette chosen by Preferences.ZooningValue to the base material, the UI
 * images, the fog and the registered perfect objects. ChangeColors advances the index, wrapping to
 * 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZooningManager : MonoBehaviour
{

    public Material hurdleMaterial;
    public Material baseMaterial;
    public List<GameObject> allPerfects;
    public Image[] uiElements;
    public Color[] perfectColors;
    public Color[] baseColors;
    public Color[] fogColors;
    public Color hurdleColor;

    // Start is called before the first frame update
    void Start()
    {
        // ZooningValue must be a valid index into baseColors, fogColors and perfectColors.
        baseMaterial.color = baseColors[Preferences.Instance.ZooningValue];

        foreach(Image uiElement in uiElements)
        {
            uiElement.color = baseColors[Preferences.Instance.ZooningValue];
        }

        // Fog color is applied 0.2 s after start.
        Invoke("LateStart", 0.2f);
    }

   public void AddGameObjectToPerfectList( GameObject perfectObject)
    {
        allPerfects.Add(perfectObject);
    }

    void LateStart()
    {
        RenderSettings.fogColor = fogColors[Preferences.Instance.ZooningValue];

    }
    public void ChangeColors()
    {
        // Wraps the index: with 4 base colors, 3 goes back to 0.
        if (Preferences.Instance.ZooningValue < (baseColors.Length-1))
        {
            Preferences.Instance.ZooningValue++;
        }
        else
        {
            Preferences.Instance.ZooningValue = 0;
        }

        baseMaterial.color = baseColors[Preferences.Instance.ZooningValue];
        RenderSettings.fogColor = fogColors[Preferences.Instance.ZooningValue];

        foreach (Image uiElement in uiElements)
        {
            uiElement.color = baseColors[Preferences.Instance.ZooningValue];
        }

        for (int i = 0; i < allPerfects.Count; i++)
        {
            // Only objects added through AddGameObjectToPerfectList are recolored.
            allPerfects[i].gameObject.GetComponent<MeshRenderer>().material.color = perfectColors[Preferences.Instance.ZooningValue];
        }

    }
   
}
