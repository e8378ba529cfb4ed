using System;
using System.IO;

class MyDocuments
{
    /// <summary>
    /// Maps between the real My Documents path and the display alias "My Documents".
    /// </summary>
    public static readonly string Real = Environment.GetFolderPath(
                                            Environment.SpecialFolder.MyDocuments);
    public const string Alias = "My Documents";

    public static string AliasToReal(string strPath)
    {
        // A plain prefix test: "My Documents2\x" matches as well, giving Real + "2\x".
        if (strPath.StartsWith(Alias))
        {
            strPath = Real + strPath.Substring(Alias.Length);
        }
        return strPath;
    }

    public static string RealToAlias(string strPath)
    {
        if (strPath.StartsWith(Real))
        {
            strPath = Alias + strPath.Substring(Real.Length);
        }
        return strPath;
    }

    //////////////////////////////////////////
    //
    // Method to return a Microsoft Word-like
    //      relative path:  

    // That is, C:\Program Files\Key Of CSharp\SimplePad relative to
    //  C:\Program Files results in Key Of CSharp\SimplePad, not something
    //  like ..\..\Key Of CSharp\SimplePad.

    // The second version lets you specify the path, while the first version
    //  uses the current directory.

    public static string GetRelativePath(string strFile)
    {
        return GetRelativePath(strFile, Environment.CurrentDirectory);
    }

    public static string GetRelativePath(string strFile, string strPath)
    {
        // Convert to full path names.

        strFile = Path.GetFullPath(strFile);
        strPath = Path.GetFullPath(strPath);

        // Check that on the same drive to see if need to return full name.

        if (strFile[0] != strPath[0])
        {
            return strFile;
        }

        // Add ending "\" to directory name if not already there.

        if (strPath[strPath.Length - 1] != Path.DirectorySeparatorChar)
        {
            strPath += Path.DirectorySeparatorChar;
        }

        // Back up to after last "\" prior to point where path names are different.

        int i;

        // i stops at the first differing character, or where a shorter file name ends, and then
        // moves back to just after the last separator before it, so the common part ends on a
        // whole directory.
        for (i = 0; i < strPath.Length; i++)
        {
            if (i == strFile.Length || strFile[i] != strPath[i])
            {
                i = strFile.LastIndexOf(Path.DirectorySeparatorChar, i - 1) + 1;
                break;
            }
        }

        // Return the rest of the file name if the file is within the path directory.

        if (i == strPath.Length)
        {
            return strFile.Substring(i);
        }

        // Begin the relative path and loop through the rest of the characters in path.

        string strRelPath = ".." + Path.DirectorySeparatorChar;
        string strFilePath = strFile.Substring(i);

        // Adds one "..\" for each separator left in the base path. For example, C:\A\X\f.cs with
        // base C:\A\B\C\ gives ..\..\X\f.cs.
        for (; i < strPath.Length; i++)
        {
            if (strPath[i] == Path.DirectorySeparatorChar)
            {
                strFilePath = strRelPath + strFilePath;
            }
        }
        return strFilePath;
    }
}
