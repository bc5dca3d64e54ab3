/*
 * Checks the Encrypt wrappers Eint, Elong, Efloat, Estring and EstringHard, the ToEncString
 * extension, and the TUtilityBase getters and DeepCopy. Wrappers must return the values they were
 * given while their private fields hold something else. Editing those fields by reflection must
 * make the wrappers read as zero or empty and fire MemoryModity.callback. Field and SetField reach
 * those private fields by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Encrypt;
using UnityEngine;
using Xunit;

//静态状态（日志、输入、相机）共用，测试依次执行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LibraryTests
{
    //像内存修改器那样改一个私有字段
    static object Field(object o, string name)
    {
        // GetField returns null for a missing name, so a wrong field name ends in a
        // NullReferenceException here.
        return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    static void SetField(object o, string name, object value)
    {
        o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
    }

    [Fact]
    public void ToEncStringDecryptsWithTheSameCall()
    {
        string enc = "text 中文".ToEncString();
        Assert.NotEqual("text 中文", enc);
        Assert.Equal("text 中文", enc.ToEncString());
        // Decoding needs the same argument as encoding; 5000 and 5001 give different text, and
        // null gives an empty string.
        Assert.Equal("text", "text".ToEncString(5000).ToEncString(5000));
        Assert.NotEqual("text".ToEncString(5000), "text".ToEncString(5001));
        Assert.Equal("", ((string)null).ToEncString());
    }

    [Fact]
    public void EintAndElongKeepTheirValues()
    {
        Eint hp = 100;
        hp++;
        Assert.Equal(101, (int)hp);
        hp--;
        hp--;
        Assert.Equal("99", hp.ToString());
        Assert.True(hp == (Eint)99);
        Assert.True(hp != (Eint)100);
        Assert.True(hp.Equals((Eint)99));
        Assert.True(hp.CompareTo((Eint)100) < 0);
        // A null wrapper equals null, and a live one differs from null on either side, so the
        // operators handle null operands.
        Eint none = null;
        Assert.True(none == null);
        Assert.True(hp != null);
        Assert.False(null == hp);
        // The private field does not hold 99 itself.
        Assert.NotEqual(99, (int)Field(hp, "m_int"));

        Elong gold = 9000000000L;
        gold++;
        Assert.Equal(9000000001L, (long)gold);
        gold--;
        Assert.True(gold == (Elong)9000000000L);
        Assert.True(gold.CompareTo((Elong)1L) > 0);
        Elong noGold = null;
        Assert.True(noGold == null);
        Assert.True(gold != null);
    }

    [Fact]
    public void EfloatKeepsItsValue()
    {
        // Includes 0 and a negative value, which must come back exactly.
        foreach (float f in new[] { 1.5f, 3.14159f, -2.25f, 100.1f, 0f })
        {
            Efloat e = f;
            Assert.Equal(f, (float)e);
        }
        Efloat speed = 1.5f;
        speed++;
        Assert.Equal(2.5f, (float)speed);
        speed--;
        Assert.True(speed.Equals((Efloat)1.5f));
        Assert.True(speed.CompareTo((Efloat)2f) < 0);
    }

    [Fact]
    public void EstringAndEstringHardKeepTheirText()
    {
        Estring name = "abc 名字";
        Assert.Equal("abc 名字", (string)name);
        Assert.NotEqual("abc 名字", Field(name, "m_string").ToString());

        EstringHard key = "secret 密钥 🔑";
        Assert.Equal("secret 密钥 🔑", (string)key);
        Assert.Equal("", (string)(EstringHard)"");
    }

    [Fact]
    public void EditedMemoryFiresTheCallback()
    {
        int fired = 0;
        MemoryModity.callback = () => fired++;
        try
        {
            Eint i = 5;
            // Each edit changes one stored field without going through the wrapper: Eint then
            // reads 0, Efloat 0, Elong int.MinValue and Estring an empty string, and the callback
            // has fired four times by the end.
            SetField(i, "m_int", (int)Field(i, "m_int") + 1);
            Assert.Equal(0, (int)i);

            Efloat f = 1.5f;
            // m_float is a double, so the edit goes through that type.
            SetField(f, "m_float", (double)Field(f, "m_float") + 1);
            Assert.Equal(0f, (float)f);

            Elong l = 7L;
            SetField(l, "m_long", (long)Field(l, "m_long") + 1);
            Assert.Equal(int.MinValue, (long)l);

            Estring s = "abc";
            StringBuilder sb = (StringBuilder)Field(s, "m_string");
            // Flips the lowest bit of the second stored character.
            sb[1] = (char)(sb[1] ^ 1);
            Assert.Equal("", (string)s);

            Assert.Equal(4, fired);
        }
        finally
        {
            // callback is static, so it is cleared for the other tests.
            MemoryModity.callback = null;
        }
    }

    [Fact]
    public void HashtableGettersFallBackToTheDefault()
    {
        List<string> errors = new List<string>();
        // Only Error entries are collected; warnings and plain logs are ignored.
        Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Error) errors.Add(message); };
        Application.logMessageReceived += onLog;
        try
        {
            ArrayList arr = new ArrayList { 1 };
            Hashtable inner = new Hashtable();
            Hashtable ht = new Hashtable { { "arr", arr }, { "hash", inner }, { "i", "42" }, { "f", 2.5 }, { "s", "str" }, { "bad", "x1" }, { "empty", "" }, { "null", null } };

            Assert.Same(arr, TUtilityBase.TryGetValueArr(ht, "arr"));
            Assert.Same(inner, TUtilityBase.TryGetValueHash(ht, "hash"));
            Assert.Equal(42, TUtilityBase.TryGetValuei(ht, "i", -1));
            Assert.Equal(2.5f, TUtilityBase.TryGetValuef(ht, "f", -1));
            Assert.Equal("str", TUtilityBase.TryGetValueStr(ht, "s", "def"));

            Assert.Null(TUtilityBase.TryGetValueArr(ht, "missing"));
            Assert.Equal(-1, TUtilityBase.TryGetValuei(ht, "missing", -1));
            // Text that does not parse, such as x1, falls back to the default, as does an empty
            // string for TryGetValueStr, and none of these log an error.
            Assert.Equal(-1, TUtilityBase.TryGetValuei(ht, "bad", -1));
            Assert.Equal(-1f, TUtilityBase.TryGetValuef(ht, "bad", -1));
            Assert.Equal("def", TUtilityBase.TryGetValueStr(ht, "empty", "def"));
            Assert.Empty(errors);

            //类型不对：记到 TDebug.LogError
            Assert.Null(TUtilityBase.TryGetValueArr(ht, "s"));
            Assert.Null(TUtilityBase.TryGetValueHash(ht, "s"));
            // Four calls log three errors: passing false keeps the Hash lookup on i silent, and a
            // null value with default 3 logs a message ending in "null = 3".
            Assert.Null(TUtilityBase.TryGetValueHash(ht, "i", false));
            Assert.Equal(3, TUtilityBase.TryGetValuei(ht, "null", 3));
            Assert.Equal(3, errors.Count);
            Assert.EndsWith(" == s", errors[1]);
            Assert.EndsWith(" == null = 3", errors[2]);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
        }
    }

    public class Inner { public int n; }
    public class Settings { public List<int> list; public Inner inner; public string title; }
    /// <summary>
    /// Bag adds a field to ArrayList, so the copy must carry both the items and tag.
    /// </summary>
    [Serializable] public class Bag : ArrayList { public object tag; }
    /// <summary>
    /// Node has no parameterless constructor, and parent and child point at each other.
    /// </summary>
    public class Node { public Node parent; public Node child; public int n; public Node(int n) { this.n = n; } }

    [Fact]
    public void DeepCopyCopiesTheWholeGraph()
    {
        Settings a = new Settings { list = new List<int> { 1, 2 }, inner = new Inner { n = 3 }, title = "t" };
        Settings b = TUtilityBase.DeepCopy(a);
        Assert.Equal(new[] { 1, 2 }, b.list);
        Assert.Equal(3, b.inner.n);
        Assert.Equal("t", b.title);

        b.list.Add(4);
        b.inner.n = 9;
        Assert.Equal(new[] { 1, 2 }, a.list);
        Assert.Equal(3, a.inner.n);
        Assert.Null(TUtilityBase.DeepCopy<Settings>(null));

        //集合、数组、无参构造缺失、父子互指
        Bag bag = new Bag { 1 };
        bag.tag = "red";
        Bag bagCopy = TUtilityBase.DeepCopy(bag);
        Assert.Equal(new object[] { 1 }, bagCopy.ToArray());
        Assert.Equal("red", bagCopy.tag);
        Assert.Equal(new[] { 1, 2 }, TUtilityBase.DeepCopy(new[] { 1, 2 }));
        Node root = new Node(1);
        root.child = new Node(2) { parent = root };
        Node rootCopy = TUtilityBase.DeepCopy(root);
        Assert.NotSame(root.child, rootCopy.child);
        Assert.Equal(2, rootCopy.child.n);
        // The cycle is rebuilt inside the copy: the copied child's parent is the copied root, not
        // the original.
        Assert.Same(rootCopy, rootCopy.child.parent);
    }
}
