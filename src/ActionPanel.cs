/*
 * Saves and restores each action button's elemData2 in a DataTable, keyed by array index; Awake
 * places the panel at its hidden position.
 */
using UnityEngine;

public class ActionPanel : BtnSwipeContainer {

	public SimpleGUIElement[] actionButtons;
	public static string PROP_ELEMDATA2 = "data2";
	
	void Awake() {
		SimpleGUIElement guiBase = gameObject.GetComponent<SimpleGUIContainer>();
		if ( guiBase != null ) {
			guiBase.relPos = posHidden;
		}
	}
	
	/// <summary>
	/// Index 2 gives "ActionPanel.2", so reordering actionButtons swaps which saved value each
	/// button gets.
	/// </summary>
	protected string getDataId( int index ) {
		return "ActionPanel." + index;
	}
	
	public void saveData( DataTable dt ) {
		for ( int count = 0; count < actionButtons.Length; count++ ) {
			dt.setString( getDataId( count ), actionButtons[ count ].elemData2 );
		}
	}
	
	public void loadData( DataTable dt ) {
		for ( int count = 0; count < actionButtons.Length; count++ ) {
			// A key that is absent resets the button to an empty string.
			actionButtons[ count ].elemData2 = dt.getString( getDataId( count ), string.Empty );
		}
	}
}
