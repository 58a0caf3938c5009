// Part of the engine stand-in: UnityEngine.WWW and WWWForm, real HTTP requests that a coroutine can yield on.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>Starts its request at once; isDone turns true when the answer is in (keepWaiting until then).</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpTransfer m_Transfer;
        Texture2D m_Texture;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var h = headers != null ? new Dictionary<string, string>(headers) : new Dictionary<string, string>();
            if (postData != null && !ContainsKey(h, "Content-Type")) h["Content-Type"] = "application/x-www-form-urlencoded";
            m_Transfer = HttpTransfer.Start(postData == null ? "GET" : "POST", url, postData, h, 0);
        }
        static bool ContainsKey(Dictionary<string, string> d, string key)
        {
            foreach (string k in d.Keys) if (string.Equals(k, key, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        public override bool keepWaiting => !m_Transfer.done;
        public bool isDone => m_Transfer.done;
        public byte[] bytes => isDone ? m_Transfer.data : new byte[0];
        public string text => isDone ? Decode(m_Transfer.data) : "";

        /// <summary>Null on success; the network error, or "CODE Status" for an HTTP error answer, as Unity's.</summary>
        public string error
        {
            get
            {
                if (!isDone) return null;
                if (m_Transfer.error != null) return m_Transfer.error;
                return m_Transfer.responseCode >= 400 ? m_Transfer.responseCode + " " + m_Transfer.statusText : null;
            }
        }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null) { m_Texture = new Texture2D(); m_Texture.LoadImage(bytes); }
                return m_Texture;
            }
        }

        public void Dispose() => m_Transfer.Abort();

        internal static string Decode(byte[] data)
        {
            if (data == null || data.Length == 0) return "";
            int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, skip, data.Length - skip);
        }

        /// <summary>Percent-encoding with '+' for spaces, as Unity's form and URL escaping.</summary>
        public static string EscapeURL(string s) => EscapeURL(s, Encoding.UTF8);
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                char c = (char)b;
                if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c >= '0' && c <= '9' || "-_.*".IndexOf(c) >= 0) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }

    /// <summary>A form of text fields, sent url-encoded (as Unity's form without files).</summary>
    public class WWWForm
    {
        readonly List<string> m_Fields = new List<string>();

        public void AddField(string fieldName, string value) => m_Fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", m_Fields));
    }
}
