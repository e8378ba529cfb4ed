/*
 * Exercises the source editor through a running IDE. Each test writes a small project into a fresh
 * temporary folder, starts the main window and opens the project. It then drives the editor's text
 * box, menus, status bar and Find dialog as a user would, reaching non-public handlers through
 * reflection. Because the text box is reached through the window in use, every test that types or
 * selects opens a project first. The test without a project checks that editing commands stay
 * inert.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// Writes a project whose only source file, Ed.cs, holds the given text, then starts the IDE
    /// and opens the project; the caller owns and disposes the returned form.
    /// </summary>
    static Form OpenWith(string strText)
    {
        string strFile = Ide.Project("Ed", "Exe", "Ed.cs", strText);
        Form form = Ide.Start();
        Ide.OpenProject(form, strFile);
        return form;
    }

    static EditorTextBox TextBox(Form form)
    {
        // Reads the text box of whichever source window is active, which after OpenWith is the
        // single Ed.cs window.
        return ((KeyOfCSharpNoMenus)form).ActiveTextBox;
    }

    [Fact]
    public void StatusBarFollowsTheCaretAndTheSelectionOfTheWindowInUse()
    {
        string strFile = Ide.Project("Two", "Exe", "A.cs", "ab\ncdef", "B.cs", "class B { }");

        using (Form form = Ide.Start())
        {
            Ide.OpenProject(form, strFile);
            StatusBarPanel panel = Ide.Field<StatusBarPanel>(form, "statLineCol");
            // A.cs starts out inactive, so the status bar must switch windows to follow it.
            SourceForm formA = form.MdiChildren.Cast<SourceForm>().Single(f => f.Text == "A.cs");
            Assert.NotSame(formA, form.ActiveMdiChild);

            // A click on a window activates it through the MDI client, as does the Window list.
            MdiClient mdiclient = form.Controls.OfType<MdiClient>().Single();
            Ide.Call(mdiclient, typeof(MdiClient), "ActivateChild", formA);
            Assert.Same(formA, form.ActiveMdiChild);

            formA.TextBox.SelectionStart = 4;
            formA.TextBox.SelectionLength = 0;
            Assert.Equal("Line 2 Col 2", panel.Text);

            formA.TextBox.SelectionStart = 1;
            formA.TextBox.SelectionLength = 5;
            Assert.Equal("Line 1 Col 2 - Line 2 Col 4", panel.Text);

            Ide.Click(form, "Edit", "Cut");
            // Cutting "b\ncde" leaves "af" with the caret at index 1 and nothing selected, so only
            // one position shows.
            Assert.Equal("Line 1 Col 2", panel.Text);

            // The text is marked unmodified before the project closes, so closing meets no unsaved
            // edit; with no window left the panel is blank.
            formA.TextBox.Modified = false;
            Ide.Click(form, "File", "Close Project");
            Assert.Equal("", panel.Text);
        }
    }

    [Fact]
    public void CutAndPasteMoveAWordAndUndoTakesTypingBack()
    {
        using (Form form = OpenWith("first second third\n"))
        {
            EditorTextBox tbox = TextBox(form);
            tbox.SelectionStart = 0;
            tbox.SelectionLength = 0;
            // The character goes through the control's window procedure, as a keystroke would,
            // rather than through Text, so the edit can be undone.
            Message msg = Message.Create(tbox.Handle, 0x0102, (IntPtr)'x', IntPtr.Zero);   // WM_CHAR
            Ide.Call(tbox, typeof(RichTextBox), "WndProc", msg);
            Assert.Equal("xfirst second third\n", tbox.Text);

            Ide.Click(form, "Edit", "Undo");
            Assert.Equal("first second third\n", tbox.Text);

            tbox.SelectionStart = 0;
            tbox.SelectionLength = 6;
            Ide.Click(form, "Edit", "Cut");
            // Cutting "first " leaves "second third\n"; index 7 is right after "second ", so
            // pasting there swaps the two words.
            tbox.SelectionStart = 7;
            tbox.SelectionLength = 0;
            Ide.Click(form, "Edit", "Paste");
            Assert.Equal("second first third\n", tbox.Text);
        }
    }

    [Fact]
    public void TabTypesSpacesToTheNextStopAndEnterKeepsTheIndent()
    {
        using (Form form = OpenWith("    x"))
        {
            EditorTextBox tbox = TextBox(form);
            // The caret sits after 'x', at column 5.
            tbox.SelectionStart = 5;

            // From column 5 the next tab stop is column 8, so Tab inserts three spaces rather than
            // a tab character.
            Ide.Call(tbox, typeof(EditorTextBox), "OnKeyDown", new KeyEventArgs(Keys.Tab));
            Assert.Equal("    x   ", tbox.Text);

            // Enter inserts a newline followed by the current line's four leading spaces.
            Ide.Call(tbox, typeof(EditorTextBox), "OnKeyPress", new KeyPressEventArgs('\r'));
            Assert.Equal("    x   \n    ", tbox.Text);

            tbox.AutoTabs = false;
            // With AutoTabs off the key is left to the control's normal typing, which a direct
            // OnKeyPress call does not carry out, so the text stays as it was.
            Ide.Call(tbox, typeof(EditorTextBox), "OnKeyPress", new KeyPressEventArgs('\r'));
            Assert.Equal("    x   \n    ", tbox.Text);
        }
    }

    [Fact]
    public void ScrollPositionPutsTheViewBackAfterTheSelectionMoves()
    {
        // Three hundred lines give enough height to scroll well away from the top.
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < 300; i++)
            sb.Append("line " + i + "\n");

        using (Form form = OpenWith(sb.ToString()))
        {
            EditorTextBox tbox = TextBox(form);
            tbox.ScrollPosition = new Point(0, 1000);
            Point pt = tbox.ScrollPosition;
            Point ptFirst = tbox.GetPositionFromCharIndex(0);
            // A first character far above the view, with Y below -500, shows that the scroll took
            // effect.
            Assert.True(ptFirst.Y < -500);

            // Moving the caret to the start scrolls the view away; restoring the saved point must
            // put the first character back exactly where it was.
            tbox.SelectionStart = 0;
            tbox.ScrollPosition = pt;
            Assert.Equal(ptFirst, tbox.GetPositionFromCharIndex(0));
        }
    }

    [Fact]
    public void FindSearchesDownAndUpAndReplaceAllIgnoresCase()
    {
        using (Form form = OpenWith("Alpha beta ALPHA"))
        {
            EditorTextBox tbox = TextBox(form);
            Ide.Click(form, "Edit", "Find...");
            FindReplaceDialog dlg = (FindReplaceDialog)form.OwnedForms.Single();
            // Lower-case search text matches "Alpha" at 0 and "ALPHA" at 11, so the search ignores
            // case.
            dlg.FindText = "alpha";

            Ide.Button(dlg, "Find Next").PerformClick();
            Assert.Equal(0, tbox.SelectionStart);
            Ide.Button(dlg, "Find Next").PerformClick();
            Assert.Equal(11, tbox.SelectionStart);
            // Searching up from the match at 11 finds the earlier one at 0 and selects all five
            // characters.
            dlg.FindDown = false;
            Ide.Button(dlg, "Find Next").PerformClick();
            Assert.Equal(0, tbox.SelectionStart);
            Assert.Equal(5, tbox.SelectionLength);
            Ide.Button(dlg, "Cancel").PerformClick();

            Ide.Click(form, "Edit", "Replace...");
            // Only the visible owned form is taken, since the Find dialog dismissed by Cancel may
            // still be owned.
            dlg = (FindReplaceDialog)form.OwnedForms.Single(f => f.Visible);
            dlg.ReplaceText = "x";
            // Modified is cleared first so the later check shows that Replace All itself marks the
            // text as changed.
            tbox.Modified = false;
            Ide.Button(dlg, "Replace All").PerformClick();
            Assert.Equal("x beta x", tbox.Text);
            Assert.True(tbox.Modified);
        }
    }

    [Fact]
    public void OnlyOneFindDialogOpensAndAClosedMessageBoxDoesNotBlockIt()
    {
        using (Form form = OpenWith("text"))
        {
            // With no search text yet, Find Next (F3) opens Find; Find then does not open twice.
            Ide.Click(form, "Edit", "Find Next");
            Ide.Click(form, "Edit", "Find...");
            Assert.Single(form.OwnedForms);
            form.OwnedForms[0].Close();

            // Mono leaves a closed MessageBox among the owned forms, hidden.
            new Form().Owner = form;
            Ide.Click(form, "Edit", "Find...");
            // Find must show its dialog even though a hidden owned form is already there.
            Assert.Single(form.OwnedForms, f => f.Visible);
        }
    }

    [Fact]
    public void EditShortcutsAndMenuDoNothingWithoutAWindow()
    {
        using (Form form = Ide.Start())
        {
            Message msg = new Message();
            // Ctrl+F with no project open goes straight to the command-key handler, as the
            // shortcut would.
            object[] aobj = { msg, Keys.Control | Keys.F };
            Ide.Call(form, typeof(KeyOfCSharpFileMenu), "ProcessCmdKey", aobj);

            Assert.Empty(form.OwnedForms);
            // Opening the Edit menu with no window leaves every item disabled.
            Assert.All(Ide.Menu(form, "Edit").MenuItems.Cast<MenuItem>(), mi => Assert.False(mi.Enabled));
        }
    }

    [Fact]
    public void EditMenuOpensOnAnEmptyClipboardWithPasteDisabled()
    {
        using (Form form = OpenWith("text"))
        {
            // With the clipboard emptied, the Edit menu's Popup must disable Paste.
            Clipboard.Clear();
            MenuItem miEdit = Ide.Menu(form, "Edit");

            Assert.False(miEdit.MenuItems.Cast<MenuItem>().Single(mi => mi.Text == "&Paste").Enabled);
        }
    }
}
