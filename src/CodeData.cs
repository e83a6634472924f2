using System.Collections.Generic;

/// <summary>
/// One record of item_list.php: the two items with the cells they sit on, the cells to keep free,
/// the score and the event fields.
/// </summary>
public class CodeData
{
	public string itemId;
	public string item1;
	public string item2;
	public List<short> located1 = new List<short>();
	public List<short> located2 = new List<short>();
	public List<short> except = new List<short>();
	public int jumsoo;
	public short gubun;
	public short eventCt;
	public short eventGubun;
}
