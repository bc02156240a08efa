/*
 * Counts down from startSeconds on the attached Text, refreshing every 0.2 seconds through
 * InvokeRepeating rather than every frame. Other scripts drive it through the static Instance to
 * start, pause, resume, reset or add time. Elapsed time grows only while _isRunning is set. The
 * text turns red in the last five seconds unless menuScript turns coloring off. At zero it stops,
 * calls menuScript's endGame and resets.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Timer : MonoBehaviour
{
    private Text _textMesh;
    public  bool _isRunning;
    private bool _wasRunningLastUpdate;
    public float _elapsedSeconds;
    private float _timeLastUpdate;

    public int startSeconds;

    public static Timer Instance
    {
        get; set;
    }
    private void Awake()
    {
        startSeconds = 30;
        Instance = this;
    }

    private void Start()
    {
        ResetTimer();
        _textMesh = GetComponent<Text>();
        InvokeRepeating("updateTextMesh", 0, 0.2f);
    }
    public void StartTimer()
    {
        _isRunning = true;
    }
    public void ResetTimer()
    {
        _elapsedSeconds = 0;
        _isRunning = false;
    }

    void updateTextMesh()
    {
        if (!_isRunning)
        {
            _wasRunningLastUpdate = false;
            return;
        }

        // Time is added only if the previous tick also ran, so paused time is skipped and the
        // first tick after starting adds nothing.
        if (_wasRunningLastUpdate)
        {
            float deltaTime = Time.time - _timeLastUpdate;
            _elapsedSeconds += deltaTime;
        }

        TimeSpan timeSpan = TimeSpan.FromSeconds(_elapsedSeconds);
        // Uses the seconds component of the span: 12.4 elapsed seconds gives 30 - 12 = "18s".
        int secondsRemaining = startSeconds-timeSpan.Seconds;
        _textMesh.text = string.Format("{0:D2}s", secondsRemaining);
        _timeLastUpdate = Time.time;
        _wasRunningLastUpdate = true;

        if ( !menuScript.Instance.DontColorTime)
        {
            if (secondsRemaining <= 5)
            {
                _textMesh.color = new Color(255, 0, 0);
            }
            else
            {
                _textMesh.color = new Color(255, 255, 255);
            }
        }
        if (timeSpan.Seconds == startSeconds)
        {
            timeEnded();
        }
    }
    public void Pause()
    {
        _isRunning = false;
    }
    public void Resume()
    {
        _isRunning = true;
    }
    void timeEnded()
    {
        _isRunning = false;
        menuScript.Instance.endGame();
        ResetTimer();
    }
    public void AddTime()
    {
        // Lowering elapsed time raises the remaining count by ten seconds.
        _elapsedSeconds -= 10;
    }
}
