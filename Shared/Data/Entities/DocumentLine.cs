/*
 * Product line of a document with its ordered quantity.
 */
namespace Shared.Data.Entities;

public class DocumentLine
{
    public int? Id { get; set; }
    /// <summary>
    /// The null! initializer only silences warnings, so Product must be set.
    /// </summary>
    public Product Product { get; set; } = null!;
    public decimal OrderedQuantity { get; set; }
    public List<DocumentLineAllocation> DocumentLineAllocations { get; set; } = [];
}
