/// <summary>
/// Fades a loading-screen background in and out through a four-state machine. Init loads the
/// prefab, keeps it across scene loads and starts hidden; Show and Hide only begin a fade from a
/// settled state, and Update, which must run each frame, advances the fade and settles the state.
/// </summary>
public class LLRSceneLoadingUI : SceneLoadingUI
{
	enum STATE
	{
		HIDE,
		SHOW,
		HIDING,
		SHOWING,
	}
	
	STATE state;
	string resourcePath;

	UITexture sprite_bg;
	UILWFObject lwf_loading;
	
	UnityEngine.Transform camRoot;
	
	public LLRSceneLoadingUI(string resourcePath)
	{
		this.resourcePath = resourcePath;
	}
	
	public override void Init()
	{
		camRoot = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(resourcePath, typeof(UnityEngine.GameObject)),
			new UnityEngine.Vector3(9999f, 9999f, 9999f), UnityEngine.Quaternion.identity)).transform;
		UnityEngine.Object.DontDestroyOnLoad(camRoot.gameObject);
		camRoot.gameObject.SetActive(false);

		sprite_bg = camRoot.FindChild("Camera/Anchor/Panel/BG").GetComponent<UITexture>();
		lwf_loading = camRoot.FindChild("Camera/Anchor/Panel/Loading").GetComponent<UILWFObject>();
		
		state = STATE.HIDE;
		sprite_bg.alpha = 0f;
	}
	
	public override void Update()
	{
		switch (state)
		{
			case STATE.HIDE:
				break;
			case STATE.HIDING:
				// At 2 per second, a full fade takes about half a second.
				sprite_bg.alpha -= UnityEngine.Time.smoothDeltaTime * 2f;
				if (sprite_bg.alpha <= 0f)
				{
					sprite_bg.alpha = 0f;
					// The root is deactivated only once alpha reaches zero, so the background
					// stays visible while fading out.
					camRoot.gameObject.SetActive(false);
					state = STATE.HIDE;
				}
				break;
			case STATE.SHOW:
				break;
			case STATE.SHOWING:
				sprite_bg.alpha += UnityEngine.Time.smoothDeltaTime * 2f;
				if (sprite_bg.alpha >= 1f)
				{
					sprite_bg.alpha = 1f;
					state = STATE.SHOW;
				}
				break;
		}
	}
	
	public override void Show()
	{
		if (state != STATE.HIDE)
			return;
		
		camRoot.gameObject.SetActive(true);
		lwf_loading.gameObject.SetActive(true);
		state = STATE.SHOWING;
	}
	public override void Hide()
	{
		// Hide is dropped during SHOWING; it works only once fully shown.
		if (state != STATE.SHOW)
			return;
		
		lwf_loading.gameObject.SetActive(false);
					
		state = STATE.HIDING;
	}
	
	public override bool IsShow()
	{
		return (state == STATE.SHOW);
	}
	public override bool IsHide()
	{
		return (state == STATE.HIDE);
	}
}
