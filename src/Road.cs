/*
 * Builds a vertical scrolling road from randomly chosen block prefabs, then scrolls it downward.
 * CreateRoad is a coroutine that prepares mirrored prefab copies and their measurements once. It
 * then resets position, length and old blocks, reseeds, and lays an entrance block, the middle
 * blocks from HookCreateRoad and an exit block, each snapped onto the end of the previous one by
 * CreateBlock. After StartScroll, progress and the passed flags are read from the road's y
 * position, and canSpawn from the block under the object generator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Road : GdMonoBehaviour {
	[Header("Seed")]

	[SerializeField]
	private int seed;

	[SerializeField]
	private bool useSpecifiedSeed;

	[Header("CreateParam")]
	[SerializeField]
	protected float width;
	[SerializeField]
	protected float limitCenter;
	[SerializeField]
	protected float length;
	[SerializeField]
	protected float waveInterval;
	[SerializeField]
	protected float waveAmp;


	[SerializeField][Header("PfbBlocks")]
	protected GameObject[] pfbEntranceBlocks;

	[SerializeField]
	protected GameObject[] pfbExitBlocks;

	[SerializeField]
	protected GameObject[] pfbBlocks;


	[SerializeField][Space(10)]
	private bool dbgSpecifiedZoneNo;

	[SerializeField]
	private int _zoneNo;
	public int zoneNo {
		get { return _zoneNo; }
		// Writes are ignored while dbgSpecifiedZoneNo is set, so the inspector value survives
		// RoadExecutor assigning a zone.
		set { if(!dbgSpecifiedZoneNo) _zoneNo = value; }
	}

	protected GameObject flippedHolder;

	protected GameObject[] blocksEntrance;
	protected GameObject[] blocksExit;
	protected GameObject[] blocksNormal;

	protected List<RoadBlock> blocks = new List<RoadBlock>();

	protected GdRandom rnd;

	/// <summary>
	/// Sum of the lengths of every block created so far, entrance included; CreateBlock grows it
	/// and CreateRoad zeroes it.
	/// </summary>
	protected float actLen;
	public bool hasFinishedCreating { get; private set; }
	public bool canSpawn { get; private set; }

	protected RoadBlock curBlockForCreating;

	protected Rigidbody2D rb;

	/// <summary>
	/// The road starts at y = 6, so progress is 0 there and 1 once y reaches -6 - actLen; with
	/// actLen 100 that is y = -106, and y = -50 gives -56 / -112 = 0.5.
	/// </summary>
	public float progress {
		get {
			float max = -12f - actLen;
			float now = transform.position.y - 6f;
			float rate = now / max;
			return Mathf.Clamp01(rate);
		}
	}

	protected float entranceLen;
	/// <summary>
	/// True once the road has moved down by entranceLen from its start at y = 6.
	/// </summary>
	public bool hasPassedEntrance {
		get {
			return 6f - entranceLen > transform.position.y;
		}
	}
	public bool hasPassedAllWalls {
		get {
			return -(actLen - 6f) > transform.position.y;
		}
	}

	public void StartScroll(float spdRate=1.0f) {
		rb = gameObject.AddComponent<Rigidbody2D>();
		rb.isKinematic = true;
		rb.interpolation = RigidbodyInterpolation2D.Interpolate;
		rb.velocity = Vector2.up * -GameParam.scrollSpeed;
	}
	public bool hasFinishedScrolling {
		get {
			return progress >= 1f;
		}
	}

	/// <summary>
	/// Finds the block whose span [y, y + length) holds the generator's y and copies its canSpawn.
	/// Below the first block spawning is allowed, and above every block the previous value is kept.
	/// </summary>
	void Update() {
		if(!GdSingleton<ObjectGenerator>.hasInstance) {
			return;
		}

		var genY = GdSingleton<ObjectGenerator>.instance.transform.position.y;

		for(int i = 0; i < blocks.Count; ++i) {
			var y0 = blocks[i].transform.position.y;
			var y1 = y0 + blocks[i].length;

			if(i == 0 && genY < y0) {
				canSpawn = true;
				break;
			}

			if(y0 <= genY && genY < y1) {
				canSpawn = blocks[i].canSpawn;
				break;
			}
		}
	}

	public IEnumerator CreateRoad() {
		
		// Mirrored copies and their measurements are built once per road and reused when
		// CreateRoad runs again.
		if(flippedHolder == null) {
			flippedHolder = new GameObject("FLIPPED_HOLDER");
			flippedHolder.transform.SetParent(transform);

			blocksEntrance = CreateFlippedPfbs(pfbEntranceBlocks);
			blocksExit = CreateFlippedPfbs(pfbExitBlocks);
			blocksNormal = CreateFlippedPfbs(pfbBlocks);

			RoadBlock.CalcProperties(blocksEntrance);
			RoadBlock.CalcProperties(blocksExit);
			RoadBlock.CalcProperties(blocksNormal);

			HookCalcProperties();
		}
		yield return null;

		// Resetting position, the chain tail and actLen here keeps the first new block from
		// connecting to a block of the previous road.
		GdTransform.SetPositionY(transform, 6f);

		curBlockForCreating = null;
		actLen = 0f;

		DestroyBlocksAll();
		InitRnd();

		yield return null;
		{
			// Must run before any block filtering, since FilterByLimitCenter reads limitCenter.
			CalcLimitCenter();

			var list = CreateListFromPfbs(blocksEntrance);
			var entrance = CreateBlock(list);
			entranceLen = entrance.length;
		}

		yield return null;
		{
			yield return HookCreateRoad();
		}

		yield return null;
		{
			// The exit is picked without FilterByLimitCenter, so any exit prefab can follow the
			// last block.
			var list = CreateListFromPfbs(blocksExit);
			var exit = CreateBlock(list);
		}
	}

	protected virtual void HookCalcProperties() {}

	/// <summary>
	/// Returns each prefab followed by its mirror when its flip flag is set. Mirrors sit under
	/// flippedHolder and do not carry the flag, so they are not mirrored again.
	/// </summary>
	protected GameObject[] CreateFlippedPfbs(GameObject[] orgPfbs) {
		List<GameObject> rtn = new List<GameObject>();

		foreach(var pfb in orgPfbs) {
			var b = pfb.GetComponent<RoadBlock>();
			rtn.Add(pfb);

			if(b.flip) {
				var flip = b.CreateFlipped();
				flip.transform.SetParent(flippedHolder.transform);

				rtn.Add(flip);
			}
		}

		return rtn.ToArray();
	}

	/// <summary>
	/// Zero means derive it: with width 4 the center may move 5 - 2 = 3 either side.
	/// </summary>
	protected virtual void CalcLimitCenter() {
		if(limitCenter == 0f) {
			var max = 5f;
			var min = width * 0.5f;
			limitCenter = max - min;
		}
	}

	protected virtual IEnumerator HookCreateRoad( ) {
		// Reads pfbBlocks rather than blocksNormal, so mirrored copies are not among these
		// candidates.
		var orgList = CreateListFromPfbs(pfbBlocks);

		var len = length * GameParam.scrollSpeedRate;
		// Can overshoot len by up to one block, and actLen includes the entrance. If the filter
		// leaves nothing, the road ends short of len.
		while(actLen < len) {
			var list = FilterByLimitCenter(orgList);

			if(CreateBlock(list) == null) {
				break;
			}
			yield return null;
		}
	}

	protected List<RoadBlock> CreateListFromPfbs(GameObject[] pfbs) {
		List<RoadBlock> rtn = new List<RoadBlock>();

		int len = pfbs.Length;
		for(int i = 0; i < len; ++i) {
			rtn.Add(pfbs[i].GetComponent<RoadBlock>());
		}

		return rtn;
	}

	/// <summary>
	/// Returns null on an empty list. Otherwise the new block is parented, which zeroes its local
	/// position, and then snapped to the end of the previous block.
	/// </summary>
	protected RoadBlock CreateBlock(List<RoadBlock> canditates) {
		if(canditates.Count <= 0) {
			return null;
		}

		// GdRandom.Range excludes its upper bound, so every candidate can be chosen.
		var idx = rnd.Range(0, canditates.Count);
		var rtn = RoadBlock.Create(canditates[idx].gameObject, rnd, waveInterval, waveAmp);
		rtn.SetParent(transform);
		blocks.Add(rtn);

		if(curBlockForCreating != null) {
			rtn.Connect(curBlockForCreating);
		}

		curBlockForCreating = rtn;
		actLen += curBlockForCreating.length;

		return rtn;
	}

	/// <summary>
	/// Keeps blocks whose end center and inner wall extremes stay within ±limitCenter once offset
	/// by the previous block's end center. With limitCenter 3, lastCenter 2 and slopeX 1.5, the end
	/// center 3.5 is rejected.
	/// </summary>
	protected List<RoadBlock> FilterByLimitCenter(List<RoadBlock> blocks) {
		if(curBlockForCreating == null) {
			return new List<RoadBlock>(blocks);
		}

		var rtn = new List<RoadBlock>();

		int len = blocks.Count;
		var lastCenter = curBlockForCreating != null ? curBlockForCreating.curCenterEnd : 0f;
		for(int i = 0; i < len; ++i) {
			var b = blocks[i];
			var endCenter = lastCenter + b.slopeX;
			var rightMin = lastCenter + b.rightMin;
			var leftMax = lastCenter + b.leftMax;

			if(-limitCenter <= endCenter && endCenter <= limitCenter
				&& -limitCenter <= rightMin && leftMax <= limitCenter)
			{
				rtn.Add(b);
			}
		}

		return rtn;
	}

	protected void FilterByNameList(List<RoadBlock> blocks, List<string> nameList) {
		int nameLen = nameList.Count;
		for(int i = 0; i < nameLen; i++) {
			blocks.RemoveAll(e => e.name == nameList[i]);
		}
	}

	protected void DestroyBlocksAll() {
		for(int i = 0; i < blocks.Count; ++i) {
			Destroy(blocks[i].gameObject);
		}

		blocks.Clear();
	}

	/// <summary>
	/// Without a fixed seed, the seed GdRandom chose is written back to the field.
	/// </summary>
	private void InitRnd() {
		if(useSpecifiedSeed) {
			rnd = new GdRandom(seed);
		}

		else {
			rnd = new GdRandom();
			seed = rnd.seed;
		}
	}
}
