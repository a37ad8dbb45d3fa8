/*
 * Declares a class with no members, so it has no state or behavior.
 */
namespace Server.Client.Services;

public class LayoutService
{
}
