using System;
using System.Globalization;

/// <summary>
/// The app's shared helpers: parsing, the server exchange, messages and view helpers.
/// </summary>
static partial class Dialogs
{
    public static long ParseLong(string text)
    {
        long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long value);
        return value;
    }

    public static byte ParseByte(string text)
    {
        byte.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte value);
        return value;
    }
}
