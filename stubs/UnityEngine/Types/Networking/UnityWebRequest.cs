// Part of the engine stand-in: UnityEngine.Networking.UnityWebRequest and its handlers, real HTTP requests on a worker thread.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data = new byte[0];
        public string text => WWW.Decode(m_Data);
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data => m_Data;
        public string contentType { get; set; } = "application/octet-stream";
        public void Dispose() { }
    }

    /// <summary>Done (and its coroutine resumed) when the request's answer is in.</summary>
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest m_Request;
        public override bool isDone { get { if (!base.isDone && m_Request.Poll()) Complete(); return base.isDone; } }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity's Result also has DataProcessingError; this stub has only these four, so a request
        /// here ends as Success, ConnectionError or ProtocolError.
        /// </summary>
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }
        public const string kHttpVerbGET = "GET";

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        HttpTransfer m_Transfer;
        bool m_Finished;

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Transfer != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be modified");
            var headers = new Dictionary<string, string>(m_Headers);
            byte[] body = uploadHandler?.data;
            if (body != null && !headers.ContainsKey("Content-Type")) headers["Content-Type"] = uploadHandler.contentType;
            m_Transfer = HttpTransfer.Start(method, url, body, headers, timeout);
            return new UnityWebRequestAsyncOperation { m_Request = this };
        }
        public void Abort() => m_Transfer?.Abort();

        // Hands the answer to the download handler once, on the thread that asks.
        internal bool Poll()
        {
            // Nothing reaches the download handler until isDone, result, error or the operation's
            // isDone is read, and then it arrives all at once; Unity completes a request and fills
            // its handler without being asked.
            if (m_Transfer == null || !m_Transfer.done) return false;
            if (!m_Finished)
            {
                m_Finished = true;
                if (downloadHandler != null) { downloadHandler.m_Data = m_Transfer.data; downloadHandler.isDone = true; }
            }
            return true;
        }

        public bool isDone => Poll();
        public Result result => !isDone ? Result.InProgress : m_Transfer.error != null ? Result.ConnectionError : m_Transfer.responseCode >= 400 ? Result.ProtocolError : Result.Success;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public string error => result == Result.ConnectionError ? m_Transfer.error : result == Result.ProtocolError ? "HTTP/1.1 " + m_Transfer.responseCode + " " + m_Transfer.statusText : null;

        public void Dispose()
        {
            Abort();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }
}
