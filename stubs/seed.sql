-- Stand-in data for the SQLite database that replaces SQL Server on machines without one (see README).
-- Loaded once when Server starts in Development and finds no database, and by the tests into an in-memory database.
-- Reference rows the code looks up by code, and the master data the back office would keep.
INSERT INTO DocumentStatuses (Id, Code) VALUES (1, 'open');
INSERT INTO HandlingUnitTypes (Id, Code) VALUES (1, 'pallet');
INSERT INTO DocumentTypes (Id, Code, Description, OperationType) VALUES
  (1, 'ENT', 'Entrada', 0), (2, 'SAI', 'Saída', 1), (3, 'TRF', 'Transferência', 2), (4, 'TRP', 'Transporte', 3);
INSERT INTO Locations (Id, Name, ParentId, HasStock) VALUES
  (1, 'Armazém Norte', NULL, 0), (2, 'Armazém Sul', NULL, 0),
  (3, 'Norte - Câmara 1', 1, 1), (4, 'Norte - Câmara 2', 1, 1),
  (5, 'Sul - Câmara 1', 2, 1), (6, 'Sul - Cais', 2, 1);
INSERT INTO Series (Id, Code) VALUES (1, 'A');
INSERT INTO Terminals (Id, Code, SeriesId) VALUES (1, 'T1', 1), (2, 'T2', NULL);
INSERT INTO UOMs (Id, Code, Name) VALUES (1, 'UN', 'Unidade'), (2, 'DZ', 'Dúzia'), (3, 'CX', 'Caixa');
INSERT INTO StockTrackingTypes (Id, Code) VALUES (1, 'lot'), (2, 'none');
INSERT INTO ProductTypes (Id, Code) VALUES (1, 'rawegg'), (2, 'packed'), (3, 'material');
INSERT INTO Products (Id, Code, Name, StockTrackingTypeId, ProductTypeId) VALUES
  (1, 'OVO-CRU', 'Ovo cru classe A', 1, 1), (2, 'OVO-M6', 'Ovos M caixa de 6', 1, 2), (3, 'CX-CART', 'Caixa de cartão', 2, 3);
INSERT INTO Suppliers (Id, Name) VALUES (1, 'Quinta das Galinhas'), (2, 'Avícola do Vale'), (3, 'Ovos da Serra');
INSERT INTO SupplierLayingHouses (Id, EggProducerCode, SupplierId) VALUES (1, '0PT1001', 1), (2, '0PT1002', 1), (3, '1PT2001', 2);
INSERT INTO SupplierProductTypes (Id, ProductTypeId, SupplierId) VALUES (1, 1, 1), (2, 1, 2);
INSERT INTO Customers (Id, Name) VALUES (1, 'Supermercado Central'), (2, 'Pastelaria Lisboa');
INSERT INTO Drivers (Id, Name) VALUES (1, 'João Silva'), (2, 'Maria Santos');
INSERT INTO Vehicles (Id, Model) VALUES (1, 'Mercedes Actros'), (2, 'Volvo FH');
INSERT INTO Lots (Id, ProductId, Code, SupplierLotCode, LayDate, EggProducerCode) VALUES
  (1, 1, 'L-CRU-001', 'QG-77', '2026-12-01 00:00:00', '0PT1001'),
  (2, 2, 'L-M6-001', NULL, NULL, NULL), (3, 2, 'L-M6-002', NULL, NULL, NULL);
INSERT INTO Documents (Id, Number, Barcode, Date, DocumentTypeId, SeriesId, DocumentStatusId, SupplierId, CustomerId, OriginLocationId, DestinationLocationId) VALUES
  (1, 1, 'ENTA000001', '2026-12-10 00:00:00', 1, 1, 1, 1, NULL, NULL, 3),
  (2, 1, 'SAIA000001', '2026-12-10 00:00:00', 2, 1, 1, NULL, 1, 5, NULL);
INSERT INTO DocumentLines (Id, DocumentId, ProductId, OrderedQuantity) VALUES
  (1, 1, 1, '360.0'), (2, 1, 3, '10.0'), (3, 2, 2, '20.0');
INSERT INTO DocumentLineAllocations (Id, DocumentLineId, ProductId, Quantity, UOMId, LotId) VALUES
  (1, 1, 1, '300.0', 1, 1), (2, 2, 3, '10.0', 1, NULL), (3, 3, 2, '20.0', 3, 2);
