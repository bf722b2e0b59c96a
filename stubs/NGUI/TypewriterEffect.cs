// Stands in for NGUI's TypewriterEffect: shows its label's text one letter after another.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 40;

    UILabel mLabel;
    string mFullText;
    string mShown;
    float mOffset;

    void Update()
    {
        if (mLabel == null) mLabel = GetComponent<UILabel>();
        if (mLabel == null) return;

        // A text set from outside starts over.
        if (mLabel.text != mShown)
        {
            mFullText = mLabel.text;
            mOffset = 0f;
        }
        if (mOffset >= mFullText.Length) return;

        mOffset = Mathf.Min(mOffset + charsPerSecond * Time.deltaTime, mFullText.Length);
        mShown = mFullText.Substring(0, (int)mOffset);
        mLabel.text = mShown;
    }
}
