using System.Windows.Forms;

/// <summary>
/// Picks a folder for the New Project dialog; SelectedDirectory comes and goes in the
/// "My Documents" alias form that dialog shows.
/// </summary>
internal class ChangeDirectoryDialog
{
     FolderBrowserDialog dlg = new FolderBrowserDialog();

     public string SelectedDirectory
     {
          get { return MyDocuments.RealToAlias(dlg.SelectedPath); }
          set { dlg.SelectedPath = MyDocuments.AliasToReal(value); }
     }

     public DialogResult ShowDialog()
     {
          return dlg.ShowDialog();
     }
}
