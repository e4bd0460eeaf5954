/*
 * Drives a UI bar whose width eases each frame toward fillAmount times its original width, plus an
 * optional fader that pulses while the fill is under a quarter. Callers set fillAmount to animate,
 * or FillRaw to set the width at once. originSize is taken from the bar's current size whenever it
 * has a zero component.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour
{
    public Image bar;
    public Image fader;
    public Image icon;
    public Text timer;

    public float startTime;
    public float endTime;

    

    [Range(0, 1)]
    public float fillAmount = 1;

    Coroutine faderCoroutine;

    public Vector2 originSize;

    void Awake()
    {
        if (originSize.x == 0 || originSize.y == 0)
        {
            originSize = bar.rectTransform.sizeDelta;
        }
        if (timer != null)
        {
            startTime = Time.time;
        }
    }

    float faderTimer;

    Vector2 resultingSize;

    void Update()
    {
        resultingSize = bar.rectTransform.sizeDelta;
        // Closes a fraction of the gap each frame on unscaled time, so it moves even at timeScale
        // 0; at 60 fps that is about 13% per frame.
        resultingSize.x = Mathf.Lerp(resultingSize.x, fillAmount * originSize.x, Time.unscaledDeltaTime * 8);
        bar.rectTransform.sizeDelta = resultingSize;

        if (fader != null)
        {
            UpdateFader();
            if (fillAmount < 0.25f)
            {

            }
        }
    }

    void UpdateFader()
    {
        if (fillAmount < 0.25f)
        {
            faderTimer += Time.unscaledDeltaTime;
            if (faderTimer >= Mathf.PI)
            {
                faderTimer -= Mathf.PI;
            }
            var resultColor = Color.white;
            // Alpha follows sine over 0..π: 0.5 rising to 1 and back to 0.5 over about 3.14 s,
            // then wraps.
            resultColor.a = Mathf.Sin(faderTimer) / 2 + 0.5f;
            fader.color = resultColor;
        }
        else
        {
            fader.color = Color.white;
        }
    }

    public void FillRaw(float fillValue)
    {
        // Also captured here because FillRaw may be called on a bar whose Awake has not run yet.
        if (originSize.x == 0 || originSize.y == 0)
        {
            originSize = bar.rectTransform.sizeDelta;
        }
        var resultingSize = bar.rectTransform.sizeDelta;
        resultingSize.x = fillValue * originSize.x;
        bar.rectTransform.sizeDelta = resultingSize;
    }
}
