/*
 * A product type with a nullable Id and a Code that starts empty.
 */
namespace Shared.Data.Entities;

public class ProductType
{
    public int? Id { get; set; }
    public string Code { get; set; } = "";
}
