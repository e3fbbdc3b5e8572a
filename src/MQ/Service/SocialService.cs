/*
 * Declares a service class with no members.
 */
namespace MQ.Service;

public class SocialService
{
}
