// The loading scene: a canvas with the game's SceneLoader, whose animation signals
// AnimationFinished 1 (the load may activate), 2 (play the end clip) and 3 (remove the loader).
using UnityEngine;

public static class LoadingScene
{
	public static void Build()
	{
		GameObject root = Kit.Ui("LoadingScreen", null);
		root.Add<Canvas>();
		Kit.Label("LoadingText", root.transform, "Loading...");
		Kit.Obj("LoadingCamera", root.transform).Add<Camera>();
		Animator animator = root.Add<Animator>();
		animator.AddState("LoadingScreen", 1f, Kit.Event("AnimationFinished", 0.5f, 1), Kit.Event("AnimationFinished", 1f, 2));
		animator.AddState("LoadingScreenEnd", 0.5f, Kit.Event("AnimationFinished", 0.5f, 3));
		root.Add<SceneLoader>();
	}
}
