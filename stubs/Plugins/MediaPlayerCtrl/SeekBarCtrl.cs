// Stand-in for the Easy Movie Texture sample SeekBarCtrl: the slider the scripts read.
using UnityEngine;
using UnityEngine.UI;

public class SeekBarCtrl : MonoBehaviour
{
    public Slider m_srcSlider;
}
