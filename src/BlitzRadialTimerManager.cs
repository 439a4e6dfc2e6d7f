/*
 * Shows the blitz countdown as a radial fill, the remaining CraigTimer divided by the
 * TotalCraigTime read on enable, and can flash the timer in a colour.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlitzRadialTimerManager : MonoBehaviour
{
    public Image TimerRadius;
    public TextMeshProUGUI TimerText;
    float TimerMax;

    void OnEnable()
    {
        // Read once per enable, so a change to the total takes effect at the next enable.
        TimerMax = GameLoop.Instance.Player.TotalCraigTime;
    }

    void Update()
    {
        TimerRadius.fillAmount = GameLoop.Instance.CraigTimer / TimerMax;
    }

    /// <summary>
    /// Coroutine: flashes chosenColor twice with white between, taking 0.6 seconds and ending
    /// white.
    /// </summary>
    public IEnumerator FlashColor(Color chosenColor)
    {
        TimerText.color = chosenColor;
        TimerRadius.color = chosenColor;
        yield return new WaitForSeconds(0.2f);
        TimerText.color = Color.white;
        TimerRadius.color = Color.white;
        yield return new WaitForSeconds(0.2f);
        TimerText.color = chosenColor;
        TimerRadius.color = chosenColor;
        yield return new WaitForSeconds(0.2f);
        TimerText.color = Color.white;
        TimerRadius.color = Color.white;
    }
}
