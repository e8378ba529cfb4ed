using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Forms share one UI thread under Mono, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the IDE's main window as a user would: through its menus, with projects on disk.
/// KeyOfCSharp itself opens its command line's first argument on load, which under the test host
/// is not a project, so the tests show the class below it, which holds every menu.
/// </summary>
static class Ide
{
    const BindingFlags bfAll = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static KeyOfCSharpHelpMenu Start()
    {
        KeyOfCSharpHelpMenu form = new KeyOfCSharpHelpMenu();
        form.Show();
        Application.DoEvents();
        return form;
    }

    public static void OpenProject(Form form, string strFile)
    {
        Call(form, typeof(KeyOfCSharpFileMenu), "OpenProject", strFile);
        Application.DoEvents();
    }

    public static object Call(object obj, Type type, string strMethod, params object[] aobj)
    {
        return type.GetMethod(strMethod, bfAll).Invoke(obj, aobj);
    }

    public static T Field<T>(object obj, string strField)
    {
        for (Type type = obj.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo fi = type.GetField(strField, bfAll | BindingFlags.DeclaredOnly);
            if (fi != null)
                return (T)fi.GetValue(obj);
        }
        throw new ArgumentException(strField);
    }

    public static MenuItem Menu(Form form, string strMenu)
    {
        foreach (MenuItem mi in form.Menu.MenuItems)
            if (mi.Text.Replace("&", "") == strMenu)
            {
                // The menu's Popup sets its items' states, as when the user opens it.
                Call(mi, typeof(MenuItem), "OnPopup", EventArgs.Empty);
                return mi;
            }
        throw new ArgumentException(strMenu);
    }

    public static void Click(Form form, string strMenu, string strItem)
    {
        foreach (MenuItem mi in Menu(form, strMenu).MenuItems)
            if (mi.Text.Replace("&", "").StartsWith(strItem))
            {
                mi.PerformClick();
                Application.DoEvents();
                return;
            }
        throw new ArgumentException(strItem);
    }

    public static Button Button(Control ctrl, string strText)
    {
        foreach (Control child in ctrl.Controls)
            if (child is Button && child.Text == strText)
                return (Button)child;
        throw new ArgumentException(strText);
    }

    /// <summary>Answers the next modal dialog of type T from a timer tick, as the user would.</summary>
    public static void Answer<T>(Action<T> answer) where T : Form
    {
        Timer timer = new Timer();
        timer.Interval = 100;
        timer.Tick += delegate
        {
            T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (dlg != null)
            {
                timer.Dispose();
                answer(dlg);
            }
        };
        timer.Start();
    }

    /// <summary>A new empty folder, made the current one as the IDE's projects expect.</summary>
    public static string Folder()
    {
        string strDir = Path.Combine(Path.GetTempPath(), "kcs-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(strDir);
        Environment.CurrentDirectory = strDir;
        return strDir;
    }

    /// <summary>Writes a .kcsproj for the given source files, and the files, in a new folder.</summary>
    public static string Project(string strName, string strOutputType, params string[] astrNameText)
    {
        string strDir = Folder();
        string strFiles = "";

        for (int i = 0; i < astrNameText.Length; i += 2)
        {
            File.WriteAllText(Path.Combine(strDir, astrNameText[i]), astrNameText[i + 1]);
            strFiles += "<File RelPath=\"" + astrNameText[i] + "\" />";
        }
        string strFile = Path.Combine(strDir, strName + ".kcsproj");
        File.WriteAllText(strFile, "<KeyofCSharp Version=\"1.0\"><Files>" + strFiles + "</Files>" +
            "<References><Reference Name=\"System\" /></References>" +
            "<Settings CheckForOverflowUnderflow=\"False\" DefineConstants=\"\" DebugSymbols=\"False\"" +
            " DocumentationFile=\"\" StartupObject=\"\" Optimize=\"False\" OutputType=\"" +
            strOutputType + "\" AllowUnsafeBlocks=\"False\" WarningLevel=\"4\"" +
            " TreatWarningsAsErrors=\"False\" ApplicationIcon=\"\" /></KeyofCSharp>");
        return strFile;
    }
}
