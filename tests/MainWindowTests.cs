/*
 * Checks the main window as a whole: its start-up state, opening a project into one MDI child per
 * source file, settings kept across an exit, the About box, window arrangement and the Window
 * list, and the F1 help hand-off. Most tests use the in-process window that Ide.Start returns. The
 * help test instead runs the built program as a separate Mono process and records what it
 * launches.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class MainWindowTests
{
    [Fact]
    public void StartsUntitledWithItsIconAndMenus()
    {
        // The window is constructed but never shown, so only what the constructor sets up is
        // checked: a 32-pixel icon, the untitled caption and seven top-level menus in order.
        using (KeyOfCSharp form = new KeyOfCSharp())
        {
            Assert.Equal(32, form.Icon.Width);
            Assert.Equal("Key of C# - Untitled", form.Text);
            Assert.Equal(new[] { "File", "Edit", "Project", "Build", "Format", "Window", "Help" },
                form.Menu.MenuItems.Cast<MenuItem>().Select(mi => mi.Text.Replace("&", "")));
        }
    }

    [Fact]
    public void OpensAProjectWithAWindowForEachSourceFile()
    {
        string strFile = Ide.Project("Demo", "Exe", "A.cs", "class A { }", "B.cs", "class B { }");

        using (Form form = Ide.Start())
        {
            Ide.OpenProject(form, strFile);

            // The caption takes the project's name, Demo, from Demo.kcsproj.
            Assert.Equal("Key of C# - Demo", form.Text);
            // Window titles are sorted so the check does not rest on the order the children were
            // created.
            Assert.Equal(new[] { "A.cs", "B.cs" }, form.MdiChildren.Select(f => f.Text).OrderBy(s => s));
        }
    }

    [Fact]
    public void ExitSavesBoundsListHeightAndColumnWidthsForTheNextStart()
    {
        // The settings key is deleted first, with no error if it is absent, so the second start
        // can only see values written by this run's Exit.
        Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Petzold\Key of CSharp", false);
        Rectangle rect = new Rectangle(30, 40, 700, 500);
        Form form = Ide.Start();
        ListView lstview = Ide.Field<ListView>(form, "lstview");
        form.DesktopBounds = rect;
        lstview.Height = 123;
        lstview.Columns[0].Width = 222;

        // Exit disposes the window and stores its bounds, the list's height and its first column's
        // width.
        Ide.Click(form, "File", "Exit");
        Assert.True(form.IsDisposed);

        using (form = Ide.Start())
        {
            lstview = Ide.Field<ListView>(form, "lstview");
            Assert.Equal(rect, form.DesktopBounds);
            Assert.Equal(123, lstview.Height);
            Assert.Equal(222, lstview.Columns[0].Width);
        }
    }

    [Fact]
    public void AboutShowsNameVersionAndYear()
    {
        using (AboutDialog dlg = new AboutDialog())
        {
            string[] astr = dlg.Controls.OfType<Label>().Select(lbl => lbl.Text).ToArray();

            Assert.Equal("Key of C#", astr[0]);
            Assert.Equal("Version 1.1", astr[1]);
            // The third label holds the year.
            Assert.Contains("2004", astr[2]);
        }
    }

    [Fact]
    public void TileVerticalPutsWindowsSideBySideAndTheWindowListActivatesTheOneChosen()
    {
        string strFile = Ide.Project("Tile", "Exe", "A.cs", "class A { }", "B.cs", "class B { }");

        using (Form form = Ide.Start())
        {
            Ide.OpenProject(form, strFile);
            Form formA = form.MdiChildren.Single(f => f.Text == "A.cs");
            Form formB = form.MdiChildren.Single(f => f.Text == "B.cs");

            Ide.Click(form, "Window", "Tile Vertical");
            Assert.Equal(formA.Top, formB.Top);
            // Equal tops and a horizontal distance equal to one window's width mean the two
            // windows sit side by side, neither overlapping nor apart.
            Assert.Equal(formA.Width, Math.Abs(formA.Left - formB.Left));

            Form formOther = form.ActiveMdiChild == formA ? formB : formA;
            // The window list follows the menu's first four items and is numbered in file order.
            MenuItem[] ami = Ide.Menu(form, "Window").MenuItems.Cast<MenuItem>().Skip(4).ToArray();
            Assert.Equal(new[] { "1 A.cs", "2 B.cs" }, ami.Select(mi => mi.Text.Replace("&", "")));
            // Choosing the inactive window's entry must make it the active child.
            ami.Single(mi => mi.Text.EndsWith(formOther.Text)).PerformClick();
            Assert.Same(formOther, form.ActiveMdiChild);
        }
    }

    [Fact]
    public void F1HandsTheHelpViewerTheHelpFileBesideTheProgram()
    {
        // Under the test host the program would be the host, so the IDE runs as its own process.
        string strDir = Ide.Folder();
        string strArgs = Path.Combine(strDir, "args");
        // A small script records its arguments; it writes a temporary file and then renames it, so
        // the test never reads a half-written args file.
        File.WriteAllText("viewer", "#!/bin/sh\necho \"$@\" > args.new && mv args.new '" + strArgs + "'\n");
        Process.Start("chmod", "+x viewer").WaitForExit();
        string strExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KeyOfCSharp.exe");
        ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + strExe + "\"");
        psi.UseShellExecute = false;
        // The test expects the IDE to run the program this variable names as its help viewer.
        psi.EnvironmentVariables["MONO_HELP_VIEWER"] = Path.Combine(strDir, "viewer");

        using (Process proc = Process.Start(psi))
        {
            // A key pressed while the window is still being placed can be lost, so F1 repeats.
            for (int i = 0; i < 50 && !File.Exists(strArgs); i++)
            {
                // xdotool waits for a visible window of this process whose title starts with "Key
                // of C#", activates it and sends F1; there are up to 50 tries, 200 ms apart.
                Process.Start("xdotool", "search --sync --onlyvisible --pid " + proc.Id +
                              " --name \"^Key of C#\" windowactivate --sync key F1").WaitForExit();
                Thread.Sleep(200);
            }
            // The IDE does not exit on its own, so it is killed once the args file appears or the
            // tries run out.
            proc.Kill();
        }
        string strHelp = File.ReadAllText(strArgs).Trim();

        // The viewer must receive the full path of the help file in the program's own folder, and
        // that file must exist.
        Assert.Equal(Path.Combine(Path.GetDirectoryName(strExe), "Key of CSharp.chm"), strHelp);
        Assert.True(File.Exists(strHelp));
    }
}
