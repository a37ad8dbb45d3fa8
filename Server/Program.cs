/*
 * Configures the web host. It picks SQLite or SQL Server for AppDbContext from configuration and
 * registers the app, MudBlazor and interactive component services. When SQLite is chosen, it
 * creates and seeds the database at startup, then serves everything under "/scan-terminal".
 */
using Microsoft.EntityFrameworkCore;
using MudBlazor.Services;
using Server.Components;
using Server.Services;
using Shared.Data.DbContexts;

var builder = WebApplication.CreateBuilder(args);

var connectionString = builder.Configuration.GetConnectionString("AppDbContext");
// Any value other than exactly "Sqlite", including a missing one, selects SQL Server.
var useSqlite = builder.Configuration["DatabaseProvider"] == "Sqlite";
builder.Services.AddDbContext<AppDbContext>(options =>
{
    if (useSqlite)
        options.UseSqlite(connectionString);
    else
        options.UseSqlServer(connectionString, sql => sql.MigrationsAssembly("Migrations.SqlServer"));
});
builder.Services.AddAppServices();
builder.Services.AddMudServices();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

var app = builder.Build();

if (useSqlite)
{
    // AppDbContext is scoped, so startup needs its own scope to resolve it. The scope is disposed
    // after seeding.
    using var scope = app.Services.CreateScope();
    // SeedFile must be configured whenever SQLite is selected.
    scope.ServiceProvider.GetRequiredService<AppDbContext>().CreateAndSeed(builder.Configuration["SeedFile"]!);
}

// The path base is set before routing, so routes match with the prefix removed.
app.UsePathBase("/scan-terminal");
app.UseRouting();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(Server.Client.Routes).Assembly);

app.Run();
