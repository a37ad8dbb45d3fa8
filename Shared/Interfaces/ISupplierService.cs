/*
 * Supplier queries; FindByIdAsync returns null for an unknown id.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface ISupplierService
{
    Task<List<Supplier>> GetAllAsync();
    Task<Supplier?> FindByIdAsync(int id, string[] include);
}
