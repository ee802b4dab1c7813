using System;

/// <summary>The start: `dotnet run --project host`, then one command a line on standard input.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var stdout = Console.Out;
        var host = new Host(args.Length > 0 ? args[0] : null);
        stdout.Write(host.Changes());
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            stdout.WriteLine("> " + line);
            stdout.Write(host.Run(line));
            stdout.Flush();
        }
    }
}
