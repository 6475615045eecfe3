// Stands in for Midworld's web response: sends the request through System.Net.Http on a task; isDone tells when it has come back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Midworld
{
    public class UnityWebResponse
    {
        private static readonly HttpClient Client = new HttpClient();

        private readonly Task _task;
        private byte[] _bytes;
        private string _error;
        private int _statusCode;
        private Hashtable _headers;

        public UnityWebResponse(UnityWebRequest request)
        {
            _task = Task.Run(() => Send(request));
        }

        public bool isDone
        {
            get { return _task.IsCompleted; }
        }

        public byte[] bytes
        {
            get { return isDone ? _bytes : null; }
        }

        public string text
        {
            get { return bytes != null ? Encoding.UTF8.GetString(bytes) : null; }
        }

        public string error
        {
            get { return isDone ? _error : null; }
        }

        public int statusCode
        {
            get { return isDone ? _statusCode : 0; }
        }

        public Hashtable headers
        {
            get { return isDone ? _headers : null; }
        }

        private async Task Send(UnityWebRequest request)
        {
            try
            {
                var message = new HttpRequestMessage(request.body != null ? HttpMethod.Post : HttpMethod.Get, request.url);
                if (request.body != null)
                {
                    message.Content = new ByteArrayContent(request.body, 0, request.length);
                }
                foreach (DictionaryEntry header in request.headers)
                {
                    message.Headers.TryAddWithoutValidation(header.Key.ToString(), header.Value != null ? header.Value.ToString() : string.Empty);
                }
                using (HttpResponseMessage response = await Client.SendAsync(message).ConfigureAwait(false))
                {
                    var received = new Hashtable(StringComparer.OrdinalIgnoreCase);
                    IEnumerable<KeyValuePair<string, IEnumerable<string>>> all = response.Headers.Concat(response.Content.Headers);
                    foreach (KeyValuePair<string, IEnumerable<string>> header in all)
                    {
                        received[header.Key] = string.Join(",", header.Value);
                    }
                    _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    _headers = received;
                    _statusCode = (int)response.StatusCode;
                    if (!response.IsSuccessStatusCode)
                    {
                        _error = _statusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                var socket = FindSocketError(e);
                _statusCode = socket != null ? (int)socket.SocketErrorCode : e is TaskCanceledException ? (int)SocketError.TimedOut : 0;
                _error = e.Message;
                _bytes = new byte[0];
                _headers = new Hashtable(StringComparer.OrdinalIgnoreCase);
            }
        }

        private static SocketException FindSocketError(Exception e)
        {
            for (; e != null; e = e.InnerException)
            {
                var socket = e as SocketException;
                if (socket != null) return socket;
            }
            return null;
        }
    }
}
