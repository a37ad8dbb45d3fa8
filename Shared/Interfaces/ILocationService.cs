/*
 * Loads locations that match a LocationFilter, with the named related paths included.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces;

public interface ILocationService
{
    Task<List<Location>> GetAllAsync(LocationFilter filter, string[] include);
}
