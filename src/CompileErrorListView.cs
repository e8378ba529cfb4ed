using System;
using System.Windows.Forms;
using Microsoft.CSharp;

/// <summary>
/// The list of errors from the last compile, one row per error, below the source windows.
/// </summary>
internal class CompileErrorListView : ListView
{
     const string strRegName = "ErrorListColumnWidths";
     CompilerError[] aerr = new CompilerError[0];

     public CompilerError[] CompilerErrors
     {
          get
          {
               return aerr;
          }
          set
          {
               aerr = value;
               Items.Clear();

               foreach (CompilerError err in aerr)
               {
                    ListViewItem lvi = new ListViewItem(err.SourceFile);
                    lvi.SubItems.Add(err.SourceLine.ToString());
                    lvi.SubItems.Add(err.SourceColumn.ToString());
                    lvi.SubItems.Add(err.ErrorLevel + " CS" + err.ErrorNumber.ToString("D4"));
                    lvi.SubItems.Add(err.ErrorMessage);
                    Items.Add(lvi);
               }
          }
     }

     public CompileErrorListView()
     {
          View = View.Details;
          FullRowSelect = true;
          MultiSelect = false;
          HideSelection = false;

          int[] aiWidth = (int[])Registry.Get(strRegName, typeof(int[]),
                                              new int[] { 200, 40, 50, 100, 400 });
          string[] astrHeader = { "File", "Line", "Column", "Error", "Message" };

          for (int i = 0; i < astrHeader.Length; i++)
               Columns.Add(astrHeader[i], i < aiWidth.Length ? aiWidth[i] : 100,
                           HorizontalAlignment.Left);
     }

     public void SaveColumnWidths()
     {
          int[] aiWidth = new int[Columns.Count];

          for (int i = 0; i < Columns.Count; i++)
               aiWidth[i] = Columns[i].Width;

          Registry.Set(strRegName, aiWidth);
     }

     /// <summary>
     /// Selects row i and puts the caret of the error's source window at the error; false when the
     /// error has no place or its file has no open window.
     /// </summary>
     public bool SetCursorToError(int i)
     {
          Items[i].Selected = true;
          Items[i].EnsureVisible();

          CompilerError err = aerr[i];
          Project proj = ((KeyOfCSharpNoMenus)FindForm()).proj;

          if (proj == null || err.SourceFile == null || err.SourceFile.Length == 0 ||
              err.SourceLine == 0)
               return false;

          // The error names the file by its full path; the project by a relative one.
          SourceFile sfile = proj.SourceFiles[err.SourceFile];

          if (sfile == null)
               sfile = proj.SourceFiles[MyDocuments.GetRelativePath(err.SourceFile)];

          if (sfile == null || sfile.AttachedForm == null)
               return false;

          EditorTextBox tbox = sfile.AttachedForm.TextBox;
          sfile.AttachedForm.Activate();
          tbox.SelectionStart = tbox.GetCharIndexFromLine(err.SourceLine - 1) +
                                Math.Max(err.SourceColumn - 1, 0);
          tbox.SelectionLength = 0;
          tbox.Focus();
          return true;
     }
}
