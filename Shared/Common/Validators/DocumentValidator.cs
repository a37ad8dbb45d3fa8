/*
 * Checks a document header and returns the first missing field as a Portuguese message. The
 * operation type of the document type decides which parties, locations and transport fields are
 * required.
 */
using Shared.Data.Entities;
using Shared.Data.ValueObjects;

namespace Shared.Common.Validators;

public class DocumentValidator
{
    public ValidationResult ValidateHeader(Document document)
    {
        // With no document type, operationType is null and every needs flag is false, so the first
        // check reports the missing type.
        var operationType = document.DocumentType?.OperationType;
        bool needsSupplier = operationType == OperationType.Incoming;
        bool needsCustomer = operationType == OperationType.Outgoing;
        bool needsOrigin = operationType is OperationType.Outgoing or OperationType.Internal or OperationType.External;
        bool needsDestination = operationType is OperationType.Incoming or OperationType.Internal or OperationType.External;
        bool needsTransport = operationType == OperationType.External;

        // Checks run in order and stop at the first failure. For example, an External document
        // with no series reports the series even if the driver is missing too. Incoming needs a
        // supplier and a destination; Outgoing needs a customer and an origin; Internal needs both
        // locations; External needs both locations, a driver and a vehicle.
        string? reason =
            document.DocumentType == null ? "Tipo de documento não definido" :
            document.Series == null ? "Série não definida" :
            document.DocumentStatus == null ? "Estado não definido" :
            document.Date == null ? "Data não definida" :
            needsSupplier && document.Supplier == null ? "Fornecedor não definido" :
            needsCustomer && document.Customer == null ? "Cliente não definido" :
            needsOrigin && document.OriginLocation == null ? "Armazém de origem não definido" :
            needsDestination && document.DestinationLocation == null ? "Armazém de destino não definido" :
            needsTransport && document.Driver == null ? "Motorista não definido" :
            needsTransport && document.Vehicle == null ? "Viatura não definida" :
            null;

        return new ValidationResult { Reason = reason };
    }
}
