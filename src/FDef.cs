/*
 * Attaches an empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class FDef : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
