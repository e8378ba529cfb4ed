/*
 * Collects the settings for a new project: a name, a base directory, two creation options and a
 * CompilerOptions object. The public properties read and write the controls directly, so a caller
 * sets them before ShowDialog and reads them after an OK result. The base directory can only be
 * changed through the Browse button, which runs a ChangeDirectoryDialog, and the compiler options
 * only through the Properties button, which runs a CompilerOptionsDialog; both keep the old value
 * unless their dialog returns OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

class NewProjectDialog : Form
{
    TextBox tbProject;
    Label labBaseDirectory;
    CheckBox cbCreateDir, cbCreateSrc;

    /// <summary>
    /// Holds whatever the caller assigned and is replaced only by an OK from the properties dialog;
    /// nothing here creates one, so it stays null unless set.
    /// </summary>
    CompilerOptions co;

    public string ProjectName
    {
        set
        {
            tbProject.Text = value;
        }
        get
        {
            return tbProject.Text;
        }
    }

    /// <summary>
    /// Kept as the text of a label rather than a text box, so the user cannot type a directory in.
    /// </summary>
    public string BaseDirectory
    {
        set
        {
            labBaseDirectory.Text = value;
        }
        get
        {
            return labBaseDirectory.Text;
        }
    }

    public bool CreateDirectory
    {
        set
        {
            cbCreateDir.Checked = value;
        }
        get
        {
            return cbCreateDir.Checked;
        }
    }

    public bool CreateSourceFile
    {
        set
        {
            cbCreateSrc.Checked = value;
        }
        get
        {
            return cbCreateSrc.Checked;
        }
    }

    public CompilerOptions CompilerOptions
    {
        set
        {
            co = value;
        }
        get
        {
            return co;
        }
    }

    public NewProjectDialog()
    {
        Text = "New Project";
        // With no control box the dialog has no close button, so it closes through OK, Cancel or
        // the Escape key mapped by CancelButton.
        ControlBox = false;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.Manual;
        // Form.ActiveForm must not be null when this constructor runs; the dialog is placed at the
        // active form's corner, shifted right and down by one caption button size plus the frame
        // border size.
        Location = Form.ActiveForm.Location + SystemInformation.CaptionButtonSize +
            SystemInformation.FrameBorderSize;
        ClientSize = new Size(312, 112);
        
        // Create the labels.

        Label lab = new Label();
        lab.Parent = this;
        lab.Text = "Project Name:";
        lab.Location = new Point(16, 16);
        lab.Size = new Size(64, 8);

        // Create the Project Name text box.

        tbProject = new TextBox();
        tbProject.Parent = this;
        // Default name shown until a caller assigns ProjectName.
        tbProject.Text = "CSharpProjectTK";
        tbProject.Location = new Point(80, 16);
        tbProject.Size = new Size(100, 8);

        lab = new Label();
        lab.Parent = this;
        lab.Text = "Base Directory:";
        lab.Location = new Point(16, 32);
        lab.Size = new Size(64, 12);

        // Create the Base Directory label.

        labBaseDirectory = new Label();
        labBaseDirectory.Parent = this;
        labBaseDirectory.Location = new Point(80, 32);
        labBaseDirectory.Size = new Size(136, 12);
        // Anchored left and right so the label widens with the form and a long path has more room,
        // while Browse stays at the right edge.
        labBaseDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

        // Create the Browse button.

        Button btnBrowse = new Button();
        btnBrowse.Parent = this;
        btnBrowse.Text = "Browse...";
        btnBrowse.Location = new Point(232, 30);
        btnBrowse.Size = new Size(64, 12);
        btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnBrowse.TabIndex = 10;
        btnBrowse.Click += new EventHandler(BrowseButtonOnClick);

        // Create the first checkbox.

        cbCreateDir = new CheckBox();
        cbCreateDir.Parent = this;
        cbCreateDir.Text = "Create directory with same name as project";
        cbCreateDir.Location = new Point(16, 48);
        cbCreateDir.Size = new Size(200, 10);
        cbCreateDir.Checked = true;
        
        // Create the second checkbox.

        cbCreateSrc = new CheckBox();
        cbCreateSrc.Parent = this;
        cbCreateSrc.Text = "Create C# file with same name as project";
        cbCreateSrc.Location = new Point(16, 64);
        cbCreateSrc.Size = new Size(200, 10);
        cbCreateSrc.Checked = true;
        
        // Create the OK button.

        Button btn = new Button();
        btn.Parent = this;
        btn.Text = "OK";
        btn.Location = new Point(32, 80);
        btn.Size = new Size(64, 12);
        btn.DialogResult = DialogResult.OK;
        AcceptButton = btn;

        // Create the Cancel button.

        btn = new Button();
        btn.Parent = this;
        btn.Text = "Cancel";
        btn.Location = new Point(128, 80);
        btn.Size = new Size(64, 12);
        btn.DialogResult = DialogResult.Cancel;
        CancelButton = btn;
        
        // Create the Properties button.

        btn = new Button();
        btn.Parent = this;
        btn.Text = "Properties...";
        btn.Location = new Point(224, 80);
        btn.Size = new Size(64, 14);
        // This button has no DialogResult, so clicking it opens the properties dialog without
        // closing this one.
        btn.Click += new EventHandler(PropertiesButtonOnClick);

        // Set up scaling.

        AutoScaleBaseSize = new Size(4, 8);
    }

    void BrowseButtonOnClick(object obj, EventArgs ea)
    {
        ChangeDirectoryDialog chdirdlg = new ChangeDirectoryDialog();

        // Starts the directory dialog at the current base directory.
        chdirdlg.SelectedDirectory = BaseDirectory;

        if (chdirdlg.ShowDialog() == DialogResult.OK)
        {
            BaseDirectory = chdirdlg.SelectedDirectory;
        }
    }
    
    void PropertiesButtonOnClick(object obj, EventArgs ea)
    {
        CompilerOptionsDialog dlg = new CompilerOptionsDialog();
        dlg.CompilerOptions = co;

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            co = dlg.CompilerOptions;
        }
    }
}
