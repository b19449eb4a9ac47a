/// <summary>
/// Plain record of a beacon entry: numeric id, name, code and an integer logined field.
/// </summary>
public struct ProkitForBeaconEntity {
	public int id;
	public string name;
	public string code;
	public int logined;
}
