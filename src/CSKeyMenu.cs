/*
 * Builds two stacked menu layers for the editor's main window. KeyOfCSharpEditMenu adds an Edit
 * menu whose commands act on whichever text box ActiveTextBox returns, and KeyOfCSharpProjectMenu
 * derives from it to add a Project menu that works on the open project in proj. Each menu's Popup
 * handler enables or disables its items just before the menu appears, and the click handlers rely
 * on that gating. Find and Replace dialogs are modeless and call back through events, sharing the
 * last search settings kept in fields so that F3 can repeat a search. The file pickers remember
 * their last folder in Registry under a separate name for each command.
 */
using System;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// Adds the Edit menu on top of the file-menu layer it inherits from, using the inherited Menu,
/// ActiveTextBox and strProgramName.
/// </summary>
class KeyOfCSharpEditMenu : KeyOfCSharpFileMenu
{
    /// <summary>
    /// Filter string for every open-file dialog in this file, including those in the derived
    /// project menu, which is why it is protected.
    /// </summary>
    protected const string strFilter = "C# Files (*.cs)|*.cs|All Files|*.*";
    MenuItem miEditUndo, miEditRedo, miEditCut, miEditCopy, 
        miEditPaste, miEditDelete;
    /// <summary>
    /// Last search and replace strings, kept between dialog openings so that a new Find or Replace
    /// dialog starts with them and Find Next can repeat the search without any dialog.
    /// </summary>
    string strFind = "", strReplace = ""; 
    /// <summary>
    /// Search options that go with strFind; bFindDown starts true, so the first search runs toward
    /// the end of the text.
    /// </summary>
    bool bMatchCase = false, bFindDown = true;

    /// <summary>
    /// Only the items the popup handler adjusts one by one are kept in fields; Find, Find Next,
    /// Replace, Select All and Insert File use the local mi and are enabled purely by whether an
    /// editing window exists.
    /// </summary>
    public KeyOfCSharpEditMenu()
    {
        MenuItem miEdit = new MenuItem("&Edit");
        // The item states are worked out on Popup rather than being kept current, so they reflect
        // the text box and clipboard at the moment the menu opens.
        miEdit.Popup += new EventHandler(EditOnPopup);
        this.Menu.MenuItems.Add(miEdit);

        miEditUndo = new MenuItem("&Undo");
        miEditUndo.Click += new EventHandler(UndoOnClick);
        miEditUndo.Shortcut = Shortcut.CtrlZ;
        miEdit.MenuItems.Add(miEditUndo);

        miEditRedo = new MenuItem("&Redo");
        miEditRedo.Click += new EventHandler(RedoOnClick);
        miEditRedo.Shortcut = Shortcut.CtrlY;
        miEdit.MenuItems.Add(miEditRedo);

        miEdit.MenuItems.Add("-");

        miEditCut = new MenuItem("Cu&t");
        miEditCut.Click += new EventHandler(CutOnClick);
        miEditCut.Shortcut = Shortcut.CtrlX;
        miEdit.MenuItems.Add(miEditCut);

        miEditCopy = new MenuItem("&Copy");
        miEditCopy.Click += new EventHandler(CopyOnClick);
        miEditCopy.Shortcut = Shortcut.CtrlC;
        miEdit.MenuItems.Add(miEditCopy);

        miEditPaste = new MenuItem("&Paste");
        miEditPaste.Click += new EventHandler(PasteOnClick);
        miEditPaste.Shortcut = Shortcut.CtrlV;
        miEdit.MenuItems.Add(miEditPaste);

        miEditDelete = new MenuItem("De&lete");
        miEditDelete.Click += new EventHandler(DeleteOnClick);
        miEditDelete.Shortcut = Shortcut.Del;
        miEdit.MenuItems.Add(miEditDelete);

        miEdit.MenuItems.Add("-");

        MenuItem mi = new MenuItem("&Find...");
        mi.Click += new EventHandler(FindOnClick);
        mi.Shortcut = Shortcut.CtrlF;
        miEdit.MenuItems.Add(mi);

        mi = new MenuItem("Find &Next");
        mi.Click += new EventHandler(FindNextOnClick);
        mi.Shortcut = Shortcut.F3;
        miEdit.MenuItems.Add(mi);

        mi = new MenuItem("&Replace...");
        mi.Click += new EventHandler(ReplaceOnClick);
        mi.Shortcut = Shortcut.CtrlH;
        miEdit.MenuItems.Add(mi);

        miEdit.MenuItems.Add("-");

        mi = new MenuItem("Select &All");
        mi.Click += new EventHandler(SelectAllOnClick);
        mi.Shortcut = Shortcut.CtrlA;
        miEdit.MenuItems.Add(mi);

        miEdit.MenuItems.Add("-");

        mi = new MenuItem("Insert File As Te&xt...");
        mi.Click += new EventHandler(InsertFileOnClick);
        miEdit.MenuItems.Add(mi);
    }
    /// <summary>
    /// Every item is first enabled or disabled on whether ActiveTextBox exists, then the items that
    /// depend on text box or clipboard state are refined; the early return keeps the later lines
    /// from touching a null text box.
    /// </summary>
    void EditOnPopup(Object obj, EventArgs ea)
    {
        MenuItem miPopup = (MenuItem)obj;
        // disable all popup menu items if no active editing window
        foreach (MenuItem miTemp in miPopup.MenuItems)
            miTemp.Enabled = ActiveTextBox != null;

        if (ActiveTextBox == null)
            return;
        
        // enable/disable undo/redo menu items
        miEditUndo.Enabled = ActiveTextBox.CanUndo;
        // When undo is available the caption names the action, for example "&Undo " followed by
        // the text box's UndoActionName; otherwise it falls back to the bare caption.
        miEditRedo.Enabled = ActiveTextBox.CanRedo;
        
        // change text of menu item to reflect specific action
        if (miEditUndo.Enabled)
            miEditUndo.Text = "&Undo " + ActiveTextBox.UndoActionName;
        else
            miEditUndo.Text = "&Undo";

        if (miEditRedo.Enabled)
            miEditRedo.Text = "&Redo " + ActiveTextBox.RedoActionName;
        else
            miEditRedo.Text = "&Redo";

        // enable/disable other menu items
        miEditCut.Enabled = miEditCopy.Enabled = miEditDelete.Enabled =
            ActiveTextBox.SelectionLength > 0;
        // Paste is offered only when the clipboard holds data that can be read as a string.
        miEditPaste.Enabled = Clipboard.GetDataObject() != null && Clipboard.GetDataObject().GetDataPresent(typeof(string));
    }
    /// <summary>
    /// Mono keeps a closed MessageBox among the owned forms, hidden, so only a visible one counts.
    /// </summary>
    bool DialogOpen
    {
        get
        {
            foreach (Form form in OwnedForms)
                if (form.Visible)
                    return true;
            return false;
        }
    }
    /// <summary>
    /// These handlers call ActiveTextBox without a null check; they are reached only from items
    /// that EditOnPopup disables when no editing window is active.
    /// </summary>
    void UndoOnClick(Object obj, EventArgs ea)
    {
        ActiveTextBox.Undo();
    }
    void RedoOnClick(Object obj, EventArgs ea)
    {
        ActiveTextBox.Redo();
    }
    void CutOnClick(Object obj, EventArgs ea)
    {
        ActiveTextBox.Cut();
    }
    void CopyOnClick(Object obj, EventArgs ea)
    {
        ActiveTextBox.Copy();
    }
    void PasteOnClick(Object obj, EventArgs ea)
    {
        ActiveTextBox.Paste();
    }
    void DeleteOnClick(Object obj, EventArgs ea)
    {
        // Assigning an empty string to SelectedText removes the selected text; Delete is enabled
        // only when SelectionLength is above zero.
        ActiveTextBox.SelectedText = "";
    }
    void FindOnClick(Object obj, EventArgs ea)
    {
        // Only one Find or Replace dialog may be open at a time; any visible owned form blocks
        // opening another.
        if (DialogOpen)
            return;

        // Keeps the match highlighted while focus sits in the modeless dialog;
        // FindReplaceDialogOnCloseDlg sets it back to true when the dialog closes.
        ActiveTextBox.HideSelection = false;
        FindDialog dlg = new FindDialog();
        dlg.Owner = this;
        // The dialog opens with the previous search, so repeated Ctrl+F keeps the last term and
        // options.
        dlg.FindText = strFind;
        dlg.MatchCase = bMatchCase;
        dlg.FindDown = bFindDown;

        // Find Next in the dialog copies its settings into the fields before searching, and
        // closing it restores selection hiding.
        dlg.FindNext += new EventHandler(FindDialogOnFindNext);
        dlg.CloseDlg += new EventHandler(FindReplaceDialogOnCloseDlg);
        dlg.Show();
    }
    void FindNextOnClick(Object obj, EventArgs ea)
    {
        // With no search term yet, F3 opens the Find dialog instead of searching, unless a Find or
        // Replace dialog is already showing.
        if (strFind.Length == 0)
        {
            if (DialogOpen)
                return;

            FindOnClick(obj, ea);
            return;
        }
        FindNext();
    }
    void ReplaceOnClick(Object obj, EventArgs ea)
    {
        if (DialogOpen)
            return;

        ActiveTextBox.HideSelection = false;
        // The Replace dialog is seeded and wired like Find, with two extra events; FindNext and
        // CloseDlg share the same handlers as the Find dialog.
        ReplaceDialog dlg = new ReplaceDialog();
        dlg.Owner = this;
        dlg.FindText = strFind;
        dlg.ReplaceText = strReplace;
        dlg.MatchCase = bMatchCase;
        dlg.FindDown = bFindDown;

        dlg.FindNext += new EventHandler(FindDialogOnFindNext);
        dlg.Replace += new EventHandler(ReplaceDialogOnReplace);
        dlg.ReplaceAll += new EventHandler(ReplaceDialogOnReplaceAll);
        dlg.CloseDlg += new EventHandler(FindReplaceDialogOnCloseDlg);
        dlg.Show();
    }
    void SelectAllOnClick(Object obj, EventArgs ea)
    {
        ActiveTextBox.SelectAll();
    }
    void InsertFileOnClick(Object obj, EventArgs ea)
    {
        // Open file dialog

        string strRegName = "InsertFileDirectory";
        // RestoreDirectory puts the process's current directory back after the dialog, because
        // later code resolves bare file names against it.
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.Filter = strFilter;
        dlg.RestoreDirectory = true;
        // The last folder used is read from Registry under strRegName and defaults to the current
        // directory; it is stored in RealToAlias form and turned back with AliasToReal.
        dlg.InitialDirectory = MyDocuments.AliasToReal((string)Registry.Get(strRegName,
                typeof(string), MyDocuments.RealToAlias(Environment.CurrentDirectory)));

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            // The folder is remembered as soon as a file is picked, before the file is read, so it
            // is kept even when the file cannot be opened.
            Registry.Set(strRegName, MyDocuments.RealToAlias
                (Path.GetDirectoryName(dlg.FileName)));

            // Read in the file

            string strFileName = dlg.FileName;
            StreamReader sr;

            try
            {
                // A failure to open shows a message and inserts nothing; the text box is left
                // unchanged.
                sr = new StreamReader(strFileName);
            }
            catch
            {
                MessageBox.Show("File " + Path.GetFileName(strFileName) + 
                                " cannot be opened for reading.",
                                strProgramName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
                    
            string str = sr.ReadToEnd();
            sr.Close();

            // Insert it in the Text box

            ActiveTextBox.SelectedText = str;       // clears selection
        }
    }
    /// <summary>
    /// Both the Find and the Replace dialog raise this event, so the sender is cast to their shared
    /// base type; the dialog's settings become the remembered search before it runs.
    /// </summary>
    void FindDialogOnFindNext(Object obj, EventArgs ea)
    {
        FindReplaceDialog dlg = (FindReplaceDialog)obj;
        strFind = dlg.FindText;
        bMatchCase = dlg.MatchCase;
        bFindDown = dlg.FindDown;
        FindNext();
    }
    /// <summary>
    /// Searches ActiveTextBox.Text for strFind from the current selection and selects the first
    /// hit; the result tells whether a match was found, and a miss also shows a message box.
    /// </summary>
    bool FindNext()
    {
        if (bFindDown)
        {
            // Searching down starts just past the current selection, so a selected match is
            // skipped. For example, in "abcabc" with "abc" selected at index 0, i starts at 3 and
            // the second "abc" is selected.
            for (int i = ActiveTextBox.SelectionStart + ActiveTextBox.SelectionLength; 
                     i + strFind.Length <= ActiveTextBox.TextLength; i++)
            {
                // Compares strFind with the text slice at i, ignoring case unless bMatchCase is
                // set.
                if (0 == string.Compare(strFind, 0, ActiveTextBox.Text, i, 
                                        strFind.Length, !bMatchCase))
                {
                    ActiveTextBox.SelectionStart = i;
                    ActiveTextBox.SelectionLength = strFind.Length;
                    return true;
                }
            }
        }
        else    // find up
        {
            // Searching up starts where a match would end exactly at SelectionStart. For example,
            // in "abcabc" with the caret at 6, i starts at 3; with the second "abc" selected
            // (start 3), i starts at 0.
            for (int i = ActiveTextBox.SelectionStart - strFind.Length; i >= 0; i--)
            {
                if (0 == string.Compare(strFind, 0, ActiveTextBox.Text, i,
                                        strFind.Length, !bMatchCase))
                {
                    ActiveTextBox.SelectionStart = i;
                    ActiveTextBox.SelectionLength = strFind.Length;
                    return true;
                }
            }
        }
        MessageBox.Show("Cannot find \"" + strFind + "\"", strProgramName,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
    }
    /// <summary>
    /// Replaces only when the current selection equals the search text, under the dialog's case
    /// setting, then moves on to the next match; FindDown is not read here, so the direction is
    /// whatever bFindDown last held.
    /// </summary>
    void ReplaceDialogOnReplace(Object obj, EventArgs ea)
    {
        FindReplaceDialog dlg = (FindReplaceDialog)obj;
        strFind = dlg.FindText;
        strReplace = dlg.ReplaceText;
        bMatchCase = dlg.MatchCase;

        if (0 == string.Compare(strFind, ActiveTextBox.SelectedText, !bMatchCase))
            ActiveTextBox.SelectedText = strReplace;

        // Searching after each replacement makes repeated clicks walk through the matches one by
        // one; the first click with nothing matching selected just finds the first match.
        FindNext();
    }
    /// <summary>
    /// Replaces every match in the whole text at once, then writes the text back in a single
    /// assignment.
    /// </summary>
    void ReplaceDialogOnReplaceAll(Object obj, EventArgs ea)
    {
        FindReplaceDialog dlg = (FindReplaceDialog)obj;
        string strText = ActiveTextBox.Text;
        strFind = dlg.FindText;
        strReplace = dlg.ReplaceText;
        bMatchCase = dlg.MatchCase;

        if (bMatchCase)
        {
            // With case matching on, string.Replace does the work in one ordinal, case-sensitive
            // pass.
            strText = strText.Replace(strFind, strReplace);
        }
        else    // slow replace if not match case
        {
            int index = 0;

            // Without case matching, the text is scanned by hand. After a replacement, index jumps
            // past the inserted text so the replacement is never rescanned. For example, "AaA"
            // with "a" → "aa" becomes "aaaaaa" and ends with index 6.
            while (index <= strText.Length - strFind.Length)
            {
                if (0 == string.Compare(strText, index, strFind, 0,
                                        strFind.Length, true))
                {
                    strText = strText.Remove(index, strFind.Length);
                    strText = strText.Insert(index, strReplace);
                    index += strReplace.Length;
                }
                else
                    index++;
            }
        }
        // The text box is touched only when something changed. The caret then goes to the start,
        // and the window is marked as modified after the Text assignment.
        if (strText != ActiveTextBox.Text)
        {
            ActiveTextBox.Text = strText;
            ActiveTextBox.SelectionStart = 0;
            ActiveTextBox.SelectionLength = 0;
            ActiveTextBox.Modified = true;
        }
    }
    /// <summary>
    /// Undoes the HideSelection = false set when the Find or Replace dialog was opened.
    /// </summary>
    void FindReplaceDialogOnCloseDlg(Object obj, EventArgs ea)
    {
        ActiveTextBox.HideSelection = true;
    }
}
/// <summary>
/// Adds the Project menu on top of the Edit menu layer; its commands work on proj and open a
/// SourceForm editing window for each file they add.
/// </summary>
class KeyOfCSharpProjectMenu : KeyOfCSharpEditMenu
{
    /// <summary>
    /// Kept in fields because ProjectOnPopup sets these two items apart from the rest.
    /// </summary>
    MenuItem miRemoveSource, miReopenEditor;

    public KeyOfCSharpProjectMenu()
    {
        MenuItem miProject = new MenuItem("&Project");
        miProject.Popup += new EventHandler(ProjectOnPopup);
        this.Menu.MenuItems.Add(miProject);

        MenuItem mi = new MenuItem("&Compiler Options...");
        mi.Click += new EventHandler(CompilerOptionsOnClick);
        miProject.MenuItems.Add(mi);

        // SourceCode submenu
        
        miProject.MenuItems.Add("-");

        mi = new MenuItem("Add &New Source Code File...");
        mi.Click += new EventHandler(NewSourceOnClick);
        miProject.MenuItems.Add(mi);

        mi = new MenuItem("&Copy Existing Source Code File...");
        mi.Click += new EventHandler(CopySourceOnClick);
        miProject.MenuItems.Add(mi);

        mi = new MenuItem("&Link to Existing Source Code File...");
        mi.Click += new EventHandler(LinkSourceOnClick);
        miProject.MenuItems.Add(mi);

        miRemoveSource = new MenuItem("&Remove Source Code File...");
        miRemoveSource.Click += new EventHandler(RemoveSourceOnClick);
        miProject.MenuItems.Add(miRemoveSource);
        
        miProject.MenuItems.Add("-");

        // Reopen Source Code File Window
        miReopenEditor = new MenuItem("Re&open Edit Window...");
        miReopenEditor.Click += new EventHandler(ReopenEditorOnClick);
        miProject.MenuItems.Add(miReopenEditor);

        miProject.MenuItems.Add("-");

        mi = new MenuItem("Add or Remove &Reference...");
        mi.Click += new EventHandler(AddReferenceOnClick);
        miProject.MenuItems.Add(mi);    
    }
    /// <summary>
    /// Every item requires an open project. Remove needs at least one source file, and Reopen needs
    /// at least one source file that has no attached editing window.
    /// </summary>
    void ProjectOnPopup(Object obj, EventArgs ea)
    {
        MenuItem miPopup = (MenuItem)obj;
        bool bProjectOpen = proj != null;

        foreach (MenuItem mi in miPopup.MenuItems)
            mi.Enabled = bProjectOpen;

        if (bProjectOpen)
        {
            if (proj.SourceFiles.Count == 0)
                miRemoveSource.Enabled = false;

            bool bCanReopen = false;

            foreach (SourceFile sf in proj.SourceFiles)
            {
                if (sf.AttachedForm == null)
                    bCanReopen = true;
            }

            miReopenEditor.Enabled = bCanReopen;
        }
    }
    /// <summary>
    /// The options are copied into a modal dialog and written back to the project only when it
    /// closes with OK.
    /// </summary>
    void CompilerOptionsOnClick(Object obj, EventArgs ea)
    {
        CompilerOptionsDialog dlg = new CompilerOptionsDialog();
        dlg.CompilerOptions = proj.CompilerOptions;

        if (dlg.ShowDialog() == DialogResult.OK)
            proj.CompilerOptions = dlg.CompilerOptions;
    }
    void NewSourceOnClick(Object obj, EventArgs ea)
    {
        NewSourceFileDialog dlg = new NewSourceFileDialog(proj);

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            AddNewFileToProject(dlg.FileName, dlg.Exists);
            // Marked for saving even when an existing file was loaded, so the project writes it
            // out. An existing file that could not be loaded was not added.
            SourceFile sf = proj.SourceFiles[dlg.FileName];
            if (sf != null)
                sf.NeedToSave = true;
        }
    }
    /// <summary>
    /// Copies a chosen file into the project folder and adds it there. Paths are compared
    /// case-insensitively, and what happens depends on whether the name is already in the project
    /// and whether the file already sits in the project folder.
    /// </summary>
    void CopySourceOnClick(Object obj, EventArgs ea)
    {
        // Open file dialog
        
        string strRegName = "CopySourceDirectory";
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.Filter = strFilter;
        dlg.RestoreDirectory = true;
        dlg.InitialDirectory = MyDocuments.AliasToReal((string)Registry.Get(strRegName,
                typeof(string), MyDocuments.RealToAlias(Environment.CurrentDirectory)));

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            Registry.Set(strRegName, MyDocuments.RealToAlias
                (Path.GetDirectoryName(dlg.FileName)));

            // strProjFile is the bare file name, so File.Exists and File.Copy below resolve it
            // against the current directory, which the messages call the project folder. When the
            // relative path equals that bare name, bInDir is true.
            string strTempFile = MyDocuments.GetRelativePath(dlg.FileName);
            string strProjFile = Path.GetFileName(dlg.FileName);
            bool bFoundFile = false;

            foreach (string str in proj.SourceFiles.Names)
                if (0 == string.Compare(str, strProjFile, true))
                    bFoundFile = true;

            bool bInDir = 0 == string.Compare(strTempFile, strProjFile, true);

            // A file already in the project and picked from the project folder itself is refused,
            // since copying would have no effect.
            if (bFoundFile)
            {
                if (bInDir)
                {
                    MessageBox.Show("You've selected a file from the project folder that is already part of this " +
                                    "project. The file will not be copied.", 
                                    "Copy File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            // The same name picked from another folder would clash with the project's file, so the
            // user is told to remove the existing file or link instead.
            if (bFoundFile && !bInDir)
            {
                MessageBox.Show("If " + strTempFile + " is copied to the project directory, " +
                                "it will have the same name as a file already in " +
                                "the project. If you wish to replace " + strProjFile +
                                ", first remove it from the project. If you wish to have " +
                                "both files in the project, you must link to (rather than " +
                                "copy) " + strTempFile + ".",
                                "Copy File", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // A file in the project folder that is not yet in the project is added in place
            // without copying.
            if (!bFoundFile && bInDir)
            {
                AddNewFileToProject(strProjFile, true);
                return;
            }
            // An unrelated file of the same name in the project folder is overwritten only after
            // the user answers Yes.
            if (File.Exists(strProjFile))
            {
                DialogResult result = MessageBox.Show("A file named " + strProjFile +
                                                      " already exists in the project folder, " +
                                                      "but it's not part of the project. Do " +
                                                      "you wish to overwrite that file?",
                                                      "File Copy", MessageBoxButtons.YesNo,
                                                      MessageBoxIcon.Question);
                if (result == DialogResult.No)
                    return;
            }
            try
            {
                // Overwrite is allowed here because any existing file was either absent or
                // approved for overwriting above.
                File.Copy(strTempFile, strProjFile, true);
            }
            catch (Exception exc)
            {
                MessageBox.Show("The file could not be copied: " + exc.Message,
                                null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            AddNewFileToProject(strProjFile, true);
        }
    }

    void LinkSourceOnClick(Object obj, EventArgs ea)
    {
        // Open file dialog

        string strRegName = "LinkSourceDirectory";
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.Filter = strFilter;
        dlg.RestoreDirectory = true;
        dlg.InitialDirectory = MyDocuments.AliasToReal((string)Registry.Get(strRegName,
                typeof(string), MyDocuments.RealToAlias(Environment.CurrentDirectory)));

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            Registry.Set(strRegName, MyDocuments.RealToAlias
                (Path.GetDirectoryName(dlg.FileName)));

            // Linking adds the file by its relative path without copying, loading it from where it
            // lies.
            string strFile = MyDocuments.GetRelativePath(dlg.FileName);

            AddNewFileToProject(strFile, true);
        }
    }
    /// <summary>
    /// Central path for adding a file. When bLoadFile is set, the file is loaded from disk and is
    /// not added at all if loading fails; otherwise it starts empty and is marked to be saved.
    /// Success registers it with the project and gives it an editing window.
    /// </summary>
    void AddNewFileToProject(string strFile, bool bLoadFile)
    {
        SourceFile sf = new SourceFile(strFile);

        if (bLoadFile)
        {
            try
            {
                sf.Load();
            }
            catch (Exception exc)
            {
                MessageBox.Show("The file " + strFile + 
                                " could not be added to the project for the" +
                                " following reason:\r\n\r\n" + exc.Message,
                                strProgramName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        else
            sf.NeedToSave = true;

        // The file joins the project before its window is created and attached.
        proj.SourceFiles.Add(sf);

        SourceForm child = new SourceForm(this);
        child.Text = sf.Name;
        sf.AttachForm(child);
    }
    void RemoveSourceOnClick(Object obj, EventArgs ea)
    {
        // The dialog lists every source file name, and only the names the user removed are dropped
        // from the project on OK.
        MultiFilePickDialog dlg = new MultiFilePickDialog("Remove Source Code File");
        dlg.References = proj.SourceFiles.Names;

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            foreach (string strRemove in dlg.RemovedReferences)
            {
                proj.SourceFiles.Remove(strRemove);
            }
        }
    }
    void ReopenEditorOnClick(Object obj, EventArgs ea)
    {
        MultiFilePickDialog dlg = new MultiFilePickDialog("Reopen Edit Window");
        
        // Add open source file names to ListBox
        
        System.Collections.ArrayList al = 
            new System.Collections.ArrayList();

        // Only files whose window has been closed are offered, so a file never gets a second
        // window this way.
        foreach (SourceFile sf in proj.SourceFiles)
            if (sf.AttachedForm == null)
                al.Add(sf);

        dlg.Items = al.ToArray();

        // Now open any editing windows

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            // Each selected file gets a fresh SourceForm attached to it.
            foreach (SourceFile sf in dlg.SelectedItems)
            {
                SourceForm child = new SourceForm(this);
                sf.AttachForm(child);
            }
        }
    }
    void AddReferenceOnClick(Object obj, EventArgs ea)
    {
        // The dialog starts from the project's current references and replaces the whole list on
        // OK.
        AddReferenceDialog dlg = new AddReferenceDialog(proj.References);

        if (dlg.ShowDialog() == DialogResult.OK)
            proj.References = dlg.References;
    }
}
