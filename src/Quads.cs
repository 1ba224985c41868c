/*
 * Builds a fixed table of textured quads for walls, floors and braces, then serves them by ID and
 * color and turns them into Unity meshes. Initialize must run before GetQuad. It fills slots 0–4
 * with uncolored pieces, then, for each of five colors, a block of nine pieces whose UVs come from
 * atlas regions named by the piece plus a color suffix. Shift moves a quad's left and right edges
 * independently. MakeMesh writes one or two quads, each at its own offset, into a mesh of two
 * triangles per quad.
 */
using UnityEngine;

public class Quads {

	/// <summary>
	/// Table layout: 5 uncolored slots, then numColors blocks of coloredCount slots, so 5 + 5 × 9 =
	/// 50 entries.
	/// </summary>
	private const int noncoloredCount = 5;
	private const int coloredCount = 9;
	public const int numColors = 5;

	/// <summary>
	/// These act as half-extents, with corners at minus and plus the value, so a wall quad is 2 ×
	/// 1.5 = 3 units wide and about 5.36 tall.
	/// </summary>
	private const float wallWidthH = 1.5f;
	private const float wallHeightH = 2.680851f;
	private const float wallThickH = 0.4f;
	private const float floorOffset = 0.938326f;
	private const float floorThickH = 0.25f;
	private const float outsideFloorWidthH = 2.5f;
	private const float outsideFloorHeightH = 0.7285276f;
	private const float dirtWidthH = 2.5f;
	private const float dirtHeightH = 2.2076025f;
	private const float braceHeight = 0.7291666f;
	private const float landingHeight = 1.26f;
	private const float longFloorWidthH = 25;

	private static Quad[] quads = new Quad[noncoloredCount + numColors * coloredCount];
	/// <summary>
	/// Index i here is the color block i that GetQuad reaches with (int)c == i, so this order must
	/// match the Colors values.
	/// </summary>
	private static string[] colorNames = {"_blue", "_green", "_purple", "_red", "_yellow"};

	/// <summary>
	/// Calling it again rebuilds all 50 slots; before the first call every slot is unfilled.
	/// </summary>
	public static void Initialize() {
		Quad q;

		//solid vertical wall
		q = new Quad(); q.normalDefined = false; q.uvDefined = true;
		// Frame piece 0.8 wide (±0.4) and about 5.36 tall, lying in the XY plane at z = 0.
		q.pll = new Vector3(-wallThickH, -wallHeightH);
		q.pul = new Vector3(-wallThickH, wallHeightH);
		q.pur = new Vector3(wallThickH, wallHeightH);
		q.plr = new Vector3(wallThickH, -wallHeightH);
		Atlases.InjectUVs(ref q, "CDB_frame_vertical");
		quads[0] = q;

		//solid horizontal wall
		q = new Quad(); q.normalDefined = false; q.uvDefined = true;
		q.pll = new Vector3(-wallWidthH, -floorThickH);
		q.pul = new Vector3(-wallWidthH, floorThickH);
		q.pur = new Vector3(wallWidthH, floorThickH);
		q.plr = new Vector3(wallWidthH, -floorThickH);
		Atlases.InjectUVs(ref q, "CDB_frame_horizontal");
		quads[1] = q;

		//solid single-quad floor normal up
		q = new Quad(); q.normalDefined = true; q.uvDefined = false;
		// Flat 3 × 3 square in the XZ plane; no atlas lookup is done, so its UV fields stay unset.
		q.pll = new Vector3(-wallWidthH, 0, -wallWidthH);
		q.pul = new Vector3(-wallWidthH, 0, wallWidthH);
		q.pur = new Vector3(wallWidthH, 0, wallWidthH);
		q.plr = new Vector3(wallWidthH, 0, -wallWidthH);
		q.normal = Vector3.up;
		quads[2] = q;

		//solid single-quad floor normal right
		q = new Quad(); q.normalDefined = true; q.uvDefined = false;
		// Strip in the YZ plane running from y = -0.5 to 0 and 3 units along z.
		q.pll = new Vector3(0, -0.5f, -wallWidthH);
		q.pul = new Vector3(0, 0, -wallWidthH);
		q.pur = new Vector3(0, 0, wallWidthH);
		q.plr = new Vector3(0, -0.5f, wallWidthH);
		q.normal = Vector3.right;
		quads[3] = q;

		//solid single-quad side wall
		q = new Quad(); q.normalDefined = true; q.uvDefined = false;
		// Corners here step along z before y, so its upper corners differ from the lower ones in
		// z, not y as in the other quads.
		q.pll = new Vector3(0, -wallHeightH, -wallWidthH);
		q.pul = new Vector3(0, -wallHeightH, wallWidthH);
		q.pur = new Vector3(0, wallHeightH, wallWidthH);
		q.plr = new Vector3(0, wallHeightH, -wallWidthH);
		q.normal = Vector3.right;
		quads[4] = q;


		// Each pass fills one block of nine; color i takes slots 5 + 9i to 13 + 9i, e.g. yellow (i
		// = 4) takes 41–49.
		for(int i = 0; i < numColors; ++i) {
			string c = colorNames[i];

			//colored vertical wall uniform
			q = new Quad(); q.normalDefined = false; q.uvDefined = true;
			q.pll = new Vector3(-wallWidthH, -wallHeightH);
			q.pul = new Vector3(-wallWidthH, wallHeightH);
			q.pur = new Vector3(wallWidthH, wallHeightH);
			q.plr = new Vector3(wallWidthH, -wallHeightH);
			Atlases.InjectUVs(ref q, "CDB_wall_1" + c);
			quads[noncoloredCount + 0 + i * coloredCount] = q;

			//colored vertical wall weathered
			q = new Quad(); q.normalDefined = false; q.uvDefined = true;
			q.pll = new Vector3(-wallWidthH, -wallHeightH);
			q.pul = new Vector3(-wallWidthH, wallHeightH);
			q.pur = new Vector3(wallWidthH, wallHeightH);
			q.plr = new Vector3(wallWidthH, -wallHeightH);
			Atlases.InjectUVs(ref q, "t2_wall1" + c);
			quads[noncoloredCount + 1 + i * coloredCount] = q;

			//colored vertical wall background
			q = new Quad(); q.normalDefined = false; q.uvDefined = true;
			q.pll = new Vector3(-wallWidthH, -wallHeightH);
			q.pul = new Vector3(-wallWidthH, wallHeightH);
			q.pur = new Vector3(wallWidthH, wallHeightH);
			q.plr = new Vector3(wallWidthH, -wallHeightH);
			Atlases.InjectUVs(ref q, "CDB_t4_wall" + c);
			quads[noncoloredCount + 2 + i * coloredCount] = q;

			//colored horizontal wall uniform
			q = new Quad(); q.normalDefined = false; q.uvDefined = true;
			// Top edge at y = 0 and bottom edge about 0.94 lower, both in the plane z = 1.5, so
			// the face sits just below the floor line.
			q.pll = new Vector3(-wallWidthH, -floorOffset, wallWidthH);
			q.pul = new Vector3(-wallWidthH, 0, wallWidthH);
			q.pur = new Vector3(wallWidthH, 0, wallWidthH);
			q.plr = new Vector3(wallWidthH, -floorOffset, wallWidthH);
			Atlases.InjectUVs(ref q, "CDB_t1_floor" + c);
			quads[noncoloredCount + 3 + i * coloredCount] = q;

			//colored horizontal wall seamed 1
			q = new Quad(); q.normalDefined = false; q.uvDefined = true;
			q.pll = new Vector3(-wallWidthH, -floorOffset, wallWidthH);
			q.pul = new Vector3(-wallWidthH, 0, wallWidthH);
			q.pur = new Vector3(wallWidthH, 0, wallWidthH);
			q.plr = new Vector3(wallWidthH, -floorOffset, wallWidthH);
			Atlases.InjectUVs(ref q, "CDB_t1_floortile_1" + c);
			quads[noncoloredCount + 4 + i * coloredCount] = q;

			//colored horizontal wall seamed 2
			q = new Quad(); q.normalDefined = false; q.uvDefined = true;
			q.pll = new Vector3(-wallWidthH, -floorOffset, wallWidthH);
			q.pul = new Vector3(-wallWidthH, 0, wallWidthH);
			q.pur = new Vector3(wallWidthH, 0, wallWidthH);
			q.plr = new Vector3(wallWidthH, -floorOffset, wallWidthH);
			Atlases.InjectUVs(ref q, "CDB_t1_floortile_2" + c);
			quads[noncoloredCount + 5 + i * coloredCount] = q;

			//colored horizontal wall background 1
			q = new Quad(); q.normalDefined = false; q.uvDefined = true;
			q.pll = new Vector3(-wallWidthH, -floorOffset, wallWidthH);
			q.pul = new Vector3(-wallWidthH, 0, wallWidthH);
			q.pur = new Vector3(wallWidthH, 0, wallWidthH);
			q.plr = new Vector3(wallWidthH, -floorOffset, wallWidthH);
			Atlases.InjectUVs(ref q, "CDB_t4_floortile_1" + c);
			quads[noncoloredCount + 6 + i * coloredCount] = q;

			//colored horizontal wall background 2
			q = new Quad(); q.normalDefined = false; q.uvDefined = true;
			q.pll = new Vector3(-wallWidthH, -floorOffset, wallWidthH);
			q.pul = new Vector3(-wallWidthH, 0, wallWidthH);
			q.pur = new Vector3(wallWidthH, 0, wallWidthH);
			q.plr = new Vector3(wallWidthH, -floorOffset, wallWidthH);
			Atlases.InjectUVs(ref q, "CDB_t4_floortile_2" + c);
			quads[noncoloredCount + 7 + i * coloredCount] = q;

			//brace between floors
			q = new Quad(); q.normalDefined = false; q.uvDefined = true;
			// Hangs 1.26 units below y = 0 in the z = 0 plane.
			q.pll = new Vector3(-wallWidthH, -landingHeight);
			q.pul = new Vector3(-wallWidthH, 0);
			q.pur = new Vector3(wallWidthH, 0);
			q.plr = new Vector3(wallWidthH, -landingHeight);
			Atlases.InjectUVs(ref q, "t1_ladderfloor" + c);
			quads[noncoloredCount + 8 + i * coloredCount] = q;
		}
	}

	/// <summary>
	/// With Colors.none the index is just (int)id, i.e. slots 0–4. For a colored quad, id must
	/// already carry the 5-slot offset plus the piece position, and the color picks the block. For
	/// example, id 8 with color value 2 gives 8 + 18 = 26, the third color's uniform floor.
	/// </summary>
	public static Quad GetQuad(QuadID id, Colors c = Colors.none) {
		int i = (int)id + (c == Colors.none ? 0 : (int)c * coloredCount);
		return quads[i];
	}

	/// <summary>
	/// Left corners move by lSideShift and right corners by rSideShift along x, so unequal values
	/// stretch the quad; -1 and +1 widen a 3-unit wall to 5.
	/// </summary>
	public static Quad Shift(Quad q, float lSideShift, float rSideShift) {
		q.pll.x += lSideShift;
		q.pul.x += lSideShift;
		q.pur.x += rSideShift;
		q.plr.x += rSideShift;
		return q;
	}
	/// <summary>
	/// Writes quad number i into shared arrays: its vertices start at 4i and its triangle indices
	/// at 6i. For i = 1 that is vertices 4–7 and indices 6–11. Triangles (ll, ul, ur) and (ur, lr,
	/// ll) share the ll–ur diagonal, and their winding decides which face Unity draws. Every vertex
	/// is moved by o.
	/// </summary>
	private static void AddToMesh(Vector3[] vertices, int[] triangles, Vector2[] uv, int i, Quad q, Vector3 o) {
		i = i * 4;
		// i is a multiple of 4 here, so i × 3 / 2 is exact: 4 → 6.
		int j = i * 3 / 2;
		vertices[i] = q.pll + o;
		vertices[i+1] = q.pul + o;
		vertices[i+2] = q.pur + o;
		vertices[i+3] = q.plr + o;
		triangles[j] = i;
		triangles[j+1] = i + 1;
		triangles[j+2] = i + 2;
		triangles[j+3] = i + 2;
		triangles[j+4] = i + 3;
		triangles[j+5] = i;
		uv[i] = q.uvll;
		uv[i + 1] = q.uvul;
		uv[i + 2] = q.uvur;
		uv[i + 3] = q.uvlr;
	}

	/// <summary>
	/// Array sizes 4, 6 and 4 match exactly one AddToMesh slot.
	/// </summary>
	public static Mesh MakeMesh(Quad q, Vector3 o) {
		Vector3[] vertices = new Vector3[4];
		int[] triangles = new int[6];
		Vector2[] uv = new Vector2[4];
		AddToMesh(vertices, triangles, uv, 0, q, o);
		return new Mesh {
			vertices = vertices,
			triangles = triangles,
			uv = uv
		};
	}

	/// <summary>
	/// Sizes 8, 12 and 8 cover slots 0 and 1, and each quad gets its own offset.
	/// </summary>
	public static Mesh MakeMesh(Quad q1, Quad q2, Vector3 o1, Vector3 o2) {
		Vector3[] vertices = new Vector3[8];
		int[] triangles = new int[12];
		Vector2[] uv = new Vector2[8];
		AddToMesh(vertices, triangles, uv, 0, q1, o1);
		AddToMesh(vertices, triangles, uv, 1, q2, o2);
		return new Mesh {
			vertices = vertices,
			triangles = triangles,
			uv = uv
		};
	}
}
