/*
 * Takes a URL, an input file and an optional output file from the command line. Prints usage when
 * fewer than two arguments are given, then hands the values to DSMLProcess.
 */
using System;


namespace DSMLCmd
{
 internal class DSMLCommandLine
 {
  [STAThread]
  static void Main(string[] args)
  {
   if (args.Length < 2)
   {
    System.Console.WriteLine("Usage: DSMLCmd url inputFile [outputFile]");
    System.Console.WriteLine("Examples: ");
    System.Console.WriteLine("DSMLCmd http://myserver/dsml/adssoap.dsmlx add.xml");
    System.Console.WriteLine("DSMLCmd http://srv.fabrikam.com/dsml/adssoap.dsmlx search.xml result.xml");
   }
   else
   {
    string output = null;
    // Arguments beyond the third are ignored. Without a third, output stays null and the response
    // is printed to the console.
    if (args.Length>=3)
     output = args[2];
    Uri uri;
    try {
     uri = new Uri(args[0]);
    }
    catch (Exception e) {
     // An unparseable URL ends the program here, with only the exception message shown.
     System.Console.WriteLine(e.Message);
     return;
    }
    DSMLProcess process = new DSMLProcess(uri, args[1], output);
    process.DoIt();
   }
  }
 }
}
