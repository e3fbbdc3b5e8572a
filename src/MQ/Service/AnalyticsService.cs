/*
 * Reports the opening of the achievements view as a named analytics event.
 */
namespace MQ.Service;

public class AnalyticsService
{
    public void AchievementsViewOpened()
    {
        SwrveComponent.Instance.SDK.NamedEvent("achievements_view_opened");
    }
}
