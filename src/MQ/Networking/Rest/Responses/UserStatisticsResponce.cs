/*
 * Groups four users with four integer counters, all as public fields.
 */
using MQ.Data;

namespace MQ.Networking.Rest.Responses;

public class UserStatisticsResponce
{
    public User knowsBestOthers, knowsWorstOthers, knowsBestMe, knowsWorstMe;
    public int totalAnsweredQuandaries, predictionStreak, dailyQuandaryStreak, maxPercentage;
}
