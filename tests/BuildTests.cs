/*
 * Exercises the build path in two ways: a Compile helper calls CSharpCompiler directly to check
 * file paths, error levels, warning filtering and options, while other tests drive the IDE through
 * Ide. Those tests open a project, click Build menu items, and inspect the error list and source
 * windows. Target and source names are relative, so each test first gets a folder from Ide.Folder
 * or Ide.Project, and the full-path assertions show that this folder becomes the current
 * directory. The last test runs Spawner under mono and reads its console output.
 */
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.CSharp;
using Xunit;

public class BuildTests
{
    /// <summary>
    /// The arguments alternate name and text; for example, "A.cs", tA, "B.cs", tB gives names A.cs
    /// and B.cs from the even positions and texts tA and tB from the odd ones.
    /// </summary>
    static CompilerError[] Compile(string strTarget, ListDictionary options, bool bWarnings,
                                   params string[] astrNameText)
    {
        string[] astrName = astrNameText.Where((s, i) => i % 2 == 0).ToArray();
        string[] astrText = astrNameText.Where((s, i) => i % 2 == 1).ToArray();
        return CSharpCompiler.Compile(astrText, astrName, strTarget, new[] { "System.dll" },
                                      options, bWarnings);
    }

    [Fact]
    public void CompilerReportsEachFilesErrorsUnderItsFullPath()
    {
        string strDir = Ide.Folder();

        // Each file uses one undefined name, so the list should hold exactly two errors, one per
        // file.
        CompilerError[] aerr = Compile("Two.exe", new CompilerOptions().Dictionary, true,
            "A.cs", "class A\n{\n    static void Main() { int i = nope; }\n}",
            "B.cs", "class B { int j = missing; }");

        Assert.Equal(ErrorLevel.Error, CSharpCompiler.HighestErrorLevel);
        Assert.Equal(new[] { Path.Combine(strDir, "A.cs"), Path.Combine(strDir, "B.cs") },
                     aerr.Select(e => e.SourceFile).OrderBy(s => s));
        CompilerError err = aerr.Single(e => e.SourceFile.EndsWith("A.cs"));
        // Numbering starts at the file's own line because of the #line that Compile adds. Column
        // 34 is the n of nope, since the line holds 33 characters before it, and 103 is CS0103
        // with its prefix stripped.
        Assert.Equal(3, err.SourceLine);
        Assert.Equal(34, err.SourceColumn);
        Assert.Equal(103, err.ErrorNumber);
    }

    [Fact]
    public void AWarningAloneStillBuildsAndIsLeftOutWhenNotWanted()
    {
        Ide.Folder();
        string strText = "class W { static void Main() { int unused = 1; } }";

        // The unused local gives a single warning and no error, so the build still writes W.exe.
        CompilerError err = Assert.Single(Compile("W.exe", new CompilerOptions().Dictionary, true,
                                                  "W.cs", strText));
        Assert.Equal(ErrorLevel.Warning, err.ErrorLevel);
        Assert.Equal(ErrorLevel.Warning, CSharpCompiler.HighestErrorLevel);
        Assert.True(File.Exists("W.exe"));

        // With warnings unwanted, the skipped warning is neither listed nor counted, so the
        // highest level falls to None.
        Assert.Empty(Compile("W.exe", new CompilerOptions().Dictionary, false, "W.cs", strText));
        Assert.Equal(ErrorLevel.None, CSharpCompiler.HighestErrorLevel);
    }

    [Fact]
    public void OptionsReachTheCompiler()
    {
        Ide.Folder();
        CompilerOptions co = new CompilerOptions();
        co.OutputType = "library";
        co.DefineConstants = "ONE;TWO";
        co.AllowUnsafe = true;

        // The source compiles only if both constants are defined, since otherwise the stray word
        // is an error, and only if unsafe is allowed, because of the pointer parameter. An empty
        // list therefore shows that define, unsafe and library all reached the compiler.
        Assert.Empty(Compile("Opt.dll", co.Dictionary, true, "Opt.cs",
            "#if !(ONE && TWO)\nbroken\n#endif\nunsafe class U { int F(int* p) { return *p; } }"));
        Assert.True(File.Exists("Opt.dll"));
    }

    [Fact]
    public void CompileListsAndMarksErrorsAndNextErrorWalksThem()
    {
        string strFile = Ide.Project("Marks", "Exe",
            "A.cs", "class A\n{\n    static void Main() { int i = nope; }\n}",
            "B.cs", "class B { int j = missing; }");

        using (Form form = Ide.Start())
        {
            Ide.OpenProject(form, strFile);
            EditorTextBox tboxA = form.MdiChildren.Cast<SourceForm>().Single(f => f.Text == "A.cs").TextBox;
            EditorTextBox tboxB = form.MdiChildren.Cast<SourceForm>().Single(f => f.Text == "B.cs").TextBox;
            // The selection is checked again after Compile, which must leave it as it was set
            // here.
            tboxA.Select(8, 3);

            Ide.Click(form, "Build", "Compile");

            Assert.Equal(2, Ide.Field<ListView>(form, "lstview").Items.Count);
            Assert.Equal(8, tboxA.SelectionStart);
            Assert.Equal(3, tboxA.SelectionLength);
            tboxA.Select(tboxA.Text.IndexOf("nope"), 4);
            // Selecting the undefined name shows that the compile coloured it red.
            Assert.Equal(Color.Red, tboxA.SelectionColor);

            Ide.Click(form, "Build", "Next Error");
            // Two Next Error clicks cover both errors in an order the test leaves open, so it
            // checks only that one of the two windows is active.
            Ide.Click(form, "Build", "Next Error");
            EditorTextBox[] atbox = { ((KeyOfCSharpNoMenus)form).ActiveTextBox };
            Assert.Contains(atbox[0], new[] { tboxA, tboxB });

            // With the other error's window closed, Next Error keeps to the one left.
            ((Form)(atbox[0] == tboxA ? tboxB : tboxA).Parent).Close();
            Ide.Click(form, "Build", "Next Error");
            Ide.Click(form, "Build", "Next Error");
            // After two more clicks with one window left, the same window stays active with the
            // caret at the start of its undefined name.
            Assert.Same(atbox[0], ((KeyOfCSharpNoMenus)form).ActiveTextBox);
            Assert.Equal(atbox[0] == tboxA ? tboxA.Text.IndexOf("nope") : tboxB.Text.IndexOf("missing"),
                         atbox[0].SelectionStart);
        }
    }

    [Fact]
    public void RunStartsTheWindowsApplicationThatCompileBuilt()
    {
        // A windows application has no output to read, so a unique temp file serves as proof that
        // it ran.
        string strMarker = Path.Combine(Path.GetTempPath(), "kcs-ran-" + System.Guid.NewGuid().ToString("N"));
        string strFile = Ide.Project("Win", "WinExe", "Win.cs",
            "class Win { static void Main() { System.IO.File.WriteAllText(@\"" + strMarker + "\", \"ran\"); } }");

        using (Form form = Ide.Start())
        {
            Ide.OpenProject(form, strFile);
            Ide.Click(form, "Build", "Compile");
            Ide.Click(form, "Build", "Run");

            // Run does not wait for the program, so this polls up to 100 times at 100 ms, about
            // ten seconds.
            for (int i = 0; i < 100 && !File.Exists(strMarker); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(strMarker));
        }
    }

    [Fact]
    public void SpawnerRunsTheProgramInItsConsoleAndWaitsForEnter()
    {
        string strDir = Ide.Folder();
        Compile("Hi.exe", new CompilerOptions().Dictionary, true,
                "Hi.cs", "class Hi { static void Main() { System.Console.WriteLine(\"hi there\"); } }");

        // Spawner.exe is expected beside the test assembly and is given the program's full path.
        ProcessStartInfo psi = new ProcessStartInfo("mono",
            "\"" + Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Spawner.exe") + "\" \"" + Path.Combine(strDir, "Hi.exe") + "\"");
        psi.UseShellExecute = false;
        psi.RedirectStandardInput = psi.RedirectStandardOutput = true;

        using (Process proc = Process.Start(psi))
        {
            // An empty line answers the prompt, letting Spawner exit so that ReadToEnd can return.
            proc.StandardInput.WriteLine();
            string strOut = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();

            // The expected text is the program's own line followed by the prompt, with no line
            // break after the prompt.
            Assert.Equal("hi there\nPress Enter to continue", strOut);
        }
    }
}
