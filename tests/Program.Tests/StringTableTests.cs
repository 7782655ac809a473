using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using WPFHelper;
using Xunit;

public class StringTableTests
{
    static string RepoRoot()
    {
        DirectoryInfo dir = new DirectoryInfo(System.AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Program.csproj")))
            dir = dir.Parent;
        return dir.FullName;
    }

    // Every id the code loads by number is in the English table, and every language's table
    // (the menu's six) holds every English id with a text, so no label goes blank in any language.
    [Fact]
    public void EveryLanguageHoldsEveryIdTheCodeLoads()
    {
        string root = RepoRoot();
        string langDir = Path.Combine(root, "NativeInterop", "xaml", "Lang");
        var sources = Directory.GetFiles(Path.Combine(root, "NativeInterop", "src"), "*.cs")
            .Concat(Directory.GetFiles(Path.Combine(root, "stubs"), "*.cs"));
        var loaded = sources.SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Load(?:Res|Shell)String\((\d+)\)|MB_ERR\((\d+)u?, (\d+)u?\)")
            .Cast<Match>().SelectMany(m => m.Groups.Cast<Group>().Skip(1).Where(g => g.Success).Select(g => int.Parse(g.Value))))
            .Distinct().ToList();
        var english = File.ReadAllLines(Path.Combine(langDir, "English.txt")).Select(l => int.Parse(l.Split('=')[0])).ToList();
        Assert.Empty(loaded.Except(english));

        string[] languages = { "English", "Japanese", "German", "French", "Spanish", "TChinese" };
        foreach (string language in languages)
        {
            CStringTable table = CStringTable.FromFile(Path.Combine(langDir, language + ".txt"));
            Assert.All(english, id => Assert.NotEqual("", table.Get(id)));
        }
    }
}
