/*
 * String extension that XORs each character with mod and with an 8-entry table repeated by
 * position; applying it twice with the same mod restores the original text.
 */
using System;
using UnityEngine;

public static class TClassEx
{
    static int[] EncryptMods = new[] { 101, 102, 103, 104, 105, 106, 107, 108 };


    /// <summary>
    /// 利用xor加密
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ToEncString(this String str,int mod=-2)//加密/解密
    {
        if (str == null)
            return "";

        // mod 0 is remapped to 0%1901−927 = −927. Only the low 16 bits of the XOR result survive
        // the cast to char.
        if (mod == 0 || Mathf.Abs(mod) > 913)
        {
            mod = mod % 1901 - 927;
        }

        char[] myStr = str.ToCharArray();
        for (int i = 0; i < str.Length; i++)
        {
            myStr[i] = (char)(myStr[i] ^ mod ^ EncryptMods[i % EncryptMods.Length]);
        }

        return new string(myStr);
    }

    
}
