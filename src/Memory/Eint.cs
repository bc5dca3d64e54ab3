/*
 * Wrapper classes that keep numbers and strings in memory in a transformed form, with a second
 * field that must agree, and convert implicitly to and from the plain type. Every read recomputes
 * the agreement. If the fields no longer agree, it calls MemoryModity.callback and returns a
 * fallback of 0, int.MinValue or "". Each class's static masks are drawn on first construction and
 * shared by all its instances. EstringHard instead stores AES output under a random key of its
 * own. Increment and decrement build a new instance instead of changing the existing one.
 */
using System;
using System.Text;

public delegate void MemoryModitiedCallback();
public static class MemoryModity {
    /// <summary>
    /// A single global handler for every wrapper type; while it is null, a mismatch just returns
    /// the fallback.
    /// </summary>
    public static MemoryModitiedCallback callback;
}

/// <summary>
/// 用于代替float的存储方式
/// </summary>
public class Efloat
{
    private static float[] mask = new float[2];
    private static System.Random rand = new System.Random();

    private float m_mask;
    private double m_meditor;
    private double m_float;

    public Efloat() { }
    public Efloat(float value) 
    {
        if (mask[0].Equals(0))
        {
            mask[0] = rand.Next(-10000,10000);
            mask[1] = 0.5f + (float)rand.NextDouble();
        }
        m_mask = 0.7f;
        // With value 10 and mask[0] 100, m_meditor is 10×0.9+100 = 109 and m_float is 109×0.7 =
        // 76.3. A read checks 76.3 against 109×0.7, then returns (109−100)/0.9 = 10.
        m_meditor = (double)value * (m_mask + 0.2f) + mask[0];
        m_float = m_meditor * m_mask;
    }

    public static implicit operator float(Efloat value)
    {
        // Exact double comparison. It holds because the read repeats the same multiplication the
        // constructor used.
        if (!value.m_float.Equals(value.m_meditor * value.m_mask))
        {
            if (MemoryModity.callback != null)
            {
                MemoryModity.callback();
            }
            return 0;
        }
        return (float)((value.m_meditor - Efloat.mask[0]) / (value.m_mask + 0.2f));
    }

    public static implicit operator Efloat(float value)
    {
        return new Efloat(value);
    }

    public static Efloat operator ++(Efloat value)
    {
        return new Efloat((float)value + 1);
    }

    public static Efloat operator --(Efloat value)
    {
        return new Efloat((float)value - 1.0f);
    }

    public override string ToString()
    {
        return ((float)this).ToString();
    }

    /// <summary>
    /// Efloat defines no == operator, so == between two Efloat values compares references; Equals
    /// compares the decoded floats.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is Efloat)
        {
            Efloat s2 = (Efloat)obj;
            return (float)this == (float)s2;
        }
        else
        {
            return base.Equals(obj);
        }
    }

    public int CompareTo(object obj)
    {
        if (obj is Efloat)
        {
            Efloat s2 = (Efloat)obj;
            return ((float)this).CompareTo((float)s2);
        }
        else
        {
            // float.CompareTo(object) returns 1 for null and throws ArgumentException for an
            // argument that is not a float.
            return ((float)this).CompareTo(obj);
        }
    }

    public override int GetHashCode()
    {
        return ((float)this).GetHashCode();
    }
}
/// <summary>
/// 用于代替int的存储方式
/// </summary>
public class Eint
{
    private static System.Random rand = new System.Random();
    private static int[] mask = new int[2];

    private int m_mask;
    private int m_meditor;
    private int m_int;

    public Eint() { }
    public Eint(int value)
    {
        if (mask[0] == 0)
        {
            // Drawn from 1 up to int.MaxValue−1, so it is never zero and the masks are drawn only
            // once.
            mask[0] = rand.Next(1, int.MaxValue);
            mask[1] = rand.Next(int.MinValue, int.MaxValue);
        }
        m_mask = rand.Next(int.MinValue, int.MaxValue);
        // With value 5, mask[0] 3, m_mask 9 and mask[1] 12: m_meditor = 5^3 = 6 and m_int = 6^9^12
        // = 3. A read confirms 6^9^12 = 3 and returns 6^3 = 5.
        m_meditor = value ^ mask[0];
        m_int = m_meditor ^ m_mask ^ mask[1];
    }

    public static implicit operator int(Eint value)
    {
        if (value.m_int != (value.m_meditor ^ value.m_mask ^ mask[1]))
        {
            if (MemoryModity.callback != null)
            {
                MemoryModity.callback();
            }
            return 0;
        }
        return value.m_meditor ^ mask[0];
    }

    public static implicit operator Eint(int value)
    {
        return new Eint(value);
    }

    public static Eint operator ++(Eint value)
    {
        return new Eint((int)value + 1);
    }

    public static Eint operator --(Eint value)
    {
        return new Eint((int)value - 1);
    }

    public static bool operator ==(Eint lhs,Eint rhs) {
        // Two nulls are equal and a single null is unequal. Otherwise the decoded values are
        // compared, which can trigger the callback.
        if ((object)lhs == null || (object)rhs == null) return (object)lhs == (object)rhs;
        return (int)lhs == (int)rhs;
    }
    public static bool operator !=(Eint lhs,Eint rhs) {
        if ((object)lhs == null || (object)rhs == null) return (object)lhs != (object)rhs;
        return (int)lhs != (int)rhs;
    }

    public override string ToString()
    {
        return ((int)this).ToString();
    }

    public override bool Equals(object obj)
    {
        if (obj is Eint)
        {
            Eint s2 = (Eint)obj;
            return (int)this == (int)s2;
        }
        else
        {
            return base.Equals(obj);
        }
    }

    public int CompareTo(object obj)
    {
        if (obj is Eint)
        {
            Eint s2 = (Eint)obj;
            return ((int)this).CompareTo((int)s2);
        }
        else
        {
            // int.CompareTo(object) returns 1 for null and throws ArgumentException for an
            // argument that is not an int.
            return ((int)this).CompareTo(obj);
        }
    }

    public override int GetHashCode()
    {
        return ((int)this).GetHashCode();
    }
}
/// <summary>
/// 用于代替long的存储方式
/// </summary>
public class Elong
{
    private static System.Random rand = new System.Random();
    private static long[] mask = new long[2];

    private long m_mask;
    private long m_meditor;
    private long m_long;

    public Elong() { }
    public Elong(long value)
    {
        if (mask[0] == 0)
        {
            // The masks come from int-range draws widened to long, so their upper 32 bits are all
            // zeros or all ones.
            mask[0] = rand.Next(1, int.MaxValue);
            mask[1] = rand.Next(int.MinValue, int.MaxValue);
        }
        m_mask = rand.Next(int.MinValue, int.MaxValue);
        m_meditor = value ^ mask[0];
        m_long = m_meditor ^ m_mask ^ mask[1];
    }

    public static implicit operator long(Elong value)
    {
        if (value.m_long != (value.m_meditor ^ value.m_mask ^ mask[1]))
        {
            if (MemoryModity.callback != null)
            {
                MemoryModity.callback();
            }
            // The mismatch fallback is int.MinValue widened to long, −2147483648, not 0.
            return int.MinValue;
        }
        return value.m_meditor ^ mask[0];
    }

    public static implicit operator Elong(long value)
    {
        return new Elong(value);
    }

    public static bool operator ==(Elong lhs, Elong rhs)
    {
        if ((object)lhs == null || (object)rhs == null) return (object)lhs == (object)rhs;
        return (long)lhs == (long)rhs;
    }
    public static bool operator !=(Elong lhs, Elong rhs)
    {
        if ((object)lhs == null || (object)rhs == null) return (object)lhs != (object)rhs;
        return (long)lhs != (long)rhs;
    }

    public static Elong operator ++(Elong value)
    {
        return new Elong((long)value + 1);
    }

    public static Elong operator --(Elong value)
    {
        return new Elong((long)value - 1);
    }

    public override string ToString()
    {
        return ((long)this).ToString();
    }

    public override bool Equals(object obj)
    {
        if (obj is Elong)
        {
            Elong s2 = (Elong)obj;
            return (long)this == (long)s2;
        }
        else
        {
            return base.Equals(obj);
        }
    }

    public int CompareTo(object obj)
    {
        if (obj is Elong)
        {
            Elong s2 = (Elong)obj;
            return ((long)this).CompareTo((long)s2);
        }
        else
        {
            return ((long)this).CompareTo(obj);
        }
    }

    public override int GetHashCode()
    {
        return ((long)this).GetHashCode();
    }
}
/// <summary>
/// 用于代替string的存储方式
/// </summary>
public class Estring
{
    private static System.Random rand = new System.Random();
    private static int[] mask = new int[2];

    private byte m_mask;
    private StringBuilder m_meditor;
    private StringBuilder m_string;
    

    public Estring() { }
    public Estring(string value)
    {
        if (mask[0] == 0)
        {
            mask[0] = rand.Next(1, 255);
            mask[1] = rand.Next(1, 255);
        }
        m_mask = (byte)rand.Next(1, 255);
        m_meditor = new StringBuilder();
        m_string = new StringBuilder();
        for (int i = 0; i < value.Length; i++)
        {
            // For 'A' (65) with mask[1] 1, m_mask 2 and mask[0] 4: m_meditor holds 64 and m_string
            // holds 64^2^4 = 70. Masks below 255 change only the low 8 bits of each char. A null
            // value throws on Length.
            m_meditor.Append((char)(value[i] ^ mask[1]));
            m_string.Append((char)(value[i] ^ mask[1] ^ m_mask ^ mask[0]));
        }
    }

    public static implicit operator string(Estring value)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < value.m_string.Length; i++)
        {
            // The first disagreeing character stops the loop and returns ""; an empty stored
            // string decodes to "".
            if ((value.m_meditor[i] ^ value.m_mask ^ mask[0] ) == value.m_string[i])
            {
                sb.Append((char)(value.m_meditor[i] ^mask[1] ));
            }
            else
            {
                if (MemoryModity.callback != null)
                {
                    MemoryModity.callback();
                }
                return "";
            }
        }
        return sb.ToString();
    }

    public static implicit operator Estring(string value)
    {
        return new Estring(value);
    }

    public override string ToString()
    {
        return (string)this;
    }

    public override int GetHashCode()
    {
        return ((string)this).GetHashCode();
    }
}

namespace Encrypt
{
    /// <summary>
    /// 高强度
    /// </summary>
    public class EstringHard
    {
        private static System.Random rand = new System.Random();
        private static int[] mask = new int[2];

        private byte[] m_string;
        private byte[] m_mask = new byte[16];

        private static System.Security.Cryptography.RijndaelManaged aes = null;

        public EstringHard() { }
        public EstringHard(string value)
        {
            if (aes == null)
            {
                aes = new System.Security.Cryptography.RijndaelManaged();
                // One shared ECB/PKCS7 instance; ECB ignores the IV passed to CreateDecryptor.
                aes.Mode = System.Security.Cryptography.CipherMode.ECB;
                aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            }
            byte[] value1 = Encoding.UTF8.GetBytes(value);
            // A fresh 16-byte key per instance selects 128-bit AES and is kept in m_mask for
            // decryption. Output is padded to a multiple of 16: 5 UTF-8 bytes become 16, and 16
            // become 32.
            rand.NextBytes(m_mask);
            aes.Key = m_mask;
            System.Security.Cryptography.ICryptoTransform en = aes.CreateEncryptor();
            m_string = en.TransformFinalBlock(value1, 0, value1.Length);
        }

        public static implicit operator string(EstringHard value)
        {
            System.Security.Cryptography.ICryptoTransform de = aes.CreateDecryptor(value.m_mask, aes.IV);
            byte[] value1 = de.TransformFinalBlock(value.m_string, 0, value.m_string.Length);
            return Encoding.UTF8.GetString(value1);
        }

        public static implicit operator EstringHard(string value)
        {
            return new EstringHard(value);
        }
        public override string ToString()
        {
            return (string)this;
        }

        public override int GetHashCode()
        {
            return ((string)this).GetHashCode();
        }
    }
}
