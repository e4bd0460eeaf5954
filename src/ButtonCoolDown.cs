using UnityEngine;

/// <summary>
/// Makes an ability button refuse presses for a while after use. Counts game time, so it waits
/// during a pause.
/// </summary>
public class ButtonCoolDown : MonoBehaviour
{
    float endTime;

    public bool CoolingDown
    {
        get
        {
            return Time.time < endTime;
        }
    }

    public void SetTimer(float seconds)
    {
        endTime = Time.time + seconds;
    }
}
