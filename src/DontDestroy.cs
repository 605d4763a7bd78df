/*
 * Keeps this object alive across scene loads, but destroys it if more than one object tagged music
 * exists.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    private void Awake()
    {
        GameObject[] oldMusics = GameObject.FindGameObjectsWithTag("music");
        if (oldMusics.Length > 1)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

}
