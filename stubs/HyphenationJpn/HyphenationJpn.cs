// Stand-in for the HyphenationJpn component (Japanese line breaking for uGUI Text): wraps a message to
// the Text's RectTransform width, each character as wide as the Text's fontSize (rich text tags take no
// width), by inserting line breaks; closing punctuation and small kana stay off a line's start, an
// opening bracket stays with what follows it, and a run of Latin letters/digits is not split.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class HyphenationJpn : UIBehaviour
{
    // 行頭禁則: characters that may not start a line
    const string HYP_FRONT = ",)]}、。，．）〕〉》」』】〙〗〟’”｠»）］｝" +
        "ァィゥェォッャュョヮヵヶっぁぃぅぇぉゃゅょゎ" +
        "‐゠–〜～ー" +
        "?!！？‼⁇⁈⁉" +
        "・:;：；…‥" +
        ".";
    // 行末禁則: characters that may not end a line
    const string HYP_BACK = "(（[［{｛〔〈《「『【〘〖〝‘“｟«";
    const string LATIN = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789<>=/().,'\"%+-#@&*";
    const string RICH_TEXT = "<[^>]*?>";

    /// <summary>
    /// Returns msg with line breaks inserted so that each line fits textComp's width. textComp is not
    /// changed. Line breaks already in msg are kept. An empty message gives an empty string.
    /// </summary>
    public string GetFormatedText(Text textComp, string msg)
    {
        if (string.IsNullOrEmpty(msg)) return string.Empty;
        float rectWidth = textComp.rectTransform != null ? textComp.rectTransform.rect.width : 0;
        if (rectWidth <= 0) return msg;

        var sb = new StringBuilder();
        float lineWidth = 0;
        foreach (var word in GetWordList(msg))
        {
            if (word == "\n") { sb.Append(word); lineWidth = 0; continue; }
            float w = GetTextWidth(textComp, word);
            if (lineWidth > 0 && lineWidth + w > rectWidth)
            {
                sb.Append('\n');
                lineWidth = 0;
                // a space does not start the new line
                if (word == " ") continue;
            }
            sb.Append(word);
            lineWidth += w;
        }
        return sb.ToString();
    }

    /// <summary>Splits the message into units that are never broken: words of Latin, a character with the
    /// closing punctuation after it, an opening bracket with what follows.</summary>
    static List<string> GetWordList(string text)
    {
        var words = new List<string>();
        var line = new StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '\r') continue;
            if (c == '\n')
            {
                if (line.Length > 0) { words.Add(line.ToString()); line.Clear(); }
                words.Add("\n");
                continue;
            }
            // rich text tags stay whole and with what follows
            if (c == '<')
            {
                int end = text.IndexOf('>', i);
                if (end > i && Regex.IsMatch(text.Substring(i, end - i + 1), "^" + RICH_TEXT + "$"))
                {
                    line.Append(text, i, end - i + 1);
                    i = end;
                    if (i == text.Length - 1) { words.Add(line.ToString()); line.Clear(); }
                    continue;
                }
            }
            line.Append(c);
            char next = i + 1 < text.Length ? text[i + 1] : '\0';
            bool breakAfter =
                next == '\0' || next == '\n' ||
                c == ' ' || next == ' ' ||
                !(IsLatin(c) && IsLatin(next)) && !IsFront(next) && !IsBack(c);
            if (breakAfter) { words.Add(line.ToString()); line.Clear(); }
        }
        if (line.Length > 0) words.Add(line.ToString());
        return words;
    }

    static float GetTextWidth(Text textComp, string message)
    {
        if (textComp.supportRichText) message = Regex.Replace(message, RICH_TEXT, string.Empty);
        return message.Length * textComp.fontSize;
    }

    static bool IsLatin(char c) { return c != '\0' && LATIN.IndexOf(c) >= 0; }
    static bool IsFront(char c) { return c != '\0' && HYP_FRONT.IndexOf(c) >= 0; }
    static bool IsBack(char c) { return c != '\0' && HYP_BACK.IndexOf(c) >= 0; }
}
