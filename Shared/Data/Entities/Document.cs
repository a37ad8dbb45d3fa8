/*
 * Document header entity, with number, barcode, date, type, series, status, parties, locations,
 * transport and lines.
 */
namespace Shared.Data.Entities;

public class Document
{
    /// <summary>
    /// Id stays null until the row is inserted. DocumentService uses this to tell new documents
    /// from existing ones.
    /// </summary>
    public int? Id { get; set; }
    /// <summary>
    /// Assigned per type and series on first save.
    /// </summary>
    public int Number { get; set; }
    public string? Barcode { get; set; }
    public DateTime? Date { get; set; }
    public DocumentType? DocumentType { get; set; }
    public Series? Series { get; set; }
    public DocumentStatus? DocumentStatus { get; set; }
    public Supplier? Supplier { get; set; }
    public Customer? Customer { get; set; }
    public Location? OriginLocation { get; set; }
    public Location? DestinationLocation { get; set; }
    public Driver? Driver { get; set; }
    public Vehicle? Vehicle { get; set; }
    public List<DocumentLine> DocumentLines { get; set; } = [];
}
