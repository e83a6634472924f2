/*
 * Holds the symbol sprites that reels index by symbol number.
 */
using UnityEngine;

public class STReelImagePack : MonoBehaviour {
	public Sprite[] baseImg;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
