/*
 * Switches every assigned image block's ImageLooper to low-resolution textures at startup when
 * IsHD is turned off.
 */
using UnityEngine;

public class Controller : MonoBehaviour {

    public GameObject[] ImageBlocks;
    public bool IsHD = true;

    void Start()
    {
        if (!IsHD && ImageBlocks != null)
        {
            for (int i = 0; i < ImageBlocks.Length; i++)
            {
                ImageBlocks[i].GetComponent<ImageLooper>().isHD = false;
            }
        }
    }


}
