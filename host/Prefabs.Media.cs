// What the media pages' prefabs hold: the QR code page on the QR plug-in's encoder; the crop page with its crop
// camera, which sees only the photo's layer over the frame of the cut; the photo album and a profile's photo slots;
// the award movies; the movie players of the H5 page and the game details; the voice recorder of the message sender.
using DRAVOVIA.Account.UI;
using DRAVOVIA.Account.UI.Message;
using DRAVOVIA.Main.UI;
using TeldaDor.NGUI;
using UnityEngine;

public static partial class Prefabs
{
    // The layer the crop camera renders: the photo being cut, nothing else on screen.
    const int PhotoLayer = 8;

    // The movies MoviePlayerUtil shows (AwardMovieChecker's awards): Prefabs/Movie/<name>, the player under its own
    // container (it destroys its parent), playing <name>.mp4.
    static readonly string[] sAwardMovies = { "intheblack", "HAT_TRICK", "TON80_data", "BED", "white_horse", "HIGHTON", "LOWTON" };

    static partial void DefineMedia()
    {
        Whole("Panel_Account_QRCode", () => Part.Of(typeof(Panel_Account_QRCode), typeof(QRCodeEncodeController)));

        // The crop: the photo (portrait) or card (profile, background) sits on the photo layer in its scroll view,
        // at the height of the frames; the crop camera looks at the frame, 554 units high (the cut's width follows
        // the cut's size).
        Whole("Panel_PortraitSnap", () => Part.Of(typeof(Panel_PortraitSnap),
            Part.Of("_PlayerIcon_Scroll", typeof(UIScrollView), Part.Of("_Texture", typeof(UITexture))),
            Part.Of("_Background_Scroll", typeof(UIScrollView), Part.Of("_CardBGTexture", typeof(UITexture)))));
        Add("Panel_PortraitSnap._Texture", (owner, field) => Photo(owner, "_Texture", new Vector3(0f, 65f, 0f)));
        Add("Panel_PortraitSnap._CardBGTexture", (owner, field) => Photo(owner, "_CardBGTexture", new Vector3(0f, 65f, 11f)));
        Add("Panel_PortraitSnap._Portrait_Rect", Holding(typeof(UITexture)));
        Add("Panel_PortraitSnap._Cut_Camera", (owner, field) =>
        {
            Camera cam = (Camera)Holding()(owner, field);
            cam.orthographic = true;
            cam.orthographicSize = 277f;
            cam.cullingMask = 1 << PhotoLayer;
            cam.clearFlags = CameraClearFlags.SolidColor;
            cam.backgroundColor = Color.black;
            cam.transform.localPosition = new Vector3(0f, 65f, -100f);
            cam.enabled = false;
            return cam;
        });

        // The album: one photo item per photo (its picture loaded from a URL or given), centred in the grid.
        Add("Panel_PhotoAlbum._Pre_Photo", Template(Part.Of("Photo", typeof(PhotoItem), Part.Of("_Tex_Img", typeof(UITexture), typeof(URLTexture)))));
        Add("Panel_PhotoAlbum._PhotoGrid", Holding(typeof(UIGrid), typeof(UICenterOnChild)));

        foreach (string name in sAwardMovies)
        {
            string movie = name;
            Whole(movie, () => Part.Of(movie, Part.Of("Movie", typeof(MediaPlayerForMovieItem), typeof(UITexture), ("m_strFileName", movie + ".mp4"))));
        }
        // The H5 page's player shows its play/pause tip; the game details' preview players draw on their texture.
        Add("Panel_H5Animation._Movie", Holding(typeof(H5VideoMovieControllor), typeof(UITexture)));
        Add("H5VideoMovieControllor._BtnTip", Off);
        Add("Panel_GameDetail._PreviewMovie", Holding(typeof(MediaPlayerCtrl), typeof(UITexture)));
        Add("Panel_TopGameDetail._PreviewMovie", Holding(typeof(MediaPlayerCtrl), typeof(UITexture)));

        // The voice page of the message sender holds the record button: the recorder on its sprite.
        Add("Panel_Account_Message_Sender._VoiceContainer", Made(Part.Of("_VoiceContainer", Part.Of("Record", typeof(MicphoneAtAccountMessage), typeof(MicphoneUtil), typeof(UISprite)))));
    }

    // The photo's texture on the photo layer, at its place in its scroll view, the size of the frame.
    static UITexture Photo(Component owner, string name, Vector3 at)
    {
        Transform t = System.Linq.Enumerable.First(owner.GetComponentsInChildren<Transform>(true), c => c.name == name);
        t.gameObject.layer = PhotoLayer;
        t.localPosition = at;
        UITexture tex = t.GetComponent<UITexture>();
        tex.width = tex.height = 554;
        return tex;
    }
}
