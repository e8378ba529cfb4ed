using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.CSharp;

/// <summary>
/// Help menu; F1 opens the compiled help file beside the program.
/// </summary>
class KeyOfCSharpHelpMenu : KeyOfCSharpWindowMenu
{
    public KeyOfCSharpHelpMenu()
    {
        // Create top-level popup menu.

        MenuItem miHelp = new MenuItem("&Help");
        Menu.MenuItems.Add(miHelp);

        // Create "Help Help" menu item.

        MenuItem mi = new MenuItem("&Help...");
        mi.Click += new EventHandler(HelpOnClick);
        mi.Shortcut = Shortcut.F1;
        miHelp.MenuItems.Add(mi);

        // Create "Help About" menu item.

        mi = new MenuItem("&About Key of C#...");
        mi.Click += new EventHandler(AboutOnClick);
        miHelp.MenuItems.Add(mi);
    }

    void HelpOnClick(object obj, EventArgs ea)
    {
        string str = Path.Combine(Application.StartupPath, "Key of CSharp.chm");

        Help.ShowHelp(this, str);
    }

    void AboutOnClick(object obj, EventArgs ea)
    {
        AboutDialog dlg = new AboutDialog();
        dlg.ShowDialog();
    }
}
