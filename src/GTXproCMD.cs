/*
 * Declares the managed side of the native GTXproApi.dll. GTDATA mirrors a packed native record
 * that ExtractData fills from a print-data file. GTApi holds the Platform Invoke entry points for
 * enumerating printers, printing, editing print-data files, reading status and logs, and running
 * head, platen and white-ink adjustments. OpenPrinter fills a handle through its ref argument;
 * ConfigOption, ProcessImage and ProcessBitmap take that handle, and ClosePrinter releases it. A
 * few wrappers catch any exception and return fixed negative codes, and the print wrappers turn a
 * size-based rectangle into inclusive edges. CmdApi derives the print scale and platen dimensions
 * from a GTOPTION.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

//////////////////////////////////////////////////////////////////////////
// GTXPro API 用の構造定義

/// <summary>
/// 出力データ情報
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
public struct GTDATA
{
    /// <summary>
    /// Pack = 1 places fields back to back with no alignment padding, so the managed layout must
    /// match the native record field for field. ByValTStr marshals each string as an inline buffer
    /// of SizeConst characters, here JobNameLen (128), and a longer value is cut to fit.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = JobNameLen)] public string szJobName;           // ジョブ名
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = DateTimeLen)] public string szDateTime;      // ドライバーが保持して表示に利用
    public byte byPrintMethod;      // ドライバーが保持して表示に利用
    /// <summary>
    /// The inline buffer is PlatenSizeLen (8) characters, so only short platen names fit.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = PlatenSizeLen)] public string szPlatenSize;     // プレートサイズ（A3PlusとA4Thickは表示を分けるための項目）（１８０２API対応）

    public byte byInk;              // インク（0:CMYK, 1:CMYKW, 2:CMYK+W重ね打ち ２００８API対応）
    public byte byWInkVer;          // 白インクバージョン（0:Default 1:Ver.２ ２００８API対応）
    /// <summary>
    /// As a struct field, bool marshals by default as a four-byte Win32 BOOL, so each bool field
    /// here takes four bytes in the packed layout, not one.
    /// </summary>
    public bool bEcoMode;           // エコモード（falseの場合は0xffffffffが入ってきてもfalseにしてください）（１８１６API対応）
    public byte byQuality;          // 画質（1:速い,2:キレイ,3:ふつう）（描画時：キレイ以外の時は解像度をキレイに固定[隠し値] ２００７API対応）
    public byte byResolution;       // 解像度（0:360×X, 1:540×X,）
    public byte byHighlight;        // ハイライト（0:標準値(0.12pl)  1:標準値+1 2:標準値+2  固定値?）（現在は始末で使用させている）始末設定やめたので　使わなくなったか）
    public byte byMask;             // マスク（0:マスク無しモード  1:マスク有りモード）（現在は始末で使用させている）
    public byte byInkVolume;        // インク量（0:標準値(450)(2x) 500(4x) 550(8x)   1:標準値+1 2:標準値+2）（重ね打の5パス)補強で使用）
    public byte byDoublePrint;      // 重ね打最大値（0:１回打ち 1:2回打ち 2:3回打ち） 描画の重ね打回数（なくてもいいかもしれないが、将来重ね打回数増やしたときのため）

    public int uiTime;             // 印刷時間（単位は秒）
    public int uiWhiteness;        // ホワイト使用量（単位はPl（ピコリットル）や分かるように）
    public bool bFastMode;          // 高速モード（true：高速 false：ドライバー従来の印刷モード）
    public bool bDivide;            // 始末　【blackPath印刷時のみ有効】 （falseの場合は0xffffffffが入ってきてもfalseにしてください）（１８１６API対応）

    public byte byDivideSpan;       // 始末のドット幅　（設定時のみ使用）（描画では使わなくてもいいかも）
    public bool bPause;             // 一時停止（falseの場合は0xffffffffが入ってきてもfalseにしてください）（１８１６API対応）

    public byte byPauseSpan;        // 一時停止量　（設定時のみ使用）（描画では使わなくてもいいかも）
    public bool bMaterialBlack;     // ブラックマテリアル　＜－－－－　２００７API対応で追加
    public bool bMultiple;          // 多重打ち（true: あり false: なし) ：オートリピート相当（0とか0xffffffffが入っていても多重打ちしない）
    public bool bTransColor;        // 透明色変換  ：変な色をすけしろにする（0とか0xffffffffが入っていても変換しない）
    public int colorTrans;         // 透明色対象色  ：変換色の色 （bMixColorReduction を）アドバンスに移す
    public byte byTolerance;        // 透明色許容量  ：変換する色の幅
    public byte byMinWhite;         /// <summary>最小ホワイト発色</summary>((0x00:気にしない、0x01～0x03)
    public byte byChoke;            /// <summary>外周報告</summary>//パスを光らせるように指示
    public byte bySaturation;       /// <summary>彩度再現強調</summary>
    public byte byBrightness;       /// <summary>マスク用ホワイト発色（（0x00:気にしない、0x01～0x03）</summary>
    public byte byContrast;         /// <summary>白飛び補強（0:なし 1:薄め 2:中 3:強め 2x4クラスというか tA3grTr4）発色のムラをなくす</summary>
    public int iCyanBalance;        /// <summary>CMYKせんアンカリング</summary>
    public int iMagentaBalance;     /// <summary>CMYKせんアンカリング</summary>
    public int iYellowBalance;      /// <summary>CMYKせんアンカリング</summary>
    public int iBlackBalance;       /// <summary>CMYKせんアンカリング</summary>
    public bool bUniPrint;          /// <summary>ユニプリント　［ユニプリントならtrue］</summary>
    public int uiInkColor;         /// <summary>必要なインク量</summary>
    public int uiInkWhite;         /// <summary>必要なインク量</summary>
    public int uiCopies;           /// <summary>印刷部数（１）</summary>

    //  ファイル名の長さ
    public const int FileNameLen = 260;
    //  ジョブ名の長さ
    public const int JobNameLen = 128;
    //  印刷サイズの長さ
    public const int PlatenSizeLen = 8;
    //  印刷日時の長さ
    public const int DateTimeLen = 20;

    /// <summary>
    /// The int argument is never read. It only gives this constructor a signature distinct from
    /// default(GTDATA), which would leave byWInkVer, byQuality and byDoublePrint at 0 instead of 1.
    /// </summary>
    public GTDATA(int dummy)
    {
        // Strings start as empty rather than null, so every ByValTStr buffer has a value to
        // marshal.
        szJobName = "";
        szDateTime = "";
        byPrintMethod = 0;
        szPlatenSize = "";
        byInk = 0;
        // byWInkVer, byQuality and byDoublePrint are the only fields that start at 1. Every other
        // number and flag starts at zero or false.
        byWInkVer = 1;
        bEcoMode = false;
        byQuality = 1;
        byResolution = 0;
        byHighlight = 0;
        byMask = 0;
        byInkVolume = 0;
        byDoublePrint = 1;

        uiTime = 0;
        uiWhiteness = 0;
        bFastMode = false;
        bDivide = false;
        byDivideSpan = 0;
        bPause = false;
        byPauseSpan = 0;
        bMaterialBlack = false;
        bMultiple = false;
        bTransColor = false;
        colorTrans = 0;
        byTolerance = 0;
        byMinWhite = 0;
        byChoke = 0;
        bySaturation = 0;
        byBrightness = 0;
        byContrast = 0;
        iCyanBalance = 0;
        iMagentaBalance = 0;
        iYellowBalance = 0;
        iBlackBalance = 0;
        bUniPrint = false;
        uiInkColor = 0;
        uiInkWhite = 0;
        uiCopies = 0;
    }
};

/// <summary>
/// 印刷オプション（OpenPrinter に渡す。PRINT の -X ファイルはこの構造の XML）
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
public struct GTOPTION
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = GTDATA.FileNameLen)] public string szFileName;   // 出力ファイル名（空ならプリンタへ）
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = GTDATA.JobNameLen)] public string szJobName;     // ジョブ名
    public byte byPlatenSize;       // プレートサイズ（CmdApi.GetPlatenSize）
    public byte byInk;              // インク（Ink）
    public byte byWInkVer;          // 白インクバージョン
    public byte byHighlight;        // ハイライト（Highlight）
    public byte byChoke;            // 外周（Choke）
    public byte byDoublePrint;      // 重ね打ち
    public byte byTransLayer;       // 透過レイヤー（TransLayer）
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = GTDATA.FileNameLen)] public string szTransFile;  // マスクの印刷データ
    public bool bPause;             // 一時停止
    public bool bDivide;            // 始末
    public bool bMultiple;          // 多重打ち
    public bool bUniPrint;          // ユニプリント
    public uint uiReserved1;        // RESERVED1_MMC
    public uint uiReserved2;        // 呼び出し側のバージョン

    public GTOPTION(int dummy)
    {
        szFileName = "";
        szJobName = "";
        byPlatenSize = 0;
        byInk = 0;
        byWInkVer = 1;
        byHighlight = 0;
        byChoke = 0;
        byDoublePrint = 1;
        byTransLayer = 0;
        szTransFile = "";
        bPause = false;
        bDivide = false;
        bMultiple = false;
        bUniPrint = false;
        uiReserved1 = 0;
        uiReserved2 = 0;
    }
};

//  GTOPTION.byInk
public enum Ink { Off = 0, Dark = 1, Pale = 2 }
//  GTOPTION.byHighlight
public enum Highlight { Dark = 5, Choke = 6, Middle = 7, Double = 8, Light = 9 }
//  GTOPTION.byChoke
public enum Choke { MaskOnly = 8 }
//  GTOPTION.byTransLayer
public enum TransLayer { Off = 0, Mask = 1, Quantification = 2 }
//  GTOPTION.uiReserved1
public enum RESERVED1_MMC { ALLOW_MMC = CmdApi.ConfigMMC, ALLOW_REV = CmdApi.ConfigReversal }
//  ControlPrinter の種類
public enum Circulation { Vivration = 6 }

//////////////////////////////////////////////////////////////////////////
// GTXPro API の定義

internal class GTApi
{
    //  読込処理
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproCheckStatus")]
    static extern int _CheckStatus();

    /// <summary>
    /// Unlike _CheckStatus, this and the other public imports have no wrapper, so a missing DLL or
    /// entry point throws to the caller.
    /// </summary>
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproGetCustom")]
    public static extern int GetCustom();

    //  プリンタの情報取得
    public delegate bool EnumDelegate([MarshalAs(UnmanagedType.LPTStr)] string szItem);
    /// <summary>
    /// The native library calls EnumPrinterProc once for each item it reports, passing a string.
    /// The delegate only has to stay alive for the length of this synchronous call.
    /// </summary>
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproEnumPrinters")]
    public static extern int EnumPrinters(EnumDelegate EnumPrinterProc);
    //  オプション情報の取得
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproGetOptionalEquipment", CharSet = CharSet.Unicode)]
    public static extern int GetOptionalEquipment(string szPrinter);
    //  オプション選択の設定
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproConfigOption")]
    public static extern int ConfigOption(System.IntPtr hHandle, ref GTOPTION Option);
    //  オプション選択内情報の有効チェック
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproCheckOption")]
    public static extern int CheckOption(GTOPTION Option);
    //  オプション選択による性能の試算
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproCalcOption")]
    public static extern int CalcOption(GTOPTION Option, ref int nPrintTime, ref int nWhitness);

    //  占有ハンドルの取得
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproOpenPrinter", CharSet = CharSet.Unicode)]
    public static extern int OpenPrinter(ref System.IntPtr hHandle, string szPrinter, GTOPTION Option);
    //  ハンドルの開放
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproClosePrinter")]
    public static extern int ClosePrinter(System.IntPtr hHandle);

    //  画像単位の処理
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproProcessImage")]
    public static extern int ProcessImage(System.IntPtr hHandle, Size szBits, Byte[] pBits, int iY);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproProcessImage_RGBA")]
    public static extern int ProcessImage_RGBA(System.IntPtr hHandle, Size szBits, Byte[] pBits, int iY, bool bWhiteConv);
    /// <summary>
    /// This overload passes bWhiteConv as false, so callers that leave out the flag never request
    /// white conversion.
    /// </summary>
    public static int ProcessImage_RGBA(System.IntPtr hHandle, Size szBits, Byte[] pBits, int iY)
    {
        return ProcessImage_RGBA(hHandle, szBits, pBits, iY, false);
    }

    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproProcessBitmap")]
    public static extern int ProcessBitmap(System.IntPtr hHandle, System.IntPtr hBitmap, int iY);

    //  印刷処理
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproPrintBitmap", CharSet = CharSet.Unicode)]
    static extern int _PrintBitmap(string szPrinter, GTOPTION Option, Rectangle rcImage, System.IntPtr hBitmap);
    /// <summary>
    /// Rectangle is a struct passed by value, so the edits below change only this local copy and
    /// not the caller's rectangle.
    /// </summary>
    public static int PrintBitmap(string szPrinter, GTOPTION Option, Rectangle rcImage, Bitmap bitmap)
    {
        // Rectangle has the same four-int layout as a native left, top, right, bottom rectangle.
        // Width and Height are turned into inclusive right and bottom edges: with X = 10 and Width
        // = 100, Width becomes 10 + 100 - 1 = 109, the last column covered.
        rcImage.Width += rcImage.X - 1;
        rcImage.Height += rcImage.Y - 1;
        System.IntPtr hBitmap = System.IntPtr.Zero;
        try
        {
            // GetHbitmap creates a separate GDI bitmap that the caller owns, so it has to be
            // released with DeleteObject after the native call.
            hBitmap = bitmap.GetHbitmap();
            int ret = _PrintBitmap(szPrinter, Option, rcImage, hBitmap);
            DeleteObject(hBitmap);
            return ret;
        }
        catch
        {
            // Any exception is caught here, including a missing DLL or entry point or a failed
            // GetHbitmap, and reported as -1999 instead of being thrown.
            if (hBitmap != System.IntPtr.Zero)
            {
                DeleteObject(hBitmap);
            }
            return (-1999);
        }
    }

    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproPrintFile", CharSet = CharSet.Unicode)]
    static extern int _PrintFile(string szPrinter, GTOPTION Option, Rectangle rcImage, string szFile, bool bWhite);
    /// <summary>
    /// This overload prints with bWhite set to false.
    /// </summary>
    public static int PrintFile(string szPrinter, GTOPTION Option, Rectangle rcImage, string szFile)
    {
        return PrintFile(szPrinter, Option, rcImage, szFile, false);
    }
    public static int PrintFile(string szPrinter, GTOPTION Option, Rectangle rcImage, string szFile, bool bWhite)
    {
        // The same inclusive-edge conversion as in PrintBitmap: with Y = 0 and Height = 50, Height
        // becomes 49.
        rcImage.Width += rcImage.X - 1;
        rcImage.Height += rcImage.Y - 1;
        try
        {
            return _PrintFile(szPrinter, Option, rcImage, szFile, bWhite);
        }
        catch
        {
            // -1999 is the same failure code PrintBitmap returns, so callers can't tell which
            // wrapper failed from the code alone.
            return (-1999);
        }
    }

    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproPrintData_AJD", CharSet = CharSet.Unicode)]
    public static extern int PrintData_AJD(string szPrinter, string szArpFile,
                                            byte byAutoJobDelete);

    //  印刷処理
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproPrintData", CharSet = CharSet.Unicode)]
    public static extern int PrintData(string szPrinter, string szArpFile,
                                            string szJobName);
    /// <summary>
    /// This overload passes a null job name, which marshals as a null string pointer to the native
    /// call.
    /// </summary>
    public static int PrintData(string szPrinter, string szArpFile)
    {
        return PrintData(szPrinter, szArpFile, null);
    }

    //  情報取得
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproExtractData", CharSet = CharSet.Unicode)]
    public static extern int ExtractData(string ArpFile, ref GTDATA Data, string szImgFile,
        Size szLimit);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproPrintTime", CharSet = CharSet.Unicode)]
    public static extern int PrintTime(string szArpFile, string szTimeFile);

    //  編集処理
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproStackData", CharSet = CharSet.Unicode)]
    public static extern int StackData(string szArpFileIn1, string szArpFileIn2, int nWait,
        string szArpFileOut);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproMergeData", CharSet = CharSet.Unicode)]
    public static extern int MergeData(string szArpFileIn1, string szArpFileIn2, string szArpFileOut);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproSeparateData", CharSet = CharSet.Unicode)]
    public static extern int SeparateData(string szArpFileIn, string szArpFileOut1,
        string szArpFileOut2);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproModifyDivide2", CharSet = CharSet.Unicode)]
    public static extern int ModifyDivide2(string szArpFileIn, string szArpFileOut,
     byte byDivide1, byte byDivide2);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproPolyEData", CharSet = CharSet.Unicode)]
    public static extern int PolyEData(string szArpFileIn, string szArpFileOut, int nType);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproStackData_MMB", CharSet = CharSet.Unicode)]
    public static extern int StackData_MMB(string szArpFileIn1, string szArpFileIn2, int nWait,
        byte byHighlight, string szArpFileOut);
    ///  ２回打ちの紙に合わせて逆回転の準備をするAPI。
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproReversalData", CharSet = CharSet.Unicode)]
    public static extern int ReversalData(string szArpFileIn, string szArpFileOut, byte byDoublePrint);

    //  ステータスAPI
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproControlPrinter", CharSet = CharSet.Unicode)]
    public static extern int ControlPrinter(string szPrinter, int nType, int nParam1, int nParam2);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproGetStatus", CharSet = CharSet.Unicode)]
    public static extern int GetStatus(string szPrinter,
        string szStatFile, string szOptFile, string szMaintFile);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproGetNumber", CharSet = CharSet.Unicode)]
    public static extern int GetNumber(string szPrinter,
        string szDigitFile, string szSerialFile, string szMacFile);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproGetLog", CharSet = CharSet.Unicode)]
    public static extern int GetLog(string szPrinter, string szFile);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproPickLog", CharSet = CharSet.Unicode)]
    public static extern int PickLog(string szLogFile, string szPrintFile,
        string szOperFile, string szMaintFile, long timeStart, long timeEnd);


    //  ノズル調整系API
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproVRating", CharSet = CharSet.Unicode)]
    public static extern int VRating(string szPrinter, int nHead, int nVRating);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproResetFiringAdjust", CharSet = CharSet.Unicode)]
    public static extern int ResetFiringAdjust(string szPrinter, int nHead);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproFiringAdjust", CharSet = CharSet.Unicode)]
    public static extern int FiringAdjust(string szPrinter, int nHead, int nFiring);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproResetPlatenAdjust", CharSet = CharSet.Unicode)]
    public static extern int ResetPlatenAdjust(string szPrinter);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproPlatenAdjust", CharSet = CharSet.Unicode)]
    public static extern int PlatenAdjust(string szPrinter, int nForword, int nReverse);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproPlatenAdjust2", CharSet = CharSet.Unicode)]
    public static extern int PlatenAdjust2(string szPrinter, int n1, int n2, int n3, int n4);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproResetWhiteColorAdjust", CharSet = CharSet.Unicode)]
    public static extern int ResetWhiteColorAdjust(string szPrinter);
    [DllImport("GTXproApi.dll", CallingConvention = CallingConvention.StdCall,
         EntryPoint = "GTXproWhiteColorAdjust", CharSet = CharSet.Unicode)]
    public static extern int WhiteColorAdjust(string szPrinter, int nX, int nY);


    /// <summary>
    /// Releases the GDI bitmap handle that PrintBitmap got from GetHbitmap.
    /// </summary>
    [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall,
        EntryPoint = "DeleteObject")]
    static extern bool DeleteObject(System.IntPtr hObject);

    /// <summary>
    /// Wraps the private _CheckStatus import so that a load or call failure returns a code instead
    /// of throwing.
    /// </summary>
    public static int CheckStatus()
    {
        try
        {
            return _CheckStatus();
        }
        catch
        {
            // -2001 is kept apart from the -1999 that the print wrappers return, so a status-check
            // failure can be told apart from a print failure.
            return (-2001);
        }
    }
};

//////////////////////////////////////////////////////////////////////////
// Command が参照する定義
internal class CmdApi
{
    //  認識対象プリンタドライバー
    public static readonly string[] TargetExt = { ".arxp" };
    public const string DummyDriver = "Brother GTX pro FileOutput";

    //  INIファイル中のキーワード
    public const string KeywordHead ="GTXpro";

    //  印刷スケール
    public static int GetPrintScale(GTOPTION Option)
    {
        // Returns 600 for every option value. Option is not consulted.
        return (600);       //  縦横対応
    }

    //  プレートサイズの実寸法（３mm 大きい）
    public static Size GetPlatenSize(GTOPTION Option)
    {
        // Maps byPlatenSize to a fixed width and height: 0 gives 16×21, 1 gives 16×18, 3 gives
        // 10×12, and 4 gives 7×8. Any other value, 2 included, falls through to 14×16.
        if (Option.byPlatenSize == 0)
            return (new Size(16, 21));        //  標準の時のみ特別
        else if (Option.byPlatenSize == 1)
            return (new Size(16, 18));        //  標準の時のみ特別
        else if (Option.byPlatenSize == 3)
            return (new Size(10, 12));        //  4Thick専用
        else if( Option.byPlatenSize == 4)
            return (new Size(7, 8));        //  4Thick専用
        else
            return (new Size(14, 16));
    }

    //  プレートサイズの印刷スケール換算
    public static Size GetPlatenScale(GTOPTION Option)
    {
        // Scales both platen dimensions by the print scale. With byPlatenSize 0, this gives 16 ×
        // 600 = 9600 by 21 × 600 = 12600.
        int s = GetPrintScale(Option);
        Size sz = GetPlatenSize(Option);
        return (new Size(sz.Width * s, sz.Height * s));
    }

    /// <summary>
    /// ConfigMMC and ConfigReversal are separate single bits, 0x10000 and 0x20000, so they can be
    /// combined with bitwise OR and tested on their own.
    /// </summary>
    public const int ConfigMMC      = 0x10000;      //  MakerModeConfigスイッチ
    public const int ConfigReversal = 0x20000;      //  逆回転の外側紙保持　スイッチ
};
