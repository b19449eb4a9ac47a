// Stand-in for NGUI's example InvGameItem: one item of a kind, with a quality and a level.
public class InvGameItem
{
    public enum Quality
    {
        Broken,
        Cracked,
        Worn,
        Plain,
        Sturdy,
        Polished,
        Fine,
        Crafted,
        Superior,
        Enchanted,
        Epic,
        Legendary,
    }

    public Quality quality = Quality.Plain;
    public int itemLevel = 1;

    int mBaseItemID;
    InvBaseItem mBaseItem;

    public InvGameItem(int id, InvBaseItem baseItem)
    {
        mBaseItemID = id;
        mBaseItem = baseItem;
    }

    public int baseItemID { get { return mBaseItemID; } }

    public InvBaseItem baseItem { get { return mBaseItem; } }
}
