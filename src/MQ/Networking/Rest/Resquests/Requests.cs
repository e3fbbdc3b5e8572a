/*
 * Defines request shapes as public fields. LogInRequest and UpdateUserRequest fill every field
 * from their constructors, SignUpRequest is filled by an initializer, and the coin and free-emoji
 * requests have no fields.
 */
namespace MQ.Networking.Rest.Resquests;

public class SignUpRequest
{
    public string username, email, password, fbToken;
}

public class LogInRequest
{
    public string email, password;

    public LogInRequest(string email, string password)
    {
        this.email = email;
        this.password = password;
    }
}

public class UpdateUserRequest
{
    public string username, pushId, firstName, lastName, avatar;

    public UpdateUserRequest(string username, string pushId, string firstName, string lastName, string avatar)
    {
        this.username = username;
        this.pushId = pushId;
        this.firstName = firstName;
        this.lastName = lastName;
        this.avatar = avatar;
    }
}

public class UpdateCoinsRequest
{
}

public class UpdateEmojisFreeCountRequest
{
}
