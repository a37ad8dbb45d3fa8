/*
 * The contract for loading units of measure asynchronously as a list.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface IUOMService
{
    Task<List<UOM>> GetAllAsync();
}
