/*
 * Driver, required by DocumentValidator on External documents.
 */
namespace Shared.Data.Entities;

public class Driver
{
    public int? Id { get; set; }
    public string Name { get; set; } = "";
}
