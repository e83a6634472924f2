using UnityEngine;

/// <summary>
/// Per-slot data: roomNum is 0-based, and roomID comes from the status read.
/// </summary>
public class LobbyRoomInfo : MonoBehaviour {
	public int roomNum;
	public int roomID;
	public int status;


	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}
}
