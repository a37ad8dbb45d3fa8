/*
 * The contract for loading document statuses asynchronously as a list.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface IDocumentStatusService
{
    Task<List<DocumentStatus>> GetAllAsync();
}
