//*********************************************************
//
//DFU 國家教程 
//
//*********************************************************
 using UnityEngine;
using System.Collections;
using TeldaDor;
using DRAVOVIA.Main.UI;

/// <summary>
/// Tutorial panel stepping through the pages in _Pages: Open shows the first page, OpenPage2 and
/// OpenPage3 the second and third, each closing every page first. The language buttons fetch a JSON
/// list and open the address for the chosen language and platform.
/// </summary>
public class Panel_Gb3Check : AirPanel {
    // Where the tutorial's video list is kept (a setting the host points at the file host on this machine).
    public static string TUTORIAL_URL = "https://files.example/assets/video/DFU_Tutorial.txt";

    public AirPanel[] _Pages;

    public GameObject _NextBtn;

    /// <summary>
    /// Selects the Android entry of the JSON instead of iOS; cleared by Open and set only by
    /// SelectAndroid.
    /// </summary>
    bool mAndroidMode = false;

    void Start () {

	}

    public override void Open()
    {
        base.Open();
        foreach (var item in _Pages)
        {
            item.Close();
        }
        _Pages[0].Open();

        mAndroidMode = false;
        // Next stays hidden until a tutorial address has actually been opened.
        _NextBtn.SetActive(false);
    }

    public void SelectAndroid()
    {
        mAndroidMode = true;
        OpenPage3();
    }

    public void OpenPage2()
    {
        foreach (var item in _Pages)
        {
            item.Close();
        }
        
        _Pages[1].Open();
    }

    public void OpenPage3()
    {
        foreach (var item in _Pages)
        {
            item.Close();
        }
        _Pages[2].Open();
    }

    /// <summary>
    /// Downloads TUTORIAL_URL, parses it as JSON and reads the text at [lang][platform], e.g.
    /// Japanese on iOS reads tData["Japanese"]["iOS"]. A download error is logged and the coroutine
    /// ends without opening anything.
    /// </summary>
    IEnumerator JumpTutorialUrl( string lang , string platform )
    {

        Log.i("try to download tutorial url");
        WWW tw = new WWW(TUTORIAL_URL);

        yield return tw;

        if (!string.IsNullOrEmpty(tw.error))
        {
            Log.i("tutorial url download failed: " + tw.error);
            yield break;
        }

        LitJson.JsonData tData = LitJson.JsonMapper.ToObject(tw.text);

        string url = tData[lang][platform].ToString();
        System.Uri uri;
        // Only absolute http or https addresses are passed to the system browser; anything else is
        // logged and ignored, and Next stays hidden.
        if (System.Uri.TryCreate(url, System.UriKind.Absolute, out uri)
            && (uri.Scheme == System.Uri.UriSchemeHttps || uri.Scheme == System.Uri.UriSchemeHttp))
        {
            OpenURL(url);
        }
        else
        {
            Log.i("tutorial url is not a web address");
        }
    }

   public  void Selectjapanese()
    {
        if (mAndroidMode)
        {
            StartCoroutine(JumpTutorialUrl("Japanese", "Android"));
        }
        else
            StartCoroutine(JumpTutorialUrl("Japanese", "iOS"));
    }
   public  void SelectEnglish()
    {
        if (mAndroidMode)
        {
            StartCoroutine(JumpTutorialUrl("English", "Android"));
        }
        else
            StartCoroutine(JumpTutorialUrl("English", "iOS"));
    }
   public  void SelectChinese()
    {
        if (mAndroidMode)
        {
            StartCoroutine(JumpTutorialUrl("Chinese", "Android"));
        }
        else
            StartCoroutine(JumpTutorialUrl("Chinese", "iOS"));
    }

    void OpenURL( string Url )
    {
        Application.OpenURL(Url);
        _NextBtn.SetActive(true);
    }

    public void OpenDfuPage()
    {
        // Hands off to the settings panel's DFU update flow.
        GM.PM.GetPage<Panel_Setting>().OnDFUUpdateClick();
    }
}
