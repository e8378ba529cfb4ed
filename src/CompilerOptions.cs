/*
 * Holds a project's compiler settings as fields, with defaults of a console exe and warning level
 * 4. The Dictionary getter turns them into switches for CSharpCompiler, which writes booleans as
 * /name+ or /name- and every other value as /name:"value".
 */
using System.Collections.Specialized;

/// <summary>
/// A project's compiler settings; Dictionary gives them as compiler switches keyed by the
/// compiler's own option names.
/// </summary>
internal class CompilerOptions
{
     public string OutputType = "exe";
     public string ApplicationIcon;
     public string StartupObject;
     public string DefineConstants;
     public string DocumentationFile;
     public bool   OverflowCheck;
     public bool   DebugSymbols;
     public bool   Optimize;
     public bool   AllowUnsafe;
     public bool   WarningsAsErrors;
     public int    WarningLevel = 4;

     /// <summary>
     /// A new dictionary is made on each read, so editing it leaves the fields unchanged; the five
     /// bools and the int are always present.
     /// </summary>
     public ListDictionary Dictionary
     {
          get
          {
               ListDictionary dict = new ListDictionary();

               AddString(dict, "target", OutputType);
               dict.Add("checked", OverflowCheck);
               dict.Add("debug", DebugSymbols);
               dict.Add("optimize", Optimize);
               dict.Add("unsafe", AllowUnsafe);
               // The level goes in as an int, which the compiler wrapper quotes; for example, 4
               // becomes /warn:"4".
               dict.Add("warn", WarningLevel);
               dict.Add("warnaserror", WarningsAsErrors);
               AddString(dict, "define", DefineConstants);
               AddString(dict, "doc", DocumentationFile);
               AddString(dict, "main", StartupObject);
               AddString(dict, "win32icon", ApplicationIcon);

               return dict;
          }
     }

     /// <summary>
     /// ListDictionary.Add throws on a duplicate key, so the getter must add each key only once.
     /// </summary>
     static void AddString(ListDictionary dict, string strKey, string strValue)
     {
          // An empty setting gives no switch at all.
          if (strValue != null && strValue.Length > 0)
               dict.Add(strKey, strValue);
     }
}
