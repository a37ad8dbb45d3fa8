/*
 * A null Reason means the check passed.
 */
namespace Shared.Common;

public class ValidationResult
{
    public bool IsValid => Reason == null;
    public string? Reason { get; set; }
}
