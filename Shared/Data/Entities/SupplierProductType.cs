/*
 * Ties a supplier to a product type, which must be set.
 */
namespace Shared.Data.Entities;

public class SupplierProductType
{
    public int? Id { get; set; }
    public ProductType ProductType { get; set; } = null!;
}
