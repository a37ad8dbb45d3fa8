/*
 * The contract for loading customers as a list, which CustomerSearchDialog displays.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface ICustomerService
{
    Task<List<Customer>> GetAllAsync();
}
