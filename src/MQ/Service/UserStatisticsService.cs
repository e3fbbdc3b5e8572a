/*
 * Fetches the user's statistics in one GET and copies every field of the response into public
 * fields, which other code can read later without holding on to the response. The same response
 * body is also passed on through the returned task. Before the first success the fields keep their
 * defaults of null and 0, and a failed fetch leaves the previous values in place.
 */
using DCCommons.Networking.Rest;
using DCCommons.Utils;
using MQ.Data;
using MQ.Networking.Rest;
using MQ.Networking.Rest.Responses;
using System;


namespace MQ.Service
{
    public class UserStatisticsService
    {

        private DCRestClient restClient;
        /// <summary>
        /// These public fields mirror the last successful response and are all overwritten together
        /// on each success.
        /// </summary>
        public User knowsBestOthers;
        public User knowsWorstOthers;
        public User knowsBestMe;
        public User knowsWorstMe;
        public int totalAnsweredQuandaries;
        public int predictionStreak;
        public int dailyQuandaryStreak;
        public int maxPercentage;

        public UserStatisticsService(DCRestClient restClient)
        {
            this.restClient = restClient;
        }

        public AsyncTask<UserStatisticsResponce> GetUserStatistics()
        {
            AsyncTask<UserStatisticsResponce> result = new AsyncTask<UserStatisticsResponce>();
            restClient.Get<UserStatisticsResponce, MQRestError>("/client/statistics").

                    OnSuccess(delegate (DCRestResponse<UserStatisticsResponce> response)
                    {
                        knowsBestOthers = response.Body.knowsBestOthers;
                        knowsWorstOthers = response.Body.knowsWorstOthers;
                        knowsBestMe = response.Body.knowsBestMe;
                        knowsWorstMe = response.Body.knowsWorstMe;
                        totalAnsweredQuandaries = response.Body.totalAnsweredQuandaries;
                        predictionStreak = response.Body.predictionStreak;
                        dailyQuandaryStreak = response.Body.dailyQuandaryStreak;
                        maxPercentage = response.Body.maxPercentage;
                        // The fields are copied before the task completes, so they already hold
                        // the new values when success is reported.
                        result.Success(response.Body);

                    }).

                    OnFail(delegate (MQRestError exception)
                    {
                        UnityEngine.Debug.Log("GET USER STATISTICS WHIT ERROR: " + exception.ExceptionMessage);
                        // On failure no field is touched and the REST error's message is rewrapped
                        // as a plain Exception.
                        result.Fail(new Exception(exception.Message));
                    }).Send();

            return result;
        }

        
    }
}
