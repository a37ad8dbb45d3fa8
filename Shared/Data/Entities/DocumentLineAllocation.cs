/*
 * Part of a line's quantity, with optional unit, lot and origin and destination handling units.
 */
namespace Shared.Data.Entities;

public class DocumentLineAllocation
{
    public int? Id { get; set; }
    public Product Product { get; set; } = null!;
    public decimal Quantity { get; set; }
    public UOM? UOM { get; set; }
    public Lot? Lot { get; set; }
    public HandlingUnit? OriginHandlingUnit { get; set; }
    public HandlingUnit? DestinationHandlingUnit { get; set; }
}
