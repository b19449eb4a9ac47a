/*
 * Holds pending group requests, each with a rating, name, id and avatar path, as an indexed,
 * enumerable collection that callers cannot edit directly.
 */
using System.Collections.Generic;
using System.Collections;

public class GroupReplyData{
	public float rating;
	/// <summary>
	/// Strings default to empty; GroupReplyLayer compares head to string.Empty to decide whether to
	/// load an avatar.
	/// </summary>
	public string name = string.Empty;
	public string dranetecId = string.Empty;
	public string head = string.Empty;
}
public class GroupReplyDataList : BaseNetData, IEnumerable<GroupReplyData> {
	private List<GroupReplyData> datas = new List<GroupReplyData>();
	public GroupReplyDataList()
	{
		init ();
	}

	public IEnumerator<GroupReplyData> GetEnumerator()
	{
		return datas.GetEnumerator();
	}
	IEnumerator IEnumerable.GetEnumerator()
	{
		return datas.GetEnumerator();
	}

	public GroupReplyData this[int key]
	{
		get {
			return datas [key];
		}
	}
	public int Count {
		get {
			return datas.Count;
		}
	}

	/// <summary>
	/// Clears old entries first, so each call replaces the whole contents.
	/// </summary>
	public void add(List<GroupReplyData> Datas){
		datas.Clear ();
		datas.AddRange (Datas);
	}
}
