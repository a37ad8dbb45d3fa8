/*
 * A terminal picker on SearchDialog. Each row reads like "T2 - Série A", with "-" when the
 * terminal has no series, and the search matches that whole text.
 */
using Microsoft.AspNetCore.Components;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Client.Dialogs;

public class TerminalSearchDialog : SearchDialog<Terminal>
{
    [Inject] private ITerminalService TerminalService { get; set; } = null!;

    protected override Task<List<Terminal>> LoadAsync() => TerminalService.GetAllAsync();

    protected override string Text(Terminal terminal) => $"{terminal.Code} - Série {terminal.Series?.Code ?? "-"}";
}
