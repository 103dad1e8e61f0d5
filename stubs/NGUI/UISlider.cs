// Stand-in for NGUI's UISlider: a progress bar the user can drag; here it only holds its value.

public class UISlider : UIProgressBar
{
}
