using UnityEngine;

/// <summary>
/// Helpers for the TextMesh labels: fitting a text's size, splitting it into rows and copying it to
/// the effect texts (shadow, outline) that are the label's children.
/// </summary>
public static class TextMeshExtensions
{
	const int rowLength = 16;
	const int rows = 3;

	/// <summary>
	/// Shrinks the characters so the longest row fits rowLength characters (byWidth) and the rows fit
	/// three rows (byHeight). For example, a 32-character row gets half the size.
	/// </summary>
	public static void AdjustFontSize(this TextMesh textMesh, bool byWidth, bool byHeight)
	{
		string[] lines = textMesh.text.Split('\n');
		float size = 1f;
		if (byWidth)
		{
			int longest = 0;
			foreach (string line in lines)
			{
				if (line.Length > longest)
				{
					longest = line.Length;
				}
			}
			if (longest > rowLength)
			{
				size = Mathf.Min(size, rowLength / (float)longest);
			}
		}
		if (byHeight && lines.Length > rows)
		{
			size = Mathf.Min(size, rows / (float)lines.Length);
		}
		textMesh.characterSize = size;
	}

	/// <summary>
	/// Copies the text to every TextMesh under this one, fitting their size too when adjustSize is set.
	/// </summary>
	public static void SetEffectsTexts(this TextMesh textMesh, bool adjustSize)
	{
		foreach (TextMesh effect in textMesh.GetComponentsInChildren<TextMesh>())
		{
			effect.text = textMesh.text;
			effect.characterSize = textMesh.characterSize;
			if (adjustSize)
			{
				effect.AdjustFontSize(true, true);
			}
		}
	}

	/// <summary>
	/// Breaks the text into rows of at most rowLength characters at the spaces, then copies it to the
	/// effect texts when setEffects is set. For example, "New turret unlocked!" becomes
	/// "New turret\nunlocked!".
	/// </summary>
	public static void AdjustFontSplitRows(this TextMesh textMesh, bool setEffects)
	{
		string result = string.Empty;
		string row = string.Empty;
		foreach (string word in textMesh.text.Replace('\n', ' ').Split(' '))
		{
			if (row.Length > 0 && row.Length + 1 + word.Length > rowLength)
			{
				result += row + "\n";
				row = word;
			}
			else
			{
				row = row.Length > 0 ? row + " " + word : word;
			}
		}
		textMesh.text = result + row;
		textMesh.AdjustFontSize(true, true);
		if (setEffects)
		{
			textMesh.SetEffectsTexts(false);
		}
	}
}
