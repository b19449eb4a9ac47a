// Stand-in for NGUI's UISlider: a progress bar the user drags; all its state is the progress bar's.
public class UISlider : UIProgressBar
{
}
