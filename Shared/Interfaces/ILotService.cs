/*
 * The contract for loading the lots that match a given LotFilter.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces;

public interface ILotService
{
    Task<List<Lot>> GetAllAsync(LotFilter filter);
}
