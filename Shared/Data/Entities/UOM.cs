/*
 * A unit of measure with a nullable Id and Code and Name strings that start empty.
 */
namespace Shared.Data.Entities;

public class UOM
{
    public int? Id { get; set; }
    public string Code { get; set; } = "";
    public string Name { get; set; } = "";
}
