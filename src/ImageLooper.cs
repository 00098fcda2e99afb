/*
 * Spins this object around its up axis at a random speed and, every 15 to 29 seconds, swaps its
 * texture for a random one from ImageLoader's static lists.
 */
using UnityEngine;
using System.Collections;

public class ImageLooper : MonoBehaviour
{
    public float Speed = 4f;        // Image speed
    public bool isHD = true;        // Whether or not the image will use the HD resources

    void Start()
    {
        Speed = Random.Range(2f, 5f);
        StartCoroutine(ReloadImage(UnityEngine.Random.Range(15, 30)));
        if ((Resources.Load("Basic", typeof(Material)) as Material) != null)
        {
            // A copy of the Basic material gives this object its own material, so changing its
            // texture does not affect other objects.
            Material mat = new Material (Resources.Load("Basic", typeof(Material)) as Material);
            renderer.sharedMaterial = mat;
            renderer.sharedMaterial.mainTexture = Resources.Load("EMPTY", typeof(Texture)) as Texture;
        }
    }

    IEnumerator ReloadImage(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Falls back to the low-resolution list when isHD is off or the HD list is still empty.
        if (isHD && ImageLoader.texList.Count > 0)
        {
            renderer.sharedMaterial.mainTexture = ImageLoader.texList[Random.Range(0, ImageLoader.texList.Count)];
        }
        else if (ImageLoader.texListLD.Count > 0)
        {
            renderer.sharedMaterial.mainTexture = ImageLoader.texListLD[Random.Range(0, ImageLoader.texListLD.Count)];
        }

        StartCoroutine(ReloadImage(UnityEngine.Random.Range(15, 30)));
    }

    void Update()
    {
        transform.RotateAroundLocal(Vector3.up, Time.deltaTime * Speed);
    }
}
