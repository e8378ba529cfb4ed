using System.Windows.Forms;
using System.Drawing;

internal class SourceForm : Form
     {
     private EditorTextBox txtbox;

     public EditorTextBox TextBox
          {
          get { return txtbox; }
          }

     public SourceForm(Form frmMain)
          {
          // Set the MDI parent
                         
          MdiParent = frmMain;

          // Create a text box and parent it to the form

          txtbox = new EditorTextBox();
          txtbox.Parent = this;
          txtbox.Dock = DockStyle.Fill;
          txtbox.Multiline = true;
          txtbox.WordWrap = false;
          txtbox.AcceptsTab = true;
          txtbox.ScrollBars = RichTextBoxScrollBars.Both;
          txtbox.Font = (Font) Registry.Get("TextBoxFont",
               typeof(Font),
               new Font(FontFamily.GenericMonospace, 10));

          txtbox.ForeColor = (Color) Registry.Get("TextBoxForegroundColor",
               typeof(Color),
               txtbox.ForeColor);

          txtbox.BackColor = (Color) Registry.Get("TextBoxBackgroundColor",
               typeof(Color),
               txtbox.BackColor);

          txtbox.TabSpaces = (int) Registry.Get("TabSpaces",
               typeof(int),
               4);

          txtbox.AutoTabs = (bool) Registry.Get("AutoTabs",
               typeof(bool),
               true);

          Show();
          }
     }
