using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class MainWindowTests
{
    [Fact]
    public void StartsUntitledWithItsIconAndMenus()
    {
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

            Assert.Equal("Key of C# - Demo", form.Text);
            Assert.Equal(new[] { "A.cs", "B.cs" }, form.MdiChildren.Select(f => f.Text).OrderBy(s => s));
        }
    }

    [Fact]
    public void ExitSavesBoundsListHeightAndColumnWidthsForTheNextStart()
    {
        Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Petzold\Key of CSharp", false);
        Rectangle rect = new Rectangle(30, 40, 700, 500);
        Form form = Ide.Start();
        ListView lstview = Ide.Field<ListView>(form, "lstview");
        form.DesktopBounds = rect;
        lstview.Height = 123;
        lstview.Columns[0].Width = 222;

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
            Assert.Contains("2004", astr[2]);
        }
    }
}
