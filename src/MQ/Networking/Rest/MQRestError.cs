/*
 * Adds no members to DCRestError; it gives the game's REST failures their own type.
 */
using DCCommons.Networking.Rest;

namespace MQ.Networking.Rest;

public class MQRestError : DCRestError
{
}
