// Part of the engine stand-in: the HTTP exchange behind WWW and UnityWebRequest, run on a worker thread through the default (http_proxy) proxy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine.Networking
{
    internal sealed class HttpTransfer
    {
        volatile bool m_Done;
        HttpWebRequest m_Request;
        public bool done => m_Done;
        public byte[] data = new byte[0];
        public long responseCode;
        public string error;            // set when no HTTP answer came (network error)
        public string statusText = "";
        public bool aborted;

        /// <summary>Starts the request on a worker thread; body null sends none. Header "Content-Type" goes to the content type.</summary>
        public static HttpTransfer Start(string method, string url, byte[] body, IDictionary<string, string> headers, int timeoutSeconds)
        {
            var t = new HttpTransfer();
            lock (s_InFlight) s_InFlight.Add(t);
            ThreadPool.QueueUserWorkItem(_ => t.Run(method, url, body, headers, timeoutSeconds));
            return t;
        }

        void Run(string method, string url, byte[] body, IDictionary<string, string> headers, int timeoutSeconds)
        {
            try
            {
                if (aborted) throw new WebException("aborted", WebExceptionStatus.RequestCanceled);
                var uri = new Uri(url);
                if (uri.IsFile) { data = File.ReadAllBytes(uri.LocalPath); responseCode = 0; return; }
                var req = (HttpWebRequest)WebRequest.Create(uri);
                m_Request = req;
                req.Method = method;
                req.Proxy = WebRequest.DefaultWebProxy; // Mono builds it from http_proxy / no_proxy
                req.AllowAutoRedirect = true;
                if (timeoutSeconds > 0) req.Timeout = req.ReadWriteTimeout = timeoutSeconds * 1000;
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = h.Value;
                        else if (h.Key.Equals("User-Agent", StringComparison.OrdinalIgnoreCase)) req.UserAgent = h.Value;
                        else if (h.Key.Equals("Accept", StringComparison.OrdinalIgnoreCase)) req.Accept = h.Value;
                        else if (h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) { }
                        else if (h.Key.Equals("Referer", StringComparison.OrdinalIgnoreCase)) req.Referer = h.Value;
                        else try { req.Headers[h.Key] = h.Value; } catch (ArgumentException) { } // headers .NET sets itself
                    }
                if (body != null && method != "GET" && method != "HEAD")
                {
                    req.ContentLength = body.Length;
                    using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                HttpWebResponse resp;
                try { resp = (HttpWebResponse)req.GetResponse(); }
                catch (WebException we) when (we.Response is HttpWebResponse r) { resp = r; }
                using (resp)
                {
                    responseCode = (long)resp.StatusCode;
                    statusText = resp.StatusDescription;
                    using (Stream s = resp.GetResponseStream())
                    using (var ms = new MemoryStream())
                    {
                        if (s != null) s.CopyTo(ms);
                        data = ms.ToArray();
                    }
                }
            }
            catch (WebException we)
            {
                error = aborted ? "Request aborted"
                    : we.Status == WebExceptionStatus.Timeout ? "Request timeout"
                    : we.Status == WebExceptionStatus.NameResolutionFailure || we.Status == WebExceptionStatus.ProxyNameResolutionFailure ? "Cannot resolve destination host"
                    : we.Status == WebExceptionStatus.ConnectFailure ? "Cannot connect to destination host"
                    : we.Message;
            }
            catch (UriFormatException) { error = "<url> malformed"; }
            catch (IOException e) { error = aborted ? "Request aborted" : e is FileNotFoundException || e is DirectoryNotFoundException ? "Cannot open file" : e.Message; }
            catch (Exception e) { error = aborted ? "Request aborted" : e.Message; }
            finally { m_Done = true; }
        }

        static readonly List<HttpTransfer> s_InFlight = new List<HttpTransfer>();
        /// <summary>Game time stands still while an exchange is under way: a frame starts once every request made before it
        /// is answered (or 30 s have gone), so that an answer comes a frame after its request and runs are repeatable.</summary>
        internal static void AwaitAnswers()
        {
            lock (s_InFlight)
            {
                foreach (var t in s_InFlight) SpinWait.SpinUntil(() => t.m_Done, 30000);
                s_InFlight.Clear();
            }
        }

        public void Abort()
        {
            if (m_Done) return;
            aborted = true;
            try { m_Request?.Abort(); } catch { }
        }
    }
}
