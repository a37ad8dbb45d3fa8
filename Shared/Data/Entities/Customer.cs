/*
 * A customer with a nullable Id and a Name that starts empty rather than null.
 */
namespace Shared.Data.Entities;

public class Customer
{
    public int? Id { get; set; }
    public string Name { get; set; } = "";
}
