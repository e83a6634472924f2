/*
 * Holds the changeable state of one board cell: an owner index, flags for which pieces and special
 * effects are on it, and three counters. init puts all of it back to a starting state.
 */
using System;

public class GAME_MAP
{
    public UInt32 User_Index;
    public bool land = false;
    public bool villa = false;
    public bool building = false;
    public bool hotel = false;
    public bool mark = false;
    public bool olympic = false;
    public bool yellow_dust = false;
    public bool exclusive = false;
    public bool b_festival = false;
    public int i_visit = 0;
    public int i_olympic_gop = 0;
    public int i_yellow_count = 0;

    /// <summary>
    /// Every flag and counter returns to its declared default, but User_Index becomes 99 rather
    /// than the 0 a new object starts with.
    /// </summary>
    public void init()
    {
        User_Index = 99;
        land = false;
        villa = false;
        building = false;
        hotel = false;
        mark = false;
        olympic = false;
        yellow_dust = false;
        exclusive = false;
        b_festival = false;
        i_visit = 0;
        i_olympic_gop = 0;
        i_yellow_count = 0;
    }

}
