/*
 * Copies, after each render of the camera this script sits on, the screen region between two
 * marker objects into a new RGB texture. It shows that texture as a sprite on PanelDraw's Image.
 * The previous sprite and texture are destroyed before being replaced, so only one pair exists at
 * a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class LineChartPostReader : MonoBehaviour
{

    public GameObject DrawStartTag;//绘制起点tag
    public GameObject DrawEndTag;//绘制重点tag

    public GameObject PanelDraw;//展示的位置

    private Texture2D lastTexture;
    private Sprite lastSprite;

    // Use this for initialization
    void Start () {}

    void OnGUI(){}

    void OnPostRender(){
        //读取渲染的数据
        Vector3 startPos = DrawStartTag.transform.position;
        Vector3 endPos = DrawEndTag.transform.position;

        // The width and height are truncated to int when the texture is created.
        Rect rect = new Rect(startPos.x , startPos.y, endPos.x - startPos.x, endPos.y - startPos.y);

        //创建一个新的Texture2d对象
        Texture2D t = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);

        // Reads from the active render target into the texture at 0,0; Apply uploads the pixels to
        // the GPU.
        t.ReadPixels(rect, 0, 0);
        t.Apply();

        //创建一个sprite到面板上
        Image image = PanelDraw.GetComponent<Image>();
        image.color = Color.white;
        if (lastSprite != null) Destroy(lastSprite);
        if (lastTexture != null) Destroy(lastTexture);
        lastTexture = t;
        // A zero pivot anchors the sprite at its bottom-left corner.
        lastSprite = Sprite.Create(t, new Rect(0f, 0f, t.width, t.height), Vector2.zero);
        image.sprite = lastSprite;
    }
}
