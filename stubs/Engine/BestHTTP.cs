// Stands in for the BestHTTP package (HTTPRequest, HTTPResponse): a real GET with System.Net off the main thread; progress and the one callback run on the main thread.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

    public class HTTPRequest
    {
        public Uri Uri { get; private set; }
        public object Tag { get; set; }
        public bool IsCookiesEnabled { get; set; }
        public OnDownloadProgressDelegate OnProgress;
        OnRequestFinishedDelegate callback;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            this.callback = callback;
        }

        /// <summary>Downloads on a worker; the frame loop waits for it. A failed request gives a response with IsSuccess false.</summary>
        public HTTPRequest Send()
        {
            Player.Network(Task.Run(() =>
            {
                HTTPResponse response = new HTTPResponse();
                try
                {
                    using (HttpWebResponse r = (HttpWebResponse)WebRequest.Create(Uri).GetResponse())
                    using (Stream s = r.GetResponseStream())
                    {
                        MemoryStream ms = new MemoryStream();
                        byte[] buffer = new byte[8192];
                        int length = (int)r.ContentLength, n;
                        while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            ms.Write(buffer, 0, n);
                            int loaded = (int)ms.Length;
                            if (OnProgress != null) Player.MainThread(() => OnProgress(this, loaded, length));
                        }
                        response.Data = ms.ToArray();
                        response.IsSuccess = true;
                    }
                }
                catch (WebException)
                {
                }
                Player.MainThread(() => callback(this, response));
            }));
            return this;
        }
    }

    public class HTTPResponse
    {
        public bool IsSuccess { get; internal set; }
        public byte[] Data { get; internal set; }
    }
}
