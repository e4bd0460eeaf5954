using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level bar of separate segments: copies of the template image segment, one per level.
/// </summary>
public class Bar : MonoBehaviour
{
    public int total;

    public Image segment;

    public Color filledColor = Color.white;

    public Color emptyColor = Color.gray;

    List<Image> segments = new List<Image>();

    /// <summary>
    /// Can run again after total changes: the segments are then added or removed to match. The
    /// template stays hidden.
    /// </summary>
    public void Initialize()
    {
        segment.gameObject.SetActive(false);
        while (segments.Count < total)
        {
            segments.Add(Instantiate(segment, segment.transform.parent));
        }
        while (segments.Count > total)
        {
            // Hidden at once, since Destroy takes effect at the end of the frame.
            segments[segments.Count - 1].gameObject.SetActive(false);
            Destroy(segments[segments.Count - 1].gameObject);
            segments.RemoveAt(segments.Count - 1);
        }
        foreach (Image s in segments)
        {
            s.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The first value segments get filledColor, the rest emptyColor.
    /// </summary>
    public int Fill
    {
        set
        {
            for (int i = 0; i < segments.Count; i++)
            {
                segments[i].color = i < value ? filledColor : emptyColor;
            }
        }
    }

    /// <summary>
    /// The first value segments are shown, the rest hidden.
    /// </summary>
    public int MaxValue
    {
        set
        {
            for (int i = 0; i < segments.Count; i++)
            {
                segments[i].gameObject.SetActive(i < value);
            }
        }
    }
}
