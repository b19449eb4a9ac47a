public class HueGroup
{
    /// <summary>
    /// Filled by LitJson from the group json by matching field names.
    /// </summary>
    public string name;
    /// <summary>
    /// 对应组中的灯泡id
    /// </summary>
    public string[] lights;
}

public class HueLight
{
    /// <summary>
    /// 灯泡id
    /// </summary>
    public string id;

    /// <summary>
    /// The id is the bridge's own light id, not the "1".."n" key used in LightParent.
    /// </summary>
    public HueLight(string id)
    {
        this.id = id;
    }
}
