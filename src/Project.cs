/*
 * Holds a project's source files, resources, references and compiler options, and tracks whether
 * any of them changed. SaveAll writes the project as indented XML named after the project and then
 * saves each source file. LoadProject builds a Project from such a file, or from a file whose root
 * is VisualStudioProject, where only the Release configuration's settings are applied. Loading
 * moves one XmlTextReader forward through a chain of static readers. Each reader consumes its
 * element up to an end tag and returns true only when that end tag has the expected name; a false
 * return ends the enclosing loops. Exceptions that the save and read code catches, and premature
 * ends of input, are collected as messages in the static ErrorList instead of being thrown.
 */
using System;
using Microsoft.CSharp;
using System.Collections;
using System.IO;
using System.Xml;

internal class Project
{
     /// <summary>
     /// The list is static, so every Project shares it. SaveAll and LoadProject each clear it
     /// first, and callers inspect it afterwards.
     /// </summary>
     public static ArrayList ErrorList = new ArrayList();

     public bool NeedToSave
     {
          get
          {
               // Each source file is checked first, then the project's own flag, then the source
               // list's flag, and finally the references flag.
               foreach (SourceFile sf in SourceFiles)
                    if (sf.NeedToSave)
                         return true;
               
			   if (! bDirty && ! SourceFiles.NeedToSave)
                    return References.NeedToSave;
               
			   return true;
          }
          set
          {
               // The setter pushes one value into every source file and all three flags.
               // LoadProject passes false to clear the changes made while the project was being
               // built.
               foreach (SourceFile sf in SourceFiles)
                    sf.NeedToSave = value;

               bDirty = SourceFiles.NeedToSave = References.NeedToSave = value;
          }
     }
     public string ProjectName
     {
          get
          {
               return strProjectName;
          }
          set
          {
               strProjectName = value;
               // The constructor assigns the name through this property, so a newly created
               // project starts out dirty.
               bDirty = true;
          }
     }
     public string TargetName
     {
          get
          {
               // For example, a project named "Hello" with OutputType "library" targets
               // "Hello.dll"; with any other output type it targets "Hello.exe".
               return strProjectName + 
                     (CompilerOptions.OutputType == "library" ? ".dll" : 
                                                                 ".exe");
          }
     }
     public CompilerOptions CompilerOptions
     {
          get
          {
               return co;
          }
          set
          {
               co = value;
               bDirty = true;
          }
     }
     /// <summary>
     /// Each collection keeps its own NeedToSave flag, which its add, remove and set members raise.
     /// </summary>
     public SourceFileArray SourceFiles = new SourceFileArray();
     public ResourceArray   ResourceFiles = new ResourceArray();
     public ReferencesArray References = new ReferencesArray();

     // Private fields.

     string    strProjectName = null;
     CompilerOptions co = new CompilerOptions();
     bool      bDirty;
     
     // Constructors.

     public Project(string strProjectName)
     {
          ProjectName = strProjectName;
     }
     
     // Save as XML
     
     public void SaveAll()
     {
          // The flags are cleared only if WriteXml returns without throwing. Each source file is
          // then saved in its own try, so one failure does not stop the others, and only files
          // that saved keep NeedToSave false.
          ErrorList.Clear();
          
          try
          {
               WriteXml();
               bDirty = SourceFiles.NeedToSave = References.NeedToSave = false;
          }
          catch (Exception exc)
          {
               ErrorList.Add(exc.Message);
          }

          foreach (SourceFile sf in SourceFiles)
          {               
               try
               {
                    sf.Save();
                    sf.NeedToSave = false;
               }
               catch (Exception exc)
               {
                    ErrorList.Add(exc.Message);
               }
          }
     }
     public CompilerError[] Compile()
     {
          // The final argument, true, lists the warnings along with the errors.
          return CSharpCompiler.Compile(SourceFiles.Texts, 
                                        SourceFiles.Names,
                                        TargetName,
                                        References.FileNames,
                                        CompilerOptions.Dictionary,
                                        true);
     }

     /// <summary>
     /// Writes to the project name plus ".kcsproj" in the current directory. Source files are
     /// written with RelPath only, which ReadFiles treats as Compile because BuildAction is then
     /// null.
     /// </summary>
     public void WriteXml()
     {
          XmlTextWriter  xtw = new XmlTextWriter(strProjectName + ".kcsproj", null);
          xtw.Formatting = Formatting.Indented;
          xtw.WriteStartDocument();

          xtw.WriteStartElement("KeyofCSharp");
          xtw.WriteAttributeString("Version", "1.0");

          xtw.WriteStartElement("Files");

          for (int i = 0; i < SourceFiles.Names.Length; i++)
          {
               xtw.WriteStartElement("File");
               xtw.WriteAttributeString("RelPath", SourceFiles.Names[i]);
               xtw.WriteEndElement();
          }
          // Resources keep their build action, which ReadFiles reads back.
          for (int i = 0; i < ResourceFiles.Count; i++)
          {
               xtw.WriteStartElement("File");
               xtw.WriteAttributeString("RelPath", ResourceFiles[i].Name);
               xtw.WriteAttributeString("BuildAction", "EmbeddedResource");
               xtw.WriteEndElement();
          }
          xtw.WriteEndElement();

          xtw.WriteStartElement("References");

          for (int i = 0; i < References.Count; i++)
	      {
               xtw.WriteStartElement("Reference");
               // Private references keep all three attributes. Others keep only Name, so on load
               // the Reference constructor rebuilds HintPath as Name + ".dll" and Private reads as
               // false.
               if (References[i].Private)
               {
                    xtw.WriteAttributeString("Name", References[i].Name);
                    xtw.WriteAttributeString("HintPath", References[i].HintPath);
                    xtw.WriteAttributeString("Private", References[i].Private.ToString());
               }
               else
                    xtw.WriteAttributeString("Name", References[i].Name);
               xtw.WriteEndElement();
          }
          xtw.WriteEndElement();

          xtw.WriteStartElement("Settings");
          xtw.WriteAttributeString("CheckForOverflowUnderflow", CompilerOptions.OverflowCheck.ToString());
          xtw.WriteAttributeString("DefineConstants", CompilerOptions.DefineConstants);
          xtw.WriteAttributeString("DebugSymbols", CompilerOptions.DebugSymbols.ToString());
          xtw.WriteAttributeString("DocumentationFile", CompilerOptions.DocumentationFile);
          xtw.WriteAttributeString("StartupObject", CompilerOptions.StartupObject);
          xtw.WriteAttributeString("Optimize", CompilerOptions.Optimize.ToString());

          string str = CompilerOptions.OutputType;
          // The lowercase compiler values are written capitalised, as ReadCommonSettings expects;
          // any other value is written unchanged.
          if      (str == "exe")    str = "Exe";
          else if (str == "winexe") str = "WinExe";
          else if (str == "library")    str = "Library";
          xtw.WriteAttributeString("OutputType", str);

          xtw.WriteAttributeString("AllowUnsafeBlocks", CompilerOptions.AllowUnsafe.ToString());
          xtw.WriteAttributeString("WarningLevel", CompilerOptions.WarningLevel.ToString());
          xtw.WriteAttributeString("TreatWarningsAsErrors", CompilerOptions.WarningsAsErrors.ToString());
          xtw.WriteAttributeString("ApplicationIcon", CompilerOptions.ApplicationIcon);

          xtw.WriteEndElement(); // Settings
          xtw.WriteEndElement(); // KeyofCSharp
          xtw.WriteEndDocument();

          // Closing flushes the indented output to the file and releases it.
          xtw.Close();
     }

     // Load as XML

     public static Project LoadProject(string strProjectFile)
     {
          // Open the project.

          Project     proj = new Project(Path.GetFileNameWithoutExtension(strProjectFile));
          // For example, "Hello.kcsproj" gives a project named "Hello".
          ErrorList.Clear();

          XmlTextReader xtr = new XmlTextReader(strProjectFile);
          // With no resolver, external references in the document such as DTDs are not fetched
          // while reading.
          xtr.XmlResolver = null;

          // The loop skips everything until it meets a root element it knows. It stops after that
          // element reads through to its end tag, or when MyXtrRead reports an error or the end of
          // input.
          while (MyXtrRead(xtr))
          {
               if (xtr.NodeType == XmlNodeType.Element)
               {
                    if (xtr.Name == "KeyofCSharp")
                    {
                         if (ReadKeyElements(proj, xtr))
                              break;
                         continue;
                    }
                    if (xtr.Name == "VisualStudioProject")
                    {
                         if (ReadVspElements(proj, xtr))
                              break;
                    }
               }
          }

          xtr.Close();
          // Building the project set dirty flags through the ProjectName setter and the Add calls,
          // so they are cleared here.
          proj.NeedToSave = false;
          return proj;
     }
     /// <summary>
     /// Every reader loop reads through this helper. When Read throws or the input ends, it records
     /// a message, closes the reader and returns false, which unwinds all the nested loops.
     /// Reaching the end of the document counts as premature, because each caller stops at its own
     /// end tag before that happens.
     /// </summary>
     static bool MyXtrRead(XmlTextReader xtr)
     {
          bool bReadSuccessful;

          try
          {
               bReadSuccessful = xtr.Read();
          }
          catch (Exception exc)
          {
               ErrorList.Add(exc.Message);
               xtr.Close();
               return false;
          }
          if (!bReadSuccessful)
          {
               ErrorList.Add("Premature end of project file");
               xtr.Close();
               return false;
          }
          return true;
     }

     // Read MSVS XML
     
     static bool ReadVspElements(Project proj, XmlTextReader xtr)
     {
          while (MyXtrRead(xtr))
          {
               if (xtr.NodeType == XmlNodeType.Element)
               {
                    // The whole C# section is delegated, and its result becomes this method's
                    // result.
                    if (xtr.Name == "CSHARP")
                         return ReadVsCSharpElements(proj, xtr);
               }
               else if (xtr.NodeType == XmlNodeType.EndElement)
                    if (xtr.Name == "VisualStudioProject")
                    {
                         // Reaching the root's end tag without a CSHARP element means the file had
                         // nothing to load.
                         ErrorList.Add("Could not find 'CSHARP' element in Visual C# project.");
                         return false;
                    }
          }
          return false;
     }
     static bool ReadVsCSharpElements(Project proj, XmlTextReader xtr)
     {
          while (MyXtrRead(xtr))
          {
               if (xtr.NodeType == XmlNodeType.Element)
               {
                    if (xtr.Name == "Build")
                    {
                         if (!ReadVsBuildElements(proj, xtr))
                              return false;
                    }
                    else if (xtr.Name == "Files")
                    {
                         if (!ReadVsFilesElements(proj, xtr))
                              return false;
                    }
               }
               else if (xtr.NodeType == XmlNodeType.EndElement)
                    return xtr.Name == "CSHARP";
          }
          return false;
     }
     static bool ReadVsFilesElements(Project proj, XmlTextReader xtr)
     {
          while (MyXtrRead(xtr))
          {
               if (xtr.NodeType == XmlNodeType.Element)
               {
                    // An empty Include has no end tag for ReadFiles to stop on, so it is skipped.
                    // A non-empty one is read until the closing Include.
                    if (xtr.Name == "Include" && !xtr.IsEmptyElement)
                         if (!ReadFiles(proj, xtr, xtr.Name))
                              return false;
               }
               else if (xtr.NodeType == XmlNodeType.EndElement)
                    return xtr.Name == "Files";
          }
          return false;
     }
     static bool ReadVsBuildElements(Project proj, XmlTextReader xtr)
     {
          while (MyXtrRead(xtr))
          {
               if (xtr.NodeType == XmlNodeType.Element)
               {
                    if (xtr.Name == "Settings")
                    {
                         // Output type, icon and startup object come from attributes on the
                         // Settings element itself. ReadVsSettings then walks its Config children,
                         // and only the one named "Release" is applied.
                         ReadCommonSettings(proj, xtr);
                         if (!ReadVsSettings(proj, xtr))
                              return false;
                    }
                    else if (xtr.Name == "References" && !xtr.IsEmptyElement)
                    {
                         if (!ReadReferences(proj, xtr))
                              return false;
                    }
               }
               else if (xtr.NodeType == XmlNodeType.EndElement)
                    return xtr.Name == "Build";
          }
          return false;
     }
     static bool ReadVsSettings(Project proj, XmlTextReader xtr)
     {
          while (MyXtrRead(xtr))
          {
               if (xtr.NodeType == XmlNodeType.Element)
               {
                    if (xtr.Name == "Config" && 
                         "Release" == xtr.GetAttribute("Name"))
                         ReadConfigSettings(proj, xtr);
               }
               else if (xtr.NodeType == XmlNodeType.EndElement)
                    return xtr.Name == "Settings";
          }
          return false;
     }

     // Read KeyofCSharp XML

     static bool ReadKeyElements(Project proj, XmlTextReader xtr)
     {
          while (MyXtrRead(xtr))
          {
               if (xtr.NodeType == XmlNodeType.Element)
               {
                    switch (String.Intern(xtr.Name))
                    {
                    case "Files":
                         // An empty element is skipped for the same reason as in the Visual C#
                         // path.
                         if (!xtr.IsEmptyElement && !ReadFiles(proj, xtr, xtr.Name))
                              return false;
                         break;

                    case "References":
                         if (!xtr.IsEmptyElement && !ReadReferences(proj, xtr))
                              return false;
                         break;

                    // In this format one Settings element carries both the common attributes and
                    // the configuration attributes, so both readers take them from the same
                    // element.
                    case "Settings":
                         ReadCommonSettings(proj, xtr);
                         ReadConfigSettings(proj, xtr);
                         break;
                    }
               }
               else if (xtr.NodeType == XmlNodeType.EndElement)
                    return xtr.Name == "KeyofCSharp";
          }
          return false;
     }
     static void ReadCommonSettings(Project proj, XmlTextReader xtr)
     {
          // This method reads attributes of the current element without advancing the reader, and
          // a missing attribute yields null. The capitalised names are mapped back to the
          // lowercase values that TargetName and WriteXml compare against.
          string str = xtr.GetAttribute("OutputType");

          if (str == "Exe") str = "exe";
          else if (str == "WinExe") str = "winexe";
          else if (str == "Library")    str = "library";

          proj.CompilerOptions.OutputType      = str;
          proj.CompilerOptions.ApplicationIcon = xtr.GetAttribute("ApplicationIcon");
          proj.CompilerOptions.StartupObject   = xtr.GetAttribute("StartupObject");
     }
     static void ReadConfigSettings(Project proj, XmlTextReader xtr)
     {
          // Boolean.Parse and Int32.Parse throw on a missing or invalid attribute; the message is
          // collected like the other load errors, and the settings after it keep their values.
          try
          {
               proj.CompilerOptions.OverflowCheck    = Boolean.Parse(xtr.GetAttribute("CheckForOverflowUnderflow"));
               proj.CompilerOptions.DefineConstants  = xtr.GetAttribute("DefineConstants");
               proj.CompilerOptions.DebugSymbols     = Boolean.Parse(xtr.GetAttribute("DebugSymbols"));
               proj.CompilerOptions.DocumentationFile = xtr.GetAttribute("DocumentationFile");
               proj.CompilerOptions.Optimize         = Boolean.Parse(xtr.GetAttribute("Optimize"));
               proj.CompilerOptions.AllowUnsafe      = Boolean.Parse(xtr.GetAttribute("AllowUnsafeBlocks"));
               proj.CompilerOptions.WarningLevel     = Int32.Parse(xtr.GetAttribute("WarningLevel"));
               proj.CompilerOptions.WarningsAsErrors = Boolean.Parse(xtr.GetAttribute("TreatWarningsAsErrors"));
          }
          catch (Exception exc)
          {
               ErrorList.Add(exc.Message);
          }
     }
     /// <summary>
     /// A Link attribute overrides RelPath. A missing BuildAction, or "Compile" in any letter case,
     /// loads the file from disk and adds it only if Load succeeds. "EmbeddedResource" adds a
     /// Resource without opening the file, and any other build action is ignored. File elements are
     /// expected to be empty, so the first end tag reached ends the list, and it succeeds only if
     /// it matches strEndElement.
     /// </summary>
     static bool ReadFiles(Project proj, XmlTextReader xtr, string strEndElement)
     {
          while (MyXtrRead(xtr))
          {
               if (xtr.NodeType == XmlNodeType.Element && xtr.Name == "File")
               {
                    string strFileName  = xtr.GetAttribute("RelPath");
                    string strBuildAct  = xtr.GetAttribute("BuildAction");
                    string strLinkFile  = xtr.GetAttribute("Link");
                    
                    if (strLinkFile != null)
                         strFileName = strLinkFile;

                    if (strBuildAct == null  ||
                        string.Compare(strBuildAct, "Compile", true) == 0)
                    {
                         SourceFile sf = new SourceFile(strFileName);
                         try
                         {
                              sf.Load();
                              proj.SourceFiles.Add(sf);
                         }
                         catch (Exception exc)
                         {
                              ErrorList.Add(exc.Message);
                         }
                    }
                    else if (string.Compare(strBuildAct, "EmbeddedResource", true) == 0)
                    {
                         Resource rf = new Resource(strFileName);
                         proj.ResourceFiles.Add(rf);
                    }

               }
               else if (xtr.NodeType == XmlNodeType.EndElement)
                    return xtr.Name == strEndElement;
          }
          return false;
     }
     static bool ReadReferences(Project proj, XmlTextReader xtr)
     {
          while (MyXtrRead(xtr))
          {
               if (xtr.NodeType == XmlNodeType.Element && xtr.Name == "Reference")
               {
                    string strName = xtr.GetAttribute("Name");
                    string strHint = xtr.GetAttribute("HintPath");
                    string strPriv = xtr.GetAttribute("Private"); 
                    // The flag is true only for the exact text "True", which is how WriteXml
                    // writes Boolean.ToString(); "true" in lowercase reads as false.
                    bool   bPriv = strPriv != null && strPriv == "True";

                    // The constructor fills in a missing name or hint path from the other one.
                    Reference refr = new Reference(strName, strHint, bPriv);
                    
                    proj.References.Add(refr);
               }
               else if (xtr.NodeType == XmlNodeType.EndElement)
                    return xtr.Name == "References";
          }
          return false;
     }
}
