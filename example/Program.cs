// The example host: it does AutoCAD's part for the plug-in on the stand-in of stubs/, and no more.
// Usage: PcdExample.exe DRAWING [COMMAND]...
using System;
using System.IO;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using FenroNor.PlantClashDetection;
using Forms = System.Windows.Forms;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        Document doc = Application.DocumentManager.Open(Path.GetFullPath(args[0]));
        var extApp = new PlantClashDetectionExtApp();
        extApp.Initialize();
        for (int i = 1; i < args.Length; i++)
        {
            doc.SendStringToExecute(args[i] + " ", true, false, false);
        }

        // The message loop runs while a window of the plug-in is open.
        while (Forms.Application.OpenForms.Count > 0)
        {
            Forms.Application.DoEvents();
            Thread.Sleep(10);
        }

        Autodesk.AutoCAD.ApplicationServices.Core.Application.RaiseQuitWillStart();
        extApp.Terminate();
        return 0;
    }
}
