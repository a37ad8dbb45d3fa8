/*
 * The contract for loading vehicles asynchronously as one list.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface IVehicleService
{
    Task<List<Vehicle>> GetAllAsync();
}
