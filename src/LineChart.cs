/*
 * Draws an animated two-series line chart with Vectrosity: a gray grid between two marker objects,
 * then axis labels, then a red and a green polyline that grow point by point. Set CurrentScoreTag
 * before calling Init(), because it selects which axis values and which y coordinates (uiY or
 * ui1Y) are used. drawGrid must run first, since it computes rect, statsWidth and gridStart, which
 * the label and line steps read. The points come from PlayDataNetManager's two stats lists. An
 * iTween value running from 0 to 29 drives onUpdateDrawLine, which adds a dot and a new segment at
 * each whole step and stretches the last segment for the fraction in between.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class LineChart : MonoBehaviour
{

    public GameObject DrawStartTag;//绘制起点tag
    public GameObject DrawEndTag;//绘制重点tag

    public GameObject GoText;//绘制文字轴
    public GameObject GoImage;//绘制折点
    

    private Vector2 gridStart;//网格里高开始canvas位置
    /// <summary>
    /// Every Vectrosity line width is divided by this value.
    /// </summary>
    private float mMultiple = 60f;//倍率，内部单位是按照实际像素的，60f为一个单位，内部使用的geometryPixels
    /// <summary>
    /// Horizontal step between consecutive data points; 30 points span the grid minus its first
    /// column.
    /// </summary>
    private float statsWidth;//每一个数据linechart占用的宽度


    /// <summary>
    /// Index of the last data point reached; prev_point starts at -1 so the first update adds point
    /// 0.
    /// </summary>
    private int current_point = 0;
    /// <summary>
    /// Ends of the segment currently being extended for the red series.
    /// </summary>
    private Vector2 current_vect_01;//现在点01
    private Vector2 next_vect_01;//下一个点

    private VectorLine frame_01;//线对象01

    private Vector2 current_vect_cr;//现在点ch
    private Vector2 next_vect_cr;//下一个点
    private VectorLine frame_cr;//线对象cr

    private Rect rect;

    private int prev_point = -1;
    private List<Vector2> pos_01 = new List<Vector2>();
    private List<Vector2> pos_cr = new List<Vector2>();

    //列数
    private int columnCount = 7;
    //行数
    private int rowCount = 10;

    public float _Linesize = 2f;//线条宽度
    public float _DrawSpeed = 1f;//绘制时间

    public ScoreTag CurrentScoreTag{get; set;}

    void Start () {}

    public void Init(){
        drawGrid();
        drawGridText();
        startLineAnim();
    }

    private void drawGrid(){
        //网格绘制区域rect
        Vector3 startPos = DrawStartTag.transform.position;
        Vector3 endPos = DrawEndTag.transform.position;

        List<Vector2> points = new List<Vector2>();

        // The rect runs from the start marker to the end marker, and its size is signed by their
        // relative positions.
        rect = new Rect(startPos.x, startPos.y, endPos.x - startPos.x, endPos.y - startPos.y);

        points.Add(new Vector2(rect.position.x, rect.position.y));
        points.Add(new Vector2(rect.position.x + rect.width, rect.position.y));
        points.Add(new Vector2(rect.position.x + rect.width, rect.position.y + rect.height));
        points.Add(new Vector2(rect.position.x, rect.position.y + rect.height));
        points.Add(new Vector2(rect.position.x, rect.position.y));

        // With a width of 700 and 7 columns, columnWidth is 100 and statsWidth is (700 - 100) / 30
        // = 20.
        float columnWidth = rect.width / columnCount;
        float rowHeight = rect.height / rowCount;

        //每个小折线的宽度，让第一列空出来
        statsWidth = (rect.width - columnWidth) / 30;
        // Bottom-left corner of the data area: right edge of the label column, on the first row
        // line.
        gridStart = new Vector2(rect.position.x + columnWidth, rect.position.y + rowHeight);

        points.Clear();

        //绘制横线
        for(int count=1;count<rowCount + 1;count++){
            // Horizontal rows 1..10, ending one statsWidth short of the right edge. That is the x
            // of the 30th point: columnWidth + 29 * statsWidth = width - statsWidth.
            points.Add(new Vector2(rect.position.x + columnWidth, rect.position.y + rowHeight * count));
            points.Add(new Vector2(rect.position.x + rect.width - statsWidth, rect.position.y + rowHeight * count));
        }

        //绘制轴，第一列的只绘制到横线
        for(int count=1;count<columnCount;count++){
            // Vertical lines for columns 1..6 start at the first row line. Column 1 extends half a
            // row past the rect's far edge.
            points.Add(new Vector2(rect.position.x + count * columnWidth, rect.position.y + rowHeight));
            if(count == 1){
                points.Add(new Vector2(rect.position.x + count * columnWidth, rect.position.y + rect.height + rowHeight / 2f));
            }else{
                points.Add(new Vector2(rect.position.x + count * columnWidth, rect.position.y + rect.height));
            }
            
        }

        // The points are added in pairs, one pair per line. Sibling index 0 places the grid behind
        // the labels and the series.
        VectorLine grid = new VectorLine("grid", points, 2.5f / mMultiple);
        grid.SetColor(new Color32((byte)125, (byte)125, (byte)125, (byte)125));
        grid.rectTransform.SetParent(this.transform);
        grid.rectTransform.transform.SetSiblingIndex(0);
        grid.Draw();
    }

    private void drawGridText(){
        float columnWidth = rect.width / columnCount;
        float rowHeight = rect.height / rowCount;
        for(int count=1;count<columnCount + 1;count++){
            // Column labels run (7 - count) * 5, i.e. 30, 25, ... 5, 0, placed a third of a row
            // past the rect's near edge.
            Vector3 pos = new Vector3(rect.position.x + count * columnWidth, rect.position.y + rowHeight - rowHeight / 3f * 2f);
            string txt = ((columnCount - count) * 5) + string.Empty;
            // The final "0" label is shown as "1" and moved one statsWidth back, to sit under the
            // last data point.
            if(txt == "0"){
                txt = "1";
                pos.x -= statsWidth;
            }
            createText(pos, txt, Color.white);
        }

        //绘制左右轴的txt
        float [] data1, data2;
        // Each call returns rowCount axis values between the first row line and the far edge;
        // entry count-1 labels row count.
        if(CurrentScoreTag == ScoreTag.CALCULATING_RATE){
            data1 = PlayDataNetManager.Instance.cal01StatsScoreData(gridStart.y, rect.position.y + rect.height, rowCount);
            data2 = PlayDataNetManager.Instance.calCrStatsScoreData(gridStart.y, rect.position.y + rect.height, rowCount);

        }else{
            data1 = PlayDataNetManager.Instance.cal01StatsScore1Data(gridStart.y, rect.position.y + rect.height, rowCount);
            data2 = PlayDataNetManager.Instance.calCrStatsScore1Data(gridStart.y, rect.position.y + rect.height, rowCount);
        }
        
        for(int count=1;count<rowCount + 1;count++){
            Vector3 pos = new Vector3(rect.position.x + columnWidth / 4f, rect.position.y + rowHeight * count);
            // N0 adds group separators and drops decimals, e.g. 12345.6 shows as "12,346".
            createText(pos, string.Format("{0:N0}", data1[count-1]), PlayDataConstants.RED);

            pos = new Vector3(rect.position.x + columnWidth / 5f * 3.5f, rect.position.y + rowHeight * count);
            createText(pos, string.Format("{0:N0}", data2[count-1]), PlayDataConstants.GREEN);
        }
    }
        


    /// <summary>
    /// Clones the hidden GoText template as its sibling, activates it and places it at a world
    /// position.
    /// </summary>
    private void createText(Vector3 pos, string txt, Color color){
        GameObject go = GameObject.Instantiate(this.GoText);
        go.SetActive(true);
        go.transform.SetParent(GoText.transform.parent.transform, false);
        go.transform.position = pos;
        Text t = go.GetComponent<Text>();
        t.color = color;
        t.text = txt;
        go.name = "Text" + t.text;
    }

    /// <summary>
    /// Same as createText but for a point marker; the txt id only names the object.
    /// </summary>
    private void createPoint(Vector3 pos, string txt, Color color){
        GameObject go = GameObject.Instantiate(this.GoImage);
        go.SetActive(true);
        go.transform.SetParent(GoImage.transform.parent.transform, false);
        go.transform.position = pos;
        Image t = go.GetComponent<Image>();
        t.color = color;
        go.name = "Image" + txt;
    }

    public void startLineAnim(){
        //01绘制点的list
        pos_01 = new List<Vector2>();
        //获取数据获取点的真实1帧坐标
        int count = PlayDataNetManager.Instance.StatsDatas_01.Count;
        // The list is read in reverse, so with 30 items, index 29 lands at gridStart.x and index 0
        // at gridStart.x + 29 * statsWidth. The y values are taken as already computed, with no
        // scaling here.
        for(int i=count-1;i>=0;i--){
            StatsScoreData data = PlayDataNetManager.Instance.StatsDatas_01[i];
            pos_01.Add(new Vector2(this.gridStart.x + (count - i - 1) * statsWidth, CurrentScoreTag == ScoreTag.CALCULATING_RATE ? data.uiY : data.ui1Y));
        }
        //01绘制线对象的线
        frame_01 = new VectorLine("gridline01", new List<Vector2>(), _Linesize / mMultiple);
        frame_01.rectTransform.SetParent(this.transform);
        // Sibling indices 1 and 2 keep both series above the grid, with the green one drawn over
        // the red.
        frame_01.rectTransform.transform.SetSiblingIndex(1);
        frame_01.color = PlayDataConstants.RED;
        frame_01.lineType = LineType.Continuous;

        //chr绘制点的list
        pos_cr = new List<Vector2>();
        //获取数据获取点的真实1帧坐标
        count = PlayDataNetManager.Instance.StatsDatas_CR.Count;
        for(int i=count-1;i>=0;i--){
            StatsScoreData data = PlayDataNetManager.Instance.StatsDatas_CR[i];
            pos_cr.Add(new Vector2(this.gridStart.x + (count - i - 1) * statsWidth, CurrentScoreTag == ScoreTag.CALCULATING_RATE ? data.uiY : data.ui1Y));
        }

        //chr绘制线对象的线
        frame_cr = new VectorLine("gridlinecr", new List<Vector2>(), _Linesize / mMultiple);
        frame_cr.rectTransform.SetParent(this.transform);
        frame_cr.rectTransform.transform.SetSiblingIndex(2);
        frame_cr.color = PlayDataConstants.GREEN;
        frame_cr.lineType = LineType.Continuous;

        //绘制线，使用动画
        iTween.ValueTo(this.gameObject,iTween.Hash("from",0,"to",29,"time",_DrawSpeed,"onupdate","onUpdateDrawLine","oncomplete","onDrawFinished"));
    }

    /// <summary>
    /// temp is how far the tween has moved past the current point.
    /// </summary>
    private void onUpdateDrawLine(float value){
        float temp = value - this.current_point;
        if(temp >= 1f){
            this.current_point++;
        }else{
            // The last vertex is the moving tip. It is interpolated toward the next point, and at
            // least two vertices are needed for a segment to exist.
            if( frame_01.points2.Count >= 2 ){
                Vector2 pos = Vector2.Lerp(this.current_vect_01, this.next_vect_01, temp);
                frame_01.points2[frame_01.points2.Count - 1] = pos;
                frame_01.Draw();
            }

            if( frame_cr.points2.Count >= 2 ){
                Vector2 pos = Vector2.Lerp(this.current_vect_cr, this.next_vect_cr, temp);
                frame_cr.points2[frame_cr.points2.Count - 1] = pos;
                frame_cr.Draw();
            }
        }

        // On reaching a new point, add a dot and the point itself, then a stub 5% toward the next
        // point, which becomes the new moving tip. The last point gets no stub.
        if(prev_point != current_point){

            current_vect_01 = pos_01[this.current_point];
            // NaN y values are drawn at 101 instead.
            if(float.IsNaN(current_vect_01.y)){
                current_vect_01.y = 101f;
            }
            createPoint(new Vector3(current_vect_01.x, current_vect_01.y, 0f), current_point + "01", PlayDataConstants.RED);
            frame_01.points2.Add(current_vect_01);
            if(pos_01.Count > current_point + 1){
                next_vect_01 = pos_01[current_point + 1];
                Vector2 vect2 = Vector2.Lerp(current_vect_01, next_vect_01, 0.05f);
                frame_01.points2.Add(vect2);
            }


            current_vect_cr = pos_cr[this.current_point];
            if(float.IsNaN(current_vect_cr.y)){
                current_vect_cr.y = 101f;
            }
            createPoint(new Vector3(current_vect_cr.x, current_vect_cr.y, 0f), current_point + "cf", PlayDataConstants.GREEN);
            frame_cr.points2.Add(current_vect_cr);
            if(pos_cr.Count > current_point + 1){
                next_vect_cr = pos_cr[current_point + 1];
                Vector2 vect2 = Vector2.Lerp(current_vect_cr, next_vect_cr, 0.05f);
                frame_cr.points2.Add(vect2);
            }
            prev_point = current_point;
        }

        // Catches up when one frame skips several steps. From value 5.2 with current_point 3,
        // point 4 is added, then a recursive call adds point 5, and it stops at 0.2.
        if(value - this.current_point >= 1f){
            onUpdateDrawLine(value);
        }
    }

    /// <summary>
    /// Pins each line's last vertex to the final data point and redraws, whatever fraction the last
    /// update left.
    /// </summary>
    private void onDrawFinished(){
        frame_01.points2[frame_01.points2.Count - 1] = pos_01[pos_01.Count - 1];
        frame_01.Draw();

        frame_cr.points2[frame_cr.points2.Count - 1] = pos_cr[pos_cr.Count - 1];
        frame_cr.Draw();
    }
}
