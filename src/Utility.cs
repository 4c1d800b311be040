/*
 * Reads and writes any serializable type as UTF-8 XML without a byte-order mark. None of the
 * helpers throws: each one reports failure through its return value or a fallback value. The
 * ref-based LoadXML deserializes first and then reads the same file a second time as an
 * XmlDocument to see which elements sit directly under the root. Each public, writable field whose
 * element is missing from the file gets a value from XmlElementDefaultTable, or failing that from
 * a freshly constructed instance. A file written by an older layout therefore still loads with
 * sensible values for fields it lacks, such as byWInkVer = 1 for GTOPTION.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

//////////////////////////////////////////////////////////////////////////
// Utility 共通道具
internal class Utility
{
    //////////////////////////////////////////////////////////////////
    //  XMLの読み込みと保存
    //  初期値設定付き
    //
    public static TYPE LoadXML<TYPE>(string file, TYPE init)
    {
        // init is returned unchanged whenever anything fails, such as a missing file, malformed
        // XML or a type the serializer can't handle.
        TYPE type = init;

        try
        {
            // XmlSerializerオブジェクトを作成
            XmlSerializer xs = new XmlSerializer(typeof(TYPE));
            // 読み込むファイルを開く
            using (StreamReader sr = new StreamReader(file, new System.Text.UTF8Encoding(false)))
            {
                // XMLファイルから読み込み、逆シリアル化する
                type = (TYPE)xs.Deserialize(sr);
            }
        }
        catch
        {
        }
        return (type);
    }

    //  値指定ロード版
    //  ファイルになくても、有っても良い
    //
    public static bool LoadXML<TYPE>(string file, ref TYPE value)
    {
        // Unlike the overload above, value is assigned only after deserializing and default
        // filling both succeed. On any failure the caller's value is left as it was and false is
        // returned.
        bool flag = false;
        try
        {
            XmlSerializer xs = new XmlSerializer(typeof(TYPE));
            TYPE v;
            using (StreamReader sr = new StreamReader(file, new System.Text.UTF8Encoding(false)))
            {
                v = (TYPE)xs.Deserialize(sr);
            }

            // ファイルに存在しなかった要素には「初期化したインスタンス」の値を充てる
            v = ApplyDefaultsForMissingXmlElements<TYPE>(file, v);

            value = v;
            flag = true;
        }
        catch
        {
        }
        return flag;
    }

    /// <summary>
    /// XML のルート直下に存在する要素名の集合（存在しない場合は null）。
    /// </summary>
    private static HashSet<string> LoadXmlElementNameSet(string file)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(file);
        XmlElement root = doc.DocumentElement;
        if (root == null)
            return null;
        HashSet<string> names = new HashSet<string>();
        foreach (XmlNode n in root.ChildNodes)
        {
            if (n.NodeType == XmlNodeType.Element)
                names.Add(n.Name);
        }
        return names;
    }

    /// <summary>
    /// An XmlElement attribute with a name takes precedence, so the lookup key matches the name the
    /// serializer actually wrote. Otherwise the field name is used.
    /// </summary>
    private static string ResolveXmlElementName(FieldInfo field)
    {
        XmlElementAttribute xea = field.GetCustomAttribute<XmlElementAttribute>();
        if (xea != null && !string.IsNullOrEmpty(xea.ElementName))
            return xea.ElementName;
        return field.Name;
    }

    /// <summary>
    /// XML に無い要素について、既定値テーブルを優先し、無ければ型 T の new T() の値を採用する。
    /// XML にある要素は逆シリアル化後の値を変更しない。
    /// </summary>
    private static readonly Dictionary<Type, Dictionary<string, object>> XmlElementDefaultTable =
        new Dictionary<Type, Dictionary<string, object>>
        {
            {
                typeof(GTOPTION),
                new Dictionary<string, object>
                {
                    { "byWInkVer", (byte)1 },
                }
            },
        };

    /// <summary>
    /// A null element set means there is no root element, and the loaded value is returned as it
    /// is.
    /// </summary>
    private static TYPE ApplyDefaultsForMissingXmlElements<TYPE>(string file, TYPE loaded)
    {
        HashSet<string> present = LoadXmlElementNameSet(file);
        if (present == null)
            return loaded;

        Type type = typeof(TYPE);
        // Activator.CreateInstance needs a public parameterless constructor. For a struct it
        // yields default(TYPE), so table entries are the only way to get a nonzero default for a
        // struct field.
        TYPE fresh = Activator.CreateInstance<TYPE>();
        // Boxing once and calling SetValue on that box changes the boxed copy for a struct type.
        // Unboxing it at the end hands back the changed copy. For a class type, the loaded object
        // is changed in place.
        object boxed = loaded;
        Dictionary<string, object> tableForType = null;
        XmlElementDefaultTable.TryGetValue(type, out tableForType);

        // Only public instance fields are visited. Properties are never filled from defaults.
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Readonly fields are skipped because SetValue can't be used to assign them here.
            if (field.IsInitOnly)
                continue;
            string elementName = ResolveXmlElementName(field);
            if (present.Contains(elementName))
                continue;

            object assign = null;
            if (tableForType != null)
                tableForType.TryGetValue(elementName, out assign);
            // A table entry wins over the fresh instance. A field with no entry, or an entry
            // holding null, takes the value from the fresh instance.
            if (assign == null)
                assign = field.GetValue(fresh);
            field.SetValue(boxed, assign);
        }
        return (TYPE)boxed;
    }

    /// <summary>
    /// XMLの保存
    /// 初期値設定なし
    /// </summary>
    /// <typeparam name="TYPE"></typeparam>
    /// <param name="value"></param>
    /// <param name="file"></param>
    /// <returns></returns>
    public static bool SaveXML<TYPE>(string file, TYPE value)
    {
        // Returns true only if serializing and closing the file both finish. The file is
        // overwritten rather than appended to, since append is false.
        bool flag = false;

        try
        {
            // XmlSerializerオブジェクトを作成
            XmlSerializer xs = new XmlSerializer(typeof(TYPE));
            // 書き込むファイルを開く
            using (StreamWriter sw = new StreamWriter(file, false, new System.Text.UTF8Encoding(false)))
            {
                // シリアル化し、XMLファイルに保存する
                xs.Serialize(sw, value);
                // 閉じる
                sw.Close();
            }
            flag = true;
        }
        catch
        {
        }
        return (flag);
    }

    /// <summary>
    /// Writes the XML to standard output instead of a file, using StreamWriter's default UTF-8
    /// encoding, and returns false on any exception.
    /// </summary>
    public static bool StdoutXML<TYPE>(TYPE value)
    {
        bool flag = false;

        try
        {
            // XmlSerializerオブジェクトを作成
            XmlSerializer xs = new XmlSerializer(typeof(TYPE));
            // 書き込むファイルを開く
            StreamWriter sw = new StreamWriter(Console.OpenStandardOutput());
            // シリアル化し、XMLファイルに保存する
            xs.Serialize(sw, value);
            // 閉じる
            sw.Close();
            flag = true;
        }
        catch
        {
        }
        return (flag);
    }
};
