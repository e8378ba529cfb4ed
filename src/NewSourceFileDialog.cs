/*
 * Shows a small fixed-size dialog that asks for a new source file name. It adds ".cs" when the
 * name has no extension, and it closes with OK only after checking the name against the project's
 * source files and then against the disk. The caller reads FileName and Exists after the dialog
 * closes. Exists turns true only when the user agrees to add a file that is already on disk but
 * not in the project. The OK button stays disabled while the text box is empty, so an empty name
 * cannot be submitted through it.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

internal class NewSourceFileDialog : Form
{
     Project    proj;
     Button     btnOK;
     TextBox    txtbox;
     string     strFileName;
     bool       bExists;

     public string FileName
     {
          get
          {
               return strFileName;
          }
     }
     public bool Exists
     {
          get
          {
               return bExists;
          }
     }

     public NewSourceFileDialog(Project proj)
     {
          this.proj = proj;
          this.Text = "Add New Source Code File";
          
          FormBorderStyle   = FormBorderStyle.FixedDialog;
          ControlBox        = false;
          MaximizeBox       = false;
          MinimizeBox       = false;
          ShowInTaskbar     = false;
          StartPosition     = FormStartPosition.Manual;
          // The dialog sits offset from the active form's corner by one caption button and one
          // frame border. Form.ActiveForm must therefore be non-null when the constructor runs.
          Location          = Form.ActiveForm.Location +
                              SystemInformation.CaptionButtonSize  +
                              SystemInformation.FrameBorderSize;
          ClientSize        = new Size(264, 52);

          Label lbl = new Label();
          lbl.Parent   = this;
          lbl.Text     = "File name:";
          lbl.Location = new Point(8, 8);
          lbl.Size     = new Size(48, 12);

          txtbox = new TextBox();
          txtbox.Parent   = this;
          txtbox.Location = new Point(56, 8);
          txtbox.Size     = new Size(200, 12);
          txtbox.TextChanged += new EventHandler(TextBoxOnTextChanged);

          btnOK = new Button();
          btnOK.Parent   = this;
          btnOK.Text     = "OK";
          // The button starts disabled because the text box starts empty; TextBoxOnTextChanged
          // enables it once a character is typed.
          btnOK.Enabled  = false;
          btnOK.Location = new Point(52, 32);
          btnOK.Size     = new Size(64, 12);
          btnOK.Click   += new EventHandler(ButtonOnClick);
          // Enter clicks OK, but OK has no DialogResult of its own, so the dialog closes only when
          // ButtonOnClick assigns one after its checks pass.
          AcceptButton   = btnOK;

          Button btn = new Button();
          btn.Parent   = this;
          btn.Text     = "Cancel";
          btn.Location = new Point(148, 32);
          btn.Size     = new Size(64, 12);
          // Giving Cancel a DialogResult lets Cancel or Esc close the dialog without any handler,
          // and the file name fields are left unset.
          btn.DialogResult = DialogResult.Cancel;
          CancelButton = btn;
          AutoScaleBaseSize = new Size(4, 8);
     }

     void ButtonOnClick(Object obj, EventArgs ea)
     {
          strFileName = txtbox.Text;
          string strCaption = "New Source Code File";
          
          // For example, "Main" becomes "Main.cs", while "notes.txt" is kept as typed.
          if (!Path.HasExtension(strFileName))
               strFileName += ".cs";
          
          // A non-null result means the project already holds a file by this name. Returning
          // without setting DialogResult keeps the dialog open so the user can try another name.
          if (proj.SourceFiles[strFileName] != null)
          {
               MessageBox.Show("A file named " + strFileName + " already exists" + 
                               " in the project. Please choose another name.",
                               strCaption, MessageBoxButtons.OK, 
                               MessageBoxIcon.Exclamation);
               return;
          }
          // The name is checked relative to the current directory, since it is not combined with
          // any project folder.
          if (File.Exists(strFileName))
          {
               DialogResult result =
                    MessageBox.Show("A file named " + strFileName + 
                                    " already exists on the disk but is not" +
                                    " part of this project. Do you wish to" +
                                    " add that file to this project?",
                                    strCaption,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question);
               if (result == DialogResult.No)
                    return;

               bExists = true;
          }
          // Setting DialogResult closes the modal dialog and reports OK to the caller.
          DialogResult = DialogResult.OK;
     }

     void TextBoxOnTextChanged(Object obj, EventArgs ea)
     {
          btnOK.Enabled = ((TextBox) obj).TextLength > 0;
     }
}
