/*
 * Drives the printer commands against copies of the sample printer folders and checks what lands
 * there: job files, log.txt lines, and settings read back through STATUS, NUMBER, GETLOG and
 * PICKLOG. The constructor copies the samples and points GTXPRO_PRINTERS at the copy before any
 * command runs. Log and Status read the results afterwards. Error cases check both the returned
 * code and that Printer1 gained no log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// Each test works on its own copy of the sample printers folder, stubs/printers.
public class PrinterTests : TempFolder
{
    /// <summary>
    /// This is the root of this test's printer folders, with one subfolder per printer name or
    /// address. Each subfolder holds the log.txt, jobs and settings.txt that the tests read.
    /// </summary>
    private readonly string printers;

    public PrinterTests()
    {
        string root = AppDomain.CurrentDomain.BaseDirectory;
        // Walks up from the test binaries one folder at a time until a stubs/printers folder is
        // found. Trimming a trailing '/' keeps GetDirectoryName from returning the same folder.
        while (Directory.Exists(Path.Combine(root, "stubs", "printers")) == false)
        {
            root = Path.GetDirectoryName(root.TrimEnd('/'));
        }
        this.printers = this.FilePath("printers");
        foreach (string file in Directory.GetFiles(Path.Combine(root, "stubs", "printers"), "*", SearchOption.AllDirectories))
        {
            // Each file keeps its path relative to stubs/printers, so the folder layout is copied
            // as is.
            string copy = this.printers + file.Substring(Path.Combine(root, "stubs", "printers").Length);
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // Environment variables are process-wide, so every test instance sets this again to its
        // own copy.
        Environment.SetEnvironmentVariable("GTXPRO_PRINTERS", this.printers);
    }

    private string[] Log(string printer)
    {
        return File.ReadAllLines(Path.Combine(this.printers, printer, "log.txt"));
    }

    private string Status()
    {
        // STATUS writes three files. Joining them with newlines lets a test search all their
        // settings at once.
        Assert.Equal(0, this.Run("STATUS", "-P", "Printer1", "-S", this.FilePath("s.txt"), "-O", this.FilePath("o.txt"), "-M", this.FilePath("m.txt")));
        return string.Join("\n", new[] { "s.txt", "o.txt", "m.txt" }.Select(f => File.ReadAllText(this.FilePath(f))));
    }

    [Theory]
    [InlineData("-P", "Printer1", "Printer1")]
    [InlineData("-P", "127.0.0.1", "127.0.0.1")]
    [InlineData("-N", "localhost", "127.0.0.1")]
    public void PrintSendsTheJobToThePrinter(string key, string name, string printer)
    {
        Assert.Equal(0, this.Run("PRINT", "-X", this.FilePath("option.xml"), "-I", this.FilePath("opaque.png"), key, name, "-R", "1000"));

        Assert.True(File.Exists(Path.Combine(this.printers, printer, "jobs", "1.arxp")));
        // Single requires exactly one log line, so the print made no other printer call.
        Assert.Matches("^[0-9]+ P OpenPrinter jobs/1.arxp opaque.png$", this.Log(printer).Single());
    }

    [Theory]
    [InlineData("1", "-D", "on")]
    [InlineData("2", "-D", "off")]
    [InlineData("0")]
    public void SendSetsAutoJobDelete(string autoJobDelete, params string[] delete)
    {
        Assert.Equal(0, this.Run("PRINT", "-X", this.FilePath("option.xml"), "-I", this.FilePath("opaque.png"), "-A", this.FilePath("out.arxp"), "-R", "1000"));

        Assert.Equal(0, this.Run(new[] { "SEND", "-N", "localhost", "-A", this.FilePath("out.arxp") }.Concat(delete).ToArray()));

        Assert.True(File.Exists(Path.Combine(this.printers, "127.0.0.1", "jobs", "1.arxp")));
        // -D on gives 1, off gives 2, and leaving -D out gives 0.
        Assert.EndsWith(" P PrintData_AJD jobs/1.arxp " + autoJobDelete, this.Log("127.0.0.1").Single());
    }

    [Theory]
    [InlineData("PRINTDISABLE", 2, "Status.PrintEnable=0")]
    [InlineData("PRINTENABLE", 3, "Status.PrintEnable=1")]
    [InlineData("MENULOCK", 4, "Status.MenuLock=1")]
    [InlineData("MENUUNLOCK", 5, "Status.MenuLock=0")]
    [InlineData("CIRCULATION", 0, "Option.WhiteInk=1")]
    [InlineData("AUTOCLEANING", 1, "Option.WhiteInk=1")]
    [InlineData("FLUSH", 7, "Option.WhiteInk=1")]
    public void ControlReachesThePrinter(string command, int type, string status)
    {
        Assert.Equal(0, this.Run(command, "-P", "Printer1"));

        // Each command logs its own control type, and STATUS must then show the state it leads to.
        Assert.EndsWith(" O ControlPrinter " + type + " 0 0", this.Log("Printer1").Single());
        Assert.Contains(status, this.Status().Split('\n'));
    }

    [Fact]
    public void NumberWritesEachNumberToItsFile()
    {
        Assert.Equal(0, this.Run("NUMBER", "-P", "Printer1", "-D", this.FilePath("d.txt"), "-S", this.FilePath("s.txt"), "-M", this.FilePath("m.txt")));

        string sample = File.ReadAllText(Path.Combine(this.printers, "Printer1", "settings.txt"));
        foreach (string part in new[] { "Device=d.txt", "Serial=s.txt", "MAC=m.txt" })
        {
            string[] keyFile = part.Split('=');
            // Each output file holds only the value, so key=value must appear in the printer's
            // settings.txt.
            Assert.Contains("Number." + keyFile[0] + "=" + File.ReadAllText(this.FilePath(keyFile[1])), sample);
        }
    }

    [Theory]
    [InlineData("Maint.VRating1=17", "VRATING", "-H", "WHITE", "-V", "17")]
    [InlineData("Maint.Firing0=2", "FIRINGADJUSTMENT", "-H", "COLOR", "-A", "3")]
    [InlineData("Maint.Firing1=0", "CLEARFIRINGADJUSTMENT", "-H", "WHITE")]
    [InlineData("Maint.PlatenFwd=-5\nMaint.PlatenRvs=4", "PLATENROLLINGADJUSTMENT", "-FWD", "-5", "-RVS", "4")]
    [InlineData("Maint.Platen1=-14\nMaint.Platen2=2\nMaint.Platen3=3\nMaint.Platen4=14", "PLATENROLLINGADJUSTMENT2", "-A1", "-14", "-A2", "2", "-A3", "3", "-A4", "14")]
    [InlineData("Maint.PlatenFwd=0\nMaint.PlatenRvs=0\nMaint.Platen1=0\nMaint.Platen2=0\nMaint.Platen3=0\nMaint.Platen4=0", "CLEARPLATENROLLINGADJUSTMENT")]
    [InlineData("Maint.WhiteX=1\nMaint.WhiteY=-2", "WHITECOLORADJUSTMENT", "-X", "1", "-Y", "2")]
    [InlineData("Maint.WhiteX=0\nMaint.WhiteY=0", "CLEARWHITECOLORADJUSTMENT")]
    public void AdjustmentsChangeTheMaintenanceSettings(string maint, string command, params string[] args)
    {
        Assert.Equal(0, this.Run(new[] { command, "-P", "Printer1" }.Concat(args).ToArray()));

        // The trailing newline stops a value such as 17 from matching a longer one such as 170.
        // WHITECOLORADJUSTMENT with -Y 2 is expected to read back as WhiteY=-2.
        Assert.Contains(maint + "\n", this.Status());
        // A single log line marked M shows one maintenance call per command.
        Assert.Contains(" M ", this.Log("Printer1").Single());
    }

    [Fact]
    public void GetLogCopiesTheLogAndPickLogSortsItByGroupAndTime()
    {
        Assert.Equal(0, this.Run("MENULOCK", "-P", "Printer1"));
        Assert.Equal(0, this.Run("GETLOG", "-P", "Printer1", "-L", this.FilePath("log.txt")));
        Assert.Equal(this.Log("Printer1"), File.ReadAllLines(this.FilePath("log.txt")));

        // Times are written as ToGTTime seconds, so the log lines and the -S and -E window use the
        // same clock.
        long start = "2026-12-01T10:00:00".ToGTTime();
        File.WriteAllLines(this.FilePath("log.txt"), new[] {
            (start - 1) + " P PrintData early", start + " P PrintData a", (start + 5) + " O ControlPrinter 2 0 0",
            (start + 9) + " M VRating Maint.VRating0=3", (start + 10) + " P PrintData late" });

        Assert.Equal(0, this.Run("PICKLOG", "-L", this.FilePath("log.txt"), "-P", this.FilePath("p.txt"), "-O", this.FilePath("o.txt"),
            "-M", this.FilePath("m.txt"), "-S", "2026-12-01T10:00:00", "-E", "2026-12-01T10:00:09"));

        // The window keeps start and start + 9, so both ends are inclusive, and it drops start - 1
        // and start + 10. Each kept line goes to the file for its letter: P, O or M.
        Assert.Equal(new[] { start + " P PrintData a" }, File.ReadAllLines(this.FilePath("p.txt")));
        Assert.Equal(new[] { (start + 5) + " O ControlPrinter 2 0 0" }, File.ReadAllLines(this.FilePath("o.txt")));
        Assert.Equal(new[] { (start + 9) + " M VRating Maint.VRating0=3" }, File.ReadAllLines(this.FilePath("m.txt")));
    }

    [Theory]
    [InlineData(-3105, "PRINT", "-X", "option.xml", "-I", "opaque.png", "-P", "NoSuch", "-R", "1000")]
    [InlineData(-3305, "SEND", "-A", "option.xml")]
    [InlineData(-3702, "PRINTDISABLE", "-P", "NoSuch")]
    [InlineData(-3703, "PRINTDISABLE", "-P", "Printer1", "-N", "localhost")]
    [InlineData(-4303, "STATUS", "-P", "Printer1")]
    [InlineData(-4603, "NUMBER", "-N", "localhost")]
    [InlineData(-3903, "GETLOG", "-P", "Printer1")]
    [InlineData(-4107, "PICKLOG", "-L", "option.xml", "-P", "p.txt", "-S", "notatime")]
    [InlineData(-4503, "PRINTSTART", "-P", "Printer1", "-K", "wrong")]
    [InlineData(-5102, "VRATING", "-P", "127.0.0.2", "-H", "COLOR", "-V", "1")]
    [InlineData(-5103, "VRATING", "-P", "Printer1", "-H", "BLUE", "-V", "1")]
    [InlineData(-5104, "VRATING", "-P", "Printer1", "-H", "COLOR", "-V", "18")]
    [InlineData(-5207, "FIRINGADJUSTMENT", "-P", "Printer1", "-H", "COLOR", "-A", "0")]
    [InlineData(-5305, "PLATENROLLINGADJUSTMENT", "-P", "Printer1", "-FWD", "11", "-RVS", "0")]
    [InlineData(-5312, "PLATENROLLINGADJUSTMENT2", "-P", "Printer1", "-A1", "0", "-A2", "0", "-A3", "0", "-A4", "-15")]
    [InlineData(-5406, "WHITECOLORADJUSTMENT", "-P", "Printer1", "-X", "0", "-Y", "7")]
    public void MistakesReturnTheirCodes(int code, params string[] args)
    {
        // Only .xml and .png arguments become temp paths. Others, such as p.txt, stay relative to
        // the current directory.
        Assert.Equal(code, this.Run(args.Select(a => a.EndsWith(".xml") || a.EndsWith(".png") ? this.FilePath(a) : a).ToArray()));

        // No log on Printer1 shows that the error stopped the command before it reached the
        // printer.
        Assert.False(File.Exists(Path.Combine(this.printers, "Printer1", "log.txt")));
    }
}
