using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The game's one scene, as the engine would load it: MainFlow with the objects, singletons and
/// prefabs that it reaches. The parts are built by UiScene, PlayerScene and StageScene. The scene
/// is registered under its name, so that a reload (retry, back to title) builds it again.
/// </summary>
public static class MainScene {
	public const string name = "Main";

	// The project's layers and sorting layers.
	public static void Layers() {
		string[] layers = { "Player", "Wall", "Exp", "Enemy", "EnemyShot" };
		for (int i = 0; i < layers.Length; i++) LayerMask.SetLayerName(8 + i, layers[i]);
		SortingLayer.SetLayerNames("Default", "BG_front", "Wall", "WallLine", "EnemyBack", "EnemyBullet2", "Missile", "Player");
	}

	// The camera over the play area; shaken through a CameraShake parent when asked.
	public static void MainCamera(bool shake) {
		GameObject cam = SceneKit.Obj("Main Camera", shake ? SceneKit.Obj("CameraShake", null, typeof(CameraShake)) : null, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.GetComponent<Camera>().orthographicSize = 8f;
	}

	public static void Build() {
		Layers();
		MainCamera(true);
		SceneKit.Obj("EventSystem", null, typeof(EventSystem));
		SceneKit.Obj("SoundPlayer", null, typeof(AudioSource), typeof(SoundPlayer));

		MainFlow flow = SceneKit.Obj("MainFlow", null).AddComponent<MainFlow>();
		GameObject dummySpine = SceneKit.Prefab("DummySpine", typeof(MeshRenderer), typeof(Spine.Unity.SkeletonAnimation));
		GameObject mgrGame = SceneKit.Obj("GameManagers", null);
		SceneKit.Set(flow, "pfbDummySpine", dummySpine, "sePressStart", SceneKit.Clip("se_press_start"));

		UiScene.Build(flow);
		PlayerScene.Build(flow, mgrGame);
		StageScene.Build(flow, mgrGame);
	}
}
