/*
 * Wraps a StringBuilder to assemble text, putting a resolved separator between non-empty pieces.
 * Most append methods go through AppendSeparated, which drops null or empty text and adds the
 * separator only when the buffer already holds something. AppendIndent, AppendBlank and
 * AppendNewLine write straight to the buffer. RecordWriter.Serialize uses this class to build its
 * header.
 */
using System;
using System.Text;

internal class TextBuilder
{
    private StringBuilder builder;

    public TextBuilder()
    {
        this.builder = new StringBuilder("");
        this.Clear();
    }

    public void Clear()
    {
        this.builder.Length = 0;
    }

    public int Length
    {
        get
        {
            return this.builder.Length;
        }
    }

    public string Text
    {
        get
        {
            return this.builder.ToString();
        }
        set
        {
            this.builder.Length = 0;
            this.builder.Append(value);
        }
    }

    public void AppendIndent(int count)
    {
        for (int i = 0; i < count; i++)
        {
            this.builder.Append(' ');
        }
    }

    public void Append(string text)
    {
        this.AppendSeparated(text, false);
    }

    /// <summary>
    /// The newline is written even when the text is null or empty and so skipped.
    /// </summary>
    public void AppendLine(string text)
    {
        this.AppendSeparated(text, false);
        this.AppendNewLine();
    }

    public void AppendBlank()
    {
        this.builder.AppendFormat(StringResolver.Get(55795));
    }

    /// <summary>
    /// With noSeparator true the text is appended directly. Otherwise appending "A" and then "B"
    /// gives "A", the separator and "B", while appending "" changes nothing.
    /// </summary>
    public void AppendSeparated(string text, bool noSeparator)
    {
        if (text == null)
        {
            return;
        }
        if (text.Length == 0)
        {
            return;
        }
        if (!noSeparator && this.builder.Length > 0)
        {
            this.builder.Append(StringResolver.Get(55785));
        }
        this.builder.Append(text);
    }

    public void AppendDateTime(DateTime value)
    {
        this.Append(value.ToString());
    }
    public void AppendDateTimeSeparated(DateTime value, bool noSeparator)
    {
        this.Append(value.ToString());
    }
    public void AppendText(string text)
    {
        this.AppendSeparated(text, false);
    }

    public void AppendOptional(string text, bool noSeparator)
    {
        this.AppendSeparated(text, noSeparator);
    }

    /// <summary>
    /// Replaces each occurrence of the first resolved string in the text with the second, then
    /// appends the first string as a closing piece; a null text still gets that closing piece.
    /// </summary>
    public void AppendEscaped(string text)
    {
        if (text != null)
        {
            this.AppendSeparated(text.Replace(StringResolver.Get(55356), StringResolver.Get(55358)), false);
        }
        this.AppendSeparated(StringResolver.Get(55356), false);
    }

    public void AppendNewLine()
    {
        this.builder.Append(Environment.NewLine);
    }
}
