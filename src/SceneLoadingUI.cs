/*
 * Custom transition view that SceneLoadingManager drives in place of its mask.
 */
using UnityEngine;

public abstract class SceneLoadingUI {
	public abstract void Init();
	public abstract void Update();
	public abstract void Show();
	public abstract void Hide();
	public abstract bool IsShow();
	public abstract bool IsHide();
}
