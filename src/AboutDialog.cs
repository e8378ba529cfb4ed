/*
 * Builds a fixed-size modal box of three centred text lines and one OK button, then lets the form
 * scale that layout to its real font when it loads.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Help > About: the program's name, version and copyright year.
/// </summary>
internal class AboutDialog : Form
{
     public AboutDialog()
     {
          Text = "About " + KeyOfCSharpNoMenus.strProgramName;
          FormBorderStyle = FormBorderStyle.FixedDialog;
          ControlBox = false;
          MaximizeBox = false;
          MinimizeBox = false;
          ShowInTaskbar = false;
          StartPosition = FormStartPosition.CenterParent;
          ClientSize = new Size(160, 76);

          string[] astrLine = { KeyOfCSharpNoMenus.strProgramName,
                                "Version " + Version.Major + "." + Version.Minor,
                                "Copyright \u00A9 " + Version.Copyright };

          for (int i = 0; i < astrLine.Length; i++)
          {
               Label lbl = new Label();
               lbl.Parent = this;
               lbl.Text = astrLine[i];
               lbl.TextAlign = ContentAlignment.MiddleCenter;
               // Rows are 14 units apart, so the three labels sit at y = 8, 22 and 36, all above
               // the button at 54.
               lbl.Location = new Point(8, 8 + 14 * i);
               lbl.Size = new Size(144, 12);
          }

          Button btn = new Button();
          btn.Parent = this;
          btn.Text = "OK";
          btn.Location = new Point(48, 54);
          btn.Size = new Size(64, 14);
          btn.DialogResult = DialogResult.OK;
          AcceptButton = btn;
          // Because the same button is both accept and cancel, Enter and Escape both close the
          // dialog with OK.
          CancelButton = btn;

          // All sizes above are in units of this 4 by 8 base font, and the form rescales them to
          // its real font.
          AutoScaleBaseSize = new Size(4, 8);
     }
}
