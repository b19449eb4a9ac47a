/// <summary>
/// Plain data holder for one news entry, with an empty constructor and settable properties only.
/// </summary>
public class NewsEntity
{
    public NewsEntity()
    {
    }

    public int id { get; set; }

    public string title { get; set; }

    public string img { get; set; }

    public string links { get; set; }

    public string date { get; set; }

    public int push { get; set; }
}
