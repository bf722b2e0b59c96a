// Stands in for NGUI's UIScrollBar: a slider showing how far a list is scrolled.
public class UIScrollBar : UISlider
{
}
