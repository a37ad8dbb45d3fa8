/*
 * The contract for loading terminals, used by MainLayout and TerminalSearchDialog.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces;

public interface ITerminalService
{
    Task<List<Terminal>> GetAllAsync();
}
