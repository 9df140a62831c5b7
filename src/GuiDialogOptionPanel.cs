/*
 * Builds the clickable list of dialog choices for the current dialog definition, adds generated
 * quest entries for the current NPC, and draws a translucent background behind them. Before
 * display the container calls preShowContents, which rebuilds the pooled buttons through
 * refreshContents and addOption and then sizes the background to them. Clicks return through
 * onEvent: option buttons run their actions in onSelectDialogOption, and other elements go to the
 * listener set by configure. optionSelected and isDone record the outcome; setCurrentDialogDef and
 * reset clear them.
 */
using UnityEngine;

public class GuiDialogOptionPanel: SimpleEventHandler, ContainerListener, DialogOptionListener {

	/// <summary>
	/// Set in Start, so it refers to the most recent panel to start.
	/// </summary>
	public static GuiDialogOptionPanel instance;
	
	public SimpleGUIElement elemBye;
	public SimpleGUIElement elemTrade;
	public SimpleGUIElement elemTrain;
	
	public GUIEffect btnEffectActivate;
	public GUIEffect btnEffectDeactivate;
	public GUIEffect btnEffectReleased;
	
	public SimpleQuad quadBackground;
	
	protected DialogDef currentDialogDef;
	protected SimpleGUIContainer myContainer;
	
	protected bool enableTrade;
	protected bool enableBye;
	
	/// <summary>
	/// Layout order for the next pooled button; reset sets it back to 0 and addOption increments
	/// it.
	/// </summary>
	protected int currentIndex = 0;
	protected DialogOptionListener optionListener;
	protected Vector2 screenSize = Vector2.zero;
	
	public DialogOption optionSelected = null;
	/// <summary>
	/// Once true, onSelectDialogOption ignores further clicks until setCurrentDialogDef or reset
	/// clears it.
	/// </summary>
	public bool isDone = false;
	
	private void Start() {
		instance = this;
		
		// The SimpleGUIContainer must be on the same object; registering as its listener routes
		// the show and hide callbacks here.
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
		myContainer.setContainerListener(this);			
				
	} // end Start

	public void preShowContents(SimpleGUIContainer container) {
		refreshContents();

        // size quad according to newly layed out elements.
        RectLL rMine = null;
        // Height of the first auto-layout element, reused below as vertical padding.
        float minHeight = 0;
        foreach (SimpleGUIElement elem in myContainer.getChildren()) {
            if (!elem.useAutoLayout) { continue; }
            // The first auto-layout child seeds the box and later ones are merged in, so the box
            // covers all of them; manually placed children are ignored.
            if (rMine == null) {
                minHeight = elem.r.getHeight();
                rMine = new RectLL(elem.r.left, elem.r.bottom, elem.r.getWidth(), elem.r.getHeight());
            } else {
                rMine.merge(elem.r);
            }
        }
        if (rMine != null) {

            // Grows the box vertically by the first element's height, e.g. 40 is passed when that
            // element is 40 high.
            rMine.expand(0, minHeight);

            quadBackground.setPositionScreenAbsolute(rMine.getUpperLeft());
            // Only the height comes from the box; the width is 60% of the screen width, e.g. 600
            // pixels on a 1000-pixel screen.
            Vector2 screenSize = new Vector2(Screen.width * 0.6f, rMine.getSize().y);
            quadBackground.setSize(quadBackground.screenSizeToWorldSize(screenSize));
            quadBackground.setColors(new Color(1, 1, 1, 0.8f), new Color(1, 1, 1, 0.1f));
            quadBackground.updateColors();
            
        }
        else {
            // With no auto-layout children, both colors get alpha 0, so the background is
            // invisible.
            quadBackground.setColors(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0));
            quadBackground.updateColors();
        }
	} // end preShowContents
	
	public void selectionChanged(SimpleGUIContainer container) {
		// do nothing
	} // end selectionChanges
	
	
	public void preHideContents(SimpleGUIContainer container) {
			
	} // end preHideContents
	
	public void postShowContents(SimpleGUIContainer container) {
	} // end postShowContents
	
	public override void onEvent(SimpleGUIElement elem) {
		// addOption marks option buttons with "DialogOption" and attaches their DialogOption;
		// every other element goes to the listener, whose return value becomes isDone.
		if (elem.elemData1 == "DialogOption") { onSelectDialogOption((DialogOption)elem.getDataObject()); return; }
		if (optionListener != null) {
			isDone = optionListener.onGUIEvent(elem);
		}
	}
	
	/// <summary>
	/// Always reports the event as not finishing the dialog.
	/// </summary>
	public bool onGUIEvent(SimpleGUIElement elem) {
		return false;
	}
	
	public void onSelectDialogOption(DialogOption option) {
		if (isDone) { return; }
	
		bool cancelListener = false;
		// Runs each action whose conditions hold, in list order; the first false processAction
		// stops the loop and suppresses both the listener call and the post actions.
		foreach (ActionDef action in option.listActions) {
			if (action.isConditionsMet()) {
				if (!action.processAction(CutScene.currentCutScene)) {
					cancelListener = true;
					break;
				}
			}
		}
	
		// The option counts as selected even when an action cancelled the listener.
		optionSelected = option;
		isDone = true;
		
		print ("Selected option: " + option.getText());
		if (optionListener != null && !cancelListener) {
			optionListener.onSelectDialogOption(option);
		}
		
		// only do post actions if child dialog isn't being used
		foreach (ActionDef action in option.listActions) {
			// Conditions are checked again in this second pass, so an action affected by the first
			// pass may now be skipped; the pass stops at the first false postProcessAction.
			if (action.isConditionsMet()) {
				if (!cancelListener) {
					if (!action.postProcessAction(CutScene.currentCutScene)) {
						break;
					}
				}
			}
		}
		
	} // end onSelectDialogOption
	
	/// <summary>
	/// Call before the panel is shown so refreshContents builds from the new definition.
	/// </summary>
	public void setCurrentDialogDef(DialogDef def) {
		optionSelected = null;
		isDone = false;
		currentDialogDef = def;
	}
	
	public void configure(DialogOptionListener listener, bool showTrade, bool showBye) {
		optionListener = listener;
		enableTrade = showTrade;
		enableBye = showBye;
	}
	
	public void setEnableBye(bool b) {
		enableBye = b;
	}
	
	public bool isByeEnabled() {
		return enableBye;
	}
		
	/// <summary>
	/// Rebuilds every button from scratch: reset releases the pooled buttons, then
	/// condition-passing options are added in order, then quest entries, then the fixed Bye, Trade
	/// and Train elements are tagged, and finally the container lays them out.
	/// </summary>
	public void refreshContents() {
		reset();
		
		int numOptionsShown = 0;
		if (currentDialogDef != null) {
			
			foreach (DialogOption dialogOption in currentDialogDef.dialogOptions) {
				if (dialogOption.isConditionsMet()) {
					addOption(dialogOption);
					numOptionsShown++;
				}
			}			
			
			// automatic quest options
			if (CutSceneDialog.instance.currentNpc != null) {
				NpcDef npcDef = CutSceneDialog.instance.currentNpc.getNpcDef();
				if (npcDef.listAutoQuest.Count > 0) {
					// Each incomplete quest on the NPC becomes an option labelled "*" plus the
					// quest name, with a child dialog named by the quest id and Bye enabled.
					// isEnded is tested before isStarted, so an ended quest takes the first
					// branch.
					foreach(string questId in npcDef.listAutoQuest) {
						
						if (PlayerDataMgr.instance.questMgr.isComplete(questId)) { continue; }
						QuestDef questDef = QuestDefMgr.getQuestDef(questId);
						DialogOption dialogOption = new DialogOption();
						dialogOption.setText("*" + questDef.name);
						addOption(dialogOption);
						numOptionsShown++;
						// add child def for quest
						DialogDef dlgDef = new DialogDef(questId);
						dlgDef.enableBye = true;
						dialogOption.setChildDialogDef(dlgDef);
						
						if (PlayerDataMgr.instance.questMgr.isEnded(questId)) {
							// add quest complete action
							ActionDef actionDef = new ActionDef(ConditionDef.ConditionType.QUEST_COMPLETED.ToString(), questId, null);
							// Turning in an ended quest completes it, starts its chain quest when
							// one is set, and adds its reward actions.
							dialogOption.addAction(actionDef);
							// add chain action if applicable
							if (Util.isValid(questDef.chainQuestId)) {
								actionDef = new ActionDef(ConditionDef.ConditionType.QUEST_STARTED.ToString(), questDef.chainQuestId, null);
								dialogOption.addAction(actionDef);
							}
							dialogOption.addQuestRewardActions(questDef);
							
							// add child dialog sections
							string[] lines = questDef.getTextEnd().Split('\n');
							for (int i = 0; i < lines.Length; i++) {
								DialogSection section = new DialogSection();
								section.setText(lines[i]);
								dlgDef.addDialogSection(section);
							}
							
						}
						else if (PlayerDataMgr.instance.questMgr.isStarted(questId)) {
						
							// add child dialog sections
							string[] lines = questDef.getTextProgress().Split('\n');
							for (int i = 0; i < lines.Length; i++) {
								DialogSection section = new DialogSection();
								section.setText(lines[i]);
								dlgDef.addDialogSection(section);
							}
						}
						else {
							// start quest
							ActionDef actionDef = new ActionDef(ConditionDef.ConditionType.QUEST_STARTED.ToString(), questId, null);
							dialogOption.addAction(actionDef);
							
							// Add any quest items
							if (Util.isValid(questDef.itemOnAccept)) {
								// itemOnAccept is comma-separated; each name becomes its own
								// ADD_ITEM action with argument "1".
								string[] itemNames = questDef.itemOnAccept.Split(',');
								for (int i = 0; i < itemNames.Length; i++) {
									actionDef = new ActionDef(ActionDef.ADD_ITEM, itemNames[i], "1");
									dialogOption.addAction(actionDef);
								}
							}
							
							actionDef = new ActionDef(ConditionDef.ConditionType.QUEST_STARTED.ToString(), questId, null);
							dialogOption.addAction(actionDef);
						
							// add child dialog sections
							string[] lines = questDef.getTextStart().Split('\n');
							for (int i = 0; i < lines.Length; i++) {
								DialogSection section = new DialogSection();
								section.setText(lines[i]);
								dlgDef.addDialogSection(section);
							}
						}
					}
				}
			}
			
		}

		if (enableBye) {
			// TAG_GUI_DIALOG_OPTIONS places a fixed button in this panel's group; TAG_GUI_UNTAGGED
			// leaves it out.
			elemBye.tag = MyGameMgr.TAG_GUI_DIALOG_OPTIONS;
		} else {
			elemBye.tag = MyGameMgr.TAG_GUI_UNTAGGED;
		}
		
		if (enableTrade) {
			elemTrade.tag = MyGameMgr.TAG_GUI_DIALOG_OPTIONS;
		} else {
			elemTrade.tag = MyGameMgr.TAG_GUI_UNTAGGED;
		}
		
		if (elemBye.tag == MyGameMgr.TAG_GUI_DIALOG_OPTIONS) {
			elemBye.show();
		}
		
		// Train is shown for a trainer, as Bye is.
		if (CutSceneDialog.instance.currentNpc != null && CutSceneDialog.instance.currentNpc.isTrainer()) {
			elemTrain.tag = MyGameMgr.TAG_GUI_DIALOG_OPTIONS;
			elemTrain.show();
		} else {
			elemTrain.tag = MyGameMgr.TAG_GUI_UNTAGGED;
		}
		
		myContainer.layout();
		
	} // end refreshContents
	
	protected SimplePushButton getNextButton() {
		// The cast assumes the container's pool holds SimplePushButton objects.
		return (SimplePushButton)myContainer.getGuiPoolElement();
	}
	
	protected void reset() {
		optionSelected = null;
		isDone = false;
		// The layout order restarts at 0 for each rebuild.
		currentIndex = 0;
		myContainer.resetGuiPool();
		screenSize = Vector2.zero;
	}
	
	protected void addOption(DialogOption option) {
		SimplePushButton button = getNextButton();
		// Label is the option text followed by its action text.
		button.setLabelText(option.getText() + option.getActionText());
		// onEvent relies on this marker to route the click to onSelectDialogOption.
		button.elemData1 = "DialogOption";
		button.setDataObject(option);
		button.containerOrder = currentIndex;
		button.effectActivated = btnEffectActivate;
		button.effectDeactivated = btnEffectDeactivate;
		button.effectReleased = btnEffectReleased;
				
		currentIndex++;
	}
	
} // end GuiDialogOptionPanel
