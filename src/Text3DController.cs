using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Speech text of a bubble, written in the TextMesh beside it. txtValue is broken into lines no
/// wider than MaxWidth (world units, 0 = no limit), at spaces where possible. Sizes are
/// estimated from the font size, character size and scale: a line is fontSize * characterSize /
/// 10 high and a character averages charWidthFactor of that.
/// </summary>
public class Text3DController : MonoBehaviour {

	public float charWidthFactor = 0.5f;
	public float lineHeightFactor = 1f;

	private string _txtValue = string.Empty;
	private float _maxWidth;
	private List<string> lines = new List<string>();
	private TextMesh mesh;

	public string txtValue {
		get { return _txtValue; }
		set { _txtValue = value ?? string.Empty; refresh(); }
	}

	public float MaxWidth {
		get { return _maxWidth; }
		set { _maxWidth = value; refresh(); }
	}

	/// <summary>
	/// World height of the written text.
	/// </summary>
	public float getHeight() {
		return lines.Count * lineHeight();
	}

	private float lineHeight() {
		TextMesh m = getMesh();
		int size = (m != null && m.fontSize > 0) ? m.fontSize : 13;
		float charSize = m != null ? m.characterSize : 1f;
		return size * charSize * 0.1f * lineHeightFactor * worldScaleY();
	}

	private float charWidth() {
		TextMesh m = getMesh();
		int size = (m != null && m.fontSize > 0) ? m.fontSize : 13;
		float charSize = m != null ? m.characterSize : 1f;
		return size * charSize * 0.1f * charWidthFactor * worldScaleX();
	}

	private float worldScaleX() {
		float s = 1f;
		for (Transform t = transform; t != null; t = t.parent)
			s *= Mathf.Abs(t.localScale.x);
		return s;
	}

	private float worldScaleY() {
		float s = 1f;
		for (Transform t = transform; t != null; t = t.parent)
			s *= Mathf.Abs(t.localScale.y);
		return s;
	}

	private TextMesh getMesh() {
		if (mesh == null)
			mesh = GetComponent<TextMesh>();
		return mesh;
	}

	/// <summary>
	/// Wraps the text again and writes it in the TextMesh. A word longer than a line is cut.
	/// </summary>
	public void refresh() {
		lines.Clear();
		float cw = charWidth();
		int maxChars = (_maxWidth > 0 && cw > 0) ? Mathf.Max(1, (int)(_maxWidth / cw)) : int.MaxValue;

		foreach (string paragraph in _txtValue.Split('\n')) {
			StringBuilder line = new StringBuilder();
			foreach (string w in paragraph.Split(' ')) {
				string word = w;
				if (word.Length == 0)
					continue;
				while (word.Length > maxChars) {
					if (line.Length > 0) {
						lines.Add(line.ToString());
						line.Length = 0;
					}
					lines.Add(word.Substring(0, maxChars));
					word = word.Substring(maxChars);
				}
				if (word.Length == 0)
					continue;
				if (line.Length > 0 && line.Length + 1 + word.Length > maxChars) {
					lines.Add(line.ToString());
					line.Length = 0;
				}
				if (line.Length > 0)
					line.Append(' ');
				line.Append(word);
			}
			lines.Add(line.ToString());
		}

		TextMesh m = getMesh();
		if (m != null)
			m.text = string.Join("\n", lines.ToArray());
	}
}
