/*
 * Starts the editor in a "Key of C# Projects" folder under My Documents, creating the folder if
 * needed, and opens the project file named by the first command-line argument once the main form
 * has loaded.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

class KeyOfCSharp : KeyOfCSharpHelpMenu
{
    [STAThread]
    public static void Main(string[] astrArg)
    {
        
        Environment.CurrentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        
        Directory.CreateDirectory("Key of C# Projects");
        Directory.SetCurrentDirectory("Key of C# Projects");
        
        Application.Run(new KeyOfCSharp());
    }

    public KeyOfCSharp()
    {
        Icon = new Icon(GetType(), "KeyOfCSharp.ico");
    }

    protected override void OnLoad(EventArgs ea)
    {
        base.OnLoad(ea);

        // Open project if specified on the command line.

        string[] astrCommand = Environment.GetCommandLineArgs();

        // Element 0 of GetCommandLineArgs is the program itself, so a length above 1 means a
        // project path was given; any later arguments are ignored.
        if (astrCommand.Length > 1)
        {
            OpenProject(astrCommand[1]);
        }
    }
}
