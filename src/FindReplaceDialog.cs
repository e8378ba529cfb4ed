/*
 * Builds a find-and-replace form whose action buttons only raise events. FindNext, Replace and
 * ReplaceAll go to the owner, which reads FindText, ReplaceText, MatchCase and FindDown to do the
 * work. CloseDlg fires after the form closes, whether by Cancel, Escape or the close box. The
 * three action buttons are enabled only while the find box holds text. The controls are protected,
 * so derived dialogs can reach and rearrange them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The modeless dialog behind FindDialog and ReplaceDialog; it only raises events, and its owner
/// does the searching.
/// </summary>
internal class FindReplaceDialog : Form
{
     /// <summary>
     /// Each event passes the dialog itself as sender, so a handler can read the search settings
     /// from it.
     /// </summary>
     public event EventHandler FindNext, Replace, ReplaceAll, CloseDlg;

     protected Label labelFind, labelReplace;
     protected TextBox txtboxFind, txtboxReplace;
     protected CheckBox chkboxMatchCase;
     protected GroupBox grpboxDirection;
     protected RadioButton radiobtnUp, radiobtnDown;
     protected Button btnFindNext, btnReplace, btnReplaceAll, btnCancel;

     public string FindText
     {
          get { return txtboxFind.Text; }
          set { txtboxFind.Text = value; }
     }

     public string ReplaceText
     {
          get { return txtboxReplace.Text; }
          set { txtboxReplace.Text = value; }
     }

     public bool MatchCase
     {
          get { return chkboxMatchCase.Checked; }
          set { chkboxMatchCase.Checked = value; }
     }

     /// <summary>
     /// The setter sets both radio buttons so they disagree even before the group box's own
     /// switching runs, while the getter reads only Down.
     /// </summary>
     public bool FindDown
     {
          get { return radiobtnDown.Checked; }
          set
          {
               radiobtnDown.Checked = value;
               radiobtnUp.Checked = !value;
          }
     }

     public FindReplaceDialog()
     {
          FormBorderStyle = FormBorderStyle.FixedDialog;
          MaximizeBox = false;
          MinimizeBox = false;
          ShowInTaskbar = false;
          StartPosition = FormStartPosition.CenterParent;
          ClientSize = new Size(280, 84);

          labelFind = new Label();
          labelFind.Parent = this;
          labelFind.Text = "Find what:";
          labelFind.Location = new Point(8, 8);
          labelFind.Size = new Size(48, 12);

          txtboxFind = new TextBox();
          txtboxFind.Parent = this;
          txtboxFind.Location = new Point(60, 8);
          txtboxFind.Size = new Size(136, 12);
          // The handler uses buttons made further down, so the constructor calls it by hand once
          // they exist.
          txtboxFind.TextChanged += new EventHandler(TextBoxFindOnTextChanged);

          labelReplace = new Label();
          labelReplace.Parent = this;
          labelReplace.Text = "Replace with:";
          labelReplace.Location = new Point(8, 24);
          labelReplace.Size = new Size(52, 12);

          txtboxReplace = new TextBox();
          txtboxReplace.Parent = this;
          txtboxReplace.Location = new Point(60, 24);
          txtboxReplace.Size = new Size(136, 12);

          chkboxMatchCase = new CheckBox();
          chkboxMatchCase.Parent = this;
          chkboxMatchCase.Text = "Match case";
          chkboxMatchCase.Location = new Point(8, 60);
          chkboxMatchCase.Size = new Size(60, 12);

          grpboxDirection = new GroupBox();
          grpboxDirection.Parent = this;
          grpboxDirection.Text = "Direction";
          grpboxDirection.Location = new Point(100, 44);
          grpboxDirection.Size = new Size(96, 32);

          radiobtnUp = new RadioButton();
          radiobtnUp.Parent = grpboxDirection;
          radiobtnUp.Text = "Up";
          radiobtnUp.Location = new Point(8, 14);
          radiobtnUp.Size = new Size(36, 12);

          radiobtnDown = new RadioButton();
          radiobtnDown.Parent = grpboxDirection;
          radiobtnDown.Text = "Down";
          radiobtnDown.Location = new Point(48, 14);
          radiobtnDown.Size = new Size(40, 12);
          // Down is the starting direction, so FindDown begins true.
          radiobtnDown.Checked = true;

          // The buttons stand in a column on the right, Replace just below Find Next.
          btnFindNext = MakeButton("Find Next", 8);
          btnFindNext.Click += new EventHandler(ButtonFindNextOnClick);
          // Enter in either text box presses Find Next, never Replace.
          AcceptButton = btnFindNext;

          btnReplace = MakeButton("Replace", 24);
          btnReplace.Click += new EventHandler(ButtonReplaceOnClick);

          btnReplaceAll = MakeButton("Replace All", 40);
          btnReplaceAll.Click += new EventHandler(ButtonReplaceAllOnClick);

          btnCancel = MakeButton("Cancel", 56);
          btnCancel.Click += new EventHandler(ButtonCancelOnClick);
          // Escape clicks Cancel, whose handler closes the form, and that raises CloseDlg.
          CancelButton = btnCancel;

          // Called once with the still-empty find box, so the three action buttons start disabled.
          TextBoxFindOnTextChanged(txtboxFind, EventArgs.Empty);
          AutoScaleBaseSize = new Size(4, 8);
     }

     Button MakeButton(string strText, int y)
     {
          Button btn = new Button();
          btn.Parent = this;
          btn.Text = strText;
          // Every button sits at x 208, right of the text boxes, which end at 60 + 136 = 196.
          btn.Location = new Point(208, y);
          btn.Size = new Size(64, 14);
          return btn;
     }

     void TextBoxFindOnTextChanged(object obj, EventArgs ea)
     {
          // Nothing is searched for until there is something to find.
          btnFindNext.Enabled = btnReplace.Enabled = btnReplaceAll.Enabled =
               txtboxFind.TextLength > 0;
     }

     void ButtonFindNextOnClick(object obj, EventArgs ea)
     {
          // A click does nothing when no handler is attached.
          if (FindNext != null)
               FindNext(this, ea);
     }

     void ButtonReplaceOnClick(object obj, EventArgs ea)
     {
          if (Replace != null)
               Replace(this, ea);
     }

     void ButtonReplaceAllOnClick(object obj, EventArgs ea)
     {
          if (ReplaceAll != null)
               ReplaceAll(this, ea);
     }

     void ButtonCancelOnClick(object obj, EventArgs ea)
     {
          // The dialog is modeless, so Close rather than DialogResult ends it, and OnClosed
          // follows.
          Close();
     }

     /// <summary>
     /// Runs after the form is closed by any route, so the owner learns of every closing, not only
     /// Cancel.
     /// </summary>
     protected override void OnClosed(EventArgs ea)
     {
          base.OnClosed(ea);

          if (CloseDlg != null)
               CloseDlg(this, ea);
     }
}
