/*
 * Document state identified by Code; Id is null until saved.
 */
namespace Shared.Data.Entities;

public class DocumentStatus
{
    public int? Id { get; set; }
    public string Code { get; set; } = "";
}
