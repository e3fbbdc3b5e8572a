// Replacement for the maker's DCCommons library: one JSON request out, one JSON answer (one frame) back.
using System.Net.WebSockets;
using System.Text;
using DCCommons.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DCCommons.Networking.WebSocket;

public class WebSocketClient
{
    private Uri url;
    private ClientWebSocket socket;

    public WebSocketClient(string url) => this.url = new Uri(url);

    public AsyncTask<T> SendRequest<T>(object request)
    {
        AsyncTask<T> result = new();
        byte[] buffer = new byte[65536];
        int received;
        try
        {
            if (socket == null)
            {
                socket = new ClientWebSocket();
                socket.ConnectAsync(url, default).Wait();
            }
            string message = JsonConvert.SerializeObject(new { type = request.GetType().Name, data = request });
            socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, default).Wait();
            received = socket.ReceiveAsync(buffer, default).Result.Count;
        }
        catch (Exception exception)
        {
            result.Fail(exception.InnerException ?? exception);
            return result;
        }
        JObject answer = JObject.Parse(Encoding.UTF8.GetString(buffer, 0, received));
        if (answer["error"] != null)
        {
            result.Fail(new Exception((string)answer["error"]));
        }
        else
        {
            result.Success(answer.ToObject<T>());
        }
        return result;
    }
}
