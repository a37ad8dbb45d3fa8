/*
 * Product whose tracking type and product type must be set before saving.
 */
namespace Shared.Data.Entities;

public class Product
{
    public int? Id { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
    public StockTrackingType StockTrackingType { get; set; } = null!;
    public ProductType ProductType { get; set; } = null!;
}
