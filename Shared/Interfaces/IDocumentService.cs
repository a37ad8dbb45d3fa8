/*
 * Loads documents matching a filter with the named related paths included, and saves a document,
 * returning it with its assigned Barcode.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces;

public interface IDocumentService
{
    Task<List<Document>> GetAllAsync(DocumentFilter filter, string[] include);
    Task<Document> SaveDocumentAsync(Document document);
}
