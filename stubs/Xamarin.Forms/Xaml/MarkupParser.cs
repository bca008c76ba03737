// Stand-in for Xamarin.Forms (not served here): reads markup-extension text such as {Binding Name, StringFormat='{0:C0}'}.
using System;
using System.Collections.Generic;
using System.Text;

namespace Xamarin.Forms.Xaml
{
    // One {Type arg, Name=value, ...}; a value is a string or a nested MarkupNode; a positional argument has a null name.
    internal sealed class MarkupNode
    {
        public string TypeName;
        public readonly List<KeyValuePair<string, object>> Arguments = new List<KeyValuePair<string, object>>();

        public override string ToString() => "{" + TypeName + "}";
    }

    internal static class MarkupParser
    {
        // An attribute value: "{}..." is the literal rest, "{...}" a markup extension, anything else a string.
        internal static object ParseAttribute(string text)
        {
            if (text == null || !text.StartsWith("{", StringComparison.Ordinal))
            {
                return text;
            }
            if (text.StartsWith("{}", StringComparison.Ordinal))
            {
                return text.Substring(2);
            }
            int i = 0;
            var node = ParseNode(text, ref i);
            SkipSpace(text, ref i);
            if (i != text.Length)
            {
                throw new FormatException("Unexpected text after the markup extension in \"" + text + "\"");
            }
            return node;
        }

        static MarkupNode ParseNode(string s, ref int i)
        {
            i++; // '{'
            SkipSpace(s, ref i);
            int start = i;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != ',' && s[i] != '}')
            {
                i++;
            }
            var node = new MarkupNode { TypeName = s.Substring(start, i - start) };
            if (node.TypeName.Length == 0)
            {
                throw new FormatException("Missing markup extension name in \"" + s + "\"");
            }
            while (true)
            {
                SkipSpace(s, ref i);
                if (i >= s.Length)
                {
                    throw new FormatException("Missing '}' in \"" + s + "\"");
                }
                if (s[i] == '}')
                {
                    i++;
                    return node;
                }
                if (s[i] == ',')
                {
                    i++;
                    continue;
                }
                var first = ParseValue(s, ref i, true);
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == '=' && first is string key)
                {
                    i++;
                    SkipSpace(s, ref i);
                    node.Arguments.Add(new KeyValuePair<string, object>(key.Trim(), ParseValue(s, ref i, false)));
                }
                else
                {
                    node.Arguments.Add(new KeyValuePair<string, object>(null, first));
                }
            }
        }

        // A nested {..}, a quoted '..' or "..", or bare text up to ',' or '}' (and '=' when it may be a name).
        static object ParseValue(string s, ref int i, bool mayBeName)
        {
            if (i < s.Length && s[i] == '{')
            {
                if (i + 1 < s.Length && s[i + 1] == '}')
                {
                    // "{}" escapes: the braces that follow are text.
                    i += 2;
                    var text = new StringBuilder();
                    int depth = 0;
                    while (i < s.Length && !(depth == 0 && (s[i] == ',' || s[i] == '}')))
                    {
                        depth += s[i] == '{' ? 1 : s[i] == '}' ? -1 : 0;
                        text.Append(s[i++]);
                    }
                    return text.ToString().Trim();
                }
                return ParseNode(s, ref i);
            }
            var sb = new StringBuilder();
            if (i < s.Length && (s[i] == '\'' || s[i] == '"'))
            {
                char quote = s[i++];
                while (i < s.Length && s[i] != quote)
                {
                    if (s[i] == '\\' && i + 1 < s.Length)
                    {
                        i++;
                    }
                    sb.Append(s[i++]);
                }
                if (i >= s.Length)
                {
                    throw new FormatException("Missing closing quote in \"" + s + "\"");
                }
                i++;
                var quoted = sb.ToString();
                return quoted.StartsWith("{}", StringComparison.Ordinal) ? quoted.Substring(2) : quoted;
            }
            while (i < s.Length && s[i] != ',' && s[i] != '}' && !(mayBeName && s[i] == '='))
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                }
                sb.Append(s[i++]);
            }
            return sb.ToString().Trim();
        }

        static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
            {
                i++;
            }
        }
    }
}
