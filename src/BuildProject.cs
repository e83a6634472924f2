/*
 * Holds build settings set in the inspector: a numeric target, scene objects, output path and
 * product name.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildProject : MonoBehaviour
{
	public int buildTarget = 0;
	public List<Object> scenes = new List<Object>();
	public string targetPath = string.Empty;
    public string productName = string.Empty;
	
	
}
