using UnityEngine;

namespace BravaniaLib
{
    // The pause screen: its sensitivity slider shows and sets the player's sensitivity.
    public class SnipUIPauseManager : MonoBehaviour
    {
        public UISlider sensitivitySlider;

        void Start()
        {
            sensitivitySlider.value = (float)GameSetting.GetInstance().playerConfiguration.sensitivity;
            sensitivitySlider.onChange.Add(new EventDelegate(OnSensitivityChange));
        }

        void OnSensitivityChange()
        {
            GameSetting.GetInstance().playerConfiguration.sensitivity = UISlider.current.value;
        }
    }
}
