/*
 * Drives FPSCounter and EasyCameraSelf as the engine would, by adding components and sending
 * messages by name. Screen captures what a step prints, and Moved measures how far one message
 * moves an object. Input and Camera.main are static, so each test resets the axes and buttons it
 * sets.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

//像 Unity 那样加组件、发消息
public class BehaviourTests
{
    //替身的屏幕就是标准输出
    internal static string Screen(Action frame)
    {
        // Console.Out is restored in finally, so a failing step does not leave later output
        // captured.
        StringWriter screen = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(screen);
        try
        {
            frame();
        }
        finally
        {
            Console.SetOut(console);
        }
        return screen.ToString();
    }

    [Fact]
    public void FPSCounterShowsTheSmoothedRate()
    {
        GameObject go = new GameObject("fps");
        FPSCounter counter = go.AddComponent<FPSCounter>();
        // style is private, so it is read by reflection; the asserts show that by the time
        // AddComponent returns, the font size, colour and target frame rate are set.
        GUIStyle style = (GUIStyle)typeof(FPSCounter).GetField("style", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(counter);
        Assert.Equal(40, style.fontSize);
        Assert.Equal(Color.white, style.normal.textColor);
        Assert.Equal(60, Application.targetFrameRate);

        string screen = Screen(() =>
        {
            FPSCounter.append = " !";
            Time.smoothDeltaTime = 0.04f;
            go.SendMessage("OnGUI");
            Time.smoothDeltaTime = 0.0001f;
            go.SendMessage("OnGUI");
            FPSCounter.append = "";
        });
        // 0.04 s shows 25.0 fps, while 0.0001 s shows 500.0 rather than 10000; the trailing empty
        // string comes from the final line break. append is static, so it is cleared afterwards.
        Assert.Equal(new[] { "25.0 fps !", "500.0 fps !", "" }, screen.Split(Environment.NewLine));
    }

    /// <summary>
    /// Positions are compared to four decimal places.
    /// </summary>
    static void Moved(GameObject go, string message, float x, float y, float z)
    {
        Vector3 before = go.transform.position;
        go.SendMessage(message);
        Vector3 d = go.transform.position - before;
        Assert.Equal(x, d.x, 4);
        Assert.Equal(y, d.y, 4);
        Assert.Equal(z, d.z, 4);
    }

    [Fact]
    public void EasyCameraSelfMovesPansAndZooms()
    {
        GameObject go = new GameObject("Main Camera");
        go.AddComponent<Camera>();
        EasyCameraSelf easyCamera = go.AddComponent<EasyCameraSelf>();
        GameObject ocean = new GameObject("Ocean");
        easyCamera.oceanObj = ocean;
        go.transform.forward = new Vector3(0, -1, 0);

        Input.SetAxis("Vertical", 1);
        Moved(go, "LateUpdate", 0, 0, 0.01f);
        Input.SetAxis("Vertical", -1);
        Moved(go, "LateUpdate", 0, 0, -0.01f);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        Moved(go, "LateUpdate", 0.01f, 0, 0);
        Input.SetAxis("Horizontal", -1);
        Moved(go, "LateUpdate", -0.01f, 0, 0);
        Input.SetAxis("Horizontal", 0);

        //拖拽：按下的那一帧不动，之后跟着鼠标；松开后重新开始
        Input.SetAxis("Mouse X", 3);
        Input.SetAxis("Mouse Y", 2);
        Input.SetMouseButton(0, true);
        Moved(go, "LateUpdate", 0, 0, 0);
        Input.SetMouseButton(0, true);
        // Mouse X 3 and Mouse Y 2 move the camera by -0.03 in x and -0.02 in z, against the drag.
        Moved(go, "LateUpdate", -0.03f, 0, -0.02f);
        Input.SetMouseButton(0, false);
        Moved(go, "LateUpdate", 0, 0, 0);
        // A new press starts over: its first frame does not move even though the axes are still 3
        // and 2.
        Input.SetMouseButton(0, true);
        Moved(go, "LateUpdate", 0, 0, 0);
        Input.SetMouseButton(0, false);
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", 0);

        Camera.main.orthographic = false;
        float size = Camera.main.orthographicSize;
        Input.SetAxis("Mouse ScrollWheel", -0.1f);
        Moved(go, "LateUpdate", 0, 22, 0);
        Input.SetAxis("Mouse ScrollWheel", 0.1f);
        Moved(go, "LateUpdate", 0, -22, 0);
        // In orthographic mode the scroll value still set to 0.1 changes orthographicSize by -4
        // and leaves the position alone; -0.1 then restores it.
        Camera.main.orthographic = true;
        Moved(go, "LateUpdate", 0, 0, 0);
        Assert.Equal(size - 4, Camera.main.orthographicSize);
        Input.SetAxis("Mouse ScrollWheel", -0.1f);
        Moved(go, "LateUpdate", 0, 0, 0);
        Assert.Equal(size, Camera.main.orthographicSize);
        Input.SetAxis("Mouse ScrollWheel", 0);
        Camera.main.orthographic = false;

        Input.Click(100, 50);
        Moved(go, "OnGUI", 0, -33, 0);
        Input.Click(100, 200);
        Moved(go, "OnGUI", 0, 33, 0);
        Input.Click(100, 350);
        Moved(go, "OnGUI", 0, 0, 0);
        Assert.False(ocean.activeSelf);
        // The third button toggles: a second click shows the ocean again.
        Input.Click(100, 350);
        go.SendMessage("OnGUI");
        Assert.True(ocean.activeSelf);
    }
}
