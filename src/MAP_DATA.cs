/// <summary>
/// Fixed description of one board cell: a name, a type code, and a pr_ amount and a pass_ amount
/// for each of land, villa, building, hotel and mark. The constructor copies each argument into its
/// field. position is not a parameter, so it stays 0 until a caller sets it.
/// </summary>
public class MAP_DATA
{
    public string name;

    public int position;
    public int type;
    public int pr_land;
    public int pr_villa;
    public int pr_building;
    public int pr_hotel;
    public int pr_mark;
    public int pass_land;
    public int pass_villa;
    public int pass_building;
    public int pass_hotel;
    public int pass_mark;

    public MAP_DATA(string name, int type, int pr_land, int pr_villa, int pr_building, int pr_hotel, int pr_mark, int pass_land, int pass_villa, int pass_building, int pass_hotel, int pass_mark)
    {
        this.name = name;
        this.type = type;
        this.pr_land = pr_land;
        this.pr_villa = pr_villa;
        this.pr_building = pr_building;
        this.pr_hotel = pr_hotel;
        this.pr_mark = pr_mark;
        this.pass_land = pass_land;
        this.pass_villa = pass_villa;
        this.pass_building = pass_building;
        this.pass_hotel = pass_hotel;
        this.pass_mark = pass_mark;
    }

};
