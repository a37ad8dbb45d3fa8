/*
 * Wraps a Document so a page can bind its header. Each property reads and writes straight through
 * to the wrapped entity, so GetEntity returns the same instance with every edit already applied.
 */
using Shared.Data.Entities;

namespace Shared.Common.Models;

public class DocumentModel(Document document)
{
    // Before the page loads its document type, an empty one keeps the page able to render.
    public DocumentModel() : this(new Document { DocumentType = new DocumentType() }) { }

    /// <summary>
    /// The null-forgiving operator assumes a type is set, which the parameterless constructor
    /// guarantees.
    /// </summary>
    public DocumentType DocumentType => document.DocumentType!;
    public Supplier? Supplier { get => document.Supplier; set => document.Supplier = value; }
    public Customer? Customer { get => document.Customer; set => document.Customer = value; }
    public Location? OriginLocation { get => document.OriginLocation; set => document.OriginLocation = value; }
    public Location? DestinationLocation { get => document.DestinationLocation; set => document.DestinationLocation = value; }
    public Driver? Driver { get => document.Driver; set => document.Driver = value; }
    public Vehicle? Vehicle { get => document.Vehicle; set => document.Vehicle = value; }

    public Document GetEntity() => document;
}
