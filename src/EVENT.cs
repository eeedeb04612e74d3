/// <summary>
/// Gathers the event names as string constants whose values match their identifiers. Callers can
/// refer to an event by field, so a misspelled name fails to compile, while the string still
/// compares equal wherever the raw text is used. As const members of a struct with no instance
/// state, the values are fixed at compile time and copied into the code that uses them.
/// </summary>
public struct EVENT
{
	public const string ON_BEGINSCENE = "ON_BEGINSCENE";
	public const string ON_ENDEDSCENE = "ON_ENDEDSCENE";
	/// <summary>
	/// This is a different string from ON_ENDEDSCENE, so an equality test against one never matches
	/// the other.
	/// </summary>
	public const string ON_ENDEDSCENE_FULLFADE = "ON_ENDEDSCENE_FULLFADE";
	public const string ON_PAUSE = "ON_PAUSE";
	public const string ON_RESUME = "ON_RESUME";
	
	public const string ON_CAPTURED_LADYBUG = "ON_CAPTURED_LADYBUG";
	public const string ON_SPAWNED_LADYBUG = "ON_SPAWNED_LADYBUG";
	public const string ON_REMOVE_TARGET = "ON_REMOVE_TARGET";
	
	/// <summary>
	/// The disable-all, enable-all and single-enable events are three separate keys; none of them
	/// stands in for another.
	/// </summary>
	public const string ON_DISABLEALL_INPUT_HUMMINGBIRD = "ON_DISABLEALL_INPUT_HUMMINGBIRD";
	public const string ON_ENABLEALL_INPUT_HUMMINGBIRD = "ON_ENABLEALL_INPUT_HUMMINGBIRD";
	public const string ON_ENABLE_INPUT_HUMMINGBIRD = "ON_ENABLE_INPUT_HUMMINGBIRD";
	
	public const string ON_TOGGLE_MONITOR = "ON_TOGGLE_MONITOR";
	public const string ON_TOGGLE_ROCKINGHORSE = "ON_TOGGLE_ROCKINGHORSE";
	public const string ON_TOGGLE_LAMP1 = "ON_TOGGLE_LAMP1";
	public const string ON_TOGGLE_LAMP2 = "ON_TOGGLE_LAMP2";
	public const string ON_TOGGLE_ABCBOX = "ON_TOGGLE_ABCBOX";
	public const string ON_NETWORK_RESET = "ON_NETWORK_RESET";
	
	public const string ON_TOGGLE_FX_LADYBUGSWITCH = "ON_TOGGLE_FX_LADYBUGSWITCH";
	
	/// <summary>
	/// Left and right tilt are separate events rather than one event carrying a direction.
	/// </summary>
	public const string ON_TILT_CAMERA_LEFT = "ON_TILT_CAMERA_LEFT";
	public const string ON_TILT_CAMERA_RIGHT = "ON_TILT_CAMERA_RIGHT";
	public const string ON_ENABLE_FOLLOW = "ON_ENABLE_FOLLOW";
	public const string ON_DISABLE_FOLLOW = "ON_DISABLE_FOLLOW";
	public const string ON_FINISH_INTROCAMERA = "ON_FINISH_INTROCAMERA";
	
	public const string ON_TOGGLE_INTERACTOBJECT = "ON_TOGGLE_INTERACTOBJECT";
	
	public const string ON_TOGGLE_EATALLFRUIT = "ON_TOGGLE_EATALLFRUIT";
	public const string ON_TOGGLE_SOCCERBALLREACH = "ON_TOGGLE_SOCCERBALLREACH";
	
	public const string ON_FINISH_LEVEL = "ON_FINISH_LEVEL";
	/// <summary>
	/// This is a different string from ON_FINISH_LEVEL, so the two are told apart by exact
	/// comparison.
	/// </summary>
	public const string ON_FINISH_LEVEL_SUCCESS = "ON_FINISH_LEVEL_SUCCESS";
	
	public const string ON_SWITCH_CAMERA = "ON_SWITCH_CAMERA";
	
	public const string ON_INAPP_PURCHASE_SUCCESS = "ON_INAPP_PURCHASE_SUCCESS";
}
