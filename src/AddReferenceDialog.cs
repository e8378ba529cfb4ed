/*
 * Fills a scrolling panel with check boxes: first the project's references, then any of five
 * common assemblies the project lacks, and later any file chosen with Browse. Each new box is
 * stacked under the panel's last control, so the panel's control order is the display order. The
 * References getter reads the boxes back in that order, and unchecking a box drops its reference
 * from the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A check box per reference of the project, checked, and unchecked ones for the common framework
/// assemblies it lacks; Browse adds a private reference. References returns the checked ones.
/// </summary>
internal class AddReferenceDialog : Form
{
     /// <summary>
     /// Each name becomes a non-private Reference with no path, offered unchecked only when the
     /// project has no equal entry.
     /// </summary>
     static readonly string[] astrCommon = { "System", "System.Data", "System.Drawing",
                                             "System.Windows.Forms", "System.Xml" };
     Panel panel;

     public ReferencesArray References
     {
          get
          {
               ReferencesArray refs = new ReferencesArray();

               // The cast in foreach holds because AddCheckBox is the only thing that adds
               // controls to the panel.
               foreach (ReferenceCheckBox chkbox in panel.Controls)
                    if (chkbox.Checked)
                         refs.Add(chkbox.Reference);

               return refs;
          }
     }

     public AddReferenceDialog(ReferencesArray refs)
     {
          Text = "Add or Remove Reference";
          FormBorderStyle = FormBorderStyle.FixedDialog;
          ControlBox = false;
          MaximizeBox = false;
          MinimizeBox = false;
          ShowInTaskbar = false;
          StartPosition = FormStartPosition.CenterParent;
          ClientSize = new Size(240, 176);

          panel = new Panel();
          panel.Parent = this;
          panel.AutoScroll = true;
          panel.BorderStyle = BorderStyle.Fixed3D;
          panel.Location = new Point(8, 8);
          panel.Size = new Size(224, 136);

          foreach (Reference refr in refs)
               AddCheckBox(refr, true);

          foreach (string str in astrCommon)
          {
               // Whether the project already holds this assembly is left to
               // ReferencesArray.Contains and how Reference compares.
               Reference refr = new Reference(str, null, false);

               if (!refs.Contains(refr))
                    AddCheckBox(refr, false);
          }

          Button btn = new Button();
          btn.Parent = this;
          btn.Text = "Browse...";
          btn.Location = new Point(8, 152);
          btn.Size = new Size(64, 14);
          btn.Click += new EventHandler(ButtonBrowseOnClick);

          btn = new Button();
          btn.Parent = this;
          btn.Text = "OK";
          btn.Location = new Point(88, 152);
          btn.Size = new Size(64, 14);
          btn.DialogResult = DialogResult.OK;
          AcceptButton = btn;

          btn = new Button();
          btn.Parent = this;
          btn.Text = "Cancel";
          btn.Location = new Point(168, 152);
          btn.Size = new Size(64, 14);
          btn.DialogResult = DialogResult.Cancel;
          CancelButton = btn;

          AutoScaleBaseSize = new Size(4, 8);
     }

     void AddCheckBox(Reference refr, bool bChecked)
     {
          ReferenceCheckBox chkbox = new ReferenceCheckBox(refr);
          chkbox.Checked = bChecked;
          // The first box starts at 4,4 and is 400 wide, wider than the 224-wide panel, so
          // AutoScroll can scroll long names sideways.
          chkbox.Bounds = new Rectangle(4, 4, 400, 18);

          // Each box goes below the last one and takes its size, which is already scaled when
          // Browse adds a box to the open dialog.
          if (panel.Controls.Count > 0)
          {
               Control ctrlLast = panel.Controls[panel.Controls.Count - 1];
               chkbox.Bounds = new Rectangle(ctrlLast.Left, ctrlLast.Bottom + 2,
                                             ctrlLast.Width, ctrlLast.Height);
          }
          // Setting Parent last appends the box to panel.Controls, so it becomes the last control
          // that the next call reads.
          chkbox.Parent = panel;
     }

     void ButtonBrowseOnClick(object obj, EventArgs ea)
     {
          OpenFileDialog dlg = new OpenFileDialog();
          dlg.Filter = "Libraries (*.dll)|*.dll|All Files|*.*";
          dlg.RestoreDirectory = true;

          // On Cancel nothing is added; a chosen file becomes a checked private reference with a
          // path and no name.
          if (dlg.ShowDialog() == DialogResult.OK)
               AddCheckBox(new Reference(null, dlg.FileName, true), true);
     }
}
