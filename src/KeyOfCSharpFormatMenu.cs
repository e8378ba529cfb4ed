/*
 * Adds a Format menu whose three commands each seed a dialog from values read through the Registry
 * class, and only when the user clicks OK apply the choice to every open MDI child's EditorTextBox
 * and store it back. Every MDI child is cast to SourceForm, so the loops rely on all children
 * being SourceForm windows. Cancel leaves both the editors and the stored values unchanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

class KeyOfCSharpFormatMenu : KeyOfCSharpBuildMenu
{
    public KeyOfCSharpFormatMenu()
    {
        // Create top-level popup menu.

        MenuItem miFormat = new MenuItem("F&ormat");
        Menu.MenuItems.Add(miFormat);

        // Create Format Font popup menu item.

        MenuItem mi = new MenuItem("&Font...");
        mi.Click += new EventHandler(MenuFormatFontOnClick);
        miFormat.MenuItems.Add(mi);

        // Create Format Color popup menu item.

        mi = new MenuItem("Background &Color...");
        mi.Click += new EventHandler(MenuFormatColorOnClick);
        miFormat.MenuItems.Add(mi);

        // Create Format Tabs popup menu item.

        mi = new MenuItem("Tabs...");
        mi.Click += new EventHandler(MenuFormatTabsOnClick);
        miFormat.MenuItems.Add(mi);
    }

    void MenuFormatFontOnClick(object obj, EventArgs ea)
    {
        FontDialog fontdlg = new FontDialog();

        // Set some properties of the dialog box.

        fontdlg.ShowColor = true;
        // Only fixed-pitch fonts are offered, and ShowColor adds a color picker whose choice
        // becomes the editors' text color.
        fontdlg.FixedPitchOnly = true;

        // Retrieve the initial values from the registry.

        fontdlg.Font = (Font)Registry.Get("TextBoxFont", typeof(Font),
            new Font(FontFamily.GenericMonospace, 10));

        fontdlg.Color = (Color)Registry.Get("TextBoxForegroundColor", typeof(Color), ForeColor);

        // If OK button was clicked, set the font for all SourceForms.

        if (fontdlg.ShowDialog() == DialogResult.OK)
        {
            foreach (Form form in MdiChildren)
            {
                EditorTextBox tbox = ((SourceForm)form).TextBox;

                tbox.Font = fontdlg.Font;
                tbox.ForeColor = fontdlg.Color;
            }

            // Save the new values in the registry.

            Registry.Set("TextBoxFont", fontdlg.Font);
            Registry.Set("TextBoxForegroundColor", fontdlg.Color);
        }
    }

    void MenuFormatColorOnClick(object obj, EventArgs ea)
    {
        ColorDialog clrdlg = new ColorDialog();

        clrdlg.Color = (Color)Registry.Get("TextBoxBackgroundColor", typeof(Color), BackColor);

        // Get is called here without a third argument, and the null check below keeps the dialog's
        // own custom colors when it returns null.
        int[] aiCustomColors = (int[])Registry.Get("CustomColor", typeof(int[]));

        if (aiCustomColors != null)
        {
            clrdlg.CustomColors = aiCustomColors;
        }

        if (clrdlg.ShowDialog() == DialogResult.OK)
        {
            foreach (Form form in MdiChildren)
            {
                SourceForm sform = (SourceForm)form;

                sform.TextBox.BackColor = clrdlg.Color;
            }

            Registry.Set("TextBoxBackgroundColor", clrdlg.Color);
            // The custom color array is saved along with the chosen color, so colors the user
            // defined are handed back to the next ColorDialog through the CustomColors assignment
            // above.
            Registry.Set("CustomColor", clrdlg.CustomColors);
        }
    }

    void MenuFormatTabsOnClick(object obj, EventArgs ea)
    {
        // Create the dialog box with two controls.

        TabsDialog dlg = new TabsDialog();

        // The unboxing casts require Get to return a boxed int and a boxed bool for these two
        // keys.
        dlg.TabSpaces = (int)Registry.Get("TabSpaces", typeof(int), 4);
        dlg.AutoTabs = (bool)Registry.Get("AutoTabs", typeof(bool), true);

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            foreach (Form form in MdiChildren)
            {
                EditorTextBox tbox = ((SourceForm)form).TextBox;

                // Both settings go to each open editor before being stored, so the change shows at
                // once in every window.
                tbox.TabSpaces = dlg.TabSpaces;
                tbox.AutoTabs = dlg.AutoTabs;
            }

            Registry.Set("TabSpaces", dlg.TabSpaces);
            Registry.Set("AutoTabs", dlg.AutoTabs);
        }
    }
}
