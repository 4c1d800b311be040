/*
 * Extension methods that Command calls on the parser's values (a null string is a key that was not
 * given), on option bytes, and on the rectangles and points of the print placement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

internal static class Extensions
{
    public static bool IsNull(this string s) { return s == null; }
    public static bool IsEmpty(this string s) { return s == ""; }
    public static bool IsExist(this string s) { return s != null; }
    public static bool IsNullOrEmpty(this string s) { return string.IsNullOrEmpty(s); }

    public static bool IsInteger(this string s)
    {
        int value;
        // TryParse with NumberStyles.Integer allows surrounding whitespace and a leading sign, so
        // " -5 " passes. Null, "" and values outside the int range fail.
        return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    //  ちょうど digits 桁の数字
    public static bool IsInteger(this string s, int digits)
    {
        // Unlike IsInteger(), no sign or whitespace is allowed: "0127" with digits 4 passes, but
        // "-127" and "127" do not. Null gives false rather than throwing.
        return s != null && s.Length == digits && s.All(c => c >= '0' && c <= '9');
    }

    public static bool IsIntegerInRange(this string s, int min, int max)
    {
        // The IsInteger check comes first, so ToInteger's 0 on failure is never read as in range.
        // Both bounds are inclusive.
        return s.IsInteger() && s.ToInteger() >= min && s.ToInteger() <= max;
    }

    public static int ToInteger(this string s)
    {
        int value;
        // The result of TryParse is dropped, so any unparsable text returns 0. Callers check
        // IsInteger first when 0 is a legal value.
        int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    public static int ToInteger(this string s, int start, int length)
    {
        // Substring throws when start and length run past the end, so the length must be checked
        // first, as IsInteger(digits) does. Example: "01270127".ToInteger(4, 4) gives 127.
        return s.Substring(start, length).ToInteger();
    }

    //  "x,y"
    public static bool IsPoint(this string s)
    {
        return s.ToPoint().HasValue;
    }

    public static Point? ToPoint(this string s)
    {
        // Exactly one comma is needed. "100,50" gives (100, 50), and " 1, 2" passes because each
        // part may carry whitespace. "1,2,3", "1" and null give null.
        string[] xy = s == null ? new string[0] : s.Split(',');
        if (xy.Length != 2 || xy[0].IsInteger() == false || xy[1].IsInteger() == false)
        {
            return null;
        }
        return new Point(xy[0].ToInteger(), xy[1].ToInteger());
    }

    public static bool IsBoolean(this string s)
    {
        // Null counts as valid because a key not given keeps its default, and "" because a bare
        // key such as -REVERSAL carries no value. ToUpper makes the check case-insensitive, since
        // BelongTo compares ordinally.
        return s == null || s.ToUpper().BelongTo("", "TRUE", "FALSE", "ON", "OFF", "1", "0");
    }

    public static bool ToBoolean(this string s)
    {
        // A bare key ("") reads as true and a key not given reads as false.
        return s != null && s.ToUpper().BelongTo("", "TRUE", "ON", "1");
    }

    public static bool IsFilePath(this string s)
    {
        try
        {
            // Existence is not checked. Path.GetFileName returns "" for a path ending in a
            // separator, so "out/" is refused. A malformed path that makes GetFullPath throw lands
            // in the catch as false.
            return s.IsNullOrEmpty() == false && s.IndexOfAny(Path.GetInvalidPathChars()) < 0
                && Path.GetFileName(Path.GetFullPath(s)) != "";
        }
        catch
        {
            return false;
        }
    }

    public static bool IsFilePath(this string s, params string[] exts)
    {
        // Path.GetExtension keeps the dot, so exts are written as ".png". The comparison ignores
        // case.
        return s.IsFilePath() && exts.Contains(Path.GetExtension(s), StringComparer.OrdinalIgnoreCase);
    }

    public static bool IsFileExist(this string s)
    {
        return s.IsFilePath() && File.Exists(s);
    }

    public static bool IsFileExist(this string s, params string[] exts)
    {
        return s.IsFilePath(exts) && File.Exists(s);
    }

    public static bool IsEmptyOrFilePath(this string s)
    {
        // Null fails both tests, so a key not given is refused while a bare key ("") is accepted.
        return s.IsEmpty() || s.IsFilePath();
    }

    public static string ToFilePath(this string s)
    {
        // Relative paths are resolved against the current directory at the time of the call.
        return s == null ? null : Path.GetFullPath(s);
    }

    //  "" は標準出力
    public static string ToEmptyOrFilePath(this string s)
    {
        return s.IsEmpty() ? "" : s.ToFilePath();
    }

    public static bool IsPrinter(this string s)
    {
        List<string> printers = new List<string>();
        // Every name passed to the callback is gathered, and the match uses ordinal,
        // case-sensitive string equality.
        GTApi.EnumPrinters(name => { printers.Add(name); return true; });
        return printers.Contains(s);
    }

    public static bool IsIPAddress(this string s)
    {
        IPAddress address;
        return IPAddress.TryParse(s, out address)
            && (address.AddressFamily == AddressFamily.InterNetworkV6 || s.Split('.').Length == 4);
    }

    public static bool IsHostName(this string s)
    {
        return s.IsNullOrEmpty() == false && s.ToIPAddress() != null;
    }

    //  名前解決した IPv4 アドレス
    public static string ToIPAddress(this string s)
    {
        try
        {
            // Only the first IPv4 address is taken, and a lookup failure of any kind becomes null.
            IPAddress address = Dns.GetHostAddresses(s).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return address == null ? null : address.ToString();
        }
        catch
        {
            return null;
        }
    }

    public static bool IsTime(this string s)
    {
        DateTime time;
        // Parsing uses the invariant culture, so ISO-style text such as yyyy-MM-ddTHH:mm:ss reads
        // the same on every machine.
        return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
    }

    //  1970-01-01 UTC からの秒（値は現地時刻）
    public static long ToGTTime(this string s)
    {
        DateTime time;
        if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out time) == false)
        {
            // An unparsable time returns 0, which is the same value as the epoch itself.
            return 0;
        }
        // Text without an offset parses with Kind Unspecified, and ToUniversalTime treats that as
        // local time. The cast keeps whole seconds and drops any fraction.
        return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public static bool BelongTo<T>(this T value, params T[] set)
    {
        // Equality is the default for T, so strings compare ordinally and case-sensitively.
        return set.Contains(value);
    }

    //  左上、右上、左下、右下の四隅を中心で angle ラジアン（時計回り）回転
    public static PointF[] RotatesAtCenter(this RectangleF rc, double angle)
    {
        float cx = rc.Left + rc.Width / 2, cy = rc.Top + rc.Height / 2;
        double cos = Math.Cos(angle), sin = Math.Sin(angle);
        // The output keeps this corner order. Example: a 100x50 rectangle at the origin, turned by
        // π/2 about (50, 25), sends its top-left corner (0, 0) to (75, -25). With y growing
        // downward, that is a clockwise turn.
        PointF[] corners = { new PointF(rc.Left, rc.Top), new PointF(rc.Right, rc.Top), new PointF(rc.Left, rc.Bottom), new PointF(rc.Right, rc.Bottom) };
        return corners.Select(p => new PointF(
            (float)(cx + (p.X - cx) * cos - (p.Y - cy) * sin),
            (float)(cy + (p.X - cx) * sin + (p.Y - cy) * cos))).ToArray();
    }

    //  点を囲む最小の矩形
    public static RectangleF RectangeF(this PointF[] points)
    {
        // Min and Max throw on an empty array, so at least one point is required.
        float left = points.Min(p => p.X), top = points.Min(p => p.Y);
        return RectangleF.FromLTRB(left, top, points.Max(p => p.X), points.Max(p => p.Y));
    }

    //  矩形を囲む最小の整数矩形
    public static Rectangle Spread(this RectangleF rc)
    {
        // Floor and Ceiling widen the rectangle outward: (0.5, 1.2) to (10.1, 3) becomes (0, 1) to
        // (11, 3).
        return Rectangle.FromLTRB((int)Math.Floor(rc.Left), (int)Math.Floor(rc.Top), (int)Math.Ceiling(rc.Right), (int)Math.Ceiling(rc.Bottom));
    }

    public static PointF[] Offsets(this PointF[] points, float dx, float dy)
    {
        // Returns a new array and leaves the input unchanged.
        return points.Select(p => new PointF(p.X + dx, p.Y + dy)).ToArray();
    }
}
