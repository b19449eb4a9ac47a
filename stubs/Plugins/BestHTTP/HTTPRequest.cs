// Stand-in for BestHTTP's HTTPRequest: sends a real request with System.Net.Http (fields form-urlencoded, or
// multipart when binary data was added), and calls the callback on the engine's main thread in a frame:
// with Processing for each full streamed fragment, then once with the final state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.Forms;

namespace BestHTTP
{
    public class HTTPRequest
    {
        private readonly OnRequestFinishedDelegate mCallback;
        private CancellationTokenSource mCancel;
        private volatile bool mAborted;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods method, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = method;
            mCallback = callback;
            State = HTTPRequestStates.Initial;
        }

        public Uri Uri { get; private set; }

        public HTTPMethods MethodType { get; private set; }

        public HTTPRequestStates State { get; private set; }

        public Exception Exception { get; private set; }

        public HTTPResponse Response { get; private set; }

        public HTTPFormBase FieldCollector { get; private set; }

        public TimeSpan Timeout = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Nothing reads Priority in this stub, so it does not change the order in which requests
        /// are sent; in BestHTTP it sets the order in which queued requests are picked.
        /// </summary>
        public int Priority;

        public bool UseStreaming;

        public int StreamFragmentSize = 4 * 1024;

        public OnDownloadProgressDelegate OnProgress;

        public void AddField(string fieldName, string value)
        {
            AddFieldData(new HTTPFieldData { Name = fieldName, Text = value });
        }

        public void AddBinaryData(string fieldName, byte[] content)
        {
            AddFieldData(new HTTPFieldData { Name = fieldName, Binary = content });
        }

        public HTTPRequest Send()
        {
            if (State == HTTPRequestStates.Queued || State == HTTPRequestStates.Processing)
            {
                return this;
            }
            // The request goes straight to Processing and never shows Queued in this stub.
            // BestHTTP first queues it until a connection is free; here the per-server limit is
            // left to the HttpClient handler.
            State = HTTPRequestStates.Processing;
            Exception = null;
            Response = null;
            mAborted = false;
            CancellationTokenSource cancel = new CancellationTokenSource();
            // The timer starts at Send, so Timeout here also counts the time spent connecting.
            // BestHTTP times the connection separately with its ConnectTimeout and counts Timeout
            // from the established connection.
            cancel.CancelAfter(Timeout);
            mCancel = cancel;
            HTTPManager.Add(this);
            Task.Run(() => RunAsync(cancel));
            return this;
        }

        public void Abort()
        {
            if (State != HTTPRequestStates.Processing && State != HTTPRequestStates.Queued)
            {
                return;
            }
            mAborted = true;
            try
            {
                mCancel.Cancel();
            }
            catch (ObjectDisposedException)
            {
                // The work is already done and its final state is on its way to the main thread;
                // BestHTTP leaves such a request as it is.
            }
        }

        private void AddFieldData(HTTPFieldData field)
        {
            if (FieldCollector == null)
            {
                FieldCollector = new HTTPFormBase();
            }
            FieldCollector.Fields.Add(field);
        }

        private async Task RunAsync(CancellationTokenSource cancel)
        {
            HTTPRequestStates state = HTTPRequestStates.Finished;
            HTTPResponse response = null;
            Exception error = null;
            try
            {
                using (HttpRequestMessage message = BuildMessage())
                using (HttpResponseMessage answer = await HTTPManager.Client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    response = new HTTPResponse((int)answer.StatusCode);
                    long length = answer.Content.Headers.ContentLength ?? 0;
                    using (Stream body = await answer.Content.ReadAsStreamAsync(cancel.Token))
                    {
                        await ReadBodyAsync(body, response, (int)Math.Min(length, int.MaxValue), cancel.Token);
                    }
                }
            }
            catch (Exception ex)
            {
                response = null;
                error = ex;
                if (mAborted)
                {
                    state = HTTPRequestStates.Aborted;
                }
                else if (cancel.IsCancellationRequested)
                {
                    state = HTTPRequestStates.TimedOut;
                }
                else
                {
                    state = IsTimeout(ex) ? HTTPRequestStates.ConnectionTimedOut : HTTPRequestStates.Error;
                }
            }
            cancel.Dispose();
            HTTPManager.Remove(this);
            Deliver(state, response, error, true);
        }

        private HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
            if (FieldCollector == null || MethodType == HTTPMethods.Get || MethodType == HTTPMethods.Head)
            {
                return message;
            }
            if (FieldCollector.HasBinary)
            {
                MultipartFormDataContent multipart = new MultipartFormDataContent();
                foreach (HTTPFieldData field in FieldCollector.Fields)
                {
                    if (field.Binary != null)
                    {
                        multipart.Add(new ByteArrayContent(field.Binary), field.Name, field.Name);
                    }
                    else
                    {
                        multipart.Add(new StringContent(field.Text ?? string.Empty), field.Name);
                    }
                }
                message.Content = multipart;
            }
            else
            {
                List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
                foreach (HTTPFieldData field in FieldCollector.Fields)
                {
                    pairs.Add(new KeyValuePair<string, string>(field.Name, field.Text ?? string.Empty));
                }
                message.Content = new FormUrlEncodedContent(pairs);
            }
            return message;
        }

        private async Task ReadBodyAsync(Stream body, HTTPResponse response, int length, CancellationToken token)
        {
            bool streaming = UseStreaming && response.IsSuccess;
            int fragmentSize = Math.Max(1, StreamFragmentSize);
            MemoryStream collected = new MemoryStream();
            byte[] buffer = new byte[81920];
            int downloaded = 0;
            int read;
            while ((read = await body.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
            {
                downloaded += read;
                if (!streaming)
                {
                    collected.Write(buffer, 0, read);
                }
                else
                {
                    int offset = 0;
                    while (offset < read)
                    {
                        int take = Math.Min(read - offset, fragmentSize - (int)collected.Length);
                        collected.Write(buffer, offset, take);
                        offset += take;
                        if (collected.Length == fragmentSize)
                        {
                            response.AddFragment(collected.ToArray());
                            collected.SetLength(0);
                            Deliver(HTTPRequestStates.Processing, response, null, false);
                        }
                    }
                }
                ReportProgress(downloaded, length);
            }
            if (!streaming)
            {
                response.Data = collected.ToArray();
            }
            else if (collected.Length > 0)
            {
                response.AddFragment(collected.ToArray());
            }
        }

        private void ReportProgress(int downloaded, int length)
        {
            if (OnProgress == null)
            {
                return;
            }
            PluginLoop.Post(() =>
            {
                if (OnProgress != null)
                {
                    OnProgress(this, downloaded, length);
                }
            });
        }

        private void Deliver(HTTPRequestStates state, HTTPResponse response, Exception error, bool last)
        {
            PluginLoop.Post(() =>
            {
                State = state;
                Exception = error;
                Response = response;
                if (response != null)
                {
                    response.IsStreamingFinished = last;
                }
                if (mCallback != null)
                {
                    mCallback(this, response);
                }
            });
        }

        private static bool IsTimeout(Exception ex)
        {
            for (Exception inner = ex; inner != null; inner = inner.InnerException)
            {
                if (inner is TimeoutException || inner is OperationCanceledException)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
