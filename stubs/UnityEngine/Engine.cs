// Unity 引擎的替身（stand-in）：对象、组件与消息。主机（example、tests）扮演 Unity 的角色。
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class GameObject : Object
    {
        private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public GameObject(string name) { this.name = name; }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get; } = new Transform();
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) { activeSelf = value; }

        //像 Unity 一样，加上组件时发送 Awake
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            Send(component, "Awake", null);
            return component;
        }

        //按名字调用每个组件的方法，私有的也一样
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour component in components)
            {
                Send(component, methodName, value);
            }
        }

        private static void Send(MonoBehaviour component, string methodName, object value)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // A missing method is skipped with no error, whereas Unity's default SendMessage
            // reports a message that no component received.
            if (method != null)
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Transform
    {
        public Vector3 position;
        /// <summary>
        /// Setting forward only stores the vector, whereas Unity rotates the transform; so right
        /// here stays (1, 0, 0) unless set.
        /// </summary>
        public Vector3 forward = new Vector3(0, 0, 1);
        public Vector3 right = new Vector3(1, 0, 0);
    }

    public class Camera : MonoBehaviour
    {
        //第一个建立的相机
        public static Camera main { get; private set; }

        public bool orthographic;
        public float orthographicSize = 5;

        /// <summary>
        /// main is the first Camera constructed and is never replaced, whereas Unity returns the
        /// enabled camera tagged MainCamera.
        /// </summary>
        public Camera()
        {
            if (main == null)
            {
                main = this;
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public static class Mathf
    {
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }
}
