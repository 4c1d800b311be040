/*
 * The command line: a word not after a key is the command, read as this[""]; -KEY (a letter, then
 * letters and digits) is a key, read case-insensitively, and takes the next argument as its value
 * unless that is a key too. A key with no value reads as "", a key not given as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

internal class Arguments
{
    private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public string this[string key]
    {
        get
        {
            string value;
            return this.values.TryGetValue(key, out value) ? value : null;
        }
        set
        {
            this.values[key] = value;
        }
    }

    //  0、またはコマンドやキーが重複したとき -1
    public int Parse(string[] args)
    {
        string key = null;
        foreach (string arg in args)
        {
            if (Regex.IsMatch(arg, "^-[A-Za-z][A-Za-z0-9]*$"))
            {
                key = arg.Substring(1);
                if (this.values.ContainsKey(key))
                {
                    return -1;
                }
                this.values[key] = "";
            }
            else if (key != null)
            {
                this.values[key] = arg;
                key = null;
            }
            else if (this.values.ContainsKey(""))
            {
                return -1;
            }
            else
            {
                this.values[""] = arg;
            }
        }
        return 0;
    }

    //  与えられたキー（コマンドは ""）がすべて keys にあるとき true
    public bool AllowKeys(params string[] keys)
    {
        return this.values.Keys.All(k => keys.Contains(k, StringComparer.OrdinalIgnoreCase));
    }
}
