/*
 * Fetches the emoji list with a GET on /client/emojis and hands it back as an AsyncTask. Success
 * passes on the deserialized body; failure is logged and turned into an Exception built from the
 * error's Message.
 */
using DCCommons.Networking.Rest;
using DCCommons.Utils;
using MQ.Data;
using MQ.Networking.Rest;

namespace MQ.Service;

public class EmojisService
{
    private DCRestClient restClient;

    public EmojisService(DCRestClient restClient)
    {
        this.restClient = restClient;
    }

    public AsyncTask<List<UserEmoji>> GetEmojis()
    {
        AsyncTask<List<UserEmoji>> result = new AsyncTask<List<UserEmoji>>();
        restClient.Get<List<UserEmoji>, MQRestError>("/client/emojis").

                OnSuccess(delegate (DCRestResponse<List<UserEmoji>> response)
                {
                    result.Success(response.Body);
                }).

                OnFail(delegate (MQRestError exception)
                {
                    UnityEngine.Debug.Log("GET EMOJIS WHIT ERROR: " + exception.ExceptionMessage);
                    // The task carries Message, while ExceptionMessage reaches only the log.
                    result.Fail(new Exception(exception.Message));
                }).Send();

        return result;
    }
}
