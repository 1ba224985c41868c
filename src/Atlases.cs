/*
 * Writes a named atlas piece's rectangle into a Quad's four UV corners, reading the atlas text
 * once on the first lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class Atlases
{
	const string atlasPath = "Atlases/castle";

	static Dictionary<string, float[]> pieces;

	public static void InjectUVs(ref Quad q, string piece)
	{
		if(pieces == null)
		{
			Load();
		}
		float[] r;
		if(!pieces.TryGetValue(piece, out r))
		{
			Debug.LogError("Atlas piece not found: " + piece);
			return;
		}
		q.uvll = new Vector2(r[0], r[1]);
		// For a piece with values 0.5 0.25 0.1 0.2 this gives uvll (0.5, 0.25), uvul (0.5, 0.45),
		// uvur (0.6, 0.45) and uvlr (0.6, 0.25).
		q.uvul = new Vector2(r[0], r[1] + r[3]);
		q.uvur = new Vector2(r[0] + r[2], r[1] + r[3]);
		q.uvlr = new Vector2(r[0] + r[2], r[1]);
	}

	static void Load()
	{
		pieces = new Dictionary<string, float[]>();
		TextAsset data = (TextAsset)Resources.Load(atlasPath);
		if(!data)
		{
			Debug.LogError("Atlas data not found: " + atlasPath);
			return;
		}
		foreach(string line in data.text.Split('\n'))
		{
			string[] f = line.Trim().Split(' ');
			// Lines without exactly five fields are skipped, and a repeated name keeps the values
			// from its last line.
			if(f.Length != 5) continue;
			float[] r = new float[4];
			for(int i = 0; i < 4; i++)
			{
				r[i] = float.Parse(f[i + 1], CultureInfo.InvariantCulture);
			}
			pieces[f[0]] = r;
		}
	}
}
