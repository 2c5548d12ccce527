using UnityEngine;

/// <summary>
/// Measures load time with a System.Diagnostics.Stopwatch and logs it.
/// </summary>
public class StopWatchSystem : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Set in every Awake, so the last instance to wake wins.
    /// </summary>
    public static StopWatchSystem instance;
    private System.Diagnostics.Stopwatch stopwatch;

    #endregion

    #region Unity - Methods

    void Awake()
    {
        instance = this;
        stopwatch = new System.Diagnostics.Stopwatch();
    }

    #endregion

    #region Methods

    /// <summary>
    /// This method will initiate the stopwatch and monitor the code
    /// to its end or break point.
    /// </summary>
    public void StartWatch()
    {
        //Stop the previously running stopwatch and reset the stopwatch
        stopwatch.Reset();
        //Start current stopwatch to calculate the code execution
        stopwatch.Start();
    }

    /// <summary>
    /// This method stop the current running stopwatch and'll
    /// will give the elapsed time (td) variable which shows
    /// code execution time in seconds.
    /// </summary>
    public void StopWatch()
    {
        //Stop current running stop watch
        var td = stopwatch.Elapsed;
        // Whole seconds of the total, so 75 s logs 75.
        stopwatch.Stop();
        //will print the stopwatch elapsed time
        print("LoadTime:" + (int)td.TotalSeconds);
    }
    #endregion
}
