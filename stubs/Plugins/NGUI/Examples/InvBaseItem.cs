// Stand-in for NGUI's example InvBaseItem: an item kind in an item database, with its id and level range.
public class InvBaseItem
{
    public int id;
    public string name;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}
