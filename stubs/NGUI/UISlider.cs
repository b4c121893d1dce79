// Stand-in for NGUI's UISlider (headless).

public class UISlider : UIProgressBar
{
}
