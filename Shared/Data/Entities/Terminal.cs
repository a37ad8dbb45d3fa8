/*
 * Terminal whose Series AppDbContext always loads automatically.
 */
namespace Shared.Data.Entities;

public class Terminal
{
    public int? Id { get; set; }
    public string Code { get; set; } = "";
    public Series? Series { get; set; }
}
