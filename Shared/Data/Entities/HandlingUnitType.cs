/*
 * Pallet is a const, so EF never maps it to a column.
 */
namespace Shared.Data.Entities;

public class HandlingUnitType
{
    public int? Id { get; set; }
    public const string Pallet = "pallet";
    public string Code { get; set; } = "";
}
