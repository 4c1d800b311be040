/*
 * Runs one command from command-line arguments as a chain of steps that each return an int: parse
 * the arguments, check the command's options, then carry it out. A negative value from any step
 * stops the chain and becomes the return value. The command word is stored under the empty key and
 * picks a matching Check and Execute pair, compared without regard to case. Check methods may
 * rewrite the P value, for example from a resolved host name or to the dummy driver for file
 * output, and the Execute methods read P afterwards, so Execute only works after Check has run.
 * Printing draws the PNG onto GDI+ bitmaps in bands and passes the pixels to the GTApi layer.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

class Command
{
    /// <summary>
    /// Holds the parsed key/value pairs for the whole run. The command word sits under the empty
    /// key. The Check methods read it and may write to it, and the Execute methods then read what
    /// they wrote.
    /// </summary>
    private Arguments paser;

    public Command()
    {
        this.paser = new Arguments();
    }

    /// <summary>
    /// Each step runs only when the one before returned zero or more. Negative parse results are
    /// moved down by 3000, so -5 becomes -3005.
    /// </summary>
    public int Run(string[] args)
    {
        int err = this.paser.Parse(args);
        if (err < 0)
        {
            err = err - 3000;
        }

        if (err >= 0)
        {
            err = this.Check();
        }

        if (err >= 0)
        {
            err = this.Execute();
        }

        return err;
    }

    /// <summary>
    /// A run with no command word passes only when no key other than the empty one was given.
    /// Execute then does nothing and returns 0. Every other word needs its own Check case.
    /// </summary>
    private int Check()
    {
        if (this.paser[""].IsNullOrEmpty())
        {
            if (this.paser.AllowKeys(""))
            {
                return 0;
            }

            return -3001;
        }

        // The seven printer-control words share one check because they take the same P/N options.
        // Execute tells them apart.
        switch (this.paser[""].ToUpper())
        {
            case "PRINT":
                return this.CheckPrint();
            case "SEND":
                return this.CheckSend();
            case "EXTRACT":
                return this.CheckExtract();
            case "PRINTTIME":
                return this.CheckPrintTime();
            case "MERGE":
                return this.CheckMerge();
            case "SEPARATE":
                return this.CheckSeparate();
            case "CIRCULATION":
            case "AUTOCLEANING":
            case "PRINTDISABLE":
            case "PRINTENABLE":
            case "MENULOCK":
            case "MENUUNLOCK":
            case "FLUSH":
                return this.CheckControl();
            case "STATUS":
                return this.CheckStatus();
            case "NUMBER":
                return this.CheckNumber();
            case "GETLOG":
                return this.CheckGetLog();
            case "PICKLOG":
                return this.CheckPickLog();
            case "PRINTSTART":
                return this.CheckStart();
            case "VRATING":
                return this.CheckVRating();
            case "CLEARFIRINGADJUSTMENT":
                return this.CheckResetFiringAdjust();
            case "FIRINGADJUSTMENT":
                return this.CheckFiringAdjust();
            case "CLEARPLATENROLLINGADJUSTMENT":
                return this.CheckResetPlatenAdjust();
            case "PLATENROLLINGADJUSTMENT":
                return this.CheckPlatenAdjust();
            case "PLATENROLLINGADJUSTMENT2":
                return this.CheckPlatenAdjust2();
            case "CLEARWHITECOLORADJUSTMENT":
                return this.CheckResetWhiteColorAdjust();
            case "WHITECOLORADJUSTMENT":
                return this.CheckWhiteColorAdjust();
        }

        // Reached for any command word that none of the cases above matches.
        return -3002;
    }

    private int Execute()
    {
        if (this.paser[""].IsNullOrEmpty())
        {
            return 0;
        }

        // This switch must list the same words as the one in Check. A word known only to Check
        // would pass validation and then fail here with -3003.
        switch (this.paser[""].ToUpper())
        {
            case "PRINT":
                return this.ExecutePrint();
            case "SEND":
                return this.ExecuteSend();
            case "EXTRACT":
                return this.ExecuteExtract();
            case "PRINTTIME":
                return this.ExecutePrintTime();
            case "MERGE":
                return this.ExecuteMerge();
            case "SEPARATE":
                return this.ExecuteSeparate();
            case "CIRCULATION":
                // Each control word maps to the integer passed to GTApi.ControlPrinter. The values
                // run 0 to 5 and then 7 for FLUSH; 6 is not used here.
                return this.ExecuteControl(0);
            case "AUTOCLEANING":
                return this.ExecuteControl(1);
            case "PRINTDISABLE":
                return this.ExecuteControl(2);
            case "PRINTENABLE":
                return this.ExecuteControl(3);
            case "MENULOCK":
                return this.ExecuteControl(4);
            case "MENUUNLOCK":
                return this.ExecuteControl(5);
            case "FLUSH":
                return this.ExecuteControl(7);
            case "STATUS":
                return this.ExecuteStatus();
            case "NUMBER":
                return this.ExecuteNumber();
            case "GETLOG":
                return this.ExecuteGetLog();
            case "PICKLOG":
                return this.ExecutePickLog();
            case "PRINTSTART":
                return this.ExecuteStart();
            case "VRATING":
                return this.ExecuteVRating();
            case "CLEARFIRINGADJUSTMENT":
                return this.ExecuteResetFiringAdjust();
            case "FIRINGADJUSTMENT":
                return this.ExecuteFiringAdjust();
            case "CLEARPLATENROLLINGADJUSTMENT":
                return this.ExecuteResetPlatenAdjust();
            case "PLATENROLLINGADJUSTMENT":
                return this.ExecutePlatenAdjust();
            case "PLATENROLLINGADJUSTMENT2":
                return this.ExecutePlatenAdjust2();
            case "CLEARWHITECOLORADJUSTMENT":
                return this.ExecuteResetWhiteColorAdjust();
            case "WHITECOLORADJUSTMENT":
                return this.ExecuteWhiteColorAdjust();
        }

        return -3003;
    }

    #region PRINT

    /// <summary>
    /// Checks run in a fixed order, and the first failure returns its own code. On success P holds
    /// the output target, which is either the printer, the resolved N address, or the dummy driver
    /// when output goes to files.
    /// </summary>
    private int CheckPrint()
    {
        if (this.paser.AllowKeys("", "X", "I", "A", "AW", "AC", "P", "N", "L", "O", "S", "R", "W", "D", "MMB", "MMC", "POLY", "REVERSAL") == false)
        {
            return -3101;
        }

        if (this.paser["X"].IsFileExist() == false)
        {
            return -3102;
        }

        if (this.paser["I"].IsFileExist(new string[] { ".png" }) == false)
        {
            return -3103;
        }

        if (this.paser["P"].IsExist() && this.paser["N"].IsExist())
        {
            return -3104;
        }

        // Exactly one target kind is allowed: a printer (P or N) or one or more output files (A,
        // AW, AC). Both or neither give -3104.
        if ((this.paser["P"].IsExist() || this.paser["N"].IsExist())
            == (this.paser["A"].IsExist() || this.paser["AW"].IsExist() || this.paser["AC"].IsExist()))
        {
            return -3104;
        }

        if (this.paser["P"].IsExist())
        {
            if (this.paser["P"].IsPrinter() == false && this.paser["P"].IsIPAddress() == false)
            {
                return -3105;
            }
        }
        else if (this.paser["N"].IsExist())
        {
            // An IP address in N is copied into P as it is. A host name is turned into an address
            // first, so Execute only ever sees P.
            if (this.paser["N"].IsIPAddress())
            {
                this.paser["P"] = this.paser["N"];
            }
            else if (this.paser["N"].IsHostName())
            {
                this.paser["P"] = this.paser["N"].ToIPAddress();
            }
            else
            {
                return -3118;
            }
        }
        else
        {
            if (this.paser["A"].IsExist() && this.paser["A"].IsFilePath() == false)
            {
                return -3106;
            }

            if (this.paser["AW"].IsExist() && this.paser["AW"].IsFilePath() == false)
            {
                return -3113;
            }

            if (this.paser["AC"].IsExist() && this.paser["AC"].IsFilePath() == false)
            {
                return -3114;
            }

            // With file output, P names the dummy driver so the render path still opens a
            // "printer". ExecutePrint then writes to the file in Option.szFileName.
            this.paser["P"] = CmdApi.DummyDriver;
        }

        if (this.paser["L"].IsExist() && this.paser["O"].IsExist())
        {
            return -3116;
        }

        // L is either eight digits (two four-digit halves) or a point form. O accepts only the
        // point form, and the two cannot be given together.
        if (this.paser["L"].IsExist() && this.paser["L"].IsInteger(8) == false && this.paser["L"].IsPoint() == false)
        {
            return -3107;
        }

        if (this.paser["O"].IsExist() && this.paser["O"].IsPoint() == false)
        {
            return -3117;
        }

        // Exactly one of S (fixed size) or R (magnification) must be present.
        if (this.paser["S"].IsExist() == this.paser["R"].IsExist())
        {
            return -3108;
        }

        if (this.paser["S"].IsExist())
        {
            if (this.paser["S"].IsInteger(8) == false)
            {
                return -3109;
            }
        }
        else if (this.paser["R"].IsInteger(4) == false)
        {
            return -3110;
        }

        if (this.paser["W"].IsBoolean() == false)
        {
            return -3111;
        }

        if (this.paser["D"].IsExist() && this.paser["D"].IsInteger() == false)
        {
            return -3112;
        }

        // MMB, MMC, POLY and REVERSAL select different render paths, so at most one of them may be
        // true. Absent flags are counted as false.
        if ((this.paser["MMB"].ToBoolean() ? 1 : 0) + (this.paser["MMC"].ToBoolean() ? 1 : 0) + (this.paser["POLY"].ToBoolean() ? 1 : 0) + (this.paser["REVERSAL"].ToBoolean() ? 1 : 0) > 1)
        {
            return -3115;
        }

        return 0;
    }

    /// <summary>
    /// Builds the job options from the X file and works out the image rectangle in printer dots. It
    /// then sends the render to one of four paths. When AW or AC is given, it splits the finished
    /// output into white and colour files.
    /// </summary>
    private int ExecutePrint()
    {
        string printer = this.paser["P"];
        string szOption = this.paser["X"].ToFilePath();
        GTOPTION Option = new GTOPTION(0);
        if (Utility.LoadXML(szOption, ref Option) == false)
        {
            return -3201;
        }
        string szImageFile = this.paser["A"].ToFilePath();
        string szWhiteFile = this.paser["AW"].ToFilePath();
        string szColorFile = this.paser["AC"].ToFilePath();

        // With only AW or AC requested, the combined output has no file of its own. It goes to a
        // temp file, which is deleted after separation or on failure.
        if (szImageFile == null && (szWhiteFile != null || szColorFile != null))
        {
            Option.szFileName = Path.GetTempFileName();
        }
        else
        {
            Option.szFileName = szImageFile;
        }
        FileVersionInfo version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
        string szImgPath = this.paser["I"].ToFilePath();
        Option.szJobName = Path.GetFileName(szImgPath);
        Option.uiReserved1 = 0x00000005;
        Option.uiReserved2 = (uint)(version.FileMajorPart << 24 | version.FileMinorPart << 16 | version.FileBuildPart << 8 | version.FilePrivatePart);

        // Scale acts as dots per inch. It is used with pixel/DPI below, and PrintImage passes it
        // to SetResolution.
        int Scale = CmdApi.GetPrintScale(Option);

        // D is taken in degrees and turned into radians, so 90 gives about 1.5708.
        double angle = this.paser["D"].ToInteger() * Math.PI / 180;
        Rectangle rcImg = new Rectangle();
        if (this.paser["S"].IsExist())
        {
            // S halves are in tenths of a millimetre, because 254 tenths make an inch. With Scale
            // 1200 and S "25401270", the size is 1200*2540/254 = 12000 by 6000 dots.
            rcImg.Width = Scale * this.paser["S"].ToInteger(0, 4) / 254;
            rcImg.Height = Scale * this.paser["S"].ToInteger(4, 4) / 254;
        }
        else
        {
            try
            {
                // R is in thousandths, so 1000 means 1.0. For example, a 3000-pixel-wide image at
                // 300 DPI with Scale 1200 and R 1000 gives 1200*1.0*3000/300 = 12000 dots wide.
                double mag = this.paser["R"].ToInteger() / 1000.0;
                Image img = Image.FromFile(szImgPath);
                rcImg.Width = (int)(Scale * mag * img.Width / img.HorizontalResolution);
                rcImg.Height = (int)(Scale * mag * img.Height / img.VerticalResolution);
                img.Dispose();
            }
            catch
            {
                // Only the temp output created above is deleted. A file the caller named in A is
                // left in place.
                if (szImageFile == null && Option.szFileName != null)
                {
                    File.Delete(Option.szFileName);
                }
                return -3202;
            }
        }

        if (this.paser["L"].IsExist())
        {
            if (this.paser["L"].IsInteger(8))
            {
                // Same tenth-of-millimetre conversion as S, applied to the two halves of L to give
                // the top-left corner in dots.
                rcImg.X = Scale * this.paser["L"].ToInteger(0, 4) / 254;
                rcImg.Y = Scale * this.paser["L"].ToInteger(4, 4) / 254;
            }
            else
            {
                Point pt = this.paser["L"].ToPoint().Value;
                rcImg.X = Scale * pt.X / 254;
                rcImg.Y = Scale * pt.Y / 254;
            }
        }
        else
        {
            Size size = CmdApi.GetPlatenScale(Option);
            // Without L the image is centred across the platen. For a 14000-dot platen and a
            // 12000-dot image, the margin is 1000.
            int nLeftMargin = (size.Width - rcImg.Width) / 2;
            if (this.paser["O"].IsExist())
            {
                Point pt = this.paser["O"].ToPoint().Value;
                // O moves the image from the centred position, not from the platen's left edge.
                rcImg.X = Scale * pt.X / 254 + nLeftMargin;
                rcImg.Y = Scale * pt.Y / 254;
            }
            else
            {
                // rcImg is still at the origin here. r.Top is the top of the rotated image's
                // bounding box, so a Y of -r.Top puts the top of the rotated image on row 0. With
                // no rotation, r.Top is 0 and Y stays 0.
                Rectangle r = ((RectangleF)rcImg).RotatesAtCenter(angle).RectangeF().Spread();
                rcImg.X = nLeftMargin;
                rcImg.Y = -r.Top;
            }
        }
        bool bWhite = this.paser["W"].ToBoolean();
        bool bReversal = this.paser["REVERSAL"].ToBoolean();
        bool bPoly = this.paser["POLY"].ToBoolean();
        bool bMMB = this.paser["MMB"].ToBoolean();
        // MMC reuses the MMB path. It also raises the choke value by 4 and sets the MMC flag in
        // the options.
        if (this.paser["MMC"].ToBoolean())
        {
            bMMB = true;
            Option.byChoke += 4;
            Option.uiReserved1 |= (uint)RESERVED1_MMC.ALLOW_MMC;
        }

        int err = 0;
        // Precedence is reversal, then poly, then MMB, then plain. Check allows at most one flag,
        // but MMC also turns on bMMB.
        if (bReversal)
        {
            err = this.PrintFile_Reversal(printer, Option, rcImg, szImgPath, bWhite, angle);
        }
        else if (bPoly)
        {
            err = this.PrintFile_Poly(printer, Option, rcImg, szImgPath, bWhite, angle);
        }
        else if (bMMB)
        {
            err = this.PrintFile_MMB(printer, Option, rcImg, szImgPath, bWhite, angle);
        }
        else
        {
            err = this.PrintFile(printer, Option, rcImg, szImgPath, bWhite, angle);
        }

        if (err < 0)
        {
            if (szImageFile == null && Option.szFileName != null)
            {
                File.Delete(Option.szFileName);
            }
            return err;
        }
        if (szWhiteFile == null && szColorFile == null)
        {
            return err;
        }

        string tmpOut = Option.szFileName;
        string tmpWh = szWhiteFile != null ? szWhiteFile : Path.GetTempFileName();
        string tmpCl = szColorFile != null ? szColorFile : Path.GetTempFileName();

        // Splits the finished output into white and colour parts. Parts the caller did not ask for
        // go to temp files that are deleted straight after, along with the temp combined output.
        err = GTApi.SeparateData(tmpOut, tmpWh, tmpCl);
        if (szColorFile == null)
        {
            File.Delete(tmpCl);
        }
        if (szWhiteFile == null)
        {
            File.Delete(tmpWh);
        }
        if (szImageFile == null)
        {
            File.Delete(tmpOut);
        }

        return err;
    }

    /// <summary>
    /// Needs pause enabled. It renders into a temp file through the dummy driver with the reversal
    /// flag set, which makes PrintFile mirror the image. The data is then reworked with the
    /// double-print setting. The result is sent to szPrinter, or copied over the caller's output
    /// file when one was set. Both temp files are deleted on every return path after they are
    /// created, and any non-negative result becomes 0.
    /// </summary>
    private int PrintFile_Reversal(string szPrinter, GTOPTION Option, Rectangle rcImage, string szFile, bool bWhite, double angle)
    {
        if (Option.bPause == false)
        {
            return -1119;
        }

        string szTmpBin = Path.GetTempFileName();
        string szData = Path.GetTempFileName();

        string szGiveOut = Option.szFileName;
        Option.szFileName = szTmpBin;
        Option.uiReserved1 |= (uint)RESERVED1_MMC.ALLOW_REV;
        int err = this.PrintFile(CmdApi.DummyDriver, Option, rcImage, szFile, bWhite, angle);
        if (err < 0)
        {
            File.Delete(szTmpBin);
            File.Delete(szData);
            return err;
        }
        err = GTApi.ReversalData(szTmpBin, szData, Option.byDoublePrint);
        if (err < 0)
        {
            File.Delete(szTmpBin);
            File.Delete(szData);
            return err;
        }

        if (szGiveOut == null)
        {
            // A missing or empty job name is sent as "No Name".
            err = GTApi.PrintData(szPrinter, szData, Option.szJobName.IsNullOrEmpty() ? "No Name" : Option.szJobName);
        }
        else
        {
            File.Copy(szData, szGiveOut, true);
        }

        File.Delete(szTmpBin);
        File.Delete(szData);
        return err < 0 ? err : 0;
    }

    private int PrintFile_Poly(string szPrinter, GTOPTION Option, Rectangle rcImage, string szFile, bool bWhite, double angle)
    {
        // Poly output accepts only Dark or Pale ink and five highlight settings. Pale also needs
        // pause, and divide, multiple and uni-print are rejected.
        if (Option.byInk.BelongTo((byte)Ink.Dark, (byte)Ink.Pale) == false)
        {
            return -1106;
        }

        if (Option.byHighlight.BelongTo((byte)Highlight.Dark, (byte)Highlight.Choke, (byte)Highlight.Light, (byte)Highlight.Middle, (byte)Highlight.Double) == false)
        {
            return -1108;
        }

        if (Option.bPause == false && Option.byInk == (byte)Ink.Pale)
        {
            return -1119;
        }

        if (Option.bDivide)
        {
            return -1136;
        }
        if (Option.bMultiple)
        {
            return -1113;
        }
        if (Option.bUniPrint)
        {
            return -1126;
        }
        //Highlight PolyE=(Highlight-0x0005)/2
        //          正常処理：0	　    ”Dark”のみ印刷
        //	        正常処理：1	　    ”Middle”のみ印刷
        //	        正常処理：2	　    ”Light”のみ印刷

        //ポリプロピレン特殊生成
        string szPoly = Path.GetTempFileName();
        string szData = Path.GetTempFileName();

        // The chosen highlight's offset from Dark, halved with integer division, picks the poly
        // mode. The render itself is then forced to Dark, and PolyEData applies the choice.
        int PolyE = (Option.byHighlight - (byte)Highlight.Dark) / 2;
        string szGiveOut = Option.szFileName;
        Option.szFileName = szPoly;
        Option.byHighlight = (byte)Highlight.Dark;
        int err = this.PrintFile(CmdApi.DummyDriver, Option, rcImage, szFile, bWhite, angle);
        if (err < 0)
        {
            File.Delete(szPoly);
            File.Delete(szData);
            return err;
        }
        err = GTApi.PolyEData(szPoly, szData, PolyE);
        if (err < 0)
        {
            File.Delete(szPoly);
            File.Delete(szData);
            return err;
        }

        if (szGiveOut == null)
        {
            err = GTApi.PrintData(szPrinter, szData, Option.szJobName.IsNullOrEmpty() ? "No Name" : Option.szJobName);
        }
        else
        {
            File.Copy(szData, szGiveOut, true);
        }

        File.Delete(szPoly);
        File.Delete(szData);
        return err < 0 ? err : 0;
    }

    /// <summary>
    /// Needs Pale ink with multiple, pause and divide off. It renders a mask-only version and
    /// splits it into pale and colour parts. It then renders again with the caller's choke into the
    /// same mask file. Finally it stacks pale, mask and highlight, and the result ends up in
    /// szColor, which is printed or copied.
    /// </summary>
    private int PrintFile_MMB(string szPrinter, GTOPTION Option, Rectangle rcImage, string szFile, bool bWhite, double angle)
    {
        if (Option.byInk.BelongTo((byte)Ink.Pale) == false)
        {
            return -1106;
        }

        if (Option.bMultiple)
        {
            return -1113;
        }

        if (Option.bPause)
        {
            return -1119;
        }

        if (Option.bDivide)
        {
            return -1136;
        }

        //	MMB印刷	    正常処理：0	    下地のみ”ペールのみ印刷”
        //	        正常処理：0	    カラー部のみ印刷
        //	        正常処理：0	    “下地バイブレーションOFFカラー印刷”
        //	        正常処理：3	    “下地バイブレーションONカラーレイヤー印刷”

        // 下地バイブレーションONカラーレイヤー印刷
        string szMask = Path.GetTempFileName();
        string szPale = Path.GetTempFileName();
        string szColor = Path.GetTempFileName();
        byte OldCL = Option.byChoke;

        string szGiveOut = Option.szFileName;
        Option.szFileName = szMask;
        // The first pass uses the mask-only choke just to produce the layers that SeparateData
        // splits. OldCL brings the caller's value back for the second pass.
        Option.byChoke = (byte)Choke.MaskOnly;
        int err = this.PrintFile(CmdApi.DummyDriver, Option, rcImage, szFile, bWhite, angle);
        if (err < 0)
        {
            File.Delete(szMask);
            File.Delete(szPale);
            File.Delete(szColor);
            return err;
        }

        err = GTApi.SeparateData(szMask, szPale, szColor);
        if (err < 0)
        {
            File.Delete(szMask);
            File.Delete(szPale);
            File.Delete(szColor);
            return err;
        }

        //①
        Option.byChoke = OldCL;
        // Option.szFileName still points at szMask, so this pass overwrites the mask-only render
        // with the full render.
        err = this.PrintFile(CmdApi.DummyDriver, Option, rcImage, szFile, bWhite, angle);
        if (err < 0)
        {
            File.Delete(szMask);
            File.Delete(szPale);
            File.Delete(szColor);
            return err;
        }

        //②
        err = GTApi.StackData_MMB(szPale, szMask, 0, Option.byHighlight, szColor);
        if (err < 0)
        {
            File.Delete(szMask);
            File.Delete(szPale);
            File.Delete(szColor);
            return err;
        }

        if (szGiveOut == null)
        {
            // Unlike the reversal and poly paths, any positive result from PrintData is returned
            // unchanged.
            err = GTApi.PrintData(szPrinter, szColor, Option.szJobName.IsNullOrEmpty() ? "No Name" : Option.szJobName);
        }
        else
        {
            File.Copy(szColor, szGiveOut, true);
        }

        File.Delete(szMask);
        File.Delete(szPale);
        File.Delete(szColor);
        return err;
    }

    /// <summary>
    /// Accepts only .png files, checked by extension. Images without alpha, or printed with ink
    /// off, are rendered in one pass with the transparency layer off. Other images need two passes:
    /// first an alpha mask into a temp file through the dummy driver, then the colour image with
    /// the mask file passed as szTransFile.
    /// </summary>
    private int PrintFile(string szPrinter, GTOPTION Option, Rectangle rcImage, string szFile, bool bWhite, double angle)
    {
        int err = 0;
        if (Path.GetExtension(szFile).ToUpper() != ".PNG")
        {
            return -2001;
        }

        Bitmap bmpImage;
        try
        {
            bmpImage = new Bitmap(szFile);
        }
        catch
        {
            return -2002;
        }

        //逆転印刷用の画像を反転
        if ((Option.uiReserved1 & (uint)RESERVED1_MMC.ALLOW_REV) != 0)
        {
            // Mirroring left to right here is what the reversal path relies on. Its flag is only
            // set by PrintFile_Reversal.
            bmpImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
        }

        if (Image.IsAlphaPixelFormat(bmpImage.PixelFormat) == false)
        {
            byte tl = Option.byTransLayer;
            Option.byTransLayer = (byte)TransLayer.Off;
            err = this.PrintImage(szPrinter, Option, rcImage, angle, this.BitmapBGR(bmpImage, bWhite));
            // The caller's transparency setting is put back after the call, because only this
            // render needs it off.
            Option.byTransLayer = tl;
        }
        else if (Option.byInk == (byte)Ink.Off)
        {
            byte tl = Option.byTransLayer;
            Option.byTransLayer = (byte)TransLayer.Off;
            err = this.PrintImage(szPrinter, Option, rcImage, angle, this.BitmapBGRA(bmpImage, bWhite));
            Option.byTransLayer = tl;
        }
        else
        {
            string szTempFile = Path.GetTempFileName();
            string szGiveOut = Option.szFileName;

            Option.byTransLayer = (byte)TransLayer.Mask;
            Option.szFileName = szTempFile;
            err = this.PrintImage(CmdApi.DummyDriver, Option, rcImage, angle, this.BitmapAlpha(bmpImage));
            if (err < 0)
            {
                bmpImage.Dispose();
                File.Delete(szTempFile);
                return err;
            }

            // The second pass reads the mask written by the first through szTransFile, and prints
            // to the caller's original target.
            Option.byTransLayer = (byte)TransLayer.Quantification;
            Option.szTransFile = szTempFile;
            Option.szFileName = szGiveOut;

            err = this.PrintImage(szPrinter, Option, rcImage, angle, this.BitmapBGR(bmpImage, bWhite));
            // Afterwards the options are left with Mask and an empty mask path, not the values
            // they had before this method ran.
            Option.byTransLayer = (byte)TransLayer.Mask;
            Option.szTransFile = "";
            File.Delete(szTempFile);
        }
        bmpImage.Dispose();
        return err;
    }
    private Bitmap BitmapBGRA(Bitmap bmp, bool bWhite)
    {
        // GDI+ multiplies each pixel as a row vector: rows are input R, G, B, A and constant, and
        // columns are output R, G, B, A and unused. Here red and blue swap and alpha passes
        // through.
        float[][] matrixElement = new float[][] {
            new float[] {0, 0, 1, 0, 0},    // B = R
            new float[] {0, 1, 0, 0, 0},    // G = G
            new float[] {1, 0, 0, 0, 0},    // R = B
            new float[] {0, 0, 0, 1, 0},    // A = A
            new float[] {0, 0, 0, 0, 1},    // Gray scale --> no change
        };
        return this.ConvertImage(matrixElement, bmp, bWhite);
    }
    private Bitmap BitmapBGR(Bitmap bmp, bool bWhite)
    {
        // Swapping R and B makes the 24bpp bytes that PrintImage copies out (GDI+ stores them blue
        // first) come out in R, G, B order. The constant row sets every output alpha to full, so
        // transparent pixels become opaque with their stored colour.
        float[][] matrixElement = new float[][] {
            new float[] {0, 0, 1, 0, 0},    // B = R
            new float[] {0, 1, 0, 0, 0},    // G = G
            new float[] {1, 0, 0, 0, 0},    // R = B
            new float[] {0, 0, 0 ,0, 0},    // A = 0
            new float[] {0, 0, 0, 1, 1},    // SOURCE_ALPHA = 1
        };
        return this.ConvertImage(matrixElement, bmp, bWhite);
    }
    private Bitmap BitmapRGB(Bitmap bmp, bool bWhite)
    {
        float[][] matrixElement = new float[][] {
            new float[] {1, 0, 0, 0, 0},    // R = R
            new float[] {0, 1, 0, 0, 0},    // G = G
            new float[] {0, 0, 1, 0, 0},    // B = B
            new float[] {0, 0, 0 ,0, 0},    // A = 0
            new float[] {0, 0, 0, 1, 1},    // SOURCE_ALPHA = 1
        };
        return this.ConvertImage(matrixElement, bmp, bWhite);
    }
    private Bitmap BitmapAlpha(Bitmap bmp)
    {
        // Each colour channel takes the source alpha and output alpha is full. Opaque pixels come
        // out white and fully transparent ones black.
        float[][] matrixElement = new float[][] {
            new float[] {0, 0, 0, 0, 0},    // R = 0
            new float[] {0, 0, 0, 0, 0},    // G = 0
            new float[] {0, 0, 0, 0, 0},    // B = 0
            new float[] {1, 1, 1, 0, 0},    // MASK = src_A
            new float[] {0, 0, 0, 1, 1},    // SOURCE_ALPHA = 1
        };
        return this.ConvertImage(matrixElement, bmp, false);
    }

    /// <summary>
    /// Draws bmp through the matrix into a new bitmap of the same size. The caller owns the
    /// returned bitmap, and PrintImage disposes it.
    /// </summary>
    private Bitmap ConvertImage(float[][] matrixElement, Bitmap bmp, bool bWhite)
    {
        ImageAttributes attributes = new ImageAttributes();
        attributes.SetColorMatrix(new ColorMatrix(matrixElement));
        if (bWhite)
        {
            // With bWhite, pure white at every alpha is remapped to 254 grey. Image pixels that
            // were pure white then no longer equal the Color.White that PrintImage clears each
            // band to.
            ColorMap[] colorMaps = new ColorMap[256];
            for (int i = 0; i < 256; i++)
            {
                colorMaps[i] = new ColorMap();

                //The 255 alpha is maintained. if not, downgrades by ColorMatrix. 
                colorMaps[i].OldColor = Color.FromArgb(i, 255, 255, 255);
                colorMaps[i].NewColor = Color.FromArgb(i, 254, 254, 254);

            }
            attributes.SetRemapTable(colorMaps);
        }

        int width = bmp.Width;
        int height = bmp.Height;
        Bitmap bmpNew = new Bitmap(width, height);
        Graphics g = Graphics.FromImage(bmpNew);
        g.DrawImage(bmp, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel, attributes);
        g.Dispose();

        return bmpNew;
    }
    /// <summary>
    /// Works out the page area covered by the rotated image and clips it to the platen height. It
    /// then draws that area in 600-row bands onto a platen-wide 24bpp bitmap and passes each band's
    /// bytes to GTApi.ProcessImage with its starting row. bmpImage is disposed on every path that
    /// follows.
    /// </summary>
    private int PrintImage(string szPrinter, GTOPTION Option, Rectangle rcImage, double angle, Bitmap bmpImage)
    {
        int err = 0;
        int Scale = CmdApi.GetPrintScale(Option);
        Size platen = CmdApi.GetPlatenScale(Option);
        PointF[] pt = ((RectangleF)rcImage).RotatesAtCenter(angle);
        // rcPage is the bounding box of the rotated corners. Shifting the corners by -rcPage.Y
        // makes them relative to that box's top, which matches the first band's row 0.
        Rectangle rcPage = pt.RectangeF().Spread();
        pt = pt.Offsets(0, -rcPage.Y);
        // DrawImage with a point array takes three points: destination upper-left, upper-right and
        // lower-left. The fourth corner is dropped.
        Array.Resize(ref pt, 3); //DrawImageユニットのピクセルは背景を確保するため

        if (rcPage.Top < 0)
        {
            // When the box starts above the platen, the drawing moves further up so the part above
            // row 0 falls outside the band, and the page then starts at row 0.
            pt = pt.Offsets(0, rcPage.Top);
            rcPage.Offset(0, -rcPage.Top);
        }
        if (rcPage.Bottom > platen.Height - 1)
        {
            // Clips the page so it ends at the platen height. For a platen 1000 rows high with a
            // page at Top 200 and Height 900, the new height is 1000-1-200+1 = 800 and Bottom
            // becomes 1000.
            rcPage.Height = platen.Height - 1 - rcPage.Top + 1;
        }

        IntPtr hPrinter = IntPtr.Zero;
        err = GTApi.OpenPrinter(ref hPrinter, szPrinter, Option);
        if (err < 0)
        {
            bmpImage?.Dispose();
            return err;
        }

        Rectangle rcBitmap = new Rectangle(0, 0, platen.Width, 600);
        // Sized for a full 600-row band and reused for every band. A shorter last band only fills
        // the start of it.
        byte[] data = new byte[rcBitmap.Width * rcBitmap.Height * 3];
        Bitmap bmp = new Bitmap(rcBitmap.Width, rcBitmap.Height);
        bmp.SetResolution(Scale, Scale);
        Graphics g = Graphics.FromImage(bmp);
        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

        // Each band clears to white and draws the whole image at the current points. The points
        // then move up 600 rows, so the next band shows the next slice.
        for (int y = rcPage.Top; y < rcPage.Bottom; y += 600)
        {
            if (bmpImage != null)
            {
                g.Clear(Color.White);
                g.DrawImage(bmpImage, pt);
                pt = pt.Offsets(0, -rcBitmap.Height);
            }
            if (y + 600 > rcPage.Bottom)
            {
                // The last band is cut to the rows left. For a page of rows 0 to 1500, the bands
                // start at 0, 600 and 1200, and the last is 300 rows high.
                rcBitmap.Height = rcPage.Bottom - y;
            }

            BitmapData bd = bmp.LockBits(rcBitmap, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            System.Runtime.InteropServices.Marshal.Copy(bd.Scan0, data, 0, rcBitmap.Width * rcBitmap.Height * 3);
            bmp.UnlockBits(bd);
            // y tells the printer layer which page row this band starts at.
            err = GTApi.ProcessImage(hPrinter, rcBitmap.Size, data, y);
            if (err < 0)
            {
                g.Dispose();
                bmp.Dispose();
                bmpImage?.Dispose();
                return err;
            }
        }

        g.Dispose();
        bmp.Dispose();
        // bmpImage is the converted copy that PrintFile made for this call.
        bmpImage?.Dispose();
        // Only reached when every band was processed. The close result becomes the method's
        // result.
        err = GTApi.ClosePrinter(hPrinter);
        return err;
    }
    #endregion



    #region SEND

    /// <summary>
    /// Needs exactly one of P or N, and N is resolved into P as for PRINT. A must be an existing
    /// file, and D must pass as a boolean.
    /// </summary>
    private int CheckSend()
    {
        if (this.paser.AllowKeys("", "P", "N", "A", "D") == false)
        {
            return -3301;
        }

        if (this.paser["P"].IsExist() == this.paser["N"].IsExist())
        {
            return -3305;
        }

        if (this.paser["P"].IsExist() && this.paser["P"].IsPrinter() == false && this.paser["P"].IsIPAddress() == false)
        {
            return -3302;
        }

        if (this.paser["N"].IsExist())
        {
            if (this.paser["N"].IsIPAddress())
            {
                this.paser["P"] = this.paser["N"];
            }
            else if (this.paser["N"].IsHostName())
            {
                this.paser["P"] = this.paser["N"].ToIPAddress();
            }
            else
            {
                return -3306;
            }
        }

        if (this.paser["A"].IsFileExist() == false)
        {
            return -3303;
        }

        if (this.paser["D"].IsBoolean() == false)
        {
            return -3304;
        }


        return 0;
    }

    private int ExecuteSend()
    {
        string printer = this.paser["P"];
        string szFileName = this.paser["A"].ToFilePath();
        // Passes 0 when D is absent, 1 for true and 2 for false, so the printer layer can tell
        // "not given" from "off".
        int autoJobDelete = this.paser["D"].IsNull() ? 0 : this.paser["D"].ToBoolean() ? 1 : 2;
        return GTApi.PrintData_AJD(printer, szFileName, (byte)autoJobDelete);
    }
    #endregion


    #region EXTRACT

    private int CheckExtract()
    {
        if (this.paser.AllowKeys("", "A", "X", "I", "S") == false)
        {
            return -3501;
        }

        if (this.paser["A"].IsFileExist() == false)
        {
            return -3502;
        }

        if (this.paser["X"].IsNull() && this.paser["I"].IsNull())
        {
            return -3503;
        }

        if (this.paser["X"].IsExist() && this.paser["X"].IsEmptyOrFilePath() == false)
        {
            return -3504;
        }

        if (this.paser["I"].IsExist() && this.paser["I"].IsFilePath(new string[] { ".png" }) == false)
        {
            return -3505;
        }

        if (this.paser["I"].IsExist() && this.paser["S"].IsExist() && this.paser["S"].IsInteger(8) == false)
        {
            return -3506;
        }

        return 0;
    }

    private int ExecuteExtract()
    {
        string szFileName = this.paser["A"].ToFilePath();
        GTDATA Data = new GTDATA(0);
        string szFileImg = null;
        Size sz = Size.Empty;

        if (this.paser["I"].IsExist())
        {
            szFileImg = this.paser["I"].ToFilePath();
            if (this.paser["S"].IsExist())
            {
                // Both halves of S are passed as they are, with no unit conversion. Without S,
                // Size.Empty is passed.
                sz = new Size(this.paser["S"].ToInteger(0, 4), this.paser["S"].ToInteger(4, 4));
            }
        }

        int err = GTApi.ExtractData(szFileName, ref Data, szFileImg, sz);
        if (err < 0)
        {
            return err;
        }

        if (this.paser["X"].IsExist())
        {
            // An X given with no value writes the XML to standard output instead of a file.
            if (this.paser["X"].IsEmpty())
            {
                if (Utility.StdoutXML(Data) == false)
                {
                    return -3601;
                }
            }
            else
            {
                if (Utility.SaveXML(this.paser["X"].ToFilePath(), Data) == false)
                {
                    return -3601;
                }
            }
        }

        return 0;
    }

    #endregion EXTRACT

    #region PRINTTIME

    /// <summary>
    /// T must be present, but it may be empty or a file path. How an empty value is handled depends
    /// on ToEmptyOrFilePath and GTApi.PrintTime.
    /// </summary>
    private int CheckPrintTime()
    {
        if (this.paser.AllowKeys("", "A", "T") == false)
        {
            return -4901;
        }

        if (this.paser["A"].IsFileExist() == false)
        {
            return -4902;
        }

        if (this.paser["T"].IsNull())
        {
            return -4903;
        }

        if (this.paser["T"].IsEmptyOrFilePath() == false)
        {
            return -4904;
        }

        return 0;
    }

    private int ExecutePrintTime()
    {
        string szData = this.paser["A"].ToFilePath();
        string szList = this.paser["T"].ToEmptyOrFilePath();

        // Any negative result from the printer layer is reported as -4905, not as its own code.
        if (GTApi.PrintTime(szData, szList) < 0)
        {
            return -4905;
        }

        return 0;
    }
    #endregion PRINTTIME


    #region MERGE

    private int CheckMerge()
    {
        if (this.paser.AllowKeys("", "I", "A", "W", "O") == false)
        {
            return -4201;
        }

        if (this.paser["I"].IsFileExist() == false)
        {
            return -4202;
        }

        if (this.paser["A"].IsFileExist() == false)
        {
            return -4203;
        }
        if (this.paser["W"].IsNull() == false)
        {
            if (this.paser["W"].IsInteger() == false)
            {
                return -4205;
            }
        }

        if (this.paser["O"].IsNullOrEmpty() || this.paser["O"].IsFilePath(CmdApi.TargetExt) == false)
        {
            return -4204;
        }

        return 0;
    }

    private int ExecuteMerge()
    {
        string szFileBin = this.paser["I"].ToFilePath();
        string szFileColor = this.paser["A"].ToFilePath();
        // A missing or empty W gives a wait of 0.
        int nWait = this.paser["W"].IsNullOrEmpty() ? 0 : this.paser["W"].ToInteger();
        string szFileStack = this.paser["O"].ToFilePath();

        int err = GTApi.StackData(szFileBin, szFileColor, nWait, szFileStack);

        if (err < 0)
        {
            return err;
        }

        return 0;
    }

    #endregion MERGE

    #region SEPARATE

    /// <summary>
    /// Needs an existing stacked input I. W and C must be non-empty output paths with the target
    /// extension.
    /// </summary>
    private int CheckSeparate()
    {
        if (this.paser.AllowKeys("", "I", "W", "C") == false)
        {
            return -4401;
        }

        if (this.paser["I"].IsFileExist() == false)
        {
            return -4402;
        }
        if (this.paser["W"].IsNullOrEmpty() || this.paser["W"].IsFilePath(CmdApi.TargetExt) == false)
        {
            return -4403;
        }
        if (this.paser["C"].IsNullOrEmpty() || this.paser["C"].IsFilePath(CmdApi.TargetExt) == false)
        {
            return -4404;
        }

        return 0;
    }

    private int ExecuteSeparate()
    {
        string szFileStack = this.paser["I"].ToFilePath();
        string szFileWhite = this.paser["W"].ToFilePath();
        string szFileColor = this.paser["C"].ToFilePath();

        int err = GTApi.SeparateData(szFileStack, szFileWhite, szFileColor);

        if (err < 0)
        {
            return err;
        }

        return 0;
    }
    #endregion SEPARATE

    #region CONTROL

    /// <summary>
    /// Needs exactly one of P or N. N is resolved into P so ExecuteControl reads only P.
    /// </summary>
    private int CheckControl()
    {
        if (this.paser.AllowKeys("", "P", "N") == false)
        {
            return -3701;
        }

        if (this.paser["P"].IsExist() == this.paser["N"].IsExist())
        {
            return -3703;
        }

        if (this.paser["P"].IsExist() && this.paser["P"].IsPrinter() == false && this.paser["P"].IsIPAddress() == false)
        {
            return -3702;
        }

        if (this.paser["N"].IsExist())
        {
            if (this.paser["N"].IsIPAddress())
            {
                this.paser["P"] = this.paser["N"];
            }
            else if (this.paser["N"].IsHostName())
            {
                this.paser["P"] = this.paser["N"].ToIPAddress();
            }
            else
            {
                return -3704;
            }
        }

        return 0;
    }

    private int ExecuteControl(int type)
    {
        // The last two arguments are always zero for these commands. Only PRINTSTART passes a
        // value there.
        return GTApi.ControlPrinter(this.paser["P"], type, 0, 0);
    }
    #endregion CONTROL

    #region STATUS

    /// <summary>
    /// Needs exactly one printer target, and at least one of S, O or M. Each of those may be empty
    /// or a file path.
    /// </summary>
    private int CheckStatus()
    {
        if (this.paser.AllowKeys("", "P", "N", "S", "O", "M") == false)
        {
            return -4301;
        }

        if (this.paser["P"].IsExist() == this.paser["N"].IsExist())
        {
            return -4307;
        }

        if (this.paser["P"].IsExist() && this.paser["P"].IsPrinter() == false && this.paser["P"].IsIPAddress() == false)
        {
            return -4302;
        }

        if (this.paser["N"].IsExist())
        {
            if (this.paser["N"].IsIPAddress())
            {
                this.paser["P"] = this.paser["N"];
            }
            else if (this.paser["N"].IsHostName())
            {
                this.paser["P"] = this.paser["N"].ToIPAddress();
            }
            else
            {
                return -4308;
            }
        }

        if (this.paser["S"].IsNull() && this.paser["O"].IsNull() && this.paser["M"].IsNull())
        {
            return -4303;
        }
        if (this.paser["S"].IsExist() && this.paser["S"].IsEmptyOrFilePath() == false)
        {
            return -4304;
        }
        if (this.paser["O"].IsExist() && this.paser["O"].IsEmptyOrFilePath() == false)
        {
            return -4305;
        }
        if (this.paser["M"].IsExist() && this.paser["M"].IsEmptyOrFilePath() == false)
        {
            return -4306;
        }

        return 0;
    }

    private int ExecuteStatus()
    {
        string printer = this.paser["P"];
        string status = this.paser["S"].ToEmptyOrFilePath();
        string option = this.paser["O"].ToEmptyOrFilePath();
        string maintain = this.paser["M"].ToEmptyOrFilePath();
        return GTApi.GetStatus(printer, status, option, maintain);
    }
    #endregion STATUS

    #region NUMBER

    /// <summary>
    /// Same pattern as STATUS, but the outputs are D, S and M.
    /// </summary>
    private int CheckNumber()
    {
        if (this.paser.AllowKeys("", "P", "N", "D", "S", "M") == false)
        {
            return -4601;
        }

        if (this.paser["P"].IsExist() == this.paser["N"].IsExist())
        {
            return -4607;
        }

        if (this.paser["P"].IsExist() && this.paser["P"].IsPrinter() == false && this.paser["P"].IsIPAddress() == false)
        {
            return -4602;
        }

        if (this.paser["N"].IsExist())
        {
            if (this.paser["N"].IsIPAddress())
            {
                this.paser["P"] = this.paser["N"];
            }
            else if (this.paser["N"].IsHostName())
            {
                this.paser["P"] = this.paser["N"].ToIPAddress();
            }
            else
            {
                return -4608;
            }
        }

        if (this.paser["D"].IsNull() && this.paser["S"].IsNull() && this.paser["M"].IsNull())
        {
            return -4603;
        }
        if (this.paser["D"].IsExist() && this.paser["D"].IsEmptyOrFilePath() == false)
        {
            return -4604;
        }
        if (this.paser["S"].IsExist() && this.paser["S"].IsEmptyOrFilePath() == false)
        {
            return -4605;
        }
        if (this.paser["M"].IsExist() && this.paser["M"].IsEmptyOrFilePath() == false)
        {
            return -4606;
        }

        return 0;
    }

    private int ExecuteNumber()
    {
        string printer = this.paser["P"];
        string deviceno = this.paser["D"].ToEmptyOrFilePath();
        string serial = this.paser["S"].ToEmptyOrFilePath();
        string mac = this.paser["M"].ToEmptyOrFilePath();
        return GTApi.GetNumber(printer, deviceno, serial, mac);
    }
    #endregion NUMBER

    #region START    

    private int CheckStart()
    {
        // Besides the usual printer target, K must equal the string built by the Replace and
        // ToLower call below, compared with case.
        if (this.paser.AllowKeys("", "P", "N", "K") == false)
        {
            return -4501;
        }

        if (this.paser["P"].IsExist() == this.paser["N"].IsExist())
        {
            return -4504;
        }

        if (this.paser["P"].IsExist() && this.paser["P"].IsPrinter() == false && this.paser["P"].IsIPAddress() == false)
        {
            return -4502;
        }

        if (this.paser["N"].IsExist())
        {
            if (this.paser["N"].IsIPAddress())
            {
                this.paser["P"] = this.paser["N"];
            }
            else if (this.paser["N"].IsHostName())
            {
                this.paser["P"] = this.paser["N"].ToIPAddress();
            }
            else
            {
                return -4505;
            }
        }

        if ("PRINTSTART".Replace("PRINT", "GTXpro").ToLower() != this.paser["K"])
        {
            return -4503;
        }

        return 0;
    }

    private int ExecuteStart()
    {
        string printer = this.paser["P"];
        int tmp = 0x3212B49E;

        // The fourth argument is worked out at run time as the exclusive-or of the two constants.
        return GTApi.ControlPrinter(printer, (int)Circulation.Vivration, 0, (tmp ^ 0x5566CCAA));
    }
    #endregion START

    //Printerの状態ログ取得
    #region GETLOG

    private int CheckGetLog()
    {
        // Needs exactly one of P or N. L must be a file path for the log that GTApi.GetLog writes.
        if (this.paser.AllowKeys("", "P", "N", "L") == false)
        {
            return -3901;
        }

        if (this.paser["P"].IsExist() == this.paser["N"].IsExist())
        {
            return -3904;
        }

        if (this.paser["P"].IsExist() && this.paser["P"].IsPrinter() == false && this.paser["P"].IsIPAddress() == false)
        {
            return -3902;
        }

        if (this.paser["N"].IsExist())
        {
            if (this.paser["N"].IsIPAddress())
            {
                this.paser["P"] = this.paser["N"];
            }
            else if (this.paser["N"].IsHostName())
            {
                this.paser["P"] = this.paser["N"].ToIPAddress();
            }
            else
            {
                return -3905;
            }
        }

        if (this.paser["L"].IsFilePath() == false)
        {
            return -3903;
        }

        return 0;
    }

    private int ExecuteGetLog()
    {
        string printer = this.paser["P"];
        string logname = this.paser["L"].ToFilePath();
        return GTApi.GetLog(printer, logname);
    }
    #endregion

    //GetLogで取得したファイルの解析
    #region PICKLOG

    private int CheckPickLog()
    {
        // Reads an existing log L and needs at least one of the P, O or M output paths. S and E
        // are optional time bounds, checked by IsTime and turned into numbers by ToGTTime.
        if (this.paser.AllowKeys("", "L", "P", "O", "M", "S", "E") == false)
        {
            return -4101;
        }

        if (this.paser["L"].IsFileExist() == false)
        {
            return -4102;
        }

        if (this.paser["P"].IsNull() && this.paser["O"].IsNull() && this.paser["M"].IsNull())
        {
            return -4103;
        }

        if (this.paser["P"].IsExist() && this.paser["P"].IsFilePath() == false)
        {
            return -4104;
        }
        if (this.paser["O"].IsExist() && this.paser["O"].IsFilePath() == false)
        {
            return -4105;
        }
        if (this.paser["M"].IsExist() && this.paser["M"].IsFilePath() == false)
        {
            return -4106;
        }

        if (this.paser["S"].IsExist() && this.paser["S"].IsTime() == false)
        {
            return -4107;
        }

        if (this.paser["E"].IsExist() && this.paser["E"].IsTime() == false)
        {
            return -4108;
        }

        return 0;
    }

    private int ExecutePickLog()
    {
        string logname = this.paser["L"].ToFilePath();

        string print = this.paser["P"].ToFilePath();
        string operation = this.paser["O"].ToFilePath();
        string maintain = this.paser["M"].ToFilePath();

        long ts = this.paser["S"].ToGTTime();
        long te = this.paser["E"].ToGTTime();

        return GTApi.PickLog(logname, print, operation, maintain, ts, te);
    }
    #endregion


    //ドライバーディゾルバ値の設定変更
    #region VRATING

    private int CheckVRating()
    {
        // Unlike the network commands, P must name a printer and neither N nor an IP address is
        // accepted. H may be COLOR, WHITE or empty, and V must be in 1 to 17.
        if (this.paser.AllowKeys("", "P", "H", "V") == false)
        {
            return -5101;
        }

        if (this.paser["P"].IsPrinter() == false)
        {
            return -5102;
        }

        if (this.paser["H"].ToUpper().BelongTo("COLOR", "WHITE", string.Empty) == false)
        {
            return -5103;
        }

        if (this.paser["V"].IsIntegerInRange(1, 17) == false)
        {
            return -5104;
        }

        return 0;
    }

    private int ExecuteVRating()
    {
        string printer = this.paser["P"];
        // Only COLOR picks head 0, so WHITE and an empty H both pick head 1.
        int head = this.paser["H"].ToUpper() == "COLOR" ? 0 : 1;

        int vrating = this.paser["V"].ToInteger();
        return GTApi.VRating(printer, head, vrating);
    }

    #endregion
    #region RESETFIRINGADJUST

    private int CheckResetFiringAdjust()
    {
        if (this.paser.AllowKeys("", "P", "H") == false)
        {
            return -5201;
        }

        if (this.paser["P"].IsPrinter() == false)
        {
            return -5202;
        }

        if (this.paser["H"].ToUpper().BelongTo("COLOR", "WHITE", string.Empty) == false)
        {
            return -5203;
        }

        return 0;
    }
    #endregion RESETFIRINGADJUST


    #region FIRINGADJUSTMENT

    /// <summary>
    /// A must be in 1 to 9, and H follows the same rules as VRATING.
    /// </summary>
    private int CheckFiringAdjust()
    {
        if (this.paser.AllowKeys("", "P", "H", "A") == false)
        {
            return -5204;
        }

        if (this.paser["P"].IsPrinter() == false)
        {
            return -5205;
        }

        if (this.paser["H"].ToUpper().BelongTo("COLOR", "WHITE", string.Empty) == false)
        {
            return -5206;
        }

        if (this.paser["A"].IsIntegerInRange(1, 9) == false)
        {
            return -5207;
        }

        return 0;
    }

    private int ExecuteResetFiringAdjust()
    {
        string printer = this.paser["P"];
        int head = this.paser["H"].ToUpper() == "COLOR" ? 0 : 1;
        return GTApi.ResetFiringAdjust(printer, head);
    }

    private int ExecuteFiringAdjust()
    {
        string printer = this.paser["P"];
        int head = this.paser["H"].ToUpper() == "COLOR" ? 0 : 1;
        // Turns the 1 to 9 setting into 4 down to -4: A=1 gives 4, A=5 gives 0 and A=9 gives -4.
        int nVal = 5 - this.paser["A"].ToInteger();
        return GTApi.FiringAdjust(printer, head, nVal);
    }
    #endregion FIRINGADJUST

    #region RESETPLATENROLLADJUST

    private int CheckResetPlatenAdjust()
    {
        if (this.paser.AllowKeys("", "P") == false)
        {
            return -5301;
        }

        if (this.paser["P"].IsPrinter() == false)
        {
            return -5302;
        }

        return 0;
    }
    #endregion RESETPLATENROLLADJUST

    #region PLATENROLLADJUST

    /// <summary>
    /// FWD and RVS must each be in -10 to 10.
    /// </summary>
    private int CheckPlatenAdjust()
    {
        if (this.paser.AllowKeys("", "P", "FWD", "RVS") == false)
        {
            return -5303;
        }

        if (this.paser["P"].IsPrinter() == false)
        {
            return -5304;
        }

        if (this.paser["FWD"].IsIntegerInRange(-10, 10) == false)
        {
            return -5305;
        }

        if (this.paser["RVS"].IsIntegerInRange(-10, 10) == false)
        {
            return -5306;
        }

        return 0;
    }

    /// <summary>
    /// Each of A1 to A4 must be in -14 to 14 and has its own error code.
    /// </summary>
    private int CheckPlatenAdjust2()
    {
        if (this.paser.AllowKeys("", "P", "A1", "A2", "A3", "A4") == false)
        {
            return -5307;
        }

        if (this.paser["P"].IsPrinter() == false)
        {
            return -5308;
        }

        if (this.paser["A1"].IsIntegerInRange(-14, 14) == false)
        {
            return -5309;
        }
        if (this.paser["A2"].IsIntegerInRange(-14, 14) == false)
        {
            return -5310;
        }
        if (this.paser["A3"].IsIntegerInRange(-14, 14) == false)
        {
            return -5311;
        }
        if (this.paser["A4"].IsIntegerInRange(-14, 14) == false)
        {
            return -5312;
        }

        return 0;
    }

    private int ExecuteResetPlatenAdjust()
    {
        string printer = this.paser["P"];
        return GTApi.ResetPlatenAdjust(printer);
    }

    private int ExecutePlatenAdjust()
    {
        string printer = this.paser["P"];
        int fwd = this.paser["FWD"].ToInteger();
        int rvs = this.paser["RVS"].ToInteger();

        return GTApi.PlatenAdjust(printer, fwd, rvs);
    }

    private int ExecutePlatenAdjust2()
    {
        string printer = this.paser["P"];
        int a1 = this.paser["A1"].ToInteger();
        int a2 = this.paser["A2"].ToInteger();
        int a3 = this.paser["A3"].ToInteger();
        int a4 = this.paser["A4"].ToInteger();

        return GTApi.PlatenAdjust2(printer, a1, a2, a3, a4);
    }
    #endregion PLATENROLLADJUST

    #region WHITECOLORADJUST

    private int CheckResetWhiteColorAdjust()
    {
        if (this.paser.AllowKeys("", "P") == false)
        {
            return -5401;
        }

        if (this.paser["P"].IsPrinter() == false)
        {
            return -5402;
        }

        return 0;
    }

    /// <summary>
    /// X and Y must each be in -6 to 6.
    /// </summary>
    private int CheckWhiteColorAdjust()
    {
        if (this.paser.AllowKeys("", "P", "X", "Y") == false)
        {
            return -5403;
        }

        if (this.paser["P"].IsPrinter() == false)
        {
            return -5404;
        }

        if (this.paser["X"].IsIntegerInRange(-6, 6) == false)
        {
            return -5405;
        }

        if (this.paser["Y"].IsIntegerInRange(-6, 6) == false)
        {
            return -5406;
        }

        return 0;
    }

    private int ExecuteResetWhiteColorAdjust()
    {
        string printer = this.paser["P"];
        return GTApi.ResetWhiteColorAdjust(printer);
    }

    private int ExecuteWhiteColorAdjust()
    {
        string printer = this.paser["P"];
        int x = this.paser["X"].ToInteger();
        // Y changes sign before the call, so Y=3 reaches WhiteColorAdjust as -3, while X is passed
        // unchanged.
        int y = -this.paser["Y"].ToInteger();

        return GTApi.WhiteColorAdjust(printer, x, y);
    }
    #endregion WHITECOLORADJUST
}
