// Stand-in for Unity's UnityEngine.WWW and WWWForm: real HTTP on a background thread. Engine.Step waits (up to 30 s) at the start of
// the next frame for the requests in flight and marks them done then, so a request always completes in the frame after it starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Url;
        readonly ManualResetEvent m_Signal = new ManualResetEvent(false);
        readonly object m_Lock = new object();
        bool m_Finished, m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            Engine.s_Requests.Add(this);
            ThreadPool.QueueUserWorkItem(_ => Send(postData, headers));
        }

        public override bool keepWaiting { get { return !m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF') : ""; } }
        /// <summary>
        /// Always a new empty texture; Unity's decodes the downloaded image into it.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(); } }

        /// <summary>
        /// Does nothing; Unity's releases the request and aborts a download still running.
        /// </summary>
        public void Dispose() { }

        internal void Complete(TimeSpan timeout)
        {
            m_Signal.WaitOne(timeout);
            lock (m_Lock)
            {
                if (!m_Finished) m_Error = "Request timeout";
                m_Finished = true;
            }
            m_Done = true;
        }

        void Send(byte[] postData, Dictionary<string, string> headers)
        {
            byte[] bytes = new byte[0];
            string error = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_Url);
                request.Method = postData == null ? "GET" : "POST";
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = h.Value;
                        else request.Headers[h.Key] = h.Value;
                    }
                if (postData != null)
                {
                    if (request.ContentType == null) request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = postData.Length;
                    using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse()) bytes = ReadAll(response);
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response != null)
                {
                    error = (int)response.StatusCode + " " + response.StatusDescription;
                    using (response) bytes = ReadAll(response);
                }
                else error = e.Message;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            lock (m_Lock)
            {
                if (m_Finished) return;
                m_Bytes = bytes;
                m_Error = error;
                m_Finished = true;
            }
            m_Signal.Set();
        }

        static byte[] ReadAll(HttpWebResponse response)
        {
            using (Stream s = response.GetResponseStream())
            using (MemoryStream m = new MemoryStream())
            {
                s.CopyTo(m);
                return m.ToArray();
            }
        }
    }

    public class WWWForm
    {
        readonly StringBuilder m_Data = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (m_Data.Length > 0) m_Data.Append('&');
            m_Data.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(m_Data.ToString()); } }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }
}
