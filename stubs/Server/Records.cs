// Stand-in for the app's back-end: the record layout of the exchange. Requests come as the app's
// RecordWriter writes them (row count, header length, header of name/kind pairs joined by the
// separator its text builder puts around the app's hidden string 55692, then length-prefixed rows of length-prefixed UTF-8 values); replies go out as
// the app's RecordSetReader reads them (the same layout, with '#' between header parts).
using System;
using System.Collections.Generic;
using System.Text;

namespace DalveRaServer
{
	public static class Records
	{
		private const int BytesKind = 8;
		private const int TextKind = 1;
		private static readonly string RequestSeparator = StringResolver.Get(55785) + StringResolver.Get(55692) + StringResolver.Get(55785);

		public static List<Dictionary<string, object>> Read(byte[] data)
		{
			List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
			if (data.Length == 0)
				return rows;
			int rowCount = BitConverter.ToInt32(data, 0);
			int headerLength = BitConverter.ToInt32(data, 4);
			string[] parts = Encoding.UTF8.GetString(data, 8, headerLength).Split(RequestSeparator);
			int position = 8 + headerLength;
			for (int row = 0; row < rowCount; row++)
			{
				position += 4;
				Dictionary<string, object> fields = new Dictionary<string, object>();
				for (int i = 0; i + 1 < parts.Length; i += 2)
				{
					int length = BitConverter.ToInt32(data, position);
					byte[] value = new byte[length];
					Buffer.BlockCopy(data, position + 4, value, 0, length);
					position += 4 + length;
					fields[parts[i]] = int.Parse(parts[i + 1]) == BytesKind ? ReadNested(value) : Encoding.UTF8.GetString(value);
				}
				rows.Add(fields);
			}
			return rows;
		}

		private static object ReadNested(byte[] value)
		{
			try
			{
				return Read(value);
			}
			catch (Exception)
			{
				return Convert.ToBase64String(value);
			}
		}

		public static byte[] Write(List<Dictionary<string, string>> rows)
		{
			if (rows.Count == 0)
				return new byte[0];
			List<string> names = new List<string>();
			foreach (Dictionary<string, string> row in rows)
				foreach (string name in row.Keys)
					if (!names.Contains(name.ToUpperInvariant()))
						names.Add(name.ToUpperInvariant());

			List<string> header = new List<string>();
			foreach (string name in names)
			{
				header.Add(name);
				header.Add(TextKind.ToString());
			}
			byte[] headerBytes = Encoding.UTF8.GetBytes(string.Join("#", header));

			List<byte> data = new List<byte>();
			data.AddRange(BitConverter.GetBytes(rows.Count));
			data.AddRange(BitConverter.GetBytes(headerBytes.Length));
			data.AddRange(headerBytes);
			foreach (Dictionary<string, string> row in rows)
			{
				Dictionary<string, string> byName = new Dictionary<string, string>();
				foreach (KeyValuePair<string, string> field in row)
					byName[field.Key.ToUpperInvariant()] = field.Value ?? "";
				List<byte> values = new List<byte>();
				foreach (string name in names)
				{
					byte[] value = Encoding.UTF8.GetBytes(byName.TryGetValue(name, out string text) ? text : "");
					values.AddRange(BitConverter.GetBytes(value.Length));
					values.AddRange(value);
				}
				data.AddRange(BitConverter.GetBytes(values.Count));
				data.AddRange(values);
			}
			return data.ToArray();
		}
	}
}
