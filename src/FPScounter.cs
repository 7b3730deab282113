/*
 * A debug overlay that uses OnGUI to draw three boxes: frames per second, the mouse position from
 * the last Update, and the screen size. Update counts frames. Once at least a second of wall-clock
 * time has passed, it turns the count into a rate and starts a new window.
 */
using UnityEngine;
using System;

public class FPScounter : MonoBehaviour {

    long mFrameCount;
    long mLastFrameTime;
    long fps;
    float x;
    float y;
    private void OnGUI()
    {
        GUI.color = Color.white;
        GUI.backgroundColor = Color.black;

        GUIStyle fontStyle = new GUIStyle(GUI.skin.button);
        fontStyle.fontSize = 22;
        GUI.Button(new Rect(10, 10, 150, 30), "FPS=" + fps, fontStyle);

        GUI.color = Color.white;
        GUI.backgroundColor = Color.black;

        fontStyle = new GUIStyle(GUI.skin.button);
        fontStyle.fontSize = 14;
        GUI.Button(new Rect(10, 50, 150, 30), "M[" + x + "," + y + "]", fontStyle);

        GUI.color = Color.white;
        GUI.backgroundColor = Color.black;

        fontStyle = new GUIStyle(GUI.skin.button);
        fontStyle.fontSize = 14;
        GUI.Button(new Rect(10, 90, 200, 30), "Screen[" + Screen.width + "," + Screen.height + "]", fontStyle);

    }

    void Update()
    {
        mFrameCount++;
        // DateTime ticks are 100 nanoseconds each, so dividing by 10000 gives milliseconds.
        long now = DateTime.Now.Ticks / 10000;
        // The first frame only sets the start of the measuring window.
        if (mLastFrameTime == 0)
        {
            mLastFrameTime = (DateTime.Now.Ticks / 10000);
        }

        if (now - mLastFrameTime >= 1000)
        {
            // For example, 58 frames over 1020 ms gives 58 / 1.02 ≈ 56.9, which the cast truncates
            // to 56.
            fps = (long)((mFrameCount * 1.0f / ((now - mLastFrameTime) / 1000f)));
            mFrameCount = 0;
            mLastFrameTime = now;
        }

        Vector3 v3 = Input.mousePosition;
        x = v3.x;
        y = v3.y;
    }
}
