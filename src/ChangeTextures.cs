/*
 * Cycles an object's look through a list of images, either textures on its Renderer's material or
 * sprites on its UI Image, as chosen by threeD2D. Start records how many entries the active list
 * has. ChangeCoatNext and ChangeCoatPrevious then step the index with wraparound and apply the
 * entry at the new index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTextures : MonoBehaviour
{
    public bool threeD2D = true;

    public Texture2D[] textures3d;
    public Sprite[] texturesSprite;

    private int numberOfTextures;

    private int currentTextureNumber;

    void Start()
    {

        // Start only counts entries and applies none, so the first step from index 0 goes to entry
        // 1, or wraps to the last entry.
        if (textures3d != null && threeD2D)
        {
            numberOfTextures = textures3d.Length;
        }

        if (texturesSprite != null && !threeD2D)
        {
            numberOfTextures = texturesSprite.Length;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeCoatNext()
    {
        // With 3 textures the index runs 0, 1, 2 and then back to 0; with an empty list neither
        // branch matches and nothing changes.
        if (currentTextureNumber < numberOfTextures - 1)
        {
            currentTextureNumber += 1;

            if (threeD2D)
            {
                GetComponent<Renderer>().material.mainTexture = textures3d[currentTextureNumber];
            }
            else
            {
                GetComponent<Image>().sprite = texturesSprite[currentTextureNumber];
            }

        }
        else if (currentTextureNumber == numberOfTextures - 1)
        {
            currentTextureNumber = 0;

            if (threeD2D)
            {
                GetComponent<Renderer>().material.mainTexture = textures3d[currentTextureNumber];
            }
            else
            {
                GetComponent<Image>().sprite = texturesSprite[currentTextureNumber];
            }
        }
    }

    public void ChangeCoatPrevious()
    {
        // From 0 the index wraps to the last entry, for example 2 of 3; the count check stops an
        // empty list from setting the index to -1.
        if (currentTextureNumber == 0 && numberOfTextures > 0)
        {
            currentTextureNumber = numberOfTextures - 1;
            if (threeD2D)
            {
                GetComponent<Renderer>().material.mainTexture = textures3d[currentTextureNumber];
            }
            else
            {
                GetComponent<Image>().sprite = texturesSprite[currentTextureNumber];
            }
        }
        else if (currentTextureNumber > 0)
        {
            currentTextureNumber -= 1;

            if (threeD2D)
            {
                GetComponent<Renderer>().material.mainTexture = textures3d[currentTextureNumber];
            }
            else
            {
                GetComponent<Image>().sprite = texturesSprite[currentTextureNumber];
            }
        }
    }
}
