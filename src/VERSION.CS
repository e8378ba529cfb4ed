using System;

internal class Version
     {
     public const string Major     = "1";
     public const string Minor     = "1";
     public const string Copyright = "2004";
     }
