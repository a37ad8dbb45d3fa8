/*
 * A base class for bUnit tests that run the app's real services against a single SQLite database.
 * Open navigates and renders Routes. Click presses the last element whose text contains a label.
 * Database gives a separate context for checking saved rows.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Server.Client;
using Server.Services;
using Shared.Data.DbContexts;
using Xunit;

namespace Tests;

// The app as Program.cs joins it, on an in-memory SQLite database loaded from stubs/seed.sql.
public abstract class AppTest : BunitContext, IAsyncLifetime
{
    /// <summary>
    /// An in-memory SQLite database lives only while its connection stays open, so every context
    /// shares this one connection for the whole test.
    /// </summary>
    private readonly SqliteConnection connection = new("Data Source=:memory:");

    protected AppTest()
    {
        connection.Open();
        Services.AddDbContext<AppDbContext>(options => options.UseSqlite(connection));
        Services.AddAppServices();
        Services.AddMudServices();
        // Loose mode answers unplanned JavaScript calls, such as history.back, with defaults
        // instead of failing.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Database().CreateAndSeed("seed.sql");
    }

    // MudBlazor's services dispose asynchronously only.
    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    async Task IAsyncLifetime.DisposeAsync() => await DisposeAsync();

    // A context of its own, to read what the app saved.
    protected AppDbContext Database() => new(new DbContextOptionsBuilder<AppDbContext>().UseSqlite(connection).Options);

    protected string Uri => Services.GetRequiredService<NavigationManager>().Uri;

    protected IRenderedComponent<Routes> Open(string path)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(path);
        return Render<Routes>();
    }

    /// <summary>
    /// Taking the last match favors the element rendered latest, such as a row in a dialog opened
    /// over the page.
    /// </summary>
    protected static void Click(IRenderedComponent<Routes> app, string text, string selector = "button") =>
        app.WaitForElements(selector).Last(e => e.TextContent.Contains(text)).Click();
}
