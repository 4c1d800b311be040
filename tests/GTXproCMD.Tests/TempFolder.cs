/*
 * Gives each test a fresh folder under the system temp path. The constructor fills it with two
 * images and a default option file, and Dispose deletes it with its contents. Run builds a new
 * Command for each call, and Layers and Extract read back the print data those commands write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

// A temporary folder for one test, with the images and option file that PRINT takes.
public class TempFolder : IDisposable
{
    /// <summary>
    /// A new Guid per instance keeps tests from sharing files, even when they run in parallel.
    /// </summary>
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "gtxpro-" + Guid.NewGuid().ToString("N"));

    public TempFolder()
    {
        Directory.CreateDirectory(this.Dir);
        // opaque.png is 60x40, red on its left half and blue on its right. alpha.png is fully
        // transparent except for a green circle 40 pixels across.
        using (Bitmap opaque = new Bitmap(60, 40, PixelFormat.Format24bppRgb))
        using (Bitmap alpha = new Bitmap(60, 40, PixelFormat.Format32bppArgb))
        using (Graphics g = Graphics.FromImage(opaque))
        using (Graphics a = Graphics.FromImage(alpha))
        {
            g.FillRectangle(Brushes.Red, 0, 0, 30, 40);
            g.FillRectangle(Brushes.Blue, 30, 0, 30, 40);
            opaque.Save(this.FilePath("opaque.png"), ImageFormat.Png);
            a.Clear(Color.Transparent);
            a.FillEllipse(Brushes.Green, 10, 0, 40, 40);
            alpha.Save(this.FilePath("alpha.png"), ImageFormat.Png);
        }
        this.Option("option.xml", "");
    }

    public string FilePath(string name)
    {
        return Path.Combine(this.Dir, name);
    }

    // An option file: the elements given, else byInk 2, byHighlight 7, byChoke 1, bPause true.
    public string Option(string name, string elements)
    {
        File.WriteAllText(this.FilePath(name), "<GTOPTION>" + (elements == "" ? "<byInk>2</byInk><byHighlight>7</byHighlight><byChoke>1</byChoke><bPause>true</bPause>" : elements) + "</GTOPTION>");
        return this.FilePath(name);
    }

    public int Run(params string[] args)
    {
        return new Command().Run(args);
    }

    // The kinds (0 colour, 1 white) of the layers in the stand-in's print data.
    public List<int> Layers(string name)
    {
        List<int> kinds = new List<int>();
        using (BinaryReader r = new BinaryReader(File.OpenRead(this.FilePath(name))))
        {
            // Skips a fixed-size header, then reads a layer count. Each layer is five Int32 values
            // (kind, two unused here, width, height) followed by width * height * 3 bytes that are
            // skipped unread. The long cast keeps large sizes from overflowing.
            r.BaseStream.Seek(4 + 679, SeekOrigin.Begin);
            for (int n = r.ReadInt32(); n > 0; n--)
            {
                kinds.Add(r.ReadInt32());
                r.ReadInt32();
                r.ReadInt32();
                int width = r.ReadInt32(), height = r.ReadInt32();
                r.BaseStream.Seek((long)width * height * 3, SeekOrigin.Current);
            }
        }
        return kinds;
    }

    public GTDATA Extract(string data)
    {
        Xunit.Assert.Equal(0, this.Run("EXTRACT", "-A", this.FilePath(data), "-X", this.FilePath("info.xml")));
        // EXTRACT must succeed, and its -X output is loaded over a fresh GTDATA(0).
        return Utility.LoadXML(this.FilePath("info.xml"), new GTDATA(0));
    }

    public void Dispose()
    {
        Directory.Delete(this.Dir, true);
    }
}
