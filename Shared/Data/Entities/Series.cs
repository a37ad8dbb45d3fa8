/*
 * Series whose Code forms part of each document barcode.
 */
namespace Shared.Data.Entities;

public class Series
{
    public int? Id { get; set; }
    public string Code { get; set; } = "";
}
