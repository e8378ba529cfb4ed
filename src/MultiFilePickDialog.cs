/*
 * A fixed-size picking dialog holding a sorted, multi-select list box: callers fill it through
 * Items or References, show it, and read back what was selected through SelectedItems or
 * RemovedReferences.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

class MultiFilePickDialog : Form
{
    ListBox lstbox;

    public Object[] Items
    {
        set
        {
            // AddRange appends, so setting this twice keeps the earlier items too; the same holds
            // for References.
            lstbox.Items.AddRange(value);
        }
    }

    public Object[] SelectedItems
    {
        get
        {
            Object[] aobj = new object[ lstbox.SelectedItems.Count ];
            lstbox.SelectedItems.CopyTo(aobj, 0);
            return aobj;
        }
    }

    public string[] References
    {
        set
        {
            lstbox.Items.AddRange(value);
        }
    }

    public string[] RemovedReferences
    {
        get
        {
            string[] astr = new string[ lstbox.SelectedItems.Count ];

            for (int i = 0; i < lstbox.SelectedItems.Count; i++)
            {
                // Each selected item is cast to string, so this getter requires that only strings
                // were added, as References does.
                astr[i] = (string)lstbox.SelectedItems[i];
            }
            return astr;
        }
    }

    public MultiFilePickDialog(string strText)
    {
        Text = strText;
        ClientSize = new Size(216, 236);
        
        // Create the list box.

        lstbox = new ListBox();
        lstbox.Parent = this;
        lstbox.Sorted = true;
        // MultiSimple lets each click toggle one item's selection without Ctrl or Shift.
        lstbox.SelectionMode = SelectionMode.MultiSimple;
        // Adding Bottom to the default Top and Left anchors makes the list grow taller with the
        // form.
        lstbox.Anchor |= AnchorStyles.Bottom;
        lstbox.Location = new Point(8, 8);
        lstbox.Size = new Size(200, 200);

        // Create the two buttons.

        Button btn = new Button();
        btn.Parent = this;
        btn.Text = "OK";
        btn.Location = new Point(24, 216);
        btn.Size = new Size(64, 12);
        btn.DialogResult = DialogResult.OK;
        AcceptButton = btn;

        btn = new Button();
        btn.Parent = this;
        btn.Text = "Cancel";
        btn.Location = new Point(128, 216);
        btn.Size = new Size(64, 12);
        btn.DialogResult = DialogResult.Cancel;
        CancelButton = btn;

        // Set up scaling.

        AutoScaleBaseSize = new Size(4, 8);
    }
}
