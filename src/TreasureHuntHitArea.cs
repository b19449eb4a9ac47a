/// <summary>
/// Things a treasure-hunt throw can hit: treasure boxes, gems and gold, skulls, a bomb, weapons,
/// and GameOver.
/// </summary>
public enum TreasureHuntHitArea
{
    Treasure_box_1,
    Treasure_box_2,
    Treasure_box_3,
    Treasure_box_5,
    Diamond,
    Gold,
    White_skull,
    Purple_skull,
    Red_sukll,
    Bomb,
    BULL_skull,
    Knife,
    Sword,
    Shield,
    GameOver,

}
