/*
 * Declares an interface with no members, so it requires nothing of implementers.
 */
namespace Shared.Interfaces;

public interface IHandlingUnitService
{
}
