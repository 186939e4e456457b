/*
 * Makes the attached mesh pulse yellow by driving its color alpha and its emission strength from
 * one PingPong value every frame.
 */
using UnityEngine;

public class HighlightScript : MonoBehaviour
{
    Material material;
    Color baseColor = Color.yellow;
    // Start is called before the first frame update
    void Start()
    {
        // Renderer.material returns this renderer's own instance, so other objects sharing the
        // material do not pulse.
        material = gameObject.GetComponent<MeshRenderer>().material;
        material.EnableKeyword("_COLOR");
        material.EnableKeyword("_EMISSION");
    }

    // Update is called once per frame
    void Update()
    {
        if (material != null)
        {
            float emission = Mathf.PingPong(Time.time, 1f);

            Color baseColor2 = new Color(baseColor.r, baseColor.g, baseColor.b, emission);
            // The ramp runs 0→1→0 over two seconds and is converted to gamma before scaling the
            // emission, so 0.5 gives about 0.73.
            Color finalColor = baseColor * Mathf.LinearToGammaSpace(emission);

            material.SetColor("_Color", baseColor2);
            material.SetColor("_EmissionColor", finalColor);
        }
    }
}
