/*
 * Posts an input file's text to a DSML endpoint as a batch request, using the current user's
 * default credentials. It then loads the reply as XML and writes it indented to a file or to the
 * console. The constructor only stores its arguments. DoIt does the whole exchange and prints any
 * exception's message instead of rethrowing it.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;



namespace DSMLCmd
{
 internal class DSMLProcess
 {
  protected Uri site = new Uri("http://localhost/dsml");
  protected string inputFile = null;
  protected string outputFile = null;

  public DSMLProcess(Uri uri, string input, string output)
  {
   this.site = uri;
   this.inputFile = input;
   this.outputFile = output;
  }

  public void DoIt()
  {
   try
   {
    WebRequest request = WebRequest.Create(site);
    request.Credentials = CredentialCache.DefaultCredentials;
    // A URL with a scheme other than http or https makes this cast throw, which the catch below
    // reports.
    HttpWebRequest httpRequest = (HttpWebRequest) request;

    httpRequest.Headers.Add("SOAPAction", "\"#batchRequest\"");
    httpRequest.Method = "POST";

    StreamReader reader = new StreamReader(inputFile);
    Stream requestStream = httpRequest.GetRequestStream();
    StreamWriter writer = new StreamWriter(requestStream);
    string content = reader.ReadToEnd();
    writer.Write(content);
    reader.Close();
    writer.Flush();
    writer.Close();
    
    // An error HTTP status throws a WebException here, so nothing is written.
    WebResponse response = httpRequest.GetResponse();
    Stream responseStream = response.GetResponseStream();
    StreamReader responseReader = new StreamReader(responseStream);
    XmlTextWriter formatter;
    if (outputFile==null)
     formatter = new XmlTextWriter(System.Console.Out);
    else
     formatter = new XmlTextWriter(outputFile, System.Text.Encoding.Unicode);
    formatter.Formatting = Formatting.Indented;
    
    XmlDocument doc = new XmlDocument();
    // With no resolver, external references in the response are not fetched while loading.
    doc.XmlResolver = null;
    doc.Load(responseReader);
    doc.WriteTo(formatter);
    responseReader.Close();
    formatter.Flush();
    formatter.Close();
   }
   catch (Exception e)
   {
    System.Console.WriteLine(e.Message);
   }
  }
 }
}
