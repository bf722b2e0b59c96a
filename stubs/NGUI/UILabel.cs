// Stands in for NGUI's UILabel: a widget showing a text.
public class UILabel : UIWidget
{
    [UnityEngine.SerializeField] string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText != value) { mText = value; MarkAsChanged(); }
        }
    }
}
