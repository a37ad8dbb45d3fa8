/*
 * A customer picker built on SearchDialog: it loads customers through the injected service, then
 * lists and filters them by Name.
 */
using Microsoft.AspNetCore.Components;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Client.Dialogs;

public class CustomerSearchDialog : SearchDialog<Customer>
{
    [Inject] private ICustomerService CustomerService { get; set; } = null!;

    protected override Task<List<Customer>> LoadAsync() => CustomerService.GetAllAsync();

    protected override string Text(Customer customer) => customer.Name;
}
