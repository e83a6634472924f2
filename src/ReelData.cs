/// <summary>
/// One board of the fruit game: the nine cells as FruitsAttr numbers (row by row), the event counts
/// the board carries, and the 1-based row it was read from in its LogPark table.
/// </summary>
public class ReelData
{
	public short[] number = new short[9];
	public short cherry2;
	public short cherry3;
	public short bell;
	public short bar;
	public int line;

	public ReelData()
	{
	}
}
