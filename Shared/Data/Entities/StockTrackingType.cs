/*
 * A stock tracking type with a nullable Id and a Code that starts empty.
 */
namespace Shared.Data.Entities;

public class StockTrackingType
{
    public int? Id { get; set; }
    public string Code { get; set; } = "";
}
