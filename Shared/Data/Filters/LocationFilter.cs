/*
 * Criteria for LocationService; null fields leave their conditions off.
 */
namespace Shared.Data.Filters;

public class LocationFilter
{
    public bool? HasStock { get; set; }
    public int? ParentId { get; set; }
}
