/*
 * Builds the binary record set that RecordSetReader parses. Fields live in three parallel lists
 * holding the upper-cased name, the numeric kind and the encoded value. Each Set call stores a
 * value as a four-byte length followed by UTF-8 text or raw bytes, and Pack joins the current
 * values into one row. The constructors and Declare-with-value methods declare and set in one step
 * and mark a row pending. Serialize packs that pending row, then writes the row count, header
 * length, header and length-prefixed rows. For several rows, callers declare the fields and then,
 * for each row, set the values and call Pack.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

internal class RecordWriter
{
    public enum FieldKind
    {
        String = 1,
        Int16 = 2,
        Int32 = 3,
        Double = 4,
        Decimal = 5,
        Boolean = 6,
        DateTime = 7,
        Bytes = 8,
        TimeSpan = 9
    }

    /// <summary>
    /// True when Declare-with-value calls have filled values that are not yet packed; Serialize and
    /// BlockCount read it. Declare(name, kind) and the Set methods leave it unchanged.
    /// </summary>
    private bool hasPendingRow = false;
    /// <summary>
    /// names, kinds and values stay in step, so index i in each list describes the same field.
    /// </summary>
    private ArrayList names = new ArrayList();
    private ArrayList kinds = new ArrayList();
    private ArrayList values = new ArrayList();
    /// <summary>
    /// Each entry is one packed row: the length-prefixed fields joined in declaration order.
    /// </summary>
    private ArrayList rows = new ArrayList();

    public RecordWriter()
    {
    }

    public RecordWriter(string name, string value)
    {
        this.DeclareText(name, value);
    }
    public RecordWriter(string name, int value)
    {
        this.DeclareInt32(name, value);
    }
    public RecordWriter(string name, short value)
    {
        this.DeclareInt16(name, value);
    }
    public RecordWriter(string name, decimal value)
    {
        this.DeclareDecimal(name, value);
    }
    public RecordWriter(string name, bool value)
    {
        this.DeclareBoolean(name, value);
    }
    public RecordWriter(string name, DateTime value)
    {
        this.DeclareDateTime(name, value);
    }
    public RecordWriter(string name, TimeSpan value)
    {
        this.DeclareTimeSpan(name, value);
    }

    /// <summary>
    /// Declares a field with no value. A Set call must fill it before Pack, which reads Length from
    /// every slot.
    /// </summary>
    public void Declare(string name, FieldKind kind)
    {
        names.Add(name.ToUpper());
        kinds.Add((int)kind);
        values.Add(null);
    }

    /// <summary>
    /// Resets every slot to null between rows, so any field that is not set again makes Pack fail
    /// instead of reusing the previous row's value.
    /// </summary>
    public void ClearValues()
    {
        for (int i = 0; i < values.Count; i++)
        {
            values[i] = null;
        }
    }

    /// <summary>
    /// First sums the field lengths so the row array is allocated once, then copies the fields in
    /// declaration order. With no fields it adds an empty row, and values are not cleared
    /// afterward.
    /// </summary>
    public void Pack()
    {
        int capacity = 0;
        for (int i = 0; i < values.Count; i++)
        {
            capacity += ((byte[])values[i]).Length;
        }

        byte[] row = new byte[capacity];
        int offset = 0;
        for (int i = 0; i < values.Count; i++)
        {
            byte[] field = (byte[])values[i];
            field.CopyTo(row, offset);
            offset += field.Length;
        }

        rows.Add(row);
    }

    /// <summary>
    /// A null value is stored as an empty string. The field is the four-byte length of the UTF-8
    /// text followed by the text, so "AB" becomes 6 bytes: length 2 and then two text bytes. Names
    /// are matched upper-cased and an undeclared name throws; with a repeated name only the first
    /// slot is updated.
    /// </summary>
    public void SetText(string name, string value)
    {
        string text = ((value != null) ? value : "");

        for (int i = 0; i < this.names.Count; i++)
        {
            if (this.names[i].ToString() == name.ToUpper())
            {
                byte[] textBytes = this.ToBytes(text);
                byte[] lengthBytes = System.BitConverter.GetBytes(textBytes.Length);
                byte[] field = new byte[textBytes.Length + lengthBytes.Length];
                lengthBytes.CopyTo(field, 0);
                textBytes.CopyTo(field, lengthBytes.Length);

                values[i] = field;
                return;
            }
        }

        throw new Exception(StringResolver.Get(56027) + name.ToUpper() + StringResolver.Get(56009));
    }

    /// <summary>
    /// Uses the same layout as SetText but stores the bytes unchanged, so RecordSetReader.GetBytes
    /// returns them as given.
    /// </summary>
    public void SetBytes(string name, byte[] value)
    {
        for (int i = 0; i < this.names.Count; i++)
        {
            if (this.names[i].ToString() == name.ToUpper())
            {
                byte[] lengthBytes = System.BitConverter.GetBytes(value.Length);
                byte[] field = new byte[value.Length + lengthBytes.Length];
                lengthBytes.CopyTo(field, 0);
                value.CopyTo(field, lengthBytes.Length);

                values[i] = field;
                return;
            }
        }

        throw new Exception(StringResolver.Get(56062) + name.ToUpper() + StringResolver.Get(56032));
    }

    public void SetInt16(string name, short value)
    {
        this.SetText(name, value.ToString());
    }

    public void SetInt32(string name, int value)
    {
        this.SetText(name, value.ToString());
    }

    /// <summary>
    /// Clearing the group separator leaves no digit grouping in the text, and
    /// RecordSetReader.GetDecimal parses with a format whose separator is cleared the same way.
    /// </summary>
    public void SetDecimal(string name, decimal value)
    {
        NumberFormatInfo numberFormatInfo = (NumberFormatInfo)CultureInfo.GetCultureInfo(StringResolver.Get(55825)).NumberFormat.Clone();
        numberFormatInfo.NumberGroupSeparator = "";
        this.SetText(name, value.ToString(numberFormatInfo));
    }

    /// <summary>
    /// Writes six date parts joined by a resolved separator; RecordSetReader.GetDateTime splits on
    /// ';' and needs exactly six parts. Milliseconds are not written.
    /// </summary>
    public void SetDateTime(string name, DateTime value)
    {
        this.SetText(name, value.Year.ToString()
            + StringResolver.Get(55823) + value.Month.ToString()
            + StringResolver.Get(55823) + value.Day.ToString()
            + StringResolver.Get(55823) + value.Hour.ToString()
            + StringResolver.Get(55823) + value.Minute.ToString()
            + StringResolver.Get(55823) + value.Second.ToString());
    }
    /// <summary>
    /// Only the Hours, Minutes and Seconds components are written, so the Days component is not
    /// included; RecordSetReader.GetTimeSpan reads back three parts.
    /// </summary>
    public void SetTimeSpan(string name, TimeSpan value)
    {
        this.SetText(name, value.Hours.ToString()
            + StringResolver.Get(55843) + value.Minutes.ToString()
            + StringResolver.Get(55843) + value.Seconds.ToString());
    }
    /// <summary>
    /// The flag is stored as one of two resolved strings, which RecordSetReader.GetFlag converts
    /// back through Extensions_Stringhe.ToBool.
    /// </summary>
    public void SetBoolean(string name, bool value)
    {
        if (value)
            this.SetText(name, StringResolver.Get(55707));
        else
            this.SetText(name, StringResolver.Get(55709));
    }

    /// <summary>
    /// Adds the field and then sets it by name, so the value lands in the new slot only if the name
    /// was not already declared. It also marks a row pending for Serialize.
    /// </summary>
    public void DeclareText(string name, string value)
    {
        names.Add(name.ToUpper());
        kinds.Add((int)FieldKind.String);
        values.Add(null);
        this.SetText(name, value);

        this.hasPendingRow = true;
    }
    public void DeclareInt32(string name, int value)
    {
        names.Add(name.ToUpper());
        kinds.Add((int)FieldKind.Int32);
        values.Add(null);
        this.SetInt32(name, value);
        this.hasPendingRow = true;
    }
    public void DeclareInt16(string name, short value)
    {
        names.Add(name.ToUpper());
        kinds.Add((int)FieldKind.Int16);
        values.Add(null);
        this.SetInt16(name, value);
        this.hasPendingRow = true;
    }
    /// <summary>
    /// These overloads cross types: an int passed to DeclareText is declared with kind Int32, and a
    /// string passed to DeclareInt32 is declared with kind String.
    /// </summary>
    public void DeclareText(string name, int value)
    {
        this.DeclareInt32(name, value);
    }
    public void DeclareInt32(string name, string value)
    {
        this.DeclareText(name, value);
    }
    /// <summary>
    /// An int passed here is declared with kind Int32, not Int16.
    /// </summary>
    public void DeclareInt16(string name, int value)
    {
        this.DeclareInt32(name, value);
    }
    public void DeclareBoolean(string name, bool value)
    {
        names.Add(name.ToUpper());
        kinds.Add((int)FieldKind.Boolean);
        values.Add(null);
        this.SetBoolean(name, value);
        this.hasPendingRow = true;
    }
    public void DeclareDecimal(string name, decimal value)
    {
        names.Add(name.ToUpper());
        kinds.Add((int)FieldKind.Decimal);
        values.Add(null);
        this.SetDecimal(name, value);
        this.hasPendingRow = true;
    }
    public void DeclareDateTime(string name, DateTime value)
    {
        names.Add(name.ToUpper());
        kinds.Add((int)FieldKind.DateTime);
        values.Add(null);
        this.SetDateTime(name, value);
        this.hasPendingRow = true;
    }
    public void DeclareTimeSpan(string name, TimeSpan value)
    {
        names.Add(name.ToUpper());
        kinds.Add((int)FieldKind.TimeSpan);
        values.Add(null);
        this.SetTimeSpan(name, value);
        this.hasPendingRow = true;
    }
    public void DeclareBytes(string name, byte[] value)
    {
        names.Add(name.ToUpper());
        kinds.Add((int)FieldKind.Bytes);
        values.Add(null);
        this.SetBytes(name, value);
        this.hasPendingRow = true;
    }

    /// <summary>
    /// With checkEmpty true and no packed or pending row, returns an empty array, which
    /// RecordSetReader reads as a set with no rows; otherwise it serializes.
    /// </summary>
    public byte[] ToFlagBytes(bool checkEmpty)
    {
        if (!checkEmpty || this.BlockCount != 0)
        {
            return this.Serialize();
        }
        return new byte[0];
    }

    /// <summary>
    /// A pending row is packed once and the flag is cleared, so a second Serialize call does not
    /// add the same row again.
    /// </summary>
    public byte[] Serialize()
    {
        if (hasPendingRow)
        {
            this.Pack();
            this.hasPendingRow = false;
        }

        // The header alternates names and numeric kinds joined by a resolved separator. Any '#' in
        // a name becomes a space because RecordSetReader splits the header on '#'. Append goes
        // through TextBuilder.AppendSeparated, so empty pieces are skipped and the builder's own
        // separator goes before each non-empty piece after the first.
        TextBuilder textBuilder = new TextBuilder();
        for (int i = 0; i < names.Count; i++)
        {
            if (i != 0)
            {
                textBuilder.Append(StringResolver.Get(55692));
            }
            textBuilder.Append(names[i].ToString().Replace('#', ' '));
            textBuilder.Append(StringResolver.Get(55692));
            textBuilder.Append(kinds[i].ToString().Replace('#', ' '));
        }

        byte[] header = this.ToBytes(textBuilder.Text);

        byte[] rowCountBytes = System.BitConverter.GetBytes(rows.Count);
        byte[] headerLengthBytes = System.BitConverter.GetBytes(header.Length);
        // The capacity is 4 + 4 + the header length, plus 4 and the row length for each row; one
        // row holding a single "AB" field (6 bytes) adds 10.
        int capacity = rowCountBytes.Length + headerLengthBytes.Length + header.Length;
        for (int j = 0; j < this.rows.Count; j++)
        {
            capacity += ((byte[])this.rows[j]).Length + 4;
        }

        byte[] packet = new byte[capacity];
        int startIndex = 0;
        rowCountBytes.CopyTo(packet, startIndex);
        startIndex += rowCountBytes.Length;
        headerLengthBytes.CopyTo(packet, startIndex);
        startIndex += headerLengthBytes.Length;
        header.CopyTo(packet, startIndex);
        startIndex += header.Length;
        for (int j = 0; j < this.rows.Count; j++)
        {
            byte[] row = (byte[])this.rows[j];
            byte[] lengthBytes = System.BitConverter.GetBytes(row.Length);
            lengthBytes.CopyTo(packet, startIndex);
            startIndex += lengthBytes.Length;
            row.CopyTo(packet, startIndex);
            startIndex += row.Length;
        }

        return packet;
    }

    private byte[] ToBytes(string text)
    {
        return new UTF8Encoding().GetBytes(text);
    }

    /// <summary>
    /// Counts packed rows. When none are packed but a declared-with-value row is pending, it
    /// reports 1, because Serialize will pack that row.
    /// </summary>
    public int BlockCount
    {
        get
        {
            if (this.rows.Count != 0)
            {
                return this.rows.Count;
            }
            if (this.hasPendingRow)
            {
                return 1;
            }
            return 0;
        }
    }
}
