/*
 * Pulses the emission colour of a set of materials over time. Start can gather the materials from
 * child renderers, from this object's renderer, or both. Update then scales emissionColor by a
 * clamped sine wave on each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Glowing : MonoBehaviour {



    public float frequency = 1.0f;
    public float amplitude = 1.0f;

    public bool getChildMaterials;
    public bool getMaterial;

    private MeshRenderer[] rend;
    public Material[] materials;
    public Color emissionColor;


    int i;

    public List<Material> _mrenderList = new List<Material>();

    // Use this for initialization
    void Start () {
        if (getChildMaterials == true)
        {
            rend = this.gameObject.GetComponentsInChildren<MeshRenderer>();

            foreach (MeshRenderer mr in rend)
            {
                _mrenderList.Add(mr.material);
            }

            materials = _mrenderList.ToArray();
        }
        if (getMaterial == true)
        {
            _mrenderList.Add(this.gameObject.GetComponent<MeshRenderer>().material);

            materials = _mrenderList.ToArray();
        }
    }

	// Update is called once per frame
	void Update () {
        // Clamping negatives to 0 keeps the glow dark for half of each cycle. With frequency 1 and
        // amplitude 2, the factor peaks at 2 near 1.57 s and stays 0 from about 3.14 s to 6.28 s.
        float amp = Mathf.Sin(Time.time * frequency) * amplitude;

        if (amp < 0)
            amp = 0;

        foreach (Material m in materials)
        {
            m.SetColor("_EmissionColor", emissionColor * amp);
        }
    }
}
