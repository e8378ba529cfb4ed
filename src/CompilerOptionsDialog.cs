/*
 * Lays out a fixed form of labelled rows, copies a CompilerOptions into the controls through the
 * setter, and reads them back through the getter. The output type is held only as a combo index
 * that both the combo items and astrOutputType share, so the two lists must keep the same order.
 * The rows are 16 units apart and the check boxes 12, in small units that AutoScaleBaseSize scales
 * to the real font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Modal dialog with one control per compiler option; the CompilerOptions getter makes a new
/// object, so the caller's options change only when it takes the result after OK.
/// </summary>
internal class CompilerOptionsDialog : Form
{
     /// <summary>
     /// Index i matches combo item i; for example, index 2 is "library" for "Library (dll)".
     /// </summary>
     static readonly string[] astrOutputType = { "exe", "winexe", "library" };

     ComboBox combo;
     TextBox txtboxIcon, txtboxStartup, txtboxDefine, txtboxDoc;
     CheckBox chkboxOverflow, chkboxDebug, chkboxOptimize, chkboxUnsafe, chkboxWarnErrors;
     NumericUpDown nudWarning;

     public CompilerOptions CompilerOptions
     {
          set
          {
               // An output type missing from the list makes IndexOf return -1, and Math.Max turns
               // that into index 0, exe.
               combo.SelectedIndex = Math.Max(0, Array.IndexOf(astrOutputType, value.OutputType));
               // A null setting shows as an empty box and reads back as "", which CompilerOptions
               // also leaves out of its switches.
               txtboxIcon.Text = value.ApplicationIcon;
               txtboxStartup.Text = value.StartupObject;
               txtboxDefine.Text = value.DefineConstants;
               txtboxDoc.Text = value.DocumentationFile;
               chkboxOverflow.Checked = value.OverflowCheck;
               chkboxDebug.Checked = value.DebugSymbols;
               chkboxOptimize.Checked = value.Optimize;
               chkboxUnsafe.Checked = value.AllowUnsafe;
               chkboxWarnErrors.Checked = value.WarningsAsErrors;
               // NumericUpDown rejects values outside its Minimum and Maximum, here 0 to 4, so
               // WarningLevel must lie in that range.
               nudWarning.Value = value.WarningLevel;
          }
          get
          {
               CompilerOptions co = new CompilerOptions();
               // The constructor selects index 0 and the list style allows no typing, so the index
               // used here stays within the array.
               co.OutputType = astrOutputType[combo.SelectedIndex];
               co.ApplicationIcon = txtboxIcon.Text;
               co.StartupObject = txtboxStartup.Text;
               co.DefineConstants = txtboxDefine.Text;
               co.DocumentationFile = txtboxDoc.Text;
               co.OverflowCheck = chkboxOverflow.Checked;
               co.DebugSymbols = chkboxDebug.Checked;
               co.Optimize = chkboxOptimize.Checked;
               co.AllowUnsafe = chkboxUnsafe.Checked;
               co.WarningsAsErrors = chkboxWarnErrors.Checked;
               // The control holds a decimal; with the default whole steps inside 0 to 4, the cast
               // to int loses nothing.
               co.WarningLevel = (int)nudWarning.Value;
               return co;
          }
     }

     public CompilerOptionsDialog()
     {
          Text = "Compiler Options";
          FormBorderStyle = FormBorderStyle.FixedDialog;
          ControlBox = false;
          MaximizeBox = false;
          MinimizeBox = false;
          ShowInTaskbar = false;
          StartPosition = FormStartPosition.CenterParent;
          ClientSize = new Size(240, 200);

          MakeLabel("Output type:", 8);
          combo = new ComboBox();
          combo.Parent = this;
          combo.DropDownStyle = ComboBoxStyle.DropDownList;
          combo.Items.AddRange(new string[] { "Console application (exe)",
                                              "Windows application (winexe)",
                                              "Library (dll)" });
          combo.Location = new Point(88, 8);
          combo.Size = new Size(144, 12);
          // A dialog read without ever being given options therefore still returns exe.
          combo.SelectedIndex = 0;

          txtboxIcon = MakeTextBox("Application icon:", 24);
          txtboxStartup = MakeTextBox("Startup object:", 40);
          txtboxDefine = MakeTextBox("Define constants:", 56);
          txtboxDoc = MakeTextBox("Documentation file:", 72);

          MakeLabel("Warning level:", 88);
          nudWarning = new NumericUpDown();
          nudWarning.Parent = this;
          nudWarning.Location = new Point(88, 88);
          nudWarning.Size = new Size(32, 12);
          nudWarning.Minimum = 0;
          nudWarning.Maximum = 4;

          chkboxOverflow = MakeCheckBox("Check for arithmetic overflow", 104);
          chkboxDebug = MakeCheckBox("Generate debugging information", 116);
          chkboxOptimize = MakeCheckBox("Optimize code", 128);
          chkboxUnsafe = MakeCheckBox("Allow unsafe code blocks", 140);
          chkboxWarnErrors = MakeCheckBox("Treat warnings as errors", 152);

          Button btn = new Button();
          btn.Parent = this;
          btn.Text = "OK";
          btn.Location = new Point(40, 176);
          btn.Size = new Size(64, 14);
          btn.DialogResult = DialogResult.OK;
          AcceptButton = btn;

          btn = new Button();
          btn.Parent = this;
          btn.Text = "Cancel";
          btn.Location = new Point(136, 176);
          btn.Size = new Size(64, 14);
          btn.DialogResult = DialogResult.Cancel;
          CancelButton = btn;

          // Scaling uses this base font size together with every size set above.
          AutoScaleBaseSize = new Size(4, 8);
     }

     /// <summary>
     /// Labels take x 8 to 88, leaving x 88 onward for the control on the same row.
     /// </summary>
     void MakeLabel(string strText, int y)
     {
          Label lbl = new Label();
          lbl.Parent = this;
          lbl.Text = strText;
          lbl.Location = new Point(8, y);
          lbl.Size = new Size(80, 12);
     }

     TextBox MakeTextBox(string strLabel, int y)
     {
          MakeLabel(strLabel, y);

          TextBox txtbox = new TextBox();
          txtbox.Parent = this;
          txtbox.Location = new Point(88, y);
          txtbox.Size = new Size(144, 12);
          return txtbox;
     }

     CheckBox MakeCheckBox(string strText, int y)
     {
          CheckBox chkbox = new CheckBox();
          chkbox.Parent = this;
          chkbox.Text = strText;
          chkbox.Location = new Point(8, y);
          chkbox.Size = new Size(224, 12);
          return chkbox;
     }
}
