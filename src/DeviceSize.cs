/*
 * Works out the screen's aspect ratio once, when the object wakes, by testing the main camera's
 * aspect against a fixed list, and keeps the result in a static field that outlives scene loads. A
 * separate static check turns pixel counts and densities into a diagonal to tell phones from
 * larger screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeviceSize : MonoBehaviour
{
    private static float screenWidth;
    private static float screenHeight;
    public static double devSize;
    public enum ScreenAspect
    {
        ASPECT_3_2,
        ASPECT_4_3,
        ASPECT_5_3,
        ASPECT_16_9,
        ASPECT_16_10,
        ASPECT_80_47,
        ASPECT_128_69,
        ASPECT_128_75,
        ASPECT_427_240
    };
    public static ScreenAspect m_curAspectRatio;

    /// <summary>
    /// True when W/H is within 0.02 of the camera aspect, and a main camera must exist. At an
    /// aspect of 1.7778, 16:9 gives about 0 and 16:10 gives 0.178.
    /// </summary>
    static bool isAspectRatio(int W, int H)
    {
        if (Mathf.Abs((W - Camera.main.aspect * H) / H) <= 0.02f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// There is no else, so a later match wins. An aspect of 1.7778 matches 16:9 and then 427:240
    /// (1.7792), ending as ASPECT_427_240; no match leaves the default ASPECT_3_2.
    /// </summary>
    void detectAspectRatio()
    {
        if (isAspectRatio(3, 2))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_3_2;
        }
        if (isAspectRatio(4, 3))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_4_3;
        }
        if (isAspectRatio(5, 3))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_5_3;
        }
        if (isAspectRatio(16, 9))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_16_9;
        }
        if (isAspectRatio(16, 10))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_16_10;
        }
        if (isAspectRatio(80, 47))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_80_47;
        }
        if (isAspectRatio(128, 69))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_128_69;
        }
        if (isAspectRatio(128, 75))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_128_75;
        }
        if (isAspectRatio(427, 240))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_427_240;
        }
    }

    /// <summary>
    /// 1080/400 and 1920/400 give 2.7 and 4.8, a diagonal near 5.5, so the result is true; a
    /// diagonal above 6.5 gives false.
    /// </summary>
    public static bool isPhone()
    {
        screenWidth = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
        screenHeight = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
        devSize = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
        if (devSize > 6.5)
        {
            return (false);
        }
        else
        {
            return (true);
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        detectAspectRatio();
    }

    void Start()
    {
        Debug.Log("Aspect Ratio: " + m_curAspectRatio);
    }
}
