/*
 * A supplier picker built on SearchDialog: it loads suppliers through the injected service, then
 * lists and filters them by Name.
 */
using Microsoft.AspNetCore.Components;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Client.Dialogs;

public class SupplierSearchDialog : SearchDialog<Supplier>
{
    [Inject] private ISupplierService SupplierService { get; set; } = null!;

    protected override Task<List<Supplier>> LoadAsync() => SupplierService.GetAllAsync();

    protected override string Text(Supplier supplier) => supplier.Name;
}
