using UnityEngine;

/// <summary>
/// The mission progress bar: a filled sprite, set at once or eased toward its value.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public UISprite bar;
    public float smoothSpeed = 1;
    private float target;

    public void SetProgress(float value)
    {
        target = value;
        bar.fillAmount = value;
    }

    public void SetProgressSmooth(float value)
    {
        target = value;
    }

    void Update()
    {
        bar.fillAmount = Mathf.MoveTowards(bar.fillAmount, target, smoothSpeed * Time.deltaTime);
    }
}
