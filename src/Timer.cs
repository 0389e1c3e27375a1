using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// Shows elapsed time as MM:SS in the attached Text, starting when the object starts. The display
/// is refreshed every 0.1 s from a Stopwatch that StopTimer halts.
/// </summary>
[RequireComponent(typeof(Text))]
public class Timer : MonoBehaviour
{
    private Text timerText;

    public Stopwatch stopWatch;

    private void Start()
    {
        timerText = GetComponent<Text>();
        StartTimer();
    }

    private void StartTimer()
    {
        stopWatch = new Stopwatch();
        stopWatch.Start();
        StartCoroutine(StartWatch());
    }

    private IEnumerator StartWatch()
    {
        while (true)
        {
            // Uses the Minutes and Seconds parts of Elapsed, so 75 s shows "01:15", and the
            // minutes go back to 00 once an hour has passed.
            timerText.text = stopWatch.Elapsed.Minutes.ToString("D2") + ":" +
                             stopWatch.Elapsed.Seconds.ToString("D2");
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void StopTimer()
    {
        // The refresh coroutine keeps running after this, so the display stays frozen on the
        // stopped time.
        stopWatch.Stop();
    }
}
