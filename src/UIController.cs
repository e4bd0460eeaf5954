/*
 * Updates shared HUD elements: money labels, one reusable progress bar, spawned one-off progress
 * bars and a full-screen fade. The shared bar is driven by at most one coroutine, kept in
 * progressBarCoroutine and stopped before another starts; spawned bars each get an untracked
 * coroutine. Coroutines only set StatBar.fillAmount, and StatBar's own Update eases the visible
 * width toward it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    static UIController instance;

    public LayoutGroup statsLayout;

    public Text[] moneyCounters;

    public LayoutGroup progressBarsContainer;
    public StatBar templateProgressBar;

    public Image fadeScreen;
    public Image damageFader;
    public StatBar progressBar;
    public Image progressBarIcon;

    Coroutine fadeCoroutine;
    Coroutine progressBarCoroutine;
    public static UIController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UIController>();
            }
            return instance;
        }
    }

    public void SetMoney(int money)
    {
        var moneyText = money.ToString();
        foreach (var t in moneyCounters)
        {
            t.text = moneyText;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void NewProgressBar(Sprite sprite = null, float startValue = 0, float targetValue = 1, float duration = 1, bool ignoreTimeScale = true)
    {
        var newBar = (StatBar)Instantiate(templateProgressBar.gameObject).GetComponent(typeof(StatBar));
        // Assigning transform.parent keeps the world transform, so the template's local scale is
        // copied back next.
        newBar.transform.parent = progressBarsContainer.transform;
        newBar.transform.localScale = templateProgressBar.transform.localScale;
        // Sets the starting width directly so the clone does not ease in from the template's
        // width.
        newBar.FillRaw(startValue);
        if (newBar.icon != null) newBar.icon.sprite = sprite;

        // Only the upper end is clamped; values below 0 pass through.
        if (targetValue > 1)
        {
            targetValue = 1;
        }

        newBar.gameObject.SetActive(true);
        // The coroutine is not stored, so ShowProgress, ShowProgressBar and ResetProgressBar never
        // stop it.
        StartCoroutine(ProgressBarCoroutine(newBar, startValue, targetValue, duration, ignoreTimeScale));
    }

    public void ShowProgress(Sprite sprite, float targetValue = 1, float duration = 1, bool ignoreTimeScale = true)
    {
        // Stops an earlier run on the shared bar so its hide step cannot switch the bar off during
        // this display.
        if (progressBarCoroutine != null) StopCoroutine(progressBarCoroutine);
        progressBarIcon.sprite = sprite;
        
        if (targetValue > 1)
        {
            targetValue = 1;
        }

        // Unlike ShowProgressBar there is no start value; the bar eases from its current width.
        progressBarCoroutine = StartCoroutine(ProgressCoroutine(targetValue, duration, ignoreTimeScale));
    }

    public void ResetProgressBar(Sprite sprite, float value)
    {
        if (progressBarCoroutine != null) StopCoroutine(progressBarCoroutine);
        progressBarIcon.sprite = sprite;
        // Width and fillAmount both set, so StatBar's easing has nothing to move toward;
        // visibility is left as it is.
        progressBar.FillRaw(value);
        progressBar.fillAmount = value;
    }

    public void ShowProgressBar(Sprite sprite = null, float startValue = 0, float targetValue = 1, float duration = 1, bool ignoreTimeScale = true)
    {
        if (progressBarCoroutine != null) StopCoroutine(progressBarCoroutine);

        // Width jumps to startValue, then the coroutine sweeps fillAmount linearly to targetValue.
        progressBar.FillRaw(startValue);

        progressBarIcon.sprite = sprite;
        if(targetValue > 1)
        {
            targetValue = 1;
        }

        progressBarCoroutine = StartCoroutine(ProgressBarCoroutine(startValue, targetValue, duration, ignoreTimeScale));
    }

    IEnumerator ProgressCoroutine(float targetValue, float duration, bool ignoreTimeScale)
    {
        // Start time comes from the same clock the wait below uses.
        var t = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        progressBar.gameObject.SetActive(true);

        // Set once; StatBar eases the width there while the bar stays visible for duration
        // seconds.
        progressBar.fillAmount = targetValue;

        if (ignoreTimeScale)
        {
            while (t + duration > Time.realtimeSinceStartup)
            {
                yield return 0;
            }
        }
        else
        {
            yield return new WaitForSeconds(duration);
        }

        progressBar.gameObject.SetActive(false);
    }

    IEnumerator ProgressBarCoroutine(float startValue, float targetValue, float duration, bool ignoreTimeScale)
    {

        var t = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        progressBar.gameObject.SetActive(true);
        // With duration 0 the body never runs, since t plus 0 is not greater than the current
        // time, so the division below never sees zero.
        while (t + duration > (ignoreTimeScale ? Time.realtimeSinceStartup : Time.time))
        {
            var currentTime = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
            float timeProgress = (currentTime - t) / duration;
            // Linear sweep: start 0.2, target 1, duration 2, at 0.5 s in gives 0.2 + 0.8 × 0.25 =
            // 0.4.
            var progress = startValue + (targetValue - startValue) * timeProgress;
            progressBar.fillAmount = progress;
            yield return 0;
        }

        // Keeps the bar visible one extra second after the sweep before hiding it.
        while (t + duration + 1 > (ignoreTimeScale ? Time.realtimeSinceStartup : Time.time))
        {
            yield return 0;
        }

        progressBar.gameObject.SetActive(false);
    }

    IEnumerator ProgressBarCoroutine(StatBar targetBar, float startValue, float targetValue, float duration, bool ignoreTimeScale)
    {

        var t = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
        targetBar.gameObject.SetActive(true);
        while (t + duration > (ignoreTimeScale ? Time.realtimeSinceStartup : Time.time))
        {
            var currentTime = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
            float timeProgress = (currentTime - t) / duration;
            var progress = startValue + (targetValue - startValue) * timeProgress;
            targetBar.fillAmount = progress;
            if(targetBar.timer != null)
            {
                // Whole seconds left, truncated: duration 5 at 1.3 s in shows 3, since 3.7
                // truncates to 3.
                targetBar.timer.text = ((int)(duration - timeProgress * duration)).ToString();
            }
            yield return 0;
        }

        while (t + duration + 1 > (ignoreTimeScale ? Time.realtimeSinceStartup : Time.time))
        {
            yield return 0;
        }

        targetBar.gameObject.SetActive(false);
    }

    public void FadeTo(Color color, float duration)
    {
        // Only exact black makes the screen block clicks and only exact clear releases it; other
        // colors leave raycastTarget unchanged.
        if (color.Equals(Color.black))
        {
            fadeScreen.raycastTarget = true;
        }
        else if (color.Equals(Color.clear))
        {
            fadeScreen.raycastTarget = false;
        }
        if (fadeCoroutine != null)
            StopCoroutine(fadeCoroutine);
        // The new fade starts from the screen's current color, so it takes over smoothly from a
        // half-finished one.
        fadeCoroutine = StartCoroutine(FadeCoroutine(color, duration));
    }
    
    IEnumerator FadeCoroutine(Color color, float duration)
    {
        var originColor = fadeScreen.color;
        // Always real time, so fades still run while timeScale is 0.
        var t = Time.realtimeSinceStartup;
        while (t + duration > Time.realtimeSinceStartup)
        {
            var progress = (Time.realtimeSinceStartup - t) / duration;
            fadeScreen.color = Color.Lerp(originColor, color, progress);
            yield return 0;
        }
        // Snaps to the exact target, since the loop ends before progress reaches 1; with duration
        // 0 this is the only step.
        fadeScreen.color = color;
    }
}
