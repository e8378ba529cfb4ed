using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.CSharp;

/// <summary>
/// Build menu layer of the main window's inheritance chain; iError is the index of the error the
/// next F9 press tries first.
/// </summary>
class KeyOfCSharpBuildMenu : KeyOfCSharpProjectMenu
{
    MenuItem miPopup;
    MenuItem miRun, miCompRun;
    int iError = 0;

    public KeyOfCSharpBuildMenu()
    {
        // Create popup Compile.

        miPopup = new MenuItem("&Build");
        miPopup.Popup += new EventHandler(MenuBuildOnPopup);
        Menu.MenuItems.Add(miPopup);
        
        // Create "Compile" menu item.

        MenuItem mi = new MenuItem("&Compile");
        mi.Click += new EventHandler(MenuBuildCompileOnClick);
        mi.Shortcut = Shortcut.F6;
        miPopup.MenuItems.Add(mi);

        // Create "Run" menu item.

        miRun = new MenuItem("&Run");
        miRun.Click += new EventHandler(MenuBuildRunOnClick);
        miRun.Shortcut = Shortcut.F7;
        miPopup.MenuItems.Add(miRun);

        // Create "Compile and Run" menu item.

        miCompRun = new MenuItem("Compile &And Run");
        miCompRun.Click += new EventHandler(MenuBuildCompileAndRunOnClick);
        miCompRun.Shortcut = Shortcut.F8;
        miPopup.MenuItems.Add(miCompRun);
        
        // Create separator and "Next Error" menu item.

        miPopup.MenuItems.Add("-");
        
        mi = new MenuItem("&Next Error");
        mi.Click += new EventHandler(MenuBuildNextErrorOnClick);
        mi.Shortcut = Shortcut.F9;
        miPopup.MenuItems.Add(mi);
    }

    /// <summary>
    /// Disables every Build item while no project is open, so the handlers below can assume proj is
    /// not null.
    /// </summary>
    void MenuBuildOnPopup(object obj, EventArgs ea)
    {
        MenuItem mi = (MenuItem)obj;

        bool bEnabled = proj != null;

        foreach (MenuItem miTemp in mi.MenuItems)
        {
            miTemp.Enabled = bEnabled;
        }
        if (proj != null)
        {
            // Only executable output types can be run; Run also needs the target file to exist
            // from an earlier build.
            bool bEnabledTemp = proj.CompilerOptions.OutputType == "exe" ||
                proj.CompilerOptions.OutputType == "winexe"; 
            miCompRun.Enabled = bEnabledTemp;
            miRun.Enabled = bEnabledTemp && File.Exists(proj.TargetName);
        }
    }

    void MenuBuildCompileOnClick(object obj, EventArgs ea)
    {
        string strStatusString = statStatus.Text;
        statStatus.Text = "Saving project";

        Cursor cursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        Cursor.Show();

		// Clear text formatting in all source files.

        foreach (Form form in MdiChildren)
        {
            // The cast assumes every MDI child is a SourceForm.
            SourceForm sform = (SourceForm)form;

            EditorTextBox tbox = sform.TextBox;
            int iStart = tbox.SelectionStart;
            int iLength = tbox.SelectionLength;
            Point pt = tbox.ScrollPosition;

            // Selecting all and resetting the colour removes the red marks left by the previous
            // compile, then the user's selection and scroll position are put back.
            tbox.SelectAll();
            tbox.SelectionColor = tbox.ForeColor;
            tbox.SelectionStart = iStart;
            tbox.SelectionLength = iLength;
            tbox.ScrollPosition = pt;
        }

		// Save the project.

		string strError;

		// On a failed save the user may still compile the files as they are on disk; the wait
		// cursor is restored only if they choose to go on.
		if (!SaveProject(out strError))
		{
            Cursor.Hide();
            Cursor.Current = cursor;
            statStatus.Text = strStatusString;					

			DialogResult dlgres = MessageBox.Show(strError + "\r\n\r\n" + 
				"Do you still want to compile the program?",
				strProgramName, MessageBoxButtons.YesNo, MessageBoxIcon.Error);

			if (dlgres == DialogResult.No)
			{
				// Nothing was compiled, so Compile And Run must not run an earlier target.
				CSharpCompiler.HighestErrorLevel = ErrorLevel.FatalError;
				return;
			}
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();
		}

        // If the target file exists, delete it before compiling.

        statStatus.Text = "Compiling";
        lstview.Items.Clear();

        try
        {
            // The old target is deleted first so a failed build can't leave a stale file that
            // enables Run; a missing or locked file is ignored.
            File.Delete(proj.TargetName);
        }
        catch
        {
        }

        CompilerError[] aerr = proj.Compile();

        Cursor.Hide();
        Cursor.Current = cursor;
        statStatus.Text = strStatusString;					

        // A null result means the compiler itself failed, as opposed to reporting errors in the
        // code.
        if (aerr == null)
        {
            MessageBox.Show("The C# compiler has failed to compile this project." +
                "No more information is available",
                strProgramName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        if (proj.CompilerOptions.OutputType == "library" && 
            CSharpCompiler.HighestErrorLevel <= ErrorLevel.Warning)
        {
            MessageBox.Show("The " + proj.TargetName + " file has been created.",
                "Dynamic Link Library", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        
        // Copy the private references to the project target directory.

        foreach (Reference reference in proj.References)
        {
            if (reference.Private)
            {
                try
                {
                    // The destination is a bare file name, so the copy lands in the current
                    // directory; true overwrites an existing copy.
                    File.Copy(reference.HintPath, Path.GetFileName(reference.HintPath), true);
                }
                catch
                {
                    MessageBox.Show("The reference " + reference.HintPath +
                        " required by this program could not be copied to the project directory.", 
                        strProgramName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // Pass the list of errors to the list view in order
        // to get it to format the errors.

        lstview.CompilerErrors = aerr;

        // Format offending text in the source files.

        iError = 0;

        // Errors without a file, line or column can't be placed in the text and are only listed.
        foreach (CompilerError err in aerr)
        {
            if (err.SourceFile != null && err.SourceFile.Length != 0 &&
                err.SourceLine != 0 && err.SourceColumn != 0)
            {
                // Determine whether the file is part of the project.
                // First, try it as an absolute:

                string strSourceFile = err.SourceFile;

                // The indexer returns null when the name is not in the project, which is why the
                // relative form is tried next.
                SourceFile sfile = proj.SourceFiles[strSourceFile];

                // If it isn't found, try it as a relative name.

                if (sfile == null)
                {
                    strSourceFile = MyDocuments.GetRelativePath(strSourceFile);
                    sfile = proj.SourceFiles[strSourceFile];
                }

                // Errors are marked only in files that have an open editor window.
                if (sfile != null && sfile.AttachedForm != null)
                {
                    EditorTextBox tbox = sfile.AttachedForm.TextBox;

                    // Save current values of selection indexes.

                    int iStart = tbox.SelectionStart;
                    int iLength = tbox.SelectionLength;
                    Point pt = tbox.ScrollPosition;

                    // Select the offending character and determine whether
                    // it's part of a word.
                    
                    tbox.SelectionStart = tbox.GetCharIndexFromLine(err.SourceLine - 1) +
                        err.SourceColumn - 1;
                    tbox.SelectionLength = 1;

                    string str = tbox.Text;
                    
                    // The red mark grows over letters and digits following the error position. For
                    // example, an error at column 5 of "int count;" marks "count", not just "c".
                    int i = tbox.SelectionStart;

                    if (i < str.Length && char.IsLetterOrDigit(str[i]))
                        while (++i < str.Length && char.IsLetterOrDigit(str[i]))
                        {
                            tbox.SelectionLength++;
                        }
     
                    tbox.SelectionColor = Color.Red;

                    // Restore original selections and scroll position.

                    tbox.SelectionStart = iStart;
                    tbox.SelectionLength = iLength;
                    tbox.ScrollPosition = pt;
                }
            }
        }
    }

    void MenuBuildRunOnClick(object obj, EventArgs ea)
    {
        try
        {
            // The quotes around proj.TargetName are necessary
            //  because the path name may include spaces.

            if (proj.CompilerOptions.OutputType == "exe")
            {
                // Console applications are run through the Spawner program.

                string str = Path.Combine(Application.StartupPath, "Spawner.exe");

                Process.Start(str, "\"" + proj.TargetName + "\"");
            }
            else if (proj.CompilerOptions.OutputType == "winexe")
            {
                // Windows applications are run directly.

                Process.Start(proj.TargetName);
            }
        }
        catch (Exception exc)
        {
            MessageBox.Show("The program could not be run for the following reason:\r\n\r\n" +
                exc.Message, strProgramName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    void MenuBuildCompileAndRunOnClick(object obj, EventArgs ea)
    {
        MenuBuildCompileOnClick(obj, ea);

        // Reads the error level set by the compile just run; a compile called off after a failed
        // save, or one the compiler failed, leaves FatalError.
        if (CSharpCompiler.HighestErrorLevel <= ErrorLevel.Warning)
        {
            MenuBuildRunOnClick(obj, ea);
        }
    }

    void MenuBuildNextErrorOnClick(object obj, EventArgs ea)
    {
        // Cycles through the errors, starting after the selected one, or after the last one shown
        // when nothing is selected.
        int iNum = lstview.CompilerErrors.Length;

        if (iNum == 0)
            return;

        if (lstview.SelectedIndices.Count > 0)
        {
            iError = (lstview.SelectedIndices[0] + 1) % iNum;
        }

        int iError0 = iError;

        // SetCursorToError is taken to fail for errors it can't show; those are skipped, and the
        // loop stops after one full pass so it can't spin forever.
        while (!lstview.SetCursorToError(iError))
        {
            iError = (iError + 1) % iNum;

            if (iError == iError0)
                break;
        }

        // Leaves iError pointing past the error just shown, ready for the next press.
        iError = (iError + 1) % iNum;
    }
}
