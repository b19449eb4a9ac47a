/*
 * Collects named form fields for one API call. attach signs them and copies them onto a BestHTTP
 * request. The signature is MoMoUtils.GetFromString over every non-md5 value joined with commas
 * plus a fixed suffix, added last as an md5 field.
 */
using BestHTTP;
using TeldaDor;
using System;
using System.Collections.Generic;
using System.Text;

public class RequestParam
{
    private string url = string.Empty;
    private List<Param> paramDatas = new List<Param>();

    public string testNetData { get; set; }

    public RequestParam(string url)
    {
        this.url = url;
    }

    public string getUrl()
    {
        return this.url;
    }

    public void add(string name, object value)
    {
        Param data = new Param();
        data.name = name;
        data.value = value;
        paramDatas.Add(data);
    }

    private void genMd5()
    {
        StringBuilder builder = new StringBuilder();
        foreach (Param data in paramDatas)
        {
            // md5 entries are skipped, so a repeated attach hashes the same values.
            if (!data.name.Equals("md5"))
            {
                builder.Append(data.value).Append(",");
            }
        }
        builder.Append("<SIGNATURE_SALT>");
        string md5 = MoMoUtils.GetFromString(builder.ToString());
        add("md5", md5);
    }

    public void attach(HTTPRequest req)
    {
        genMd5();
        foreach (Param data in paramDatas)
        {
			// A null value is sent as an empty field.
			if (data.value == null) {
				req.AddField (data.name, "");
			} else {
				req.AddField (data.name, data.value.ToString ());
			}
        }
    }
}

public class Param
{
    public string name { get; set; }
    public object value { get; set; }
}
