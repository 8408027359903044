/*
 * Static helpers: a whole-file byte copy, and a text cut that estimates width from the font size.
 */
using System.IO;
using UnityEngine.UI;

/// <summary>
/// 文件与文字的小工具
/// </summary>
public class StartScript
{
    /// <summary>
    /// 把文件 from 的字节复制到 to
    /// </summary>
    public static void SetByte(string from, string to)
    {
        File.WriteAllBytes(to, File.ReadAllBytes(from));
    }

    /// <summary>
    /// 文字超出宽度时截断并以 "..." 结尾；按字号估宽：非ASCII字符一个字号，其余半个
    /// </summary>
    public static void TextSize(Text text, float width)
    {
        string str = text.text;
        float w = 0, dots = text.fontSize * 1.5f;
        int cut = 0;
        for (int i = 0; i < str.Length; i++)
        {
            w += str[i] > 127 ? text.fontSize : text.fontSize / 2f;
            if (w + dots <= width)
            {
                cut = i + 1;
            }
        }
        // With fontSize 20, width 100 and text "abcdefghij", each char adds 10 and the dots cost
        // 30, so cut stops at 7; the total of 100 is not over the width, so nothing changes. An
        // 11th char makes 110, giving "abcdefg...".
        if (w > width)
        {
            text.text = str.Substring(0, cut) + "...";
        }
    }
}
