// Stand-in for Microsoft.Web.WebSockets, which NuGet does not serve here: the members the chat
// calls, over System.Web's AspNetWebSocket API. IIS provides that API; Mono's System.Web does not,
// so there AcceptWebSocketRequest throws and the caller's catch answers.
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.WebSockets;

namespace Microsoft.Web.WebSockets
{
    public abstract class WebSocketHandler
    {
        private WebSocket socket;

        public virtual void OnOpen() { }

        public virtual void OnClose() { }

        public virtual void OnMessage(string message) { }

        public void Send(string message)
        {
            if (socket == null || socket.State != WebSocketState.Open)
                return;
            var bytes = new ArraySegment<byte>(Encoding.UTF8.GetBytes(message));
            lock (this)
                socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        }

        internal async Task ProcessWebSocketRequestAsync(AspNetWebSocketContext context)
        {
            socket = context.WebSocket;
            OnOpen();
            var buffer = new byte[4096];
            var text = new StringBuilder();
            // Unlike the library's handler, this stub has no OnError: an exception from the
            // receive loop only runs OnClose and then propagates to the caller.
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    if (result.EndOfMessage)
                    {
                        OnMessage(text.ToString());
                        text.Clear();
                    }
                }
            }
            finally
            {
                OnClose();
            }
        }
    }

    public class WebSocketCollection : List<WebSocketHandler>
    {
    }

    public static class HttpContextExtensions
    {
        public static void AcceptWebSocketRequest(this HttpContext context, WebSocketHandler handler)
        {
            context.AcceptWebSocketRequest(handler.ProcessWebSocketRequestAsync);
        }
    }
}
