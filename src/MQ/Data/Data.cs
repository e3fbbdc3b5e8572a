/*
 * Defines plain field-only shapes for a user, an owned emoji and an achievement group, with no
 * behaviour.
 */
namespace MQ.Data;

public class User
{
    public int id;
    public string username, email, firstName, lastName, avatar, pushId, deviceId;
    public int token, emojisFreeCount;
}

public class UserEmoji
{
    public int id;
    public string name;
}

public class AchievementGroup
{
    public string name, description;
}
