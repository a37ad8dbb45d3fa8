/*
 * Location tree node; LocationService filters on HasStock and ParentId.
 */
namespace Shared.Data.Entities;

public class Location
{
    public int? Id { get; set; }
    public string Name { get; set; } = "";
    public int? ParentId { get; set; }
    public Location? Parent { get; set; }
    public bool HasStock { get; set; }
}
