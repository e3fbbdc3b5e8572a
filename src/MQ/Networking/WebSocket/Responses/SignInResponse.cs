/*
 * Declares a response type that has no members.
 */
namespace MQ.Networking.WebSocket.Responses;

public class SignInResponse
{
}
