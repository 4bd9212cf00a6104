// Stands in for SQL Server's stored procedures so the library can run on SQLite: a command
// "EXECUTE dbo.NAME arg,arg" is replaced by the body of NAME, read from a .sql file of
// CREATE PROCEDURE statements, with each @Parameter in the body replaced by its argument
// (a literal stays a literal, an EF parameter such as @p0 stays a parameter).
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace SqlServerStandIn;

public class StoredProcedureInterceptor : DbCommandInterceptor
{
    /// <summary>Where the library's StoredProcedures.sql is copied to in an output folder.</summary>
    public static string DefaultPath { get; } =
        Path.Combine(AppContext.BaseDirectory, "HealthyPlusModel", "StoredProcedures.sql");

    private static readonly RegexOptions Options =
        RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Multiline;

    // A batch separator: a line holding only GO.
    private static readonly Regex Go = new(@"^\s*GO\s*$", Options);

    // CREATE PROCEDURE dbo.NAME <parameters> AS <body>, at the start of a line.
    private static readonly Regex Create =
        new(@"^\s*CREATE\s+PROCEDURE\s+dbo\.(\w+)(.*?)\bAS\b(.*)", Options);

    // The whole command: EXECUTE dbo.NAME <arguments> [;]
    private static readonly Regex Execute =
        new(@"\A\s*EXECUTE\s+dbo\.(\w+)\b(.*?)[\s;]*\z", RegexOptions.IgnoreCase | RegexOptions.Singleline);

    // One argument: anything up to a comma that is not inside a '...' literal.
    private static readonly Regex Argument = new(@"(?:'[^']*'|[^,'])+");

    private static readonly Regex Variable = new(@"@\w+");

    private readonly string _path;
    private readonly Dictionary<string, (List<string> Parameters, string Body)> _procedures =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Reads the procedures from <see cref="DefaultPath"/>.</summary>
    public StoredProcedureInterceptor() : this(DefaultPath) { }

    public StoredProcedureInterceptor(string sqlFilePath)
    {
        _path = sqlFilePath;
        foreach (var batch in Go.Split(File.ReadAllText(sqlFilePath)))
        {
            var create = Create.Match(batch);
            if (!create.Success) continue;
            var parameters = Variable.Matches(create.Groups[2].Value).Select(m => m.Value).ToList();
            _procedures[create.Groups[1].Value] = (parameters, create.Groups[3].Value.Trim().TrimEnd(';'));
        }
    }

    public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(
        DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result,
        CancellationToken cancellationToken = default)
    {
        command.CommandText = Rewrite(command.CommandText);
        return ValueTask.FromResult(result);
    }

    private string Rewrite(string commandText)
    {
        var call = Execute.Match(commandText);
        if (!call.Success) return commandText;

        var name = call.Groups[1].Value;
        if (!_procedures.TryGetValue(name, out var procedure))
            throw new InvalidOperationException($"Stored procedure dbo.{name} is not in {_path}.");

        var arguments = Argument.Matches(call.Groups[2].Value)
            .Select(m => m.Value.Trim()).Where(a => a.Length > 0).ToList();
        if (arguments.Count != procedure.Parameters.Count)
            throw new InvalidOperationException(
                $"dbo.{name} takes {procedure.Parameters.Count} argument(s) but was given {arguments.Count}: {commandText}");

        var values = procedure.Parameters.Zip(arguments)
            .ToDictionary(p => p.First, p => p.Second, StringComparer.OrdinalIgnoreCase);
        // One pass, so an argument's text is never itself replaced again.
        return Variable.Replace(procedure.Body, m => values.GetValueOrDefault(m.Value, m.Value));
    }
}
