// Stand-in for the NGUI kit (not the real NGUI): a text label as data, with an approximate printed size.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	static readonly Regex markup = new Regex(@"\[([0-9A-Fa-f]{6}|-|/?(b|i|u|s|c|sub|sup))\]");

	public string text = "";
	public int fontSize = 16;

	// Markup stripped, split at \n: x = longest line's characters * fontSize * 0.5, y = lines * fontSize.
	public Vector2 printedSize
	{
		get
		{
			string[] lines = markup.Replace(text ?? "", "").Split('\n');
			int longest = 0;
			foreach (string l in lines) if (l.Length > longest) longest = l.Length;
			return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize);
		}
	}
}
