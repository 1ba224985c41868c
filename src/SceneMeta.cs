/*
 * Keeps stage data and player progress for a campaign of 60 tracked stages, split into chapters of
 * 15. The static tables are indexed by night 0–69 and give the scene choices, floor start and end,
 * scream counts and bonuses. Static helpers turn a stage number into a chapter and an in-chapter
 * position, and decide locks from completion flags and the total crown count. Both flag arrays are
 * saved and loaded as booleans. Instance methods drive the SpawnController at a night's index, and
 * copies of controllers 68 and 69 are taken at Start so SetToBackup can restore them.
 */
using UnityEngine;

public class SceneMeta : MonoBehaviour {

	/// <summary>
	/// 60 stages make 4 chapters of 15. expertLevelsPerChapter, not expertLength, sets how many
	/// final stages of a chapter count as expert.
	/// </summary>
	public const int campLength = 60;
	public const int chapterLength = 15;
	public const int expertLength = 3;

	/// <summary>
	/// Indexed by night; Start and SetToBackup need at least 70 entries.
	/// </summary>
	public SpawnController[] spawnControllers;

	public SpawnController[] spawnControllerBackups = new SpawnController[2];

	void Start() {
		// Cloned at Start, so the backups hold controllers 68 and 69 as they are at that moment.
		spawnControllerBackups[0] = Instantiate(spawnControllers[68]) as SpawnController;
		spawnControllerBackups[1] = Instantiate(spawnControllers[69]) as SpawnController;
	}
	
	#region Stage Stuff
	/// <summary>
	/// A night with several names gets one picked at random by GetSceneName, so nights 60–64 can
	/// vary from play to play.
	/// </summary>
	static readonly string[][] scenesAtNight = {
		new string[] {"TutorialStage1-2"},	//0
		new string[] {"TutorialStage1-2"},
		new string[] {"TutorialStage3"},
		new string[] {"TutorialStage4-5"},
		new string[] {"TutorialStage4-5"},	//4
		new string[] {"Scene_B3"},	//5
		new string[] {"Scene_B4"},	//6
		new string[] {"Scene_B2"},	//7
		new string[] {"Scene_B6"},	//8
		new string[] {"Scene_B5"},	//9
		new string[] {"Scene_B7"},	//10
		new string[] {"Scene_B8"},	//11
		new string[] {"Scene_B9"},	//12
		new string[] {"Scene_B10"},	//13
		new string[] {"Scene_B11"},	//14
		new string[] {"Scene_C1"},	//15
		new string[] {"Scene_C2"},	//16
		new string[] {"Scene_D2"},	//17
		new string[] {"Scene_D3"},	//18
		new string[] {"Scene_E1"},	//19
		new string[] {"Scene_D1"},	//20
		new string[] {"Scene_D4"},	//21
		new string[] {"Scene_E2"},	//22
		new string[] {"Scene_E3"},	//23
		new string[] {"Scene_D5"},	//24
		new string[] {"Scene_E4"},	//25
		new string[] {"Scene_D6"},	//26
		new string[] {"Scene_F1"},	//27
		new string[] {"Scene_F2"},	//28
		new string[] {"Scene_G1"},	//29
		new string[] {"Scene_Ug1"},	//30
		new string[] {"Scene_Ug2"},	//31
		new string[] {"Scene_Ug3"},	//32
		new string[] {"Scene_Ug4"},	//33
		new string[] {"Scene_Ug5"},	//34
		new string[] {"Scene_Ug6"},	//35
		new string[] {"Scene_Ug7"},	//36
		new string[] {"Scene_Ug8"},	//37
		new string[] {"Scene_Ug9"},	//38
		new string[] {"Scene_Ug10"},	//39
		new string[] {"Scene_Ug11"},	//40
		new string[] {"Scene_Ug12"},	//41
		new string[] {"Scene_Ug13"},	//42
		new string[] {"Scene_Ug14"},	//43
		new string[] {"Scene_Ug15"},	//44
		new string[] {"Scene_Va1"},	//45
		new string[] {"Scene_Va2"},	//46
		new string[] {"Scene_Va3"},	//47
		new string[] {"Scene_Va4"},	//48
		new string[] {"Scene_Va5"},	//49
		new string[] {"Scene_Va6"},	//50
		new string[] {"Scene_Va7"},	//51
		new string[] {"Scene_Va8"},	//52
		new string[] {"Scene_Va9"},	//53
		new string[] {"Scene_Va10"},	//54
		new string[] {"Scene_Va11"},	//55
		new string[] {"Scene_Va12"},	//56
		new string[] {"Scene_Va13"},	//57
		new string[] {"Scene_Va14"},	//58
		new string[] {"Scene_Va15"},	//59
		new string[] {"Scene_B5", "Scene_B6", "Scene_B7", "Scene_B3", "Scene_B2"},	//60
		new string[] {"Scene_B9", "Scene_B10b", "Scene_B11b", "Scene_B4b"},	//61
		new string[] {"Scene_D3b", "Scene_E2b"},	//62
		new string[] {"Scene_D2", "Scene_D1", "Scene_E1b"},	//63
		new string[] {"Scene_E3", "Scene_D5b"},	//64
		new string[] {"Scene_D6"},	//65
		new string[] {"Scene_E4"},	//66
		new string[] {"Scene_F1"},	//67
		new string[] {"Scene_F2"},	//68
		new string[] {"Scene_G1"}	//69
	};

	/// <summary>
	/// Pairs of {start, end} read by GetFloorStart and GetFloorEnd, one pair per night.
	/// </summary>
	static readonly int[][] startEndAtNight = {
		new int[] {2, 2},	//0
		new int[] {2, 2},
		new int[] {2, 3},
		new int[] {3, 3},
		new int[] {3, 4},	//4
		new int[] {3, 4},	//5
		new int[] {3, 4},	//6
		new int[] {3, 4},	//7
		new int[] {3, 4},//8
		new int[] {3, 4},	//9
		new int[] {3, 4},	//10
		new int[] {3, 4},	//11
		new int[] {3, 4},	//12
		new int[] {3, 4},	//13
		new int[] {3, 4},	//14
		new int[] {4, 5},	//15
		new int[] {4, 5},	//16
		new int[] {4, 6},	//17
		new int[] {4, 6},	//18
		new int[] {4, 6},	//19
		new int[] {4, 6},	//20
		new int[] {4, 6},	//21
		new int[] {4, 7},	//22
		new int[] {4, 7},	//23
		new int[] {4, 6},	//24
		new int[] {4, 7},	//25
		new int[] {3, 6},	//26
		new int[] {5, 8},	//27
		new int[] {5, 8},	//28
		new int[] {5, 9},	//29
		new int[] {3, 4},	//30
		new int[] {3, 5},	//31
		new int[] {4, 5},	//32
		new int[] {4, 6},	//33
		new int[] {4, 6},	//34
		new int[] {4, 7},	//35
		new int[] {5, 7},	//36
		new int[] {4, 6},	//37
		new int[] {4, 7},	//38
		new int[] {5, 6},	//39
		new int[] {4, 5},	//40
		new int[] {3, 6},	//41
		new int[] {4, 7},	//42
		new int[] {4, 8},	//43
		new int[] {5, 9},	//44
		new int[] {3, 3},	//45
		new int[] {3, 3},	//46
		new int[] {4, 4},	//47
		new int[] {4, 4},	//48
		new int[] {4, 4},	//49
		new int[] {4, 4},	//50
		new int[] {4, 4},	//51
		new int[] {5, 5},	//52
		new int[] {5, 5},	//53
		new int[] {5, 5},	//54
		new int[] {6, 6},	//55
		new int[] {6, 6},	//56
		new int[] {6, 6},	//57
		new int[] {7, 7},	//58
		new int[] {8, 8},	//59
		new int[] {3, 4},	//60
		new int[] {3, 4},	//61
		new int[] {4, 6},	//62
		new int[] {4, 6},	//63
		new int[] {4, 7},	//64
		new int[] {3, 6},	//65
		new int[] {4, 7},	//66
		new int[] {5, 8},	//67
		new int[] {5, 8},	//68
		new int[] {5, 9}	//69
	};
	static readonly int[] screamsAtNight = {
		150,	//0
		150,
		150,
		150,
		200,	//4
		200,	//5
		150,	//6
		150,	//7
		150,	//8
		150,	//9
		150,	//10
		150,	//11
		250,	//12
		250,	//13
		300,	//14
		150,	//15
		150,	//16
		150,	//17
		150,	//18
		150,	//19
		150,	//20
		250,	//21
		150,	//22
		150,	//23
		250,	//24
		250,	//25
		250,	//26
		300,	//27
		350,	//28
		350,	//29
		200,	//30
		200,	//31
		200,	//32
		200,	//33
		200,	//34
		200,	//35
		200,	//36
		200,	//37
		200,	//38
		200,	//39
		200,	//40
		300,	//41
		500,	//42
		500,	//43
		500,	//44
		150,	//45
		150,	//46
		150,	//47
		150,	//48
		150,	//49
		150,	//50
		150,	//51
		150,	//52
		150,	//53
		150,	//54
		160,	//55
		160,	//56
		300,	//57
		300,	//58
		500,	//59
		250,	//60
		300,	//61
		300,	//62
		300,	//63
		400,	//64
		400,	//65
		450,	//66
		600,	//67
		600,	//68
		600	//69
	};
	
	/// <summary>
	/// One value per night, 0–69, with the same indexing as the other tables.
	/// </summary>
	public static readonly int[] bonusAtNight = {
		50,	//0
		50,
		50,
		50,
		50,	//4
		75,	//5
		100,	//6
		125,	//7
		150,	//8
		200,	//9
		200,	//10
		200,	//11
		300,	//12
		300,	//13
		300,	//14
		125,	//15
		150,	//16
		150,	//17
		150,	//18
		200,	//19
		200,	//20
		225,	//21
		225,	//22
		250,	//23
		300,	//24
		350,	//25
		450,	//26
		500,	//27
		500,	//28
		500,	//29
		150,	//30
		150,	//31
		200,	//32
		200,	//33
		250,	//34
		250,	//35
		250,	//36
		275,	//37
		300,	//38
		300,	//39
		400,	//40
		400,	//41
		750,	//42
		750,	//43
		750,	//44
		150,	//45
		150,	//46
		200,	//47
		200,	//48
		250,	//49
		250,	//50
		250,	//51
		275,	//52
		300,	//53
		300,	//54
		350,	//55
		400,	//56
		750,	//57
		750,	//58
		750,	//59
		250,	//60
		300,	//61
		350,	//62
		400,	//63
		450,	//64
		500,	//65
		500,	//66
		500,	//67
		500,	//68
		500	//69
	};
	
	//crowns needed to unlock chapter n
	public static readonly int[] crownsNeededPerChapter = {
		0,
		9,
		20,
		12,
		30
	};

	/// <summary>
	/// One threshold per expert stage, chosen by ExpertIndex; chapter 3 lists five because it has
	/// five expert stages.
	/// </summary>
	static readonly int[][] crownsNeededPerExpertLevel = {
		new int[] {15, 16, 17},
		new int[] {25, 26, 27},
		new int[] {40, 41, 42},
		new int[] {33, 34, 45, 46, 47}
	};
	/// <summary>
	/// ExpertIndex subtracts 15 minus this count. A chapter with 0 gets no expert stages, because
	/// the index is always negative.
	/// </summary>
	static readonly int[] expertLevelsPerChapter = {
		3,
		3,
		3,
		5,
		0
	};
	#endregion
	#region Progress Stuff
	
	/// <summary>
	/// Flags exist only for stages 0–59; nights 60–69 in the tables have none.
	/// </summary>
	public static bool[] completed = new bool[campLength];	//track completion of each stage
	public static bool[] crowned = new bool[campLength];
	#endregion
	#region Managing Stuff
	/// <summary>
	/// Random.Range with int bounds excludes the upper one, so any entry of the list can be
	/// returned.
	/// </summary>
	public static string GetSceneName(int night) {
		string[] s = scenesAtNight[night];
		int index = Random.Range (0, s.Length);
		return s[index];
	}
	public int GetFloorStart(int night) {
		return startEndAtNight[night][0];
	}
	public int GetFloorEnd(int night) {
		return startEndAtNight[night][1];
	}
	public int GetScreams(int night) {
		return screamsAtNight[night];
	}
	public void FinishSpawning(int night) {
		spawnControllers[night].gameObject.SetActive(false);
	}
	/// <summary>
	/// The object is activated before Begin is called; FinishSpawning undoes only the activation.
	/// </summary>
	public void BeginSpawning(int night) {
		spawnControllers[night].gameObject.SetActive(true);
		spawnControllers[night].Begin();
	}
	public SpawnController GetActiveController(int night) {
		return spawnControllers[night];
	}
	/// <summary>
	/// backup 0 or 1 maps to controller 68 or 69. Unity defers Destroy to the end of the frame, so
	/// the old controller still exists this frame while the slot already holds a fresh clone. The
	/// backup itself is kept for later calls.
	/// </summary>
	public void SetToBackup(int backup) {
		int i = 68 + backup;
		Object.Destroy(spawnControllers[i].gameObject);
		spawnControllers[i] = Instantiate(spawnControllerBackups[backup]) as SpawnController;
	}
	#endregion
	#region More Stuff
	/// <summary>
	/// Example: stage 37 lies in chapter 37 / 15 = 2, which starts at 30, so it is position 7.
	/// </summary>
	public static int StageInChapter(int stage) {
		return stage - ChapterStart(GetChapter(stage));
	}
	public static int StageInChapter(int stage, int chapter) {
		return stage - ChapterStart(chapter);
	}
	public static int GetChapter(int stage) {
		return stage / chapterLength;
	}
	public static bool IsEndOfChapter(int stage) {
		// In-chapter index 11 is the last normal stage of a chapter with three expert stages; the
		// expert stages after it use the crown test in StageLocked.
		return StageInChapter(stage) == 11;
	}
	/// <summary>
	/// Total crowns across all stages must reach the chapter's threshold, unless the IAP flag is
	/// set; chapter 2 needs 20.
	/// </summary>
	public static bool ChapterLocked(int chapter) {
		return countCrowned < crownsNeededPerChapter[chapter] && !IAP.hasUnlockStages;
	}
	/// <summary>
	/// Tests run in this order: the IAP flag opens everything; an expert stage depends only on
	/// total crowns; a normal stage is open if it starts its chapter or the stage before it is
	/// completed.
	/// </summary>
	public static bool StageLocked(int stage) {
		if(IAP.hasUnlockStages) return false;
		int inChapter = StageInChapter(stage);
		if(!IsExpert(stage)) {
			if(inChapter == 0) return false;
			// Never negative, since stage 0 has position 0 and already returned above.
			int preStage = stage - 1;
			if(completed[preStage]) return false;
		}
		else {
			return countCrowned < CrownsNeededForExpertLevel(stage);
		}
		return true;
	}
	/// <summary>
	/// Negative for normal stages. Stage 13 gives 13 - (15 - 3) = 1; stage 56 gives 11 - (15 - 5) =
	/// 1.
	/// </summary>
	static int ExpertIndex(int stage) {
		int chapter = GetChapter(stage);
		return StageInChapter(stage, chapter) - (chapterLength - expertLevelsPerChapter[chapter]);
	}
	/// <summary>
	/// Valid only for expert stages in chapters 0–3; a negative index or chapter 4 falls outside
	/// the arrays. For stage 13 it returns 16.
	/// </summary>
	public static int CrownsNeededForExpertLevel(int stage) {
		int chapter = GetChapter(stage);
		int[] crownsNeeded = crownsNeededPerExpertLevel[chapter];
		return crownsNeeded[ExpertIndex(stage)];
	}
	static int ChapterStart(int chapter) {
		return chapter * chapterLength;
	}
	/// <summary>
	/// Inclusive end: chapter 1 ends at stage 29.
	/// </summary>
	static int ChapterEnd(int chapter) {
		return (chapter + 1) * chapterLength - 1;
	}
	public static bool IsExpert(int stage) {
		return ExpertIndex(stage) >= 0;
	}
	/// <summary>
	/// Meaningful for chapters 0–3 only, because crowned holds 60 flags.
	/// </summary>
	public static int CrownsInChapter(int chapter) {
		int c = 0;
		for(int i = ChapterStart(chapter); i <= ChapterEnd(chapter); i++)
			if(crowned[i]) c++;
		return c;
	}
	/// <summary>
	/// countCrowned becomes 60, above every crown threshold in the tables, the highest being 47.
	/// </summary>
	public static void CompleteAll() {
		for(int i = 0; i < campLength; ++i)
			completed[i] = true;
		for(int i = 0; i < campLength; ++i)
			crowned[i] = true;
	}
	/// <summary>
	/// Marks the first c stages completed and crowned and clears the rest; a c outside 1–60 changes
	/// nothing. With c = 15 the result is 15 crowns, enough to open chapter 1, which needs 9.
	/// </summary>
	public static void QAComplete(int c) {
		if(c <= 0 || c > campLength) return;
		for(int i = 0; i < campLength; ++i) {
			if(i < c) {
				completed[i] = true;
				crowned[i] = true;
			}
			else {
				completed[i] = false;
				crowned[i] = false;
			}
		}
	}
	/// <summary>
	/// True only when the crown total equals a threshold exactly; a total above every threshold,
	/// such as 48, returns false.
	/// </summary>
	public static bool ExpertLevelUnlocked() {
		int c = countCrowned;
		for(int i = 0; i < crownsNeededPerExpertLevel.Length; ++i) {
			int[] cArr = crownsNeededPerExpertLevel[i];
			for(int j = 0; j < cArr.Length; ++j) {
				if(cArr[j] == c) return true;
			}
		}
		return false;
	}
	#endregion
	#region Properties
	public static int countCompleted {
		get {
			int c = 0;
			foreach(bool b in completed) if(b) ++c;
			return c;
		}
	}
	/// <summary>
	/// Both counts rescan all 60 flags on every access, and the lock checks read countCrowned on
	/// every call.
	/// </summary>
	public static int countCrowned {
		get {
			int c = 0;
			foreach(bool b in crowned) if(b) ++c;
			return c;
		}
	}
	#endregion
	#region Save Progress
	/// <summary>
	/// Reads completion flags first and crown flags second, matching Write's order, 60 - rf of
	/// each. With rf = 15 that is 45 + 45 booleans, and flags from index 45 up keep their current
	/// values.
	/// </summary>
	public static void Read(System.IO.BinaryReader r, int rf = 0) {
		for(int i = 0; i < campLength - rf; ++i)
			completed[i] = r.ReadBoolean();
		for(int i = 0; i < campLength - rf; ++i)
			crowned[i] = r.ReadBoolean();
	}
	/// <summary>
	/// 120 booleans in all: every completion flag, then every crown flag.
	/// </summary>
	public static void Write(System.IO.BinaryWriter w) {
		for(int i = 0; i < campLength; ++i)
			w.Write(completed[i]);
		for(int i = 0; i < campLength; ++i)
			w.Write(crowned[i]);
	}
	public static void ResetData() {
		for(int i = 0; i < campLength; ++i)
			completed[i] = false;
		for(int i = 0; i < campLength; ++i)
			crowned[i] = false;
	}
	#endregion
}
