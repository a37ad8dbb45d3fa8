/*
 * Criteria for DocumentService; a null field leaves that condition off.
 */
namespace Shared.Data.Filters;

public class DocumentFilter
{
    public string? DocumentTypeCode { get; set; }
    public string? Barcode { get; set; }
}
