/*
 * Plain data holders: HoldData pairs an offset with a line direction, and HoldInfo lists them.
 */
using System.Collections.Generic;

public class HoldData {

	public int offset;
	public LineAttr ldir;
}

public class HoldInfo {

	public List<HoldData> info = new List<HoldData>();
}
