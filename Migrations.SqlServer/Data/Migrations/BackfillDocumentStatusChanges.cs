using Microsoft.EntityFrameworkCore.Migrations;

namespace Migrations.SqlServer.Data.Migrations;

public partial class BackfillDocumentStatusChanges
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Gives every document that has no status change yet a single one, copied from its current
        // status and date. Rerunning adds nothing for documents already covered.
        migrationBuilder.Sql(@"
            INSERT INTO DocumentStatusChanges (DocumentId, DocumentStatusId, Date)
            SELECT d.Id, d.DocumentStatusId, d.Date
            FROM Documents d
            WHERE NOT EXISTS (SELECT 1 FROM DocumentStatusChanges c WHERE c.DocumentId = d.Id);
        ");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // The backfilled rows can't be told apart from the ones written since: nothing to undo.
    }
}
