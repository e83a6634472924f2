/*
 * Plain data holder for one jackpot entry; itemRandom starts null.
 */
using UnityEngine;

public class jackPotInfo
{
	public string code;
	public int duplicate;
	public int isbonus;
	public int bonusbadang;
	public int itemId;
	public int itemCt;
	public string title;
	public int[] itemRandom = null;
	public int position;
};
