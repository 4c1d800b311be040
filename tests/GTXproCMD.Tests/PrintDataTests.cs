/*
 * Runs PRINT on the images and option file from TempFolder, then checks the print data in three
 * ways: EXTRACT previews and info, the layer kinds read by Layers, and the codes returned for
 * refused input. Print and Preview wrap the command lines, so each test names only its files and
 * extra keys. SEPARATE, MERGE and PRINTTIME are chained on one print so their outputs are checked
 * together.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Xunit;

public class PrintDataTests : TempFolder
{
    /// <summary>
    /// Option.xml, the image and the data path from this test's folder are always passed, and extra
    /// keys follow. A test may add keys but cannot drop these.
    /// </summary>
    private int Print(string image, string data, params string[] more)
    {
        List<string> args = new List<string> { "PRINT", "-X", this.FilePath("option.xml"), "-I", this.FilePath(image), "-A", this.FilePath(data) };
        args.AddRange(more);
        return this.Run(args.ToArray());
    }

    /// <summary>
    /// EXTRACT must succeed first. The returned Bitmap keeps preview.png open until the caller
    /// disposes it, so callers wrap it in using.
    /// </summary>
    private Bitmap Preview(string data)
    {
        Assert.Equal(0, this.Run("EXTRACT", "-A", this.FilePath(data), "-I", this.FilePath("preview.png")));
        return new Bitmap(this.FilePath("preview.png"));
    }

    /// <summary>
    /// The loose thresholds accept the smoothed colours of the rendered preview while still telling
    /// red from blue.
    /// </summary>
    private static bool IsRed(Color c) { return c.R > 200 && c.G < 50 && c.B < 50; }
    private static bool IsBlue(Color c) { return c.R < 50 && c.G < 50 && c.B > 200; }

    [Fact]
    public void PrintRecordsTheOptionAndImageSizedByRatio()
    {
        Assert.Equal(0, this.Print("opaque.png", "out.arxp", "-R", "1000"));

        GTDATA data = this.Extract("out.arxp");
        Assert.Equal("opaque.png", data.szJobName);
        Assert.Equal(new byte[] { 2, 7, 1 }, new[] { data.byInk, data.byHighlight, data.byChoke });
        Assert.Equal(250 / 60, data.uiTime);     // 40 pixels at 96 dpi are 250 rows at 600 dpi
        // An opaque image with the default options gives one colour layer and no white layer.
        Assert.Equal(new[] { 0 }, this.Layers("out.arxp"));
    }

    [Theory]
    [InlineData(4650)]                          // centred: (9600 - 300) / 2
    [InlineData(236, "-L", "01000050")]         // 10 mm: 600 * 100 / 254
    [InlineData(236, "-L", "100,50")]
    [InlineData(4886, "-O", "100,0")]           // 10 mm right of centre
    public void PlacementPutsTheImageWhereAsked(int left, params string[] place)
    {
        // Every case uses the same size key, so only the placement keys move the left edge.
        List<string> args = new List<string> { "-S", "01270127" };
        args.AddRange(place);
        Assert.Equal(0, this.Print("opaque.png", "out.arxp", args.ToArray()));

        // The image is 300 preview pixels wide, so its right edge is at left + 300, and each probe
        // on row 150 lies 8 pixels inside or outside an edge. The eight-digit -L form and the x,y
        // form both give 236, that is 600 * 100 / 254 rounded down.
        using (Bitmap preview = this.Preview("out.arxp"))
        {
            // the edges are smoothed over a few pixels
            Assert.Equal(Color.FromArgb(255, 255, 255), preview.GetPixel(left - 8, 150));
            Assert.True(IsRed(preview.GetPixel(left + 8, 150)));
            Assert.True(IsBlue(preview.GetPixel(left + 292, 150)));
            Assert.Equal(Color.FromArgb(255, 255, 255), preview.GetPixel(left + 308, 150));
        }
    }

    [Fact]
    public void RotationTurnsClockwiseAndReversalMirrors()
    {
        // Both prints keep the centred default, so the image spans 4650 to 4950 and x 4800 is its
        // middle.
        Assert.Equal(0, this.Print("opaque.png", "turned.arxp", "-S", "01270127", "-D", "90"));
        Assert.Equal(0, this.Print("opaque.png", "mirrored.arxp", "-S", "01270127", "-REVERSAL"));

        using (Bitmap turned = this.Preview("turned.arxp"))
        {
            Assert.True(IsRed(turned.GetPixel(4800, 10)));      // the left half is now on top
            Assert.True(IsBlue(turned.GetPixel(4800, 290)));
        }
        using (Bitmap mirrored = this.Preview("mirrored.arxp"))
        {
            // Mirroring puts blue 10 pixels inside the left edge (4650 + 10) and red 10 pixels
            // inside the right edge (4650 + 290).
            Assert.True(IsBlue(mirrored.GetPixel(4660, 150)));
            Assert.True(IsRed(mirrored.GetPixel(4940, 150)));
        }
    }

    [Theory]
    [InlineData("<byInk>2</byInk>", new[] { 1, 0 })]    // the mask pass makes the white layer
    [InlineData("<byInk>0</byInk>", new[] { 0 })]
    public void TransparencyWithWhiteInkAddsTheMask(string option, int[] layers)
    {
        // This replaces the default option file, so byInk is the only element given.
        this.Option("option.xml", option);

        Assert.Equal(0, this.Print("alpha.png", "out.arxp", "-S", "01270127"));

        Assert.Equal(layers, this.Layers("out.arxp"));
    }

    [Theory]
    [InlineData("-POLY", "<bPause>true</bPause><byHighlight>9</byHighlight>", new[] { 1, 0 }, 9, 1)]
    [InlineData("-MMB", "<byHighlight>7</byHighlight>", new[] { 1, 1, 0 }, 7, 8)]    // header of the MaskOnly pass
    [InlineData("-MMC", "<byHighlight>7</byHighlight>", new[] { 1, 1, 0 }, 7, 8)]
    public void ModesMakeTheirData(string mode, string option, int[] layers, int highlight, int choke)
    {
        // The shared prefix sets byInk 2 and byChoke 1, and each mode adds its own elements. The
        // expected choke of 8 for -MMB and -MMC differs from the 1 written here.
        this.Option("option.xml", "<byInk>2</byInk><byChoke>1</byChoke>" + option);

        Assert.Equal(0, this.Print("alpha.png", "out.arxp", "-S", "01270127", mode));

        Assert.Equal(layers, this.Layers("out.arxp"));
        GTDATA data = this.Extract("out.arxp");
        Assert.Equal(highlight, data.byHighlight);
        Assert.Equal(choke, data.byChoke);
    }

    [Theory]
    [InlineData(-1106, "-POLY", "<byInk>0</byInk><byHighlight>7</byHighlight>")]
    [InlineData(-1108, "-POLY", "<byInk>1</byInk><byHighlight>4</byHighlight>")]
    [InlineData(-1119, "-POLY", "<byInk>2</byInk><byHighlight>7</byHighlight>")]
    [InlineData(-1136, "-POLY", "<byInk>1</byInk><byHighlight>7</byHighlight><bDivide>true</bDivide>")]
    [InlineData(-1113, "-POLY", "<byInk>1</byInk><byHighlight>7</byHighlight><bMultiple>true</bMultiple>")]
    [InlineData(-1126, "-POLY", "<byInk>1</byInk><byHighlight>7</byHighlight><bUniPrint>true</bUniPrint>")]
    [InlineData(-1106, "-MMB", "<byInk>1</byInk>")]
    [InlineData(-1113, "-MMC", "<byInk>2</byInk><bMultiple>true</bMultiple>")]
    [InlineData(-1119, "-MMB", "<byInk>2</byInk><bPause>true</bPause>")]
    [InlineData(-1136, "-MMB", "<byInk>2</byInk><bDivide>true</bDivide>")]
    [InlineData(-1119, "-REVERSAL", "<byInk>2</byInk>")]
    public void ModesRefuseOptionsTheyCannotPrint(int code, string mode, string option)
    {
        // The whole option file is replaced, so only the given elements are set.
        this.Option("option.xml", option);

        Assert.Equal(code, this.Print("opaque.png", "out.arxp", "-S", "01270127", mode));
        // The refusal must come before anything is written, so no output file is left behind.
        Assert.False(File.Exists(this.FilePath("out.arxp")));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WhiteAndColourGoApartWithOrWithoutTheData(bool withData)
    {
        // -AW and -AC write the white and colour layers to files of their own. -A is added only
        // when withData is true.
        List<string> args = new List<string> { "PRINT", "-X", this.FilePath("option.xml"), "-I", this.FilePath("alpha.png"), "-S", "01270127",
            "-AW", this.FilePath("white.arxp"), "-AC", this.FilePath("colour.arxp") };
        if (withData)
        {
            args.AddRange(new[] { "-A", this.FilePath("out.arxp") });
        }

        Assert.Equal(0, this.Run(args.ToArray()));

        Assert.Equal(new[] { 1 }, this.Layers("white.arxp"));
        Assert.Equal(new[] { 0 }, this.Layers("colour.arxp"));
        // out.arxp exists exactly when -A was given, which shows the split outputs do not depend
        // on the combined data.
        Assert.Equal(withData, File.Exists(this.FilePath("out.arxp")));
    }

    [Fact]
    public void ExtractShrinksThePreviewToTheLimit()
    {
        Assert.Equal(0, this.Print("opaque.png", "out.arxp", "-S", "01270127"));

        // The preview of this print is 9600 by 300. The expected size divides each side by 11 with
        // integer division, giving 872 by 27.
        Assert.Equal(0, this.Run("EXTRACT", "-A", this.FilePath("out.arxp"), "-I", this.FilePath("small.png"), "-S", "10000029"));

        using (Bitmap small = new Bitmap(this.FilePath("small.png")))
        {
            Assert.Equal(new Size(9600 / 11, 300 / 11), small.Size);
        }
    }

    [Fact]
    public void MergeStacksWithWaitAndSeparateSplits()
    {
        // The alpha image yields a white layer and a colour layer. SEPARATE splits them, and MERGE
        // joins them again with -W 5.
        Assert.Equal(0, this.Print("alpha.png", "out.arxp", "-S", "02540127"));

        Assert.Equal(0, this.Run("SEPARATE", "-I", this.FilePath("out.arxp"), "-W", this.FilePath("w.arxp"), "-C", this.FilePath("c.arxp")));
        Assert.Equal(0, this.Run("MERGE", "-I", this.FilePath("w.arxp"), "-A", this.FilePath("c.arxp"), "-W", "5", "-O", this.FilePath("m.arxp")));
        Assert.Equal(0, this.Run("PRINTTIME", "-A", this.FilePath("m.arxp"), "-T", this.FilePath("time.txt")));

        Assert.Equal(new[] { 1 }, this.Layers("w.arxp"));
        Assert.Equal(new[] { 0 }, this.Layers("c.arxp"));
        Assert.Equal(new[] { 1, 0 }, this.Layers("m.arxp"));
        Assert.Equal("15", File.ReadAllText(this.FilePath("time.txt")).Trim());    // 300 rows twice, and the wait
    }

    [Theory]
    [InlineData(-3108, "PRINT", "-X", "option.xml", "-I", "opaque.png", "-A", "o.arxp", "-S", "01000100", "-R", "1000")]
    [InlineData(-3103, "PRINT", "-X", "option.xml", "-I", "image.jpg", "-A", "o.arxp", "-R", "1000")]
    [InlineData(-3104, "PRINT", "-X", "option.xml", "-I", "opaque.png", "-R", "1000")]
    [InlineData(-3107, "PRINT", "-X", "option.xml", "-I", "opaque.png", "-A", "o.arxp", "-R", "1000", "-L", "1,2,3")]
    [InlineData(-3115, "PRINT", "-X", "option.xml", "-I", "opaque.png", "-A", "o.arxp", "-R", "1000", "-MMB", "-POLY")]
    [InlineData(-3503, "EXTRACT", "-A", "option.xml")]
    [InlineData(-4903, "PRINTTIME", "-A", "option.xml")]
    [InlineData(-4204, "MERGE", "-I", "option.xml", "-A", "option.xml", "-O", "out.txt")]
    [InlineData(-4403, "SEPARATE", "-I", "option.xml", "-W", "white.txt", "-C", "c.arxp")]
    public void MistakesReturnTheirCodes(int code, params string[] args)
    {
        // This empty file with a .jpg extension serves the image case that expects -3103.
        File.WriteAllText(this.FilePath("image.jpg"), "");
        // Starting at 1 leaves the command word alone. Any later argument containing a dot, such
        // as "option.xml" or "o.arxp", becomes a path in the temp folder, while values like
        // "1,2,3" stay as written.
        for (int i = 1; i < args.Length; i++)
        {
            if (args[i].Contains("."))
            {
                args[i] = this.FilePath(args[i]);
            }
        }

        Assert.Equal(code, this.Run(args));
    }
}
