/*
 * Static helpers that read typed values out of a non-generic Hashtable and make deep copies of
 * object graphs. Each reader returns null or the caller's default when the key is absent, the
 * value cannot be cast or parsed, or an exception is thrown. Caught exceptions are reported
 * through TDebug.LogError. DeepCopy clones collections by binary round-trip and other reference
 * types field by field through reflection. A reference-keyed map lets it copy objects that point
 * back at each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;

public class TUtilityBase
{
    /// <summary>
    /// 获取哈希表值
    /// </summary>
    /// <param name="ht"></param>
    /// <param name="keyName"></param>
    /// <returns></returns>
    public static ArrayList TryGetValueArr(Hashtable ht, string keyName)
    {
        // A null table or a value that is not an ArrayList throws, and the exception is logged
        // before null is returned. A missing key returns null without logging.
        try
        {
            if (ht.ContainsKey(keyName))
            {
                return (ArrayList)ht[keyName];
            }
        }
        catch (Exception er)
        {
            TDebug.LogError(er.Message);
        }
        return null;
    }
    /// <summary>
    /// 获取哈希表值
    /// </summary>
    /// <param name="ht"></param>
    /// <param name="keyName"></param>
    /// <returns></returns>
    public static Hashtable TryGetValueHash(Hashtable ht, string keyName, bool debugError = true)
    {
        try
        {
            if (ht.ContainsKey(keyName))
            {
                return (Hashtable)ht[keyName];
            }
        }
        catch (Exception er)
        {
            if (debugError)
                TDebug.LogError(er.Message + " == " + keyName);
        }
        return null;
    }

    /// <summary>
    /// 获取哈希表值
    /// </summary>
    /// <param name="ht"></param>
    /// <param name="keyName"></param>
    /// <returns></returns>
    public static int TryGetValuei(Hashtable ht, string keyName, int defValue, bool debugError = true)
    {
        try
        {
            if (ht.ContainsKey(keyName))
            {
                int o;
                // Parsing the value's text form accepts both a boxed int and a string such as
                // "12". A value like "1.5" fails to parse and returns defValue without logging; a
                // null stored value throws in ToString and is logged.
                if (int.TryParse(ht[keyName].ToString(), out o))
                {
                    return o;
                }
            }
            return defValue;
        }
        catch (Exception er)
        {
            if (debugError)
                TDebug.LogError(er.Message + " == " + keyName + " = " + defValue);
            return defValue;
        }

    }

    /// <summary>
    /// 获取哈希表值
    /// </summary>
    /// <param name="ht"></param>
    /// <param name="keyName"></param>
    /// <returns></returns>
    public static float TryGetValuef(Hashtable ht, string keyName, float defValue, bool debugError = true)
    {
        try
        {
            if (ht.ContainsKey(keyName))
            {
                float o;
                // float.TryParse uses the current culture's number format, so the decimal
                // separator that is accepted depends on the device settings.
                if (float.TryParse(ht[keyName].ToString(), out o))
                {
                    return o;
                }
            }
            return defValue;
        }
        catch (Exception er)
        {
            if (debugError)
                TDebug.LogError(er.Message + " == " + keyName + " = " + defValue);
            return defValue;
        }
    }

    /// <summary>
    /// 获取哈希表值
    /// </summary>
    /// <param name="ht"></param>
    /// <param name="keyName"></param>
    /// <returns></returns>
    public static string TryGetValueStr(Hashtable ht, string keyName, string defValue, bool debugError = true)
    {
        try
        {
            // A value whose text is empty counts as absent and yields defValue.
            if (ht.ContainsKey(keyName) && ht[keyName].ToString() != "")
            {
                return ht[keyName].ToString();
            }
            else
            {
                return defValue;
            }
        }
        catch (Exception er)
        {
            if (debugError)
                TDebug.LogError(er.Message + " == " + keyName + " = " + defValue);
            return defValue;
        }
    }

    /// <summary>
    /// 深拷贝
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static T DeepCopy<T>(T obj, Dictionary<object, object> copies = null)
    {
        if (obj == null)
        {
            return obj;
        }

        // Strings and value types are returned as they are. A struct's reference-type fields are
        // therefore still shared with the source.
        if ((obj is string) || obj.GetType().IsValueType || obj.GetType().IsEnum)
            return obj;

        //集合（含数组）整个序列化，拷贝一次
        object retval;
        // Elements of the collection must be serializable, or Serialize throws; the exception is
        // not caught here and reaches the caller.
        if (obj is ICollection)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(memoryStream, obj);
                memoryStream.Seek(0, SeekOrigin.Begin);
                retval = formatter.Deserialize(memoryStream);
                memoryStream.Close();
            }
            return (T)retval;
        }

        //父子互指时沿用已有的拷贝
        if (copies == null)
            copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        if (copies.TryGetValue(obj, out retval))
            return (T)retval;
        //没有无参构造的类型不经构造函数建
        retval = obj.GetType().GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(obj.GetType()) : RuntimeHelpers.GetUninitializedObject(obj.GetType());
        // The copy is registered before its fields are copied. A child that refers back to this
        // parent then receives this copy instead of recursing forever.
        copies[obj] = retval;

        // Reflection on the runtime type does not return private fields declared in base classes,
        // so those keep whatever construction left in them.
        FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (FieldInfo field in fields)
        {
            // A field that fails to copy keeps its constructor-set or default value; the rest are
            // still copied.
            try
            {
                object fieldValue = DeepCopy(field.GetValue(obj), copies);
                field.SetValue(retval, fieldValue);
            }
            catch
            {
                // Catch any field specific exceptions here.
            }
        }
        return (T)retval;
    }
}
