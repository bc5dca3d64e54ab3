/*
 * Plays a scripted session over the camera, ocean and debug objects as the engine would. It builds
 * the objects, sends OnEnable and Start, then runs frames that set input and time, deliver Update,
 * LateUpdate and OnGUI, and print the camera state. It then exercises the Encrypt and TUtilityBase
 * helpers, sends focus loss and OnDestroy, and prints the log file those messages flush. Input
 * values are static, so each step resets the axes and buttons it set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Encrypt;
using UnityEngine;

/// <summary>
/// 扮演 Unity 的角色：建立对象，设置时间与输入，发送消息，打印结果
/// </summary>
public class Program
{
    /// <summary>
    /// Has a list and an int so Library can show DeepCopy giving the copy its own list: adding "b"
    /// to the copy leaves the original at [a], and both keep volume 7.
    /// </summary>
    public class Settings
    {
        public List<string> names = new List<string>();
        public int volume;
    }

    static GameObject[] objects;
    static GameObject ocean;

    static void Main()
    {
        //这次运行用新的日志文件
        File.Delete(Application.persistentDataPath + "/applog.txt");
        // Both levels are set to DEBUG before the first TDebug call, so debug lines such as the
        // one after Start are kept; they stay cached until an error or the flush at the end.
        TDebug.LogLevel = TDebug.LogLevelType.DEBUG;
        TDebug.OutLogLevel = TDebug.LogLevelType.DEBUG;

        GameObject cameraObj = new GameObject("Main Camera");
        cameraObj.transform.position = new Vector3(0, 100, 0);
        cameraObj.transform.forward = new Vector3(0, -1, 0);//俯视
        // This is the first Camera constructed in the process, so Camera.main, which Frame reads,
        // is this object.
        cameraObj.AddComponent<Camera>();
        EasyCameraSelf easyCamera = cameraObj.AddComponent<EasyCameraSelf>();
        cameraObj.AddComponent<FPSCounter>();
        ocean = new GameObject("Ocean");
        easyCamera.oceanObj = ocean;
        GameObject debugObj = new GameObject("Debug");
        debugObj.AddComponent<TDebug>();
        objects = new[] { cameraObj, ocean, debugObj };
        Send("OnEnable");
        Send("Start");
        TDebug.Log("开始", cameraObj);
        Frame("start", 1 / 60f);

        Input.SetAxis("Vertical", 1);
        Frame("Vertical held up", 1 / 60f);
        Input.SetAxis("Vertical", -1);
        Frame("Vertical held down", 1 / 60f);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        Frame("Horizontal held right", 1 / 30f);
        Input.SetAxis("Horizontal", -1);
        Frame("Horizontal held left", 1 / 30f);
        Input.SetAxis("Horizontal", 0);

        Input.SetMouseButton(0, true);
        Frame("mouse button 0 down", 1 / 60f);
        Input.SetAxis("Mouse X", 3);
        Input.SetAxis("Mouse Y", 2);
        Input.SetMouseButton(0, true);
        Frame("drag: Mouse X 3, Mouse Y 2", 1 / 60f);
        Input.SetMouseButton(0, false);
        Frame("mouse button 0 up", 1 / 60f);
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Mouse Y", 0);
        // Releasing a second time clears the up flag: up becomes held (already false) and not
        // down, so no later frame sees a release.
        Input.SetMouseButton(0, false);

        foreach (bool orthographic in new[] { false, true })
        {
            Camera.main.orthographic = orthographic;
            Input.SetAxis("Mouse ScrollWheel", -0.1f);
            Frame("scroll back, orthographic " + orthographic, 1 / 60f);
            Input.SetAxis("Mouse ScrollWheel", 0.1f);
            Frame("scroll forward, orthographic " + orthographic, 1 / 60f);
        }
        Input.SetAxis("Mouse ScrollWheel", 0);

        // GUI.Button clears the click when it hits, so one click triggers at most one button, and
        // a click that hits no button stays pending for later frames; the camera is still
        // orthographic here from the last loop pass.
        Input.Click(100, 50);
        Frame("click 放大", 1 / 60f);
        Input.Click(100, 200);
        Frame("click 缩小", 1 / 60f);
        Input.Click(100, 350);
        Frame("click 关闭海水", 1 / 60f);

        Library();

        // Focus loss and OnDestroy make TDebug write its cached lines to applog.txt, so the file
        // read below holds this run's log.
        Send("OnApplicationFocus", false);
        Send("OnDestroy");
        string path = Application.persistentDataPath + "/applog.txt";
        Console.WriteLine("applog: " + path);
        Console.WriteLine(File.ReadAllText(path));
    }

    static void Send(string message, object value = null)
    {
        foreach (GameObject go in objects)
        {
            go.SendMessage(message, value);
        }
    }

    /// <summary>
    /// Sets both time values, since nothing else advances them, then sends the three per-frame
    /// messages in engine order.
    /// </summary>
    static void Frame(string step, float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.smoothDeltaTime = deltaTime;
        Console.WriteLine("== " + step);
        Send("Update");
        Send("LateUpdate");
        Send("OnGUI");
        Console.WriteLine("camera {0}, orthographicSize {1}, Ocean active {2}", Camera.main.transform.position, Camera.main.orthographicSize, ocean.activeSelf);
    }

    static void Library()
    {
        Console.WriteLine("== library");
        string enc = "hello".ToEncString();
        // ToEncString with the same argument undoes itself, so the second call gives back hello.
        Console.WriteLine("ToEncString: hello -> {0} -> {1}", enc, enc.ToEncString());

        Eint hp = 100;
        hp++;
        Efloat speed = 1.5f;
        Elong gold = 9000000000L;
        Estring name = "abc";
        EstringHard key = "secret";
        Console.WriteLine("Eint {0}, Efloat {1}, Elong {2}, Estring {3}, EstringHard {4}", hp, speed, gold, name, key);

        Hashtable config = new Hashtable { { "level", "3" }, { "speed", "2.5" }, { "title", "ocean" } };
        Console.WriteLine("level {0}, speed {1}, title {2}, missing {3}", TUtilityBase.TryGetValuei(config, "level", 1),
            TUtilityBase.TryGetValuef(config, "speed", 1), TUtilityBase.TryGetValueStr(config, "title", ""), TUtilityBase.TryGetValueStr(config, "missing", "default"));
        // title holds a string, so TryGetValueArr returns null and logs an error through TDebug,
        // which also writes the cached lines to the file.
        Console.WriteLine("title as an ArrayList: {0}", TUtilityBase.TryGetValueArr(config, "title") == null ? "null" : "?");

        Settings settings = new Settings { volume = 7 };
        settings.names.Add("a");
        Settings copy = TUtilityBase.DeepCopy(settings);
        copy.names.Add("b");
        Console.WriteLine("DeepCopy: original [{0}] volume {1}, copy [{2}] volume {3}", string.Join(",", settings.names), settings.volume, string.Join(",", copy.names), copy.volume);
    }
}
