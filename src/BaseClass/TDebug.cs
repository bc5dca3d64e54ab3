/*
 * Static logger that writes to the Unity console, filtered by LogLevel, and keeps a text log in
 * persistentDataPath/applog.txt, filtered by OutLogLevel. Messages for the file collect in
 * mLogCached. The buffer is appended to the file when an ERROR or Exception entry arrives, and
 * when the scene instance is destroyed or loses focus. The first OutLog call runs Init, which
 * hooks HandleLog to Unity's log stream so errors from any source reach the file, and which
 * shortens an oversized file.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;

public class TDebug : MonoBehaviour
{


    /// <summary>
    /// Filtering compares by declaration order: DEBUG &lt; WARNING &lt; ERROR &lt; Exception.
    /// </summary>
    public enum LogLevelType { DEBUG, WARNING, ERROR, Exception }

    //控制台输出级别
    public static LogLevelType LogLevel = LogLevelType.ERROR;
    //文件输出级别
    public static LogLevelType OutLogLevel = LogLevelType.ERROR;
    //日志路径
    private static string mOutpath;
    //是否初始化
    private static bool mInited = false;
    /// <summary>
    /// Holds file entries not yet written; it is replaced by an empty builder after each
    /// error-triggered write.
    /// </summary>
    private static StringBuilder mLogCached = new StringBuilder(10 * 1024);

    public static bool InEditor;

    public static TDebug Instance;

    private static void Init()
    {
        Application.logMessageReceived += HandleLog;

        // Set before the file work, so the Log call at the end of Init and any log raised
        // meanwhile do not run Init again.
        mInited = true;
        mOutpath = Application.persistentDataPath + "/applog.txt";//文件路径
        if (File.Exists(mOutpath))
        {
            FileStream fs = File.OpenRead(mOutpath);
            bool delete = false;
            //如果日志文件大于1M删除
            if (fs.Length > 1024 * 1024)
            {
                delete = true;
                StreamReader sr = new StreamReader(fs);//创建一个sr对象用于读取文件
                string line = "";
                StringBuilder cacheSb = new StringBuilder();
                int index = 0;
                while ((line = sr.ReadLine()) != null)//逐行读取
                {
                    if (index > 6000)
                    {
                        cacheSb.AppendLine(line);
                    }
                    index++;
                }
                sr.Close();
                fs.Close();
                fs = null;
                // append false recreates the file with only the kept lines plus a timestamp line.
                WriteFile(mOutpath, cacheSb.ToString(), false);
            }
            if (fs != null)
            {
                fs.Close();
            }
            if (delete)
            {
                Log("日志大于1M，删除2000行");
            }

        }
        else
        {
            FileStream fs = File.Create(mOutpath);
            fs.Close();
        }
    }

    void Awake()
    {
        // Only this instance receives OnDestroy and OnApplicationFocus, so the buffer is written
        // on those events only while a TDebug component exists in the scene.
        Instance = this;
    }

    //普通日志
    public static void Log(object msg)
    {
        // Buffering happens before the console check. With the default OutLogLevel of ERROR, DEBUG
        // text is not kept for the file.
        OutLog(LogLevelType.DEBUG, msg.ToString());
        if (LogLevel > LogLevelType.DEBUG)
            return;

        Debug.Log(msg);
    }

    //带前缀的普通日志,显示对象路径
    public static void Log(object msg, UnityEngine.Object context)
    {
        // Goes through the one-argument Log, which does the buffering and console output for the
        // prefixed text.
        Log(string.Format("[{0} :{1}]", context.name, msg));
        if (LogLevel > LogLevelType.DEBUG)
            return;

        Debug.Log(msg);
    }

    //带前缀的普通日志,显示前缀
    public static void Log(object msg, string key)
    {
        OutLog(LogLevelType.DEBUG, msg.ToString());
        if (LogLevel > LogLevelType.DEBUG)
            return;

        Debug.Log(string.Format("{0}:{1}", key, msg));
    }


    //警告日志
    public static void LogWarning(object msg)
    {
        OutLog(LogLevelType.WARNING, msg.ToString());
        if (LogLevel > LogLevelType.WARNING)
            return;

        Debug.LogWarning(msg);
    }

    //带前缀的警告日志
    public static void LogWarning(object msg, UnityEngine.Object context)
    {
        LogWarning(string.Format("[{0} :{1}]", context.name, msg));
    }

    //错误日志
    public static void LogError(object msg)
    {
        // No LogLevel check here. The message reaches the file only through HandleLog, and only
        // after Init has subscribed it.
        Debug.LogError(msg);
    }

    //LogCallback会额外消耗项目
    public static void HandleLog(string logString, string stackTrace, LogType type)
    {
        // 错误,异常 
        if (type == LogType.Error || type == LogType.Exception)
        {
            if (type == LogType.Error)
            {
                OutLog(LogLevelType.ERROR, logString + "-" + stackTrace);
            }
            else
            {
                OutLog(LogLevelType.Exception, logString + "-" + stackTrace);
            }

        }
    }

    //带前缀的错误日志
    private static void LogError(object msg, UnityEngine.Object context)
    {
        LogError(string.Format("[{0} :{1}]", context.name, msg));
    }

    //输出
    private static void OutLog(LogLevelType logLevel, string log)//输出到文件
    {
        if (!mInited)
        {
            Init();
        }
        // An error or exception entry writes everything buffered so far, including earlier
        // warnings, in one append.
        if (logLevel >= OutLogLevel)
        {
            log = string.Format("[{0}]{1}\n", logLevel.ToString(), log);
            mLogCached.Append(log);
            if (logLevel == LogLevelType.ERROR || logLevel == LogLevelType.Exception)
            {
                WriteFile(mOutpath, mLogCached.ToString(), true);
                mLogCached = new StringBuilder(10 * 1024);
            }
        }
    }

    private static void WriteFile(string path, string str, bool append = true)
    {
        // Every write ends with a timestamp line marking when the text above it was written.
        str += string.Format("上述文本输出时间:{0}\r\n", DateTime.Now.ToString("MM-dd HH:mm:ss:ffff"));
        try
        {
            using (FileStream fs = new FileStream(path, append ? FileMode.Append : FileMode.Create))
            {
                lock (fs)
                {
                    StreamWriter sw = new StreamWriter(fs);
                    sw.Write(str);
                    sw.Flush();
                    sw.Close();
                }
            }
        }
        catch (Exception e)
        {
            //写文件失败的错误不经 HandleLog，免得又去写这个文件
            Application.logMessageReceived -= HandleLog;
            Debug.LogError(e.Message);
            // Subscribe again only if Init has run, since Init is what first attached HandleLog.
            if (mInited)
                Application.logMessageReceived += HandleLog;
        }
    }

    //当销毁写入文件
    void OnDestroy()
    {
        // Appends the current buffer contents to the file.
        WriteFile(mOutpath, mLogCached.ToString());
    }

    //当离开程序写入文件
    void OnApplicationFocus(bool isFocus)
    {
        if (!isFocus)
        {
            WriteFile(mOutpath, mLogCached.ToString());
        }
    }
}
