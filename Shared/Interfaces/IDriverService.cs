/*
 * The contract for loading drivers asynchronously as one list.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface IDriverService
{
    Task<List<Driver>> GetAllAsync();
}
