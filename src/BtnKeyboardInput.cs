/*
 * Opens the touch-screen keyboard on tap and polls it each frame, mirroring typed text into
 * textInput and passing the final text to handler once the keyboard reports done.
 */
using UnityEngine;

[AddComponentMenu( "BtnKeyboardInput" )]
public class BtnKeyboardInput : SimpleEventHandler {
	
	public KeyboardInputHandler handler;	
	public string textInput = string.Empty;

	TouchScreenKeyboard keyboard;	
	
	public override void onEvent( SimpleGUIElement elem ) {
		keyboard = TouchScreenKeyboard.Open( textInput, TouchScreenKeyboardType.Default, false );
		if ( GameMgr.instance.isGamePaused() ) {
			// While the game is paused the keyboard is prefilled with the current actor's name;
			// otherwise it starts empty.
			keyboard.text = PlayerInterface.instance.currentActor.name;
		} else {
			keyboard.text = string.Empty;
		}
	}
	
	public override void onShowElement( SimpleGUIElement elem ) {
	}
	
	// Update is called once per frame
	void Update () {
		if ( keyboard != null ) {
			if ( keyboard.done ) {
				if ( textInput != keyboard.text ) {
					textInput = keyboard.text;
				}
				
				keyboard = null;
				
				if ( handler != null ) handler.Invoke( textInput );
			}
			else {
				textInput = keyboard.text;
			}
		}
	}
}
