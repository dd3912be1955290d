// The stand-in's Slider: value stays between minValue and maxValue
namespace UnityEngine.UI;

public class Slider : Component
{
    float current;
    public float minValue, maxValue = 1;

    public float value
    {
        get => current;
        set => current = System.Math.Clamp(value, minValue, maxValue);
    }
}
