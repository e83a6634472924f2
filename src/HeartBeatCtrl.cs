/*
 * Holds one inspector-set heartBeatOn flag; Start does nothing.
 */
using UnityEngine;


public class HeartBeatCtrl : MonoBehaviour
{
	public bool heartBeatOn;

	public HeartBeatCtrl()
	{
	}

	private void Start()
	{
	}
}
