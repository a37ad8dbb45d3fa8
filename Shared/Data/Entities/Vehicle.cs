/*
 * Vehicle, required by DocumentValidator on External documents.
 */
namespace Shared.Data.Entities;

public class Vehicle
{
    public int? Id { get; set; }
    public string Model { get; set; } = "";
}
