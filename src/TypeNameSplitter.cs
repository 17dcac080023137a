using System.Collections.Generic;

/// <summary>
/// Splits a list of type names at the commas that stand outside brackets.
/// </summary>
internal static class TypeNameSplitter
{
	public static string[] Split(string text)
	{
		var names = new List<string>();
		int depth = 0, start = 0;
		for (int i = 0; i < text.Length; i++)
		{
			switch (text[i])
			{
				case '(': case '[': depth++; break;
				case ')': case ']': depth--; break;
				case ',':
					if (depth == 0)
					{
						names.Add(text.Substring(start, i - start).Trim());
						start = i + 1;
					}
					break;
			}
		}
		names.Add(text.Substring(start).Trim());
		return names.ToArray();
	}
}
