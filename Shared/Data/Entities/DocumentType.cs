/*
 * Document kind whose OperationType decides which header fields DocumentValidator requires.
 */
namespace Shared.Data.Entities;

public class DocumentType
{
    public int? Id { get; set; }
    public string Code { get; set; } = "";
    public string Description { get; set; } = "";
    public ValueObjects.OperationType OperationType { get; set; }
}
