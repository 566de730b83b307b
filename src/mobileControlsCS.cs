/*
 * Positions and sizes the on-screen touch buttons by scaling a layout designed for a 1024 by 768
 * screen to the current resolution. Start stores this instance in the static self and calls
 * refresh. refresh looks each button up by name in the scene, replacing any references assigned
 * beforehand, then writes every GUITexture's pixelInset. clearMe deactivates the whole control
 * object through the static reference.
 */
using UnityEngine;

public class mobileControlsCS : MonoBehaviour {

	/// <summary>
	/// Layout constants are in reference pixels: x values and most widths are against 1024, y
	/// values and heights against 768.
	/// </summary>
	private float standardWidthSizebrakeAndThrottle =110.0f;
	private float standardHeightSizeThrottle = 120.0f;
	private float standardHeightSizebrake =120.0f;
	public GameObject brake;
	public GameObject throttle;
	public GameObject left;
	public GameObject right;
	public GameObject undo;
	public GameObject jump;
	public GameObject exit;
	private float ratioUndoSize;
	private float standardUndoSize = 95f;
	private float ratioUndoYPos;
	private float standardUndoYPos = 670.9f;
	private float ratioUndoXPos;
	private float standardUndoXPos = 908.6f;
	private float ratioXsize;
	private float ratioYsize;
	private float ratioYsizeBrake;
	private float ratioYposBrake;
	private float rationXposThrottle;
	private float rationXposbrake;

	private float ratioSizeArrows; 
	private float standardUpArrowYPos = 150.0f; 	// up arrow Y pos
	private float standardUpArrowXPos = 90.0f;		// up arrow X pos
	private float rationYPosArrows; 			// left and right arrows pos
	private float rationXPosLeftArrow;			// left Arrow X pos
	private float rationXPosRightArrow;			// right Arrow X pos 
	private float ratioYPositionUpArrow; 		// jump arrows
	private float ratioXPositionUpArrow; 		// jump button 

	private float standardxPosbrake = 878.6f;
	private float standardxPosThrottle = 878.6f;
	private float standardyPosbrake = 150.0f;
	private float ratioYPosThrottle;
	private float standardyPosThrottle = 20.0f;
	private float standardSizeArrows = 120.0f;
	private float standardxPosLeftArrows = 15.0f;
	private float standardxPosRightArrows = 170.0f;
	private float standardyPosArrows = 22.0f;
	
	public static mobileControlsCS self;
	
	void Start(){
		self = this;
		refresh();
	}
	
	/// <summary>
	/// Does nothing until Start has run, because self is still null before then.
	/// </summary>
	public static void clearMe(){
		if(self != null) self.gameObject.SetActive(false);
	}
	
	public void refresh(){
		// refresh needs all seven named objects to be findable; a missing one leaves a null that
		// is dereferenced when its GUITexture is fetched.
		brake = GameObject.Find("brake");
		throttle = GameObject.Find("throttle");
		left = GameObject.Find("left");
		right = GameObject.Find("right"); 
		undo = GameObject.Find("undo"); 
		jump = GameObject.Find("jump");
		exit = GameObject.Find("esc");
		

		// Widths and x positions scale by Screen.width/1024, heights and y positions by
		// Screen.height/768. On a 2048 by 1536 screen the arrow size becomes 240 and the arrow row
		// y becomes 44.
		ratioSizeArrows = Screen.width * standardSizeArrows/1024f;
		rationYPosArrows = Screen.height * standardyPosArrows/768f;
		ratioYposBrake  = Screen.height * standardyPosbrake /768.0f;
		ratioYPositionUpArrow = Screen.height * standardUpArrowYPos /768.0f;
		ratioXPositionUpArrow  = Screen.width * standardUpArrowXPos /1024.0f;
		ratioYPosThrottle  = Screen.height * standardyPosThrottle /768f;
		// Both sides of the undo and exit buttons use this height-based size, so they stay square
		// on any aspect ratio.
		ratioUndoSize =Screen.height * standardUndoSize/768f;
		ratioXsize = Screen.width *standardWidthSizebrakeAndThrottle/1024f;
		ratioYsize = Screen.height *standardHeightSizeThrottle/768f;
		ratioYsizeBrake = Screen.height *standardHeightSizebrake/768f;
		rationXposThrottle= Screen.width *standardxPosThrottle/1024f;
		rationXposbrake= Screen.width *standardxPosbrake/1024f;
		rationXPosLeftArrow = Screen.width * standardxPosLeftArrows/1024f;
		rationXPosRightArrow = Screen.width * standardxPosRightArrows/1024f;

		throttle.GetComponent<GUITexture>().pixelInset = 
			new Rect(rationXposThrottle, ratioYPosThrottle,  ratioXsize, ratioYsize);
		brake.GetComponent<GUITexture>().pixelInset = 
			new Rect(rationXposbrake,ratioYposBrake,ratioXsize, ratioYsize);
		jump.GetComponent<GUITexture>().pixelInset = 
			new Rect(ratioXPositionUpArrow, ratioYPositionUpArrow, ratioSizeArrows, ratioSizeArrows);
		left.GetComponent<GUITexture>().pixelInset = 
			new Rect(rationXPosLeftArrow,rationYPosArrows, ratioSizeArrows, ratioSizeArrows);
		right.GetComponent<GUITexture>().pixelInset = 
			new Rect(rationXPosRightArrow, rationYPosArrows, ratioSizeArrows, ratioSizeArrows);

		// At a height of 768 the undo row sits at 670.9, near the top edge. The exit button shares
		// that row at a fixed x of 20 pixels.
		ratioUndoYPos= Screen.height *standardUndoYPos/768f;
		ratioUndoXPos= Screen.width *standardUndoXPos/1024f;
		
		undo.GetComponent<GUITexture>().pixelInset = new Rect(ratioUndoXPos,ratioUndoYPos, ratioUndoSize, ratioUndoSize);
		exit.GetComponent<GUITexture>().pixelInset = new Rect(20,ratioUndoYPos, ratioUndoSize, ratioUndoSize);

	}
}
