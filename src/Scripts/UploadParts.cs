/*
 * Holds a GameObject reference and an array of GameObjects set in the inspector; it has no
 * behaviour of its own.
 */
using UnityEngine;

public class UploadParts : MonoBehaviour 
{
    public GameObject OriginalGlobalObject;
    public GameObject []Parts;
    
}
