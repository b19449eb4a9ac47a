/// <summary>
/// Player profile fields stored on a BaseNetData, whose init() runs at construction.
/// </summary>
public class PlayerData:BaseNetData {

    public PlayerData(){
        init();
    }

    public string nickname{get; set;}
    public string rank{get; set;}
    public float rating{get; set;}
    public string imagePass{get; set;} 
}
