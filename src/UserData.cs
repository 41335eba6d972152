/*
 * Keeps the player's progress (best values, tickets, scene-unlock bits and achievement bits) in
 * one struct. Start loads that struct from a binary file under Application.persistentDataPath. It
 * then builds a scene cost table and an achievement list from the struct's bit flags, so LoadData
 * must run before both Init methods. Saving copies the struct's raw memory to the file.
 * UnlockScene saves at once; other changes reach disk only through SaveData.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;


public class UserData : MonoBehaviour
{
	/// <summary>
	/// Its field order and count are the file format: seven ints, so 28 bytes. Reordering or adding
	/// fields makes older files read wrongly or be rejected as too short.
	/// </summary>
	public struct stUserInfo
	{
		public int m_nBestScore;
		public int m_nTickets;
		public int m_nContinueGoalBest;
		public int m_nClearShotBest;
		public int m_nBestTarget;

		/// <summary>
		/// Bit i set means scene i is unlocked.
		/// </summary>
		public int m_nUnlockSceneFlag;
		/// <summary>
		/// Bit i set means achievement i, an index into the 25-entry list, has been met.
		/// </summary>
		public int m_nAchievementFlag;

		public stUserInfo(int best)
		{
			m_nBestScore = 0;
			m_nTickets = 0;
			m_nContinueGoalBest = 0;
			m_nClearShotBest = 0;
			m_nBestTarget = 0;
			// Only scene 0 starts unlocked.
			m_nUnlockSceneFlag = 1;
			m_nAchievementFlag = 0;
		}
	}
	private stUserInfo stInfo;

	public enum AchievementType {
		eATScore = 0,
		eATTicket,
		eATClearShot,
		eATContinueGoal,
		eATToStage,
		eATMax,
	}

	public struct stAchievement {
		public AchievementType	eConditionType;
		public int		nCondition;
		public bool		bUnlock;
		public string	strTitle;
		public string	strContext;
	}
	private static int MAX_ACHIEVEMENT;
	private stAchievement[] m_arrAchievement;

	private static int MAX_SCENES;
	private int[] m_arrUnlockSceneCost;

	/// <summary>
	/// Five thresholds per AchievementType, in enum order, so entry i belongs to the type numbered
	/// i / 5.
	/// </summary>
	private int[] m_arrAchievementCondition = {
		//1. Score Missions
		100,
		400,
		800,
		1500,
		5000,
		//2. Tickets Missions
		50,
		100,
		500,
		1000, 
		1500,
		//3. ClearShot
		10,
		50,
		100,
		200,
		500,
		//4. ContinueGoal
		20,
		40,
		60,
		80,
		100,
		//5. ArriveToStage
		5,
		10,
		15,
		20,
		30,
	};

	void Start()
	{
		stInfo = new stUserInfo (0);
		// eATMax is 5, so this gives 25, one per threshold entry.
		MAX_ACHIEVEMENT = (int)AchievementType.eATMax * 5;
		MAX_SCENES = 5;
		LoadData ();
		InitSceneInfo ();
		InitAchievementInfo ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void InitSceneInfo() {
		m_arrUnlockSceneCost = new int[MAX_SCENES];
		for (int i = 0; i < MAX_SCENES; i++) {
			// Shift binds tighter than &, so this tests bit i. Unlocked scenes keep cost 0. Locked
			// scenes cost i=1→100, i=2→500, i=3→1000, i=4→1500.
			if((1 << i & stInfo.m_nUnlockSceneFlag) == 0) {
				if(i == 1)
					m_arrUnlockSceneCost [i] = 100;
				else
					m_arrUnlockSceneCost [i] = (i - 1) * 500;
			}
		}
	}

	private void InitAchievementInfo() {
		m_arrAchievement = new stAchievement[MAX_ACHIEVEMENT];
		// This is a struct, so each store into the array copies it. Reusing one variable across
		// iterations is fine because every field is rewritten.
		stAchievement achieveInfo = new stAchievement ();
		for (int i = 0; i < MAX_ACHIEVEMENT; i++) {
			achieveInfo.nCondition = m_arrAchievementCondition [i];
			if(i<5) {
				achieveInfo.eConditionType = AchievementType.eATScore;
				achieveInfo.strTitle = "Score Mission " + (i + 1).ToString ();
				achieveInfo.strContext = "Score " + achieveInfo.nCondition.ToString ();
			}
			else if(i<10) {
				achieveInfo.eConditionType = AchievementType.eATTicket;
				// Titles count 1 to 5 within a group: i=5 gives "Tickets Mission 1".
				achieveInfo.strTitle = "Tickets Mission " + (i - 4).ToString ();
				achieveInfo.strContext = "Got " + achieveInfo.nCondition.ToString () + " tickets";
			}
			else if(i<15) {
				achieveInfo.eConditionType = AchievementType.eATClearShot;
				achieveInfo.strTitle = "Clearshot Mission " + (i - 9).ToString ();
				achieveInfo.strContext = "Make " + achieveInfo.nCondition.ToString () + " ClearShots";
			}
			else if(i<20) {
				achieveInfo.eConditionType = AchievementType.eATContinueGoal;
				achieveInfo.strTitle = "Goals Mission " + (i - 14).ToString ();
				achieveInfo.strContext = "Continuous " + achieveInfo.nCondition.ToString () + " goals";
			}
			else if(i<25) {
				achieveInfo.eConditionType = AchievementType.eATToStage;
				achieveInfo.strTitle = "Stage Mission " + (i - 19).ToString ();
				achieveInfo.strContext = "Head to stage " + achieveInfo.nCondition.ToString ();
			}
			achieveInfo.bUnlock = false;
			if((1 << i & stInfo.m_nAchievementFlag) != 0) {
				achieveInfo.bUnlock = true;
			}
			m_arrAchievement[i] = achieveInfo;
		}
	}

	public int BestScore
	{
		get {
			return stInfo.m_nBestScore;
		}

		set {
			stInfo.m_nBestScore = value;
		}
	}

	public int Tickets
	{
		get {
			return stInfo.m_nTickets;
		}

		set {
			stInfo.m_nTickets = value;
		}
	}

	public int BestContinueGoal
	{ 
		get {
			return stInfo.m_nContinueGoalBest;
		}
		
		set {
			stInfo.m_nContinueGoalBest = value;
		}
	}

	public int BestClearShot
	{ 
		get {
			return stInfo.m_nClearShotBest;
		}
		
		set {
			stInfo.m_nClearShotBest = value;
		}
	}

	public int BestTarget
	{ 
		get {
			return stInfo.m_nBestTarget;
		}
		
		set {
			stInfo.m_nBestTarget = value;
		}
	}

	void LoadData() {
		//read from file
		ReadFile(Application.persistentDataPath, "Data.dat");
		//emergent case
		if (stInfo.m_nUnlockSceneFlag == 0) {
			stInfo.m_nUnlockSceneFlag = 1;
		}
	}
	public void SaveData() {
		//write to file
		WriteFile (Application.persistentDataPath, "Data.dat");
	}

	void WriteFile(string path, string filename)
	{
		// FileMode.Create truncates any existing file, so every save replaces the whole record.
		FileStream fst = new FileStream (path + "//" + filename, FileMode.Create, FileAccess.Write);
		byte[] bin = StructToBytesArray (stInfo);
		fst.Write (bin, 0, bin.Length);
		fst.Close ();
	}

	void ReadFile(string path, string filename)
	{
		FileInfo fileInfo = new FileInfo (path + "//" + filename); 
		if (!fileInfo.Exists) {
			return;
		}

		FileStream fst = new FileStream (path + "//" + filename, FileMode.Open, FileAccess.Read);
		// Marshal.SizeOf is the size of the in-memory struct, so only that many bytes are read; a
		// shorter file gives a shorter array, which BytesToStruct rejects.
		byte[] bin = new byte[Marshal.SizeOf (stInfo)];
		Array.Resize (ref bin, fst.Read (bin, 0, bin.Length));
		fst.Close ();
		
		stInfo = BytesToStruct (bin);
	}

	byte[] StructToBytesArray(object structObj)
	{
		int rawsize = Marshal.SizeOf(structObj);
		IntPtr buffer = Marshal.AllocHGlobal(rawsize);
		Marshal.StructureToPtr(structObj, buffer, false);
		byte[] bytes = new byte[rawsize];
		Marshal.Copy(buffer, bytes, 0, rawsize);
		Marshal.FreeHGlobal(buffer);
		return bytes;
	}
	
	stUserInfo BytesToStruct(byte[] bytes)
	{
		Type type = typeof(stUserInfo);
		int rawsize = Marshal.SizeOf(type);
		// Returns a struct with every field zero, including the unlock flag, which LoadData then
		// resets.
		if(rawsize > bytes.Length)
			return new stUserInfo();
		IntPtr buffer = Marshal.AllocHGlobal(rawsize);
		Marshal.Copy(bytes, 0, buffer, rawsize);
		object structObj = Marshal.PtrToStructure(buffer, type);
		Marshal.FreeHGlobal(buffer);
		return (stUserInfo)structObj;
	}

	//related scene locker
	public int GetUnlockCost(int nIndex)
	{
		// Only the upper bound is checked, so nIndex must be non-negative.
		if (nIndex < MAX_SCENES) {
			return m_arrUnlockSceneCost [nIndex];
		}
		return 0;
	}

	public void UnlockScene(int nIndex)
	{
		if (nIndex < MAX_SCENES) {
			m_arrUnlockSceneCost [nIndex] = 0;
			// Zeroing the cost and setting the bit keep the table and the flag in step. The save
			// persists both.
			stInfo.m_nUnlockSceneFlag |= (1 << nIndex);
			SaveData ();
		}
	}

	//related achievement
	public int GetAchievementCount() {
		return MAX_ACHIEVEMENT;
	}
	
	public stAchievement GetAchievementByIndex(int index) {
		if (index < MAX_ACHIEVEMENT) {
			return m_arrAchievement[index];
		}
		// Out-of-range indexes get a default struct: null strings, eATScore, condition 0, locked.
		return new stAchievement ();
	}

	/// <summary>
	/// Returns a bitmask of achievements of this type that are not yet unlocked and whose threshold
	/// is at most val. For example, eATScore with val 900 and none unlocked gives bits 0–2, so 7.
	/// The bits are set in the record's flag here, but the record is saved only by a later SaveData
	/// call.
	/// </summary>
	public int IsAchievementCompleted(int val, AchievementType type) {
		int c = 0;
		for (int i = 0; i < MAX_ACHIEVEMENT; i++) {
			stAchievement a = m_arrAchievement [i];
			if(!a.bUnlock && a.eConditionType == type && a.nCondition <= val) {
				stInfo.m_nAchievementFlag |= (1<<i);
				c |= 1<<i;
			}
		}
		return c;
	}
}
