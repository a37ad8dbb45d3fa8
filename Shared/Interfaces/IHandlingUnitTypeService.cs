/*
 * The contract for loading handling unit types asynchronously as a list.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface IHandlingUnitTypeService
{
    Task<List<HandlingUnitType>> GetAllAsync();
}
