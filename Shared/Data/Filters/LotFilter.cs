/*
 * Criteria for LotService; a null ProductId returns every lot.
 */
namespace Shared.Data.Filters;

public class LotFilter
{
    public int? ProductId { get; set; }
}
