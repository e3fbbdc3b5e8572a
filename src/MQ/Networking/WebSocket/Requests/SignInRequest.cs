/*
 * Pairs a username with a token, sent whole as the data of a socket message.
 */
namespace MQ.Networking.WebSocket.Requests;

public class SignInRequest
{
    public string username, token;

    public SignInRequest(string username, string token)
    {
        this.username = username;
        this.token = token;
    }
}
