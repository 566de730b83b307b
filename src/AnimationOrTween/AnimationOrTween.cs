using System;

namespace AnimationOrTween
{
	/// <summary>
	/// What high-level event is causing this animation to trigger.
	/// </summary>

	public enum Trigger
	{
		OnClick,		// User pressed and released left mouse button
		OnHover, 		// Mouse has been hovering over this collider
		OnPress,		// User pressed the mouse button
		OnHoverTrue,	// Cursor has started hovering over the collider
		OnHoverFalse,	// Cursor has stopped hovering over the collider
		OnPressTrue,	// User pressed mouse down on this collider
		OnPressFalse,	// User released the mouse button
		OnActivate,		// Used for input fields
		OnActivateTrue,	// Used for input fields -- user started editing the field
		OnActivateFalse,// Used for input fields -- user finished editing the field
		OnDoubleClick,	// User double-clicked what the scroll view consider to be a button
		OnSelect,		// Triggered when UI selection state changes
		OnSelectTrue,	// Triggered when UI selection state becomes true
		OnSelectFalse,	// Triggered when UI selection state becomes false
	}

	/// <summary>
	/// Animation direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values are the play direction as a sign, with zero meaning toggle based on the
		/// current position.
		/// </summary>
		Reverse = -1,	// Play the animation in reverse
		Toggle = 0,		// Play the animation in reverse if already at the beginning of the animation
		Forward = 1,	// Play the animation forward
	}

	/// <summary>
	/// Action to perform when the animation is over.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,	// Disable the game object after a forward -> reverse animation
		DoNotDisable = 0,			// Don't disable the game object after the animation is complete
		DisableAfterForward = 1,	// Disable after a reverse -> forward animation
	}

	/// <summary>
	/// Action to perform when the animation is over.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,				// Don't do anything
		EnableThenPlay,			// Enable the game object before playing the animation
		IgnoreDisabledState,	// Isn't considered when checking the state of the object (not recommended)
	}
}
