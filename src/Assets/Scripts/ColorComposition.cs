/*
 * Colours the scene when the component is enabled, in the editor as well. Each listed renderer's
 * shared material gets fill and line colours sampled along two gradients. The monster and object
 * materials get fixed colours, and the main camera background takes the line gradient's end
 * colour. The static instance points to the last ColorComposition to wake.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ColorComposition : MonoBehaviour
{
    public List<Renderer> renderers=new List<Renderer>();
    public Gradient flatGradient = new Gradient();
    public Gradient lineGradient = new Gradient();

    public List<Material> objectMaterials = new List<Material>();
    public Color objectColor;
    public Color objectLineColor;

    public Material monsterMaterial;
    public Color monsterColor;


    private GradientColorKey[] colorKey;
    private GradientAlphaKey[] alphaKey;

    public static ColorComposition instance;

    private void Start()
    {

    }

    private void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        if (renderers == null || renderers.Count == 0)
        {
            return;
        }
        // The samples run from 0 up to, but not including, 1: with 4 renderers t is 0.25, so they
        // get 0, 0.25, 0.5 and 0.75.
        float t = 1.0f / renderers.Count;
        for (int i=0; i<renderers.Count; i++)
        {
            // Writing to sharedMaterial changes every object that uses the material, not only this
            // renderer.
            renderers[i].sharedMaterial.SetColor("_Color", flatGradient.Evaluate(i * t));
            renderers[i].sharedMaterial.SetColor("_LineColor", lineGradient.Evaluate(i * t));
        }

        monsterMaterial.SetColor("_Color",monsterColor);
        // The monster's line colour is the gradient's start, the same as the first renderer's line
        // colour.
        monsterMaterial.SetColor("_LineColor", lineGradient.Evaluate(0.0f));

        foreach (Material m in objectMaterials)
        {
            m.SetColor("_Color", objectColor);
            m.SetColor("_LineColor", objectLineColor);
        }

        Camera.main.backgroundColor = lineGradient.Evaluate(1.0f);

        
    }

    // Update is called once per frame
    void Update () {
		
	}
}
