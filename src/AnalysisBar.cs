/*
 * Shows one statistic as a fill bar plus near-5 and near-30 percentage labels, with the larger of
 * the two labels tinted. Init must run before Refreshdata, because it resets the display and
 * copies the highlight colour from the parent AnalysisUILayer.
 */
using UnityEngine;
using UnityEngine.UI;
public class AnalysisBar : MonoBehaviour
{
    public Image _Bar;
    public float _maxvalue = 50;
    public Text _near30Battle;
    public Text _near5Battle;
    public Text _max;
    Color mLargeColor;
    AnalysisData mAnalysisdata;

    public void Init()
    {
        _Bar.fillAmount = 0;
        _near5Battle.text = _near30Battle.text = "0.00%";
        _max.text = _maxvalue.ToString();
        AnalysisUILayer ALayer = GetComponentInParent<AnalysisUILayer>();
        mLargeColor = ALayer._LargeDataColor;
    }
    public void Refreshdata(AnalysisData data)
    {
        // Only the near-30 value drives the bar. With _maxvalue at 50, a value of 25 gives a fill
        // of 0.5.
        _Bar.fillAmount = Convert2FillAmount(data.near30val);
        _near5Battle.text = data.near5val.ToString("F") + "%";
        _near30Battle.text = data.near30val.ToString("F") + "%";
        if (data.near5val < data.near30val)
        {
            _near5Battle.color = Color.white;
            _near30Battle.color = mLargeColor;
        }
        else if (data.near5val > data.near30val)
        {
            _near5Battle.color = mLargeColor;
            _near30Battle.color = Color.white;
        }
        else
        {
            _near5Battle.color = Color.white;
            _near30Battle.color = Color.white;
        }
    }

    public float Convert2FillAmount(float pro)
    {
        float fill = pro / _maxvalue;
        return fill;
    }
}
