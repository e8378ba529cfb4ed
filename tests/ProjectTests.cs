/*
 * Covers the project model and its dialogs, mostly without a running IDE: saving and reloading a
 * project file, reading a Visual C# project, turning compiler options into switches, the options,
 * reference and folder dialogs, and file watching. The last two tests open a real project in the
 * IDE to check that source windows and project files stay in step. Tests that touch files first
 * make a fresh temporary folder the current one, as the project code expects.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class ProjectTests
{
    [Fact]
    public void SavedProjectLoadsBackWithFilesReferencesAndOptions()
    {
        string strDir = Ide.Folder();
        // The project exists only in memory until SaveAll writes Saved.kcsproj and A.cs into the
        // current folder.
        Project proj = new Project("Saved");
        SourceFile sf = new SourceFile("A.cs");
        sf.Text = "class A { }";
        proj.SourceFiles.Add(sf);
        // One reference is given by assembly name, the other by a private file path.
        proj.References.Add(new Reference("System.Xml", null, false));
        proj.References.Add(new Reference(null, "/opt/lib/Helper.dll", true));
        proj.CompilerOptions.OutputType = "winexe";
        proj.CompilerOptions.DefineConstants = "TRACE;X";
        proj.CompilerOptions.AllowUnsafe = true;
        proj.CompilerOptions.WarningLevel = 2;

        proj.SaveAll();
        // An empty ErrorList shows the save met no problems.
        Assert.Empty(Project.ErrorList);
        proj = Project.LoadProject(Path.Combine(strDir, "Saved.kcsproj"));

        Assert.Equal(new[] { "A.cs" }, proj.SourceFiles.Names);
        Assert.Equal("class A { }", proj.SourceFiles[0].Text);
        // A named reference reads back as its name plus .dll, while a path reference keeps its
        // full path.
        Assert.Equal(new[] { "System.Xml.dll", "/opt/lib/Helper.dll" }, proj.References.FileNames);
        Assert.True(proj.References[1].Private);
        Assert.Equal("winexe", proj.CompilerOptions.OutputType);
        Assert.Equal("TRACE;X", proj.CompilerOptions.DefineConstants);
        Assert.True(proj.CompilerOptions.AllowUnsafe);
        Assert.Equal(2, proj.CompilerOptions.WarningLevel);
        // A project fresh from disk has nothing to save.
        Assert.False(proj.NeedToSave);
    }

    [Fact]
    public void VisualCSharpProjectLoadsReleaseSettingsAndNamesAMissingFile()
    {
        string strDir = Ide.Folder();
        // Only Main.cs is written; Gone.cs is listed in the project but absent.
        File.WriteAllText("Main.cs", "class M { }");
        File.WriteAllText("Vs.csproj",
            "<VisualStudioProject><CSHARP><Build>" +
            "<Settings OutputType=\"WinExe\" StartupObject=\"M\" ApplicationIcon=\"\">" +
            "<Config Name=\"Debug\" AllowUnsafeBlocks=\"false\" CheckForOverflowUnderflow=\"false\"" +
            " DebugSymbols=\"true\" DefineConstants=\"DEBUG\" DocumentationFile=\"\" Optimize=\"false\"" +
            " TreatWarningsAsErrors=\"false\" WarningLevel=\"4\" />" +
            "<Config Name=\"Release\" AllowUnsafeBlocks=\"true\" CheckForOverflowUnderflow=\"true\"" +
            " DebugSymbols=\"false\" DefineConstants=\"TRACE\" DocumentationFile=\"\" Optimize=\"true\"" +
            " TreatWarningsAsErrors=\"false\" WarningLevel=\"3\" /></Settings>" +
            "<References><Reference Name=\"System.Drawing\" AssemblyName=\"System.Drawing\" /></References>" +
            "</Build><Files><Include>" +
            "<File RelPath=\"Main.cs\" BuildAction=\"Compile\" />" +
            "<File RelPath=\"Gone.cs\" BuildAction=\"Compile\" />" +
            "<File RelPath=\"App.ico\" BuildAction=\"Content\" />" +
            "</Include></Files></CSHARP></VisualStudioProject>");

        // Of the two configurations, every value asserted below comes from Release, not Debug.
        Project proj = Project.LoadProject(Path.Combine(strDir, "Vs.csproj"));

        // The missing file produces exactly one error message naming it and is left out of the
        // source files. App.ico, whose BuildAction is Content, is not taken as source either.
        Assert.Contains("Gone.cs", Assert.Single(Project.ErrorList.Cast<string>()));
        Assert.Equal(new[] { "Main.cs" }, proj.SourceFiles.Names);
        Assert.Equal(new[] { "System.Drawing.dll" }, proj.References.FileNames);
        // WinExe is read back in lower case.
        Assert.Equal("winexe", proj.CompilerOptions.OutputType);
        Assert.Equal("TRACE", proj.CompilerOptions.DefineConstants);
        Assert.Equal(3, proj.CompilerOptions.WarningLevel);
        Assert.True(proj.CompilerOptions.OverflowCheck && proj.CompilerOptions.Optimize);
        Assert.False(proj.CompilerOptions.DebugSymbols);
    }

    [Fact]
    public void CompilerOptionsGiveSwitchesAndLeaveOutEmptyStrings()
    {
        CompilerOptions co = new CompilerOptions();
        co.DefineConstants = "A;B";
        co.StartupObject = "";
        co.Optimize = true;

        // Dictionary maps switch names to values; options not set show their defaults: an exe
        // target, warning level 4 and no overflow checking.
        var dict = co.Dictionary;

        Assert.Equal("exe", dict["target"]);
        Assert.Equal(4, dict["warn"]);
        Assert.Equal(true, dict["optimize"]);
        Assert.Equal(false, dict["checked"]);
        Assert.Equal("A;B", dict["define"]);
        // An empty StartupObject gives no main entry, and doc and win32icon, left at their
        // defaults, are absent too.
        Assert.False(dict.Contains("main") || dict.Contains("doc") || dict.Contains("win32icon"));
    }

    [Fact]
    public void CompilerOptionsDialogGivesNewOptionsSoCancelKeepsTheOld()
    {
        CompilerOptions co = new CompilerOptions();
        co.OutputType = "library";
        co.StartupObject = "Main";
        co.WarningsAsErrors = true;
        co.WarningLevel = 1;

        using (CompilerOptionsDialog dlg = new CompilerOptionsDialog())
        {
            dlg.CompilerOptions = co;
            // The getter builds a new object from the dialog's controls, so edits go to a copy and
            // the caller's object stays untouched unless it takes the result.
            CompilerOptions coNew = dlg.CompilerOptions;

            Assert.NotSame(co, coNew);
            Assert.Equal("library", coNew.OutputType);
            Assert.Equal("Main", coNew.StartupObject);
            Assert.True(coNew.WarningsAsErrors);
            Assert.Equal(1, coNew.WarningLevel);
        }
    }

    [Fact]
    public void AddReferenceDialogOffersTheCommonReferencesTheProjectLacks()
    {
        ReferencesArray refs = new ReferencesArray();
        refs.Add(new Reference("System", null, false));
        refs.Add(new Reference(null, "/opt/lib/Helper.dll", true));

        using (AddReferenceDialog dlg = new AddReferenceDialog(refs))
        {
            // The checkboxes sit in the dialog's single panel.
            ReferenceCheckBox[] achk = dlg.Controls.OfType<Panel>().Single()
                                          .Controls.OfType<ReferenceCheckBox>().ToArray();
            // The project's own references come first, then the common ones it lacks; System is
            // already present, so it appears only once.
            Assert.Equal(new[] { "System", "/opt/lib/Helper.dll", "System.Data", "System.Drawing",
                                 "System.Windows.Forms", "System.Xml" }, achk.Select(c => c.Text));
            // Only the two existing references start checked.
            Assert.Equal(2, achk.Count(c => c.Checked));

            achk[0].Checked = false;
            achk[5].Checked = true;

            // The result follows the check marks: unchecking System drops it and checking
            // System.Xml adds it. The path reference is named by its file name without extension.
            Assert.Equal(new[] { "Helper", "System.Xml" },
                         dlg.References.Cast<Reference>().Select(r => r.Name));
        }
    }

    [Fact]
    public void ChangeDirectoryDialogKeepsTheMyDocumentsAlias()
    {
        ChangeDirectoryDialog dlg = new ChangeDirectoryDialog();
        // The alias is not expanded to a real path when read back.
        dlg.SelectedDirectory = Path.Combine("My Documents", "Projects");

        Assert.Equal(Path.Combine("My Documents", "Projects"), dlg.SelectedDirectory);
    }

    [Fact]
    public void FileWatcherReportsAChangeAndAcceptsAFolderNotMadeYet()
    {
        // A watcher whose folder does not exist is still created and can be switched off.
        new FileWatcher(Path.Combine("not made yet", "A.cs")).EnableRaisingEvents = false;

        string strDir = Ide.Folder();
        File.WriteAllText("W.cs", "a");
        FileWatcher fw = new FileWatcher("W.cs");
        int iNotified = 0;
        // Interlocked is used since Notify may be raised on a thread other than the test's.
        fw.Notify += wct => Interlocked.Increment(ref iNotified);
        fw.EnableRaisingEvents = true;
        // The name was resolved when the watcher was made, so the folder may change now.
        Environment.CurrentDirectory = Path.GetTempPath();

        // The file is appended to until a change is reported, up to 50 times 100 ms apart, by its
        // full path because the current folder has moved.
        for (int i = 0; i < 50 && iNotified == 0; i++)
        {
            File.AppendAllText(Path.Combine(strDir, "W.cs"), "b");
            Thread.Sleep(100);
        }
        Assert.True(iNotified > 0);
    }

    [Fact]
    public void ReopenedWindowKeepsUnsavedEdits()
    {
        string strFile = Ide.Project("Re", "Exe", "Re.cs", "class Re { }");

        using (Form form = Ide.Start())
        {
            Ide.OpenProject(form, strFile);
            // proj is the window's project, reached through the class that holds it.
            Project proj = ((KeyOfCSharpNoMenus)form).proj;
            SourceFile sf = proj.SourceFiles[0];
            sf.AttachedForm.TextBox.Modified = true;
            // The window is closed while its text is marked modified.
            sf.AttachedForm.Close();

            // A new window is attached to the same source file; NeedToSave shows that the unsaved
            // edit was not dropped with the old window.
            sf.AttachForm(new SourceForm(form));

            Assert.True(proj.NeedToSave);
        }
    }

    [Fact]
    public void AddNewSourceFileOpensItsWindowAndRemoveClosesIt()
    {
        string strFile = Ide.Project("Add", "Exe", "A.cs", "class A { }");

        using (Form form = Ide.Start())
        {
            Ide.OpenProject(form, strFile);
            // Answer arms a timer before the click, because the menu command shows the dialog
            // modally and returns only after the dialog is answered.
            Ide.Answer<NewSourceFileDialog>(dlg =>
            {
                dlg.Controls.OfType<TextBox>().Single().Text = "C";
                Ide.Button(dlg, "OK").PerformClick();
            });
            Ide.Click(form, "Project", "Add New Source Code File");
            Ide.Click(form, "File", "Save Project");

            Assert.Contains("C.cs", form.MdiChildren.Select(f => f.Text));
            // The saved project file lists C.cs in quotes, and the new file exists in the current
            // folder.
            Assert.Contains("\"C.cs\"", File.ReadAllText(strFile));
            Assert.True(File.Exists("C.cs"));

            Ide.Answer<MultiFilePickDialog>(dlg =>
            {
                // The pick dialog's list chooses the file to remove.
                dlg.Controls.OfType<ListBox>().Single().SelectedItem = "C.cs";
                Ide.Button(dlg, "OK").PerformClick();
            });
            Ide.Click(form, "Project", "Remove Source Code File");
            Ide.Click(form, "File", "Save Project");

            // Removing the file closes its window, and the saved project no longer names it.
            Assert.Equal(new[] { "A.cs" }, form.MdiChildren.Select(f => f.Text));
            Assert.DoesNotContain("C.cs", File.ReadAllText(strFile));

            // A file on disk that cannot be read, here a link to a file that is gone, is offered,
            // fails to load and is left out.
            System.Diagnostics.Process.Start("ln", "-s /nonexistent/D.cs D.cs").WaitForExit();
            // Counts the message boxes answered while D is added.
            int iMessages = 0;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Every visible message box still waiting for an answer is answered Yes once;
                // checking DialogResult keeps a box from being counted again on a later tick
                // before it closes.
                foreach (Form msgbox in Application.OpenForms.Cast<Form>().Where(f => f.Visible &&
                             f.GetType().Name == "MessageBoxForm" && f.DialogResult == DialogResult.None).ToArray())
                {
                    iMessages++;
                    msgbox.DialogResult = DialogResult.Yes;
                }
            };
            timer.Start();
            Ide.Answer<NewSourceFileDialog>(dlg =>
            {
                dlg.Controls.OfType<TextBox>().Single().Text = "D";
                Ide.Button(dlg, "OK").PerformClick();
            });
            Ide.Click(form, "Project", "Add New Source Code File");
            // The timer stops once the modal command has returned.
            timer.Dispose();

            // Adding D raises two messages, and the unreadable file ends up neither in the project
            // nor as a window.
            Assert.Equal(2, iMessages);
            Assert.Equal(new[] { "A.cs" }, ((KeyOfCSharpNoMenus)form).proj.SourceFiles.Names);
            Assert.Equal(new[] { "A.cs" }, form.MdiChildren.Select(f => f.Text));
        }
    }
}
