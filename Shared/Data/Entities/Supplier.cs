/*
 * Supplier with laying house and product type lists, both starting empty.
 */
namespace Shared.Data.Entities;

public class Supplier
{
    public int? Id { get; set; }
    public string Name { get; set; } = "";
    public List<SupplierLayingHouse> SupplierLayingHouses { get; set; } = [];
    public List<SupplierProductType> SupplierProductTypes { get; set; } = [];
}
