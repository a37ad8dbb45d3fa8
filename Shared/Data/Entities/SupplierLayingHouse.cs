/*
 * A laying house with a nullable Id and an EggProducerCode that starts empty.
 */
namespace Shared.Data.Entities;

public class SupplierLayingHouse
{
    public int? Id { get; set; }
    public string EggProducerCode { get; set; } = "";
}
