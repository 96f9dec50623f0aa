/*
 * Parses a length-prefixed binary record set into field names, field kinds and one row of values
 * at a time. The constructor reads a row count and a header length from the first eight bytes,
 * splits the UTF-8 header on '#' into name and kind pairs, and sets the cursor just past the
 * header. Each MoveNext call copies the next row's fields into values. The Get methods then find a
 * field by its upper-cased name and convert its UTF-8 text, so they only see the row most recently
 * loaded.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

using DalveRa.Classi;

internal class RecordSetReader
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
    private byte[] data;
    private int rowCount;
    private int fieldCount;
    private string[] names;
    private FieldKind[] kinds;
    /// <summary>
    /// Holds one byte array per field of the current row, in header order; MoveNext clears and
    /// refills it.
    /// </summary>
    private ArrayList values;
    private int position;
    private int startPosition;

    public RecordSetReader(byte[] data)
    {
        // An empty buffer leaves rowCount at zero and data null, so MoveNext returns false at
        // once.
        if (data.Length == 0)
            return;

        this.data = data;
        // BitConverter uses the machine's byte order, the same order RecordWriter writes with
        // BitConverter.GetBytes.
        this.rowCount = System.BitConverter.ToInt32(this.data, 0);

        int headerLength = System.BitConverter.ToInt32(this.data, 4);
        // The header must fit within the bytes after the eight-byte prefix; a negative or
        // oversized length means a corrupt buffer.
        if (headerLength < 0 || headerLength > this.data.Length - 8)
        {
            throw new FormatException();
        }
        byte[] header = new byte[headerLength];
        Buffer.BlockCopy(this.data, 8, header, 0, headerLength);

        // Parts are read as name then numeric kind, and an odd trailing part is dropped, so
        // "ID#3#NAME#1" gives ID with kind 3 (Int32) and NAME with kind 1 (String).
        string[] parts = this.ToText(header).Split('#');
        this.names = new string[parts.Length / 2];
        this.kinds = new FieldKind[parts.Length / 2];
        for (int index = 0, offset = 0; offset + 1 < parts.Length; index++, offset += 2)
        {
            this.names[index] = parts[offset];
            this.kinds[index] = (FieldKind)Extensions_Stringhe.ToInt(parts[offset + 1]);
        }

        this.fieldCount = this.names.Length;
        this.values = new ArrayList(this.fieldCount);
        this.position = headerLength + 8;
        this.startPosition = headerLength + 8;
    }

    public bool MoveNext()
    {
        if (this.rowCount == 0)
        {
            return false;
        }
        // rowCount is only checked for zero; rows are read until fewer than two bytes remain in
        // the buffer.
        if (this.position >= this.data.Length - 1)
        {
            return false;
        }
        // The row's own length prefix is skipped; field boundaries come from each field's own
        // prefix.
        System.BitConverter.ToInt32(this.data, this.position);
        this.position += 4;
        this.values.Clear();
        for (int index = 0; index < this.fieldCount; index++)
        {
            int length = System.BitConverter.ToInt32(this.data, this.position);
            // Each field is a four-byte length followed by that many bytes; a length running past
            // the buffer end throws.
            if (length < 0 || length > this.data.Length - this.position - 4)
            {
                throw new FormatException();
            }
            byte[] value = new byte[length];
            Buffer.BlockCopy(this.data, this.position + 4, value, 0, length);
            this.values.Add(value);
            this.position += length + 4;
        }
        return true;
    }

    /// <summary>
    /// Compares each stored header name with the upper-cased argument, so callers may pass any
    /// case, and an unknown name yields an empty string. Call it only after MoveNext has returned
    /// true, because values is empty before that.
    /// </summary>
    public string GetText(string name)
    {
        int index = -1;
        for (int i = 0; i < this.names.Length; i++)
        {
            if (this.names[i] == name.ToUpper())
            {
                index = i;
                break;
            }
        }
        if (index == -1)
        {
            return "";
        }
        return this.ToText((byte[])this.values[index]);
    }

    public bool GetFlag(string name)
    {
        return Extensions_Stringhe.ToBool(this.GetText(name));
    }

    public bool IsNullText(string name)
    {
        return this.GetText(name) == StringResolver.Get(55799);
    }

    public int GetInt32(string name)
    {
        return Extensions_Stringhe.ToInt(this.GetText(name));
    }
    public short GetInt16(string name)
    {
        return Extensions_Stringhe.ToShort(this.GetText(name));
    }
    public byte GetByte(string name)
    {
        return Dialogs.ParseByte(this.GetText(name));
    }
    public decimal GetDecimal(string name)
    {
        decimal result;
        try
        {
            // The number format is cloned because formats of a culture from GetCultureInfo are
            // read-only. Clearing the group separator mirrors RecordWriter.SetDecimal, and any
            // parse failure returns zero.
            NumberFormatInfo numberFormatInfo = (NumberFormatInfo)CultureInfo.GetCultureInfo(StringResolver.Get(55787)).NumberFormat.Clone();
            numberFormatInfo.NumberGroupSeparator = "";

            result = System.Convert.ToDecimal(this.GetText(name), numberFormatInfo);
        }
        catch
        {
            result = decimal.Zero;
        }
        return result;
    }
    public long GetInt64(string name)
    {
        return Dialogs.ParseLong(this.GetText(name));
    }
    /// <summary>
    /// Returns the stored bytes of the current row without decoding them; an unknown name gives an
    /// empty array.
    /// </summary>
    public byte[] GetBytes(string name)
    {
        int index = -1;
        for (int i = 0; i < this.names.Length; i++)
        {
            if (this.names[i] == name.ToUpper())
            {
                index = i;
                break;
            }
        }
        if (index == -1)
        {
            return new byte[0];
        }
        return (byte[])this.values[index];
    }
    public DateTime GetDateTime(string name)
    {
        // Expects six ';'-separated integers in year, month, day, hour, minute, second order; any
        // other count returns DataOra.Blank.
        string[] parts = this.GetText(name).Split(';');
        if (parts.Length == 6)
        {
            return new DateTime(Extensions_Stringhe.ToInt(parts[0]), Extensions_Stringhe.ToInt(parts[1]), Extensions_Stringhe.ToInt(parts[2]), Extensions_Stringhe.ToInt(parts[3]), Extensions_Stringhe.ToInt(parts[4]), Extensions_Stringhe.ToInt(parts[5]));
        }
        return DataOra.Blank;
    }

    public TimeSpan GetTimeSpan(string name)
    {
        // Expects hours, minutes and seconds separated by ';'; any other part count returns a zero
        // span.
        string[] parts = this.GetText(name).Split(';');
        if (parts.Length == 3)
        {
            return new TimeSpan(Extensions_Stringhe.ToInt(parts[0]), Extensions_Stringhe.ToInt(parts[1]), Extensions_Stringhe.ToInt(parts[2]));
        }
        return new TimeSpan(0, 0, 0);
    }
    private string ToText(byte[] bytes)
    {
        return new UTF8Encoding().GetString(bytes);
    }

}
