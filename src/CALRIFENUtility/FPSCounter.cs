/*
 * Shows a frame-rate label in the top-left corner, computed from Unity's smoothed frame time and
 * followed by the static append text; Awake also sets the target frame rate to 60.
 */
using System;
using UnityEngine;

public class FPSCounter : MonoBehaviour
{

    public static String append = "";

    public int m_FontSize = 40;

    private GUIStyle style = new GUIStyle();

    private int mAmountFps = 0;
    private int mSecondFps = 0;
    private float mCurTime = 0.0f;

    void Awake()
    {
        // The font size is read once, so later changes to m_FontSize do not affect the label.
        style.fontSize = m_FontSize;
        style.normal.textColor = Color.white;
        Application.targetFrameRate = 60;
    }

    void Update()
    {
        // Counts frames until at least one second has built up, then stores the count and starts
        // over; time beyond the second is dropped.
        mSecondFps++;
        mCurTime += Time.deltaTime;
        if( mCurTime >= 1.0f )
        {
            mCurTime = 0;
            mAmountFps = mSecondFps;
            mSecondFps = 0;
        }
    }

    void OnGUI()
    {
        // For example, a smoothDeltaTime of 0.02 gives 50.0 fps; the result is clamped to 0–500.
        float fps = 1.0f / Time.smoothDeltaTime;
        fps = Mathf.Clamp(fps, 0.0f, 500.0f);
        GUILayout.Label(fps.ToString("#,##0.0 fps") + append, style, new GUILayoutOption[0]);
    }

}
