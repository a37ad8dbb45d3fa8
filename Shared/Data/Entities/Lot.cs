/*
 * Lot tied to a product through ProductId, which LotService filters on.
 */
namespace Shared.Data.Entities;

public class Lot
{
    public int? Id { get; set; }
    public int? ProductId { get; set; }
    public string Code { get; set; } = "";
    public string? SupplierLotCode { get; set; }
    public DateTime? LayDate { get; set; }
    public string? EggProducerCode { get; set; }
}
