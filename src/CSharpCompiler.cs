using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using Microsoft.CSharp;
using CompilerError = Microsoft.CSharp.CompilerError;

/// <summary>
/// Compiles source texts with CodeDom's C# provider and reports the result as cscompmgd
/// CompilerErrors; that library's own Compiler.Compile reports nothing under Mono.
/// </summary>
internal class CSharpCompiler
{
     static ErrorLevel errlevHighest = ErrorLevel.None;

     /// <summary>
     /// The highest level among the errors of the last Compile; FatalError when the compiler could
     /// not be run, or when the Build menu called the compile off.
     /// </summary>
     public static ErrorLevel HighestErrorLevel
     {
          get { return errlevHighest; }
          set { errlevHighest = value; }
     }

     public static CompilerError[] Compile(string[] astrText, string[] astrName, string strTarget,
                                           string[] astrReference, IDictionary options,
                                           bool bWarnings)
     {
          // Each text is led by a #line naming its full path, so errors come back under the
          // file's own name rather than a temporary one.
          string[] astrSource = new string[astrText.Length];

          for (int i = 0; i < astrText.Length; i++)
               astrSource[i] = "#line 1 \"" + Path.GetFullPath(astrName[i]) + "\"\n" + astrText[i];

          CompilerParameters cp = new CompilerParameters(astrReference,
                                                         Path.GetFullPath(strTarget));
          cp.GenerateExecutable = "library" != (string)options["target"];

          // Switches given later on the command line override CodeDom's own defaults.
          string strOptions = "";

          foreach (DictionaryEntry de in options)
          {
               if (de.Value is bool)
                    strOptions += " /" + de.Key + ((bool)de.Value ? "+" : "-");
               else
                    strOptions += " /" + de.Key + ":\"" + de.Value + "\"";
          }
          cp.CompilerOptions = strOptions;

          CompilerResults cr;

          try
          {
               cr = new CSharpCodeProvider().CompileAssemblyFromSource(cp, astrSource);
          }
          catch
          {
               errlevHighest = ErrorLevel.FatalError;
               return null;
          }

          ArrayList list = new ArrayList();
          errlevHighest = ErrorLevel.None;

          foreach (System.CodeDom.Compiler.CompilerError cderr in cr.Errors)
          {
               if (cderr.IsWarning && !bWarnings)
                    continue;

               CompilerError err = new CompilerError();
               err.ErrorLevel   = cderr.IsWarning ? ErrorLevel.Warning : ErrorLevel.Error;
               err.ErrorMessage = cderr.ErrorText;
               err.SourceFile   = cderr.FileName;
               err.SourceLine   = cderr.Line;
               err.SourceColumn = cderr.Column;

               // "CS0103" is stored as 103.
               string strNumber = cderr.ErrorNumber.TrimStart('C', 'S');
               Int32.TryParse(strNumber, out err.ErrorNumber);

               if (err.ErrorLevel > errlevHighest)
                    errlevHighest = err.ErrorLevel;

               list.Add(err);
          }
          return (CompilerError[])list.ToArray(typeof(CompilerError));
     }
}
