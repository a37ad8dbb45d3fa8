/*
 * Declares an interface with no members, so it requires nothing of implementers.
 */
namespace Shared.Client.Interfaces;

public interface IApiClient
{
}
