/*
 * Five operation kinds; the validator tests tie four of them to required header fields.
 */
namespace Shared.Data.ValueObjects;

public enum OperationType { Incoming, Outgoing, Internal, External, Production }
