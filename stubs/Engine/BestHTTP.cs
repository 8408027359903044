// Stands in for BestHTTP (HTTPRequest, HTTPResponse): a real GET (System.Net) off the main thread; progress and the one callback run on it.
using System;
using System.IO;
using System.Net;
using System.Threading;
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
        /// <summary>
        /// This is stored but never read, so no cookies are sent or kept.
        /// </summary>
        public bool IsCookiesEnabled { get; set; }
        public OnDownloadProgressDelegate OnProgress;
        OnRequestFinishedDelegate callback;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            this.callback = callback;
        }

        /// <summary>The frame loop waits for the download; a failed one gives IsSuccess false.</summary>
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
                Player.MainThread(() =>
                {
                    callback(this, response);
                    // The next frame also waits for what it queued on the thread pool (the unzip).
                    Player.Network(Task.Factory.StartNew(WaitForPool, TaskCreationOptions.LongRunning));
                });
            }));
            return this;
        }

        static void WaitForPool()
        {
            int free, max, io;
            do
            {
                Thread.Sleep(20);
                ThreadPool.GetAvailableThreads(out free, out io);
                ThreadPool.GetMaxThreads(out max, out io);
            } while (free < max);
        }
    }

    public class HTTPResponse
    {
        public bool IsSuccess { get; internal set; }
        public byte[] Data { get; internal set; }
    }
}
