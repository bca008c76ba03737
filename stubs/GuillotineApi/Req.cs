// Stand-in for the Guillotine backend (not served here): a lenient reader of the app's hand-built request bodies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace GuillotineApi
{
    // Keys are matched whatever their case; values may be quoted ("12", "True") or bare (12, false).
    public sealed class Req
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string Raw { get; private set; } = "";
        public List<UploadedFile> Files { get; } = new List<UploadedFile>();
        public bool IsEmpty => values.Count == 0;

        public static async Task<Req> ReadAsync(HttpRequest request)
        {
            var req = new Req();
            if (request.HasFormContentType)
            {
                var form = await request.ReadFormAsync();
                foreach (var f in form.Files)
                {
                    using (var ms = new MemoryStream())
                    {
                        await f.CopyToAsync(ms);
                        req.Files.Add(new UploadedFile { Name = f.Name, FileName = f.FileName, Bytes = ms.ToArray() });
                    }
                }
                foreach (var kv in form)
                    req.values[kv.Key] = kv.Value.ToString();
                return req;
            }
            using (var reader = new StreamReader(request.Body))
                req.Raw = await reader.ReadToEndAsync();
            req.Parse(req.Raw);
            return req;
        }

        void Parse(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
                return;
            try
            {
                var reader = new Newtonsoft.Json.JsonTextReader(new StringReader(body)) { DateParseHandling = Newtonsoft.Json.DateParseHandling.None, FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal };
                foreach (var p in JObject.Load(reader).Properties())
                    values[p.Name] = p.Value.Type == JTokenType.Null ? "" : p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Newtonsoft.Json.Formatting.None);
            }
            catch (Exception)
            {
                // Not valid JSON (e.g. "longitude": 0,5 in a comma locale): take what key/value pairs can be read.
                foreach (Match m in Regex.Matches(body, "\"(\\w+)\"\\s*:\\s*(?:\"((?:[^\"\\\\]|\\\\.)*)\"|([^,}\"]*))"))
                    values[m.Groups[1].Value] = m.Groups[2].Success ? Regex.Unescape(m.Groups[2].Value) : m.Groups[3].Value.Trim();
            }
        }

        public bool Has(string key)
        {
            return values.ContainsKey(key);
        }

        public string Str(string key, string fallback = "")
        {
            return values.TryGetValue(key, out var v) && v != null ? v : fallback;
        }

        public int Int(string key, int fallback = 0)
        {
            var s = Str(key).Trim();
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                return i;
            return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d) ? (int)d : fallback;
        }

        public decimal Dec(string key, decimal fallback = 0)
        {
            var s = Str(key).Trim().TrimStart('$').Replace(",", "");
            return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d) ? d : fallback;
        }

        public bool Bool(string key, bool fallback = false)
        {
            var s = Str(key).Trim();
            if (bool.TryParse(s, out bool b))
                return b;
            if (s == "1")
                return true;
            if (s == "0")
                return false;
            return fallback;
        }

        // Parses the dates the app sends: "yyyy-MM-ddTHH:mm:ss", or DateTime.ToString() in the current or invariant culture.
        public DateTime Date(string key, DateTime fallback)
        {
            var s = Str(key).Trim();
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime d) || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            return fallback;
        }

        // "a;b;c" or "a|b|c" lists as the app serializes them.
        public List<string> List(string key)
        {
            return Str(key).Split(new[] { ';', '|', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
        }
    }

    public sealed class UploadedFile
    {
        public string Name { get; set; }
        public string FileName { get; set; }
        public byte[] Bytes { get; set; }
    }
}
