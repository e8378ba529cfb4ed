using System.Windows.Forms;
using System.Drawing;

internal class TabsDialog : Form
     {
     NumericUpDown nud;
     CheckBox chkbox;

     public int TabSpaces
          {
          get { return (int) nud.Value; }

          set { nud.Value = value; }
          }

     public bool AutoTabs
          {
          get { return chkbox.Checked; }

          set { chkbox.Checked = value; }
          }

     public TabsDialog()
          {
          Label label;
          Button btn;
          
          Text = "Tabs";
          FormBorderStyle = FormBorderStyle.FixedDialog;
          ControlBox = false;
          MaximizeBox = false;
          MinimizeBox = false;
          ShowInTaskbar = false;
          StartPosition = FormStartPosition.Manual;
          Location = Form.ActiveForm.Location +
                     SystemInformation.CaptionButtonSize + 
                     SystemInformation.FrameBorderSize;
          ClientSize = new Size(264, 52);

          label = new Label();
          label.Parent = this;
          label.Text = "Tab spaces:";
          label.Location = new Point(24, 8);
          label.Size = new Size(56, 12);

          nud = new NumericUpDown();
          nud.Parent = this;
          nud.Location = new Point(80, 8);
          nud.Size = new Size(24, 12);
          nud.Minimum = 2;
          nud.Maximum = 10;

          chkbox = new CheckBox();
          chkbox.Parent = this;
          chkbox.Text = "Automatic tab indenting";
          chkbox.Location = new Point(132, 8);
          chkbox.Size = new Size(120, 12);

          btn = new Button();
          btn.Parent = this;
          btn.Text = "OK";
          btn.Location = new Point(52, 32);
          btn.Size = new Size(64, 12);
          btn.DialogResult = DialogResult.OK;
          AcceptButton = btn;

          btn = new Button();
          btn.Parent = this;
          btn.Text = "Cancel";
          btn.Location = new Point(148, 32);
          btn.Size = new Size(64, 12);
          btn.DialogResult = DialogResult.Cancel;
          CancelButton = btn;

          AutoScaleBaseSize = new Size(4, 8);
          }
     }
