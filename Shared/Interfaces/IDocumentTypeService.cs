/*
 * The contract for loading document types, which DocumentList searches by Code.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface IDocumentTypeService
{
    Task<List<DocumentType>> GetAllAsync();
}
