using System;
using System.CodeDom.Compiler;
using System.ComponentModel;                    // CancelEventArgs
using System.Drawing;                           // Rectangle
using System.IO;                                // Directory, File, Path
using System.Reflection;                        // BindingFlags
using System.Windows.Forms;                     // everything else

/// <summary>
/// A find-only dialog built by hiding the replace controls of FindReplaceDialog.
/// </summary>
internal class FindDialog : FindReplaceDialog
{
    public FindDialog() : base()
    {
        this.Text = "Find";
        labelReplace.Visible = false;
        txtboxReplace.Visible = false;
        btnReplace.Visible = false;
        btnReplaceAll.Visible = false;
        // The Replace button is hidden, so Cancel takes its place to avoid leaving a gap in the
        // button column.
        btnCancel.Location = btnReplace.Location;
    }
}

internal class ReplaceDialog : FindReplaceDialog
{
    public ReplaceDialog() : base()
    {
        this.Text = "Replace";
        // Replacing has no direction choice, so that group is hidden.
        grpboxDirection.Visible = false;
    }
}

/// <summary>
/// The main MDI window: source windows above, compile errors below, and a status bar showing line
/// and column.
/// </summary>
internal class KeyOfCSharpNoMenus : Form
{
    public const string strProgramName = "Key of C#";
    public const string strVersion = "Version 1.1";

    //------------------------------
    // Variables defined in ctor and
    // never changed during lifetime
    //------------------------------

    protected CompileErrorListView lstview;
    protected StatusBarPanel statStatus, statLineCol;

    //----------------------------
    // Variables that change with
    // current MDI child window
    //----------------------------

    public EditorTextBox ActiveTextBox
    {
        get
        {
            // Returns null when no source window is open.
            if (ActiveMdiChild == null)
                return null;
            return (ActiveMdiChild as SourceForm).TextBox;
        }
    }
    /// <summary>
    /// Remembered so the handler can be detached from the previous window when another one becomes
    /// active.
    /// </summary>
    SourceForm srcFormActive;

    //--------------------
    // Other global stuff
    //--------------------

    public Project proj = null;
    /// <summary>
    /// Holds the bounds from the Normal window state only; this is what gets written to the
    /// registry on close.
    /// </summary>
    Rectangle rectNormal;

    //---------------
    // Constructors
    //---------------

    public KeyOfCSharpNoMenus() : base()
    {
        // Make title bar caption

        MakeCaption();

        // Initialize the MDI properties

        IsMdiContainer = true;
        MdiChildActivate += new EventHandler(OnMdiChildActivate);

        // Mono raises MdiChildActivate from Activate and Show only. A window activated by a click
        // or the Window list gives its text box the focus, and a closed one leaves the MDI client.

        foreach (Control ctrl in Controls)
            if (ctrl is MdiClient)
            {
                ctrl.ControlAdded += new ControlEventHandler(MdiClientOnControlAdded);
                ctrl.ControlRemoved += new ControlEventHandler(OnMdiChildActivate);
            }

        // Create the splitter bar

        Splitter split = new Splitter();
        // Docking follows the order controls are added: the last one docks outermost. The status
        // bar is added last, so it sits at the very bottom, with the list view above it and the
        // splitter above that. Reordering these three moves the splitter off the list view's top
        // edge.
        split.Parent = this;
        split.Dock = DockStyle.Bottom;

        // Create the list view

        lstview = new CompileErrorListView();
        lstview.Parent = this;
        lstview.Dock = DockStyle.Bottom;

        // Create the status bar

        StatusBar bar = new StatusBar();
        bar.Parent = this;
        bar.ShowPanels = true;

        statStatus = new StatusBarPanel();
        statStatus.Text = "Ready";
        statStatus.BorderStyle = StatusBarPanelBorderStyle.None;
        // Spring gives the status text all the width the line/col panel doesn't need.
        statStatus.AutoSize = StatusBarPanelAutoSize.Spring;

        statLineCol = new StatusBarPanel();
        statLineCol.AutoSize = StatusBarPanelAutoSize.Contents;

        bar.Panels.Add(statStatus);
        bar.Panels.Add(statLineCol);

        // Initialize the "normal" desktop bounds
        //   (This is necessary since if we never resize or move
        //    and close the form, we can save the normal size)

        rectNormal = DesktopBounds;
    }

    //---------------------------------
    // Overridden methods of the Form
    //---------------------------------

    protected override void OnLoad(EventArgs ea)
    {
        base.OnLoad(ea);

        // Get the desktop size

        Rectangle rectWorking = SystemInformation.WorkingArea;

        // Find the form position and dimensions

        rectNormal = (Rectangle)Registry.Get("DesktopBounds", typeof(Rectangle),
                new Rectangle(50, 50, rectWorking.Width - 100, rectWorking.Height - 100));

        // Check that it's on the desktop

        rectNormal.Width = Math.Min(rectNormal.Width, rectWorking.Width);
        rectNormal.Height = Math.Min(rectNormal.Height, rectWorking.Height);
        rectNormal.X -= Math.Max(rectNormal.Right - rectWorking.Right, 0);
        rectNormal.Y -= Math.Max(rectNormal.Bottom - rectWorking.Bottom, 0);

        // Set the desktop bounds and window state

        DesktopBounds = rectNormal;
        // The bounds are set before the window state, so a window restored from maximized returns
        // to the saved normal size.
        WindowState = (FormWindowState)Registry.Get("WindowState", typeof(FormWindowState), FormWindowState.Normal);

        // Find the listview height

        lstview.Height = (int)Registry.Get("ListViewHeight", typeof(int),
                                                        DesktopBounds.Height / 5);
    }

    protected override void OnMove(EventArgs ea)
    {
        base.OnMove(ea);

        // Bounds are recorded only in the Normal state, so maximizing or minimizing never
        // overwrites the size that gets saved.
        if (WindowState == FormWindowState.Normal)
            rectNormal = DesktopBounds;
    }

    protected override void OnResize(EventArgs ea)
    {
        base.OnResize(ea);

        if (WindowState == FormWindowState.Normal)
            rectNormal = DesktopBounds;
    }

    protected override void OnClosing(CancelEventArgs cea)
    {
        base.OnClosing(cea);

        // Check if we can close now

        cea.Cancel = !OkToTrash();
    }

    protected override void OnClosed(EventArgs ea)
    {
        base.OnClosed(ea);

        // Save the compiler errors column widths

        lstview.SaveColumnWidths();

        // Save all the registry values

        Registry.Set("ListViewHeight", lstview.Height);
        Registry.Set("WindowState", WindowState);
        // rectNormal is saved rather than DesktopBounds, so a window closed while maximized still
        // reopens at its last normal size.
        Registry.Set("DesktopBounds", rectNormal);
    }

    //-----------------------
    // All other event procs
    //-----------------------

    private void OnMdiChildActivate(object obj, EventArgs ea)
    {
        // Disconnect from the previously active window

        if (srcFormActive != null)
            srcFormActive.TextBox.SelectionChanged -=
                    new EventHandler(TextBoxOnSelectionChanged);

        // Clear the current line/col

        statLineCol.Text = "";

        // Get the newly active window

        srcFormActive = ActiveMdiChild as SourceForm;

        // The handler is called directly because activation alone doesn't raise SelectionChanged,
        // and the line/col text was just cleared.
        if (srcFormActive != null)
        {
            // Set the event handler for the new window

            srcFormActive.TextBox.SelectionChanged +=
                    new EventHandler(TextBoxOnSelectionChanged);

            // call the handler manually to reset line/col

            TextBoxOnSelectionChanged(srcFormActive.TextBox, ea);
        }
    }

    private void MdiClientOnControlAdded(object obj, ControlEventArgs cea)
    {
        cea.Control.ControlAdded += new ControlEventHandler(SourceFormOnControlAdded);
    }

    private void SourceFormOnControlAdded(object obj, ControlEventArgs cea)
    {
        cea.Control.GotFocus += new EventHandler(OnMdiChildActivate);
    }

    private void TextBoxOnSelectionChanged(object obj, EventArgs ea)
    {
        // Get the line and column where the selection block starts

        EditorTextBox txtbox = obj as EditorTextBox;
        // Line and column indexes are zero-based, so the display adds 1; a caret at the very start
        // shows "Line 1 Col 1".
        int nLineStart = txtbox.GetLineFromCharIndex(txtbox.SelectionStart);
        int nColStart = txtbox.GetColFromCharIndex(txtbox.SelectionStart);

        // If no selection block, display caret position

        if (txtbox.SelectionLength == 0)
        {
            statLineCol.Text = String.Format("Line {0} Col {1}",
                                nLineStart + 1, nColStart + 1);
        }

        // Otherwise display selected characters

        else
        {
            // Get the line and column where the selection block ends

            int nLineEnd = txtbox.GetLineFromCharIndex(txtbox.SelectionStart +
                                        txtbox.SelectionLength);
            int nColEnd = txtbox.GetColFromCharIndex(txtbox.SelectionStart +
                                                       txtbox.SelectionLength);
            statLineCol.Text = String.Format("Line {0} Col {1} - Line {2} Col {3}",
                                nLineStart + 1, nColStart + 1,
                                nLineEnd + 1, nColEnd + 1);
        }
    }

    //-----------------------
    // Other utility methods
    //-----------------------

    protected void MakeCaption()
    {
        // "Untitled" is shown when no project is open.
        this.Text = "Key of C# - " + ((proj != null) ? proj.ProjectName : "Untitled");
    }

    public bool SaveProject(out string strError)
    {
        // An out parameter must be assigned on every path; null signals success.
        strError = null;                        // just in case

        // Call the project method

        proj.SaveAll();

        // Check for any errors

        if (Project.ErrorList.Count > 0)
        {
            strError = "The project could not be saved to disk " +
                    "for the following reasons:\r\n\r\n";

            foreach (string strTemp in Project.ErrorList)
                strError += strTemp + "\r\n";

            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true when the current project may be discarded. A failed save returns false, so the
    /// project stays open.
    /// </summary>
    protected bool OkToTrash()
    {
        // If there's no project (or compiling project), nothing to lose

        if (proj == null)
            return true;

        // If the project hasn't changed, nothing to lose

        if (!proj.NeedToSave)
            return true;

        DialogResult result = MessageBox.Show("The " + proj.ProjectName +
                    " project has changed since the last time it was saved." +
                    "\r\n\r\nDo you want to save the changes?",
                    strProgramName, MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning);

        string strError;

        switch (result)
        {
            case DialogResult.Yes:
                if (!SaveProject(out strError))
                {
                    MessageBox.Show(strError, strProgramName, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return false;
                }
                return true;

            case DialogResult.No:
                return true;

            case DialogResult.Cancel:
                return false;
        }
        // Only reached for results other than Yes, No or Cancel, which are treated as "not OK".
        return false;
    }
}

// File menu subclass

class KeyOfCSharpFileMenu : KeyOfCSharpNoMenus
{
    //--------
    // Fields
    //--------

    const string strFilter = "Key of C# Projects (*.kcsproj)|*.kcsproj|" +  "All Files|*.*";
    MenuItem miSave, miSaveAs, miClose, miRecent;

    //--------------
    // Constructor
    //--------------

    public KeyOfCSharpFileMenu() : base()
    {
        // Initialize the File menu

        Menu = new MainMenu();
        MenuItem miFile = new MenuItem("&File");
        // Enabled states and the recent list are rebuilt every time the menu opens, so they always
        // match the current project and registry.
        miFile.Popup += new EventHandler(MenuFileOnPopup);
        Menu.MenuItems.Add(miFile);

        //--------------------------
        // Create and add menu items
        //--------------------------

        MenuItem mi;

        // New command

        mi = new MenuItem("&New Project...");
        mi.Click += new EventHandler(MenuFileNewOnClick);
        mi.Shortcut = Shortcut.CtrlN;
        miFile.MenuItems.Add(mi);

        // Open command

        mi = new MenuItem("&Open Project...");
        mi.Click += new EventHandler(MenuFileOpenOnClick);
        mi.Shortcut = Shortcut.CtrlO;
        miFile.MenuItems.Add(mi);

        // Save command

        miSave = new MenuItem("&Save Project");
        miSave.Click += new EventHandler(MenuFileSaveOnClick);
        miSave.Shortcut = Shortcut.CtrlS;
        miFile.MenuItems.Add(miSave);

        // Save As command

        miSaveAs = new MenuItem("Save Project &As...");
        miSaveAs.Click += new EventHandler(MenuFileSaveAsOnClick);
        miSaveAs.Visible = false;
        miFile.MenuItems.Add(miSaveAs);

        // Close command

        miClose = new MenuItem("&Close Project");
        miClose.Click += new EventHandler(MenuFileCloseOnClick);
        miFile.MenuItems.Add(miClose);

        // Separator

        miFile.MenuItems.Add("-");

        // Recent project list

        miRecent = new MenuItem("Recent Pro&jects");
        miFile.MenuItems.Add(miRecent);

        // Separator

        miFile.MenuItems.Add("-");

        // Exit command

        mi = new MenuItem("E&xit");
        mi.Click += new EventHandler(MenuFileExitOnClick);
        miFile.MenuItems.Add(mi);
    }

    /// <summary>
    /// Windows raises a menu's Popup before it runs the shortcut of one of its items, so the Popup
    /// handlers set the items' Enabled states first; Mono does not, so it is raised here.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        foreach (MenuItem miTop in Menu.MenuItems)
            foreach (MenuItem mi in miTop.MenuItems)
                if ((Keys)mi.Shortcut == keyData)
                    typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic |
                        BindingFlags.Instance).Invoke(miTop, new object[] { EventArgs.Empty });

        return base.ProcessCmdKey(ref msg, keyData);
    }

    //---------------
    // Event handlers
    //---------------

    private void MenuFileOnPopup(object obj, EventArgs ea)
    {
        // Set item availability

        bool bEnabled = (proj != null);

        // Save, Save As and Close need an open project.
        miSave.Enabled = miSaveAs.Enabled = miClose.Enabled = bEnabled;

        // Build the recent projects list

        miRecent.MenuItems.Clear();
        // The assignment both enables or disables the submenu and tests it, so an empty list
        // leaves the submenu disabled with no items.
        if (miRecent.Enabled = (RecentProjects.Count > 0))

            for (int i = 0; i < RecentProjects.Count; i++)
            {
                // The "&N. " prefix is four characters for items 1 to 9, which is what
                // Substring(4) in MenuFileRecentOnClick strips to recover the path.
                MenuItem miTemp = new
                        MenuItem("&" + (i + 1) + ". " + RecentProjects.Get(i));

                // Every entry shares this one handler; the path is read back from the item's Text.
                miTemp.Click += new EventHandler(MenuFileRecentOnClick);

                miRecent.MenuItems.Add(miTemp);
            }
    }

    private void MenuFileNewOnClick(object obj, EventArgs ea)
    {
        // Check whether it's OK to trash an existing project

        if (!OkToTrash())
            return;

        // Get the default directory

        string strRegName = "BaseDirectory";
        string strBaseDir = (string)Registry.Get(strRegName, typeof(string),
                            Path.Combine("My Documents", "Key of C# Projects"));

        // Calculate a default project name

        string strName;
        int i = 0;

        do
        {
            // This tries "Project01", "Project02", and so on, stopping at the first name with no
            // existing directory. Past 99, D2 gives three digits.
            strName = "Project" + (++i).ToString("D2");
        }
        // The stored base directory goes through MyDocuments.AliasToReal before the disk is
        // tested.
        while (Directory.Exists(MyDocuments.AliasToReal(Path.Combine(strBaseDir,
                                                                    strName))));

        // Set dialog box options

        NewProjectDialog dialog = new NewProjectDialog();
        dialog.ProjectName = strName;
        dialog.BaseDirectory = strBaseDir;
        dialog.CreateDirectory = true;
        dialog.CreateSourceFile = true;
        dialog.CompilerOptions = new CompilerOptions();

        // Show the dialog box

        if (DialogResult.OK == dialog.ShowDialog())
        {
            // Save the base directory

            Registry.Set(strRegName, dialog.BaseDirectory);

            // Set the currently directory because NewProjectDialog
            //  changed it for its own purposes

            Environment.CurrentDirectory =
                        MyDocuments.AliasToReal(dialog.BaseDirectory);

            // OkToTrash was already confirmed before the dialog was shown, so the old project is
            // discarded here without asking again.
            CloseProject();

            // Create the directory and change to it if selected in the options

            if (dialog.CreateDirectory)
            {
                // Directory.CreateDirectory does nothing if the folder already exists, so an
                // existing project folder is simply entered.
                Directory.CreateDirectory(dialog.ProjectName);
                Directory.SetCurrentDirectory(dialog.ProjectName);
            }

            // Check if project file already exists

            if (File.Exists(dialog.ProjectName + ".kcsproj"))
            {
                // Verify that user wants to load it

                DialogResult result = MessageBox.Show("A project of that name " +
                                "already exists in this directory. Do you want " +
                                "to load that project? ", strProgramName,
                                MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Question);

                // The previous project is already closed at this point, so cancelling here leaves
                // no project open.
                if (result == DialogResult.Cancel)
                    return;

                // This is the project directory when CreateDirectory was chosen, otherwise the
                // base directory.
                OpenProject(Path.Combine(Environment.CurrentDirectory,
                                    dialog.ProjectName) + ".kcsproj");
            }

            // If it's a new project, add it to the recent project list

            else
            {
                // The recent list stores paths in the form RealToAlias produces;
                // MenuFileRecentOnClick converts them back with AliasToReal.
                RecentProjects.Add(MyDocuments.RealToAlias(
                                 Path.Combine(Environment.CurrentDirectory,
                                 dialog.ProjectName) + ".kcsproj"));

                // Create the project

                proj = new Project(dialog.ProjectName);
                proj.CompilerOptions = dialog.CompilerOptions;

                // Create the source file if selected

                if (dialog.CreateSourceFile)
                {
                    SourceFile file = new SourceFile(dialog.ProjectName + ".cs");

                    SourceForm formSource = new SourceForm(this);
                    formSource.Text = file.Name;

                    file.AttachForm(formSource);

                    proj.SourceFiles.Add(file);

                    // For a Windows app copy some standard references

                    if (proj.CompilerOptions.OutputType == "winexe")
                    {
                        proj.References.Add(new Reference("System", null, false));
                        proj.References.Add(new Reference("System.Drawing",
                                                                null, false));
                        proj.References.Add(new Reference("System.Windows.Forms",
                                                                null, false));
                    }

                    // Cascade the MDI windows

                    LayoutMdi(MdiLayout.Cascade);
                }

                // Make the title bar caption

                MakeCaption();
            }
        }
    }

    private void MenuFileOpenOnClick(object obj, EventArgs ea)
    {
        // Check if it's OK to trash the current project

        if (!OkToTrash())
            return;

        // Preserve name under which project directory is known in registry

        string strRegName = "OpenProjectDirectory";

        // Set dialog options

        OpenFileDialog dialog = new OpenFileDialog();
        dialog.Filter = strFilter;
        dialog.InitialDirectory = MyDocuments.AliasToReal((string)
                                        Registry.Get(strRegName,
                                            typeof(string),
                                            Path.Combine("My Documents",
                                            "Key of C# Projects")));

        // Show the dialog

        if (dialog.ShowDialog() == DialogResult.OK)
        {
            // OpenFileDialog leaves the current directory at the chosen file's folder, so that
            // folder becomes the next initial directory.
            Registry.Set(strRegName, MyDocuments.RealToAlias(
                            Environment.CurrentDirectory));

            // Close existing project

            CloseProject();

            // Load the new project

            OpenProject(dialog.FileName);
        }
    }

    private void MenuFileSaveOnClick(object obj, EventArgs ea)
    {
        string strError;
        if (!SaveProject(out strError))
            MessageBox.Show(strError, strProgramName,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    private void MenuFileSaveAsOnClick(object obj, EventArgs ea)
    {
        MessageBox.Show("File | Save As not implemented");
    }

    private void MenuFileCloseOnClick(object obj, EventArgs ea)
    {
        if (OkToTrash())
            CloseProject();
    }

    private void MenuFileRecentOnClick(object obj, EventArgs ea)
    {
        MenuItem mi = obj as MenuItem;

        if (OkToTrash())
        {
            CloseProject();
            OpenProject(MyDocuments.AliasToReal(mi.Text.Substring(4)));
        }
    }

    private void MenuFileExitOnClick(object obj, EventArgs ea)
    {
        // OnClosing asks OkToTrash and OnClosed saves the settings; Mono's Application.Exit
        // raises no Closed.
        Close();
    }

    //-------------------
    // Utilitity methods
    //-------------------

    protected void OpenProject(string strFileName)
    {
        // Add to the recent project list

        RecentProjects.Add(MyDocuments.RealToAlias(strFileName));

        // Change to the new directory

        Environment.CurrentDirectory = Path.GetDirectoryName(strFileName);

        // Load the new project

        proj = Project.LoadProject(strFileName);

        // Create forms for the source files

        foreach (SourceFile file in proj.SourceFiles)
        {
            SourceForm formSource = new SourceForm(this);
            file.AttachForm(formSource);
        }

        // Cascade the MDI windows

        LayoutMdi(MdiLayout.Cascade);

        // Make the title bar caption

        MakeCaption();

        // Alert user to any problems

        if (Project.ErrorList.Count > 0)
        {
            string strError = "The following errors were encountered when " +
                        "loading the " + proj.ProjectName + " project: \r\n\r\n";
            foreach (string strTemp in Project.ErrorList)
                strError += strTemp + "\r\n";

            MessageBox.Show(strError, strProgramName,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void CloseProject()
    {
        // Get rid of any existing project

        foreach (Form form in MdiChildren)
            form.Close();

        // Clear the current compiler errors

        lstview.Items.Clear();

        // Wipe out the current project

        proj = null;

        // Make the title bar caption

        MakeCaption();
    }
}
