/*
 * Renders a GUI label as a TextMesh built from the style prefab, plus an optional black shadow
 * copy offset behind it and an optional gamepad icon when the parent button has a controller
 * input. init collects refresh handlers, registers with SimpleGUI, builds the meshes, then sends
 * the text through setText. setText translates it with LanguageMgr unless noTranslate is set,
 * optionally word-wraps it with splitText, and either shows it at once or reveals it one character
 * at a time in a coroutine. Visibility, clipping, alpha and screen-rect code act on the main
 * renderer, and on the shadow and icon renderers where present.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SimpleGUI/SimpleText")]
public class SimpleText : SimpleGUIElement
{
	public static float STUTTER_DELAY = 0.015f;
	public static float buttonImageFactor = 0.15f;

	public bool createShadow = true;

	public SimpleGUI.TextStyle textStyle;

	public string text = null;
	/// <summary>
	/// When nonzero, setText word-wraps the translated string at about this many characters per
	/// line; zero leaves it unwrapped.
	/// </summary>
	public int autoSplitLineLength = 0;

	public TextAlignment textAlignment = TextAlignment.Center;
	public SimpleGUIElement.LabelPos labelPos = SimpleGUIElement.LabelPos.CENTER;

	public Material matRichText = null;

	public GameObject objHandler = null; 	// If we have a render-text-refresh handler, attach it to this object.
	/// <summary>
	/// Filled by init with objHandler's handlers first and then this object's own; onShow calls
	/// onShowElement on each in that order.
	/// </summary>
	protected List<SimpleEventHandler> refreshHandlers = new List<SimpleEventHandler>();

	/// <summary>
	/// Seconds between revealed characters; zero or below makes setText show the whole string at
	/// once.
	/// </summary>
	public float delayStutter = 0;

	/// <summary>
	/// When true, setText skips LanguageMgr and leaves txtOriginal unchanged.
	/// </summary>
	public bool noTranslate = false;

	/// <summary>
	/// Kept so a later setText can stop a reveal that is still running before it starts a new one.
	/// </summary>
	private Coroutine stutterRoutine = null;

	protected string btnMatName = null;
	/// <summary>
	/// Untranslated key from the last translated setText, which onLangChange replays.
	/// </summary>
	protected string txtOriginal = null;
	protected TextMesh textMesh = null;
	protected MeshRenderer meshRenderer = null;
	protected TextMesh textMeshShadow = null;
	protected MeshRenderer meshRendererShadow = null;
	protected MeshRenderer meshRendererButton = null;

	public MeshRenderer getMeshRenderer()
	{
		return meshRenderer;
	}

	/// <summary>
	/// Shorthand for a shadowed label in TextStyle1.
	/// </summary>
	public static SimpleText create(string txt)
	{
		return create(txt, true, SimpleGUI.TextStyle.TextStyle1);
	}
	/// <summary>
	/// The fields are set before init so that createText sees the chosen style and shadow flag, and
	/// setText shows the given text.
	/// </summary>
	public static SimpleText create(string txt, bool createShadow, SimpleGUI.TextStyle textStyle)
	{
		GameObject go = new GameObject("SimpleText");
		go.transform.parent = SimpleGUI.instance.transform;
		SimpleText t = (SimpleText)go.AddComponent<SimpleText>();
		t.text = txt;
		t.createShadow = createShadow;
		t.textStyle = textStyle;
		t.init();

		// Attach the SimpleGUIElementNotifier script so we're notified if we're destroyed.
		SimpleGUI.instance.notifyGuiObject(go);
		return t;
	}

	public override void init()
	{
		// Returns early once initialized, because setText, setTextAnchor and setTextAlignment also
		// call init.
		if (initialized == true)
		{
			return;
		}

		base.init();

		if (objHandler != null)
		{
			SimpleEventHandler[] handlers = objHandler.GetComponents<SimpleEventHandler>();
			foreach (SimpleEventHandler handler in handlers)
			{
				refreshHandlers.Add(handler);
			}
		}

		SimpleEventHandler[] localHandlers = gameObject.GetComponents<SimpleEventHandler>();
		foreach (SimpleEventHandler handler in localHandlers)
		{
			refreshHandlers.Add(handler);
		}

		// The element is registered before the meshes exist; setText(text) then needs textMesh,
		// which createText assigns.
		SimpleGUI.instance.addElement(this);
		createText();
		setText(text);
	}

	/// <summary>
	/// Returns a Resources path such as "gui/xbox/BtnLeft" (the enum name appended) for the four
	/// directional inputs. It returns null when there is no parent button, no input is assigned, no
	/// controller is connected, the parent hides itself with a controller, or the input is anything
	/// else.
	/// </summary>
	protected string getButtonMat(SimpleButton btnParent)
	{
		if (btnParent == null)
		{
			// If our parent is not a button, this text has no controller button to display on the side of it.
			return null;
		}

		if (btnParent.controlBtnPress == InputHandler.ControllerInput.None)
		{
			// The parent button does not have a controller button assigned.
			return null;
		}

		if (InputHandler.hasController == false)
		{
			// There is no controller, so no button on the side.
			return null;
		}

		if (btnParent.hiddenIfController == true)
		{
			return null;
		}

		string btnTextureName = "gui/xbox/";
		if (btnParent.controlBtnPress == InputHandler.ControllerInput.BtnLeft)
		{
			return btnTextureName + btnParent.controlBtnPress;
		}
		if (btnParent.controlBtnPress == InputHandler.ControllerInput.BtnRight)
		{
			return btnTextureName + btnParent.controlBtnPress;
		}
		if (btnParent.controlBtnPress == InputHandler.ControllerInput.BtnUp)
		{
			return btnTextureName + btnParent.controlBtnPress;
		}
		if (btnParent.controlBtnPress == InputHandler.ControllerInput.BtnDown)
		{
			return btnTextureName + btnParent.controlBtnPress;
		}

		return null;
	}

	public void createText()
	{
		GameObject tpGameObj = (GameObject)GameObject.Instantiate(SimpleGUI.instance.getTextPrefab(this.textStyle));
		SimpleGUI.instance.notifyGuiObject(tpGameObj);
		tpGameObj.transform.parent = myTransform;
		tpGameObj.transform.localPosition = Vector3.zero;
		tpGameObj.layer = this.gameObject.layer;
		this.meshRenderer = (MeshRenderer)tpGameObj.GetComponent(typeof(MeshRenderer));
		this.textMesh = (TextMesh)tpGameObj.GetComponent(typeof(TextMesh));
		// Render queues put the shadow under the text and the icon over it: with a prefab queue of
		// 3000, the shadow gets 3002, the text 3003 and the icon 3004.
		this.meshRenderer.material.renderQueue = this.meshRenderer.material.renderQueue + 3;

		SimpleButton btnParent = null;
		// btnMatName is only computed when there is a parent; otherwise it keeps its earlier
		// value.
		if (transform.parent != null)
		{
			btnParent = transform.parent.GetComponent<SimpleButton>();
			btnMatName = getButtonMat(btnParent);
		}

		if (btnMatName != null)
		{
			// The icon is a half-transparent quad parented to the text object, so it moves with
			// it; setText sets its position.
			GameObject quadGameObject = new GameObject("ButtonGamepad");
			SimpleQuad quad = (SimpleQuad)quadGameObject.AddComponent<SimpleQuad>();

			quad.mat = Resources.Load(btnMatName) as Material;
			quad.color = new Color(1f, 1f, 1f, 0.5f);
			quad.size = new Vector2(0, 0.05f);
			
			quad.sizeIsScreenRel = true;

			quadGameObject.transform.parent = tpGameObj.transform;
			quad.init();
			quadGameObject.transform.localPosition = Vector3.zero;
			quadGameObject.layer = this.gameObject.layer;

			meshRendererButton = quad.getMeshRenderer();
			meshRendererButton.material.renderQueue = this.meshRenderer.material.renderQueue + 1;
		}

		if (this.createShadow == true)
		{
			tpGameObj = (GameObject)GameObject.Instantiate(SimpleGUI.instance.getTextPrefab(this.textStyle));
			SimpleGUI.instance.notifyGuiObject(tpGameObj);
			tpGameObj.transform.parent = myTransform;
			// The shadow sits 0.03 units right of and below the text and is tinted black.
			tpGameObj.transform.localPosition = new Vector3(.03f, -0.03f, 0);
			tpGameObj.layer =this.gameObject.layer;
			this.meshRendererShadow = (MeshRenderer)tpGameObj.GetComponent(typeof(MeshRenderer));
			this.textMeshShadow = (TextMesh)tpGameObj.GetComponent(typeof(TextMesh));
			this.meshRendererShadow.material.renderQueue = this.meshRendererShadow.material.renderQueue + 2;
			this.meshRendererShadow.material.color = Color.black;
		}

		// LabelPos values with no match here leave the prefab's own anchor.
		if (this.labelPos == LabelPos.CENTER)
		{
			this.setTextAnchor(TextAnchor.MiddleCenter);
		}
		else if (this.labelPos == LabelPos.RIGHT)
		{
			this.setTextAnchor(TextAnchor.MiddleRight);
		}
		else if (this.labelPos == LabelPos.LEFT)
		{
			this.setTextAnchor(TextAnchor.MiddleLeft);
		}
		else if (this.labelPos == LabelPos.UPPER_CENTER)
		{
			this.setTextAnchor(TextAnchor.UpperCenter);
		}
		else if (this.labelPos == LabelPos.UPPER_RIGHT)
		{
			this.setTextAnchor(TextAnchor.UpperRight);
		}
		else if (this.labelPos == LabelPos.UPPER_LEFT)
		{
			this.setTextAnchor(TextAnchor.UpperLeft);
		}
		else if (this.labelPos == LabelPos.LOWER_CENTER)
		{
			this.setTextAnchor(TextAnchor.LowerCenter);
		}
		else if (this.labelPos == LabelPos.LOWER_RIGHT)
		{
			this.setTextAnchor(TextAnchor.LowerRight);
		}
		else if (this.labelPos == LabelPos.LOWER_LEFT)
		{
			this.setTextAnchor(TextAnchor.LowerLeft);
		}

		this.setTextAlignment(this.textAlignment);

		updatePosition();
	}

	public override bool hasText()
	{
		return true;

	}

	public override SimpleText getTextElement()
	{
		return this;
	}

	/// <summary>
	/// Translates the stored key again so the label follows a language switch; labels set with
	/// noTranslate are skipped unless an earlier translated key is still stored.
	/// </summary>
	public override void onLangChange()
	{
		if (txtOriginal != null)
		{
			setText(txtOriginal);
		}
	}

	public void setText(string sTxt)
	{
		init();

		string sFirstPass = null;

		if (this.noTranslate == false)
		{
			this.txtOriginal = sTxt;
			sFirstPass = LanguageMgr.getString(sTxt);
		}
		else
		{
			sFirstPass = sTxt;
		}

		string sSecondPass;
		// Only the wrapped string is used; the line count is discarded.
		if (autoSplitLineLength != 0)
		{
			int numLines = 0;
			sSecondPass = splitText(autoSplitLineLength, sFirstPass, out numLines);
		}
		else
		{
			sSecondPass = sFirstPass;
		}

		// text holds the translated and wrapped result, not the key.
		this.text = sSecondPass;

		string finalStr = sSecondPass;
		// Any earlier reveal is stopped so two coroutines cannot write the mesh at the same time.
		if (this.stutterRoutine != null)
		{
			StopCoroutine(this.stutterRoutine);
			this.stutterRoutine = null;
		}
		if (this.delayStutter <= 0)
		{
			this.textMesh.text = finalStr;

			if (this.meshRendererButton != null)
			{
				// The icon is placed 0.3 world units left of the text's bounds and centred
				// vertically. This happens only on the immediate path, so a stuttered reveal
				// leaves the icon where it was.
				Vector3 pos = meshRenderer.bounds.min;
				pos.x += 0.0f - 0.3f;
				pos.y = meshRenderer.bounds.center.y;
				this.meshRendererButton.transform.position = pos;
			}
			if (this.createShadow == true)
			{
				this.textMeshShadow.text = finalStr;
			}
		}
		else
		{
			// The meshes are cleared right away and the coroutine fills them from the full string.
			this.stutterRoutine = StartCoroutine(doStutterText(this.text));
			this.setTextOnly(string.Empty);
		}

		updatePosition();
	}

	public void setTextOnly(string s)
	{
		this.textMesh.text = s;
		if (this.createShadow == true)
		{
			this.textMeshShadow.text = s;
		}
	}

	/// <summary>
	/// Waits one frame, then shows prefixes of growing length: "Hi" shows "H", then "Hi", then
	/// stops. While the game is paused it moves on one character per frame instead of waiting
	/// delayStutter. If delayStutter drops to zero mid-run, the rest appears in the same frame.
	/// </summary>
	protected IEnumerator doStutterText(string txt)
	{
		yield return null;

		bool done = false;
		int index = 0;

		while (done == false)
		{
			if (index < txt.Length)
			{
				string newTxt = txt.Substring(0, index + 1);
				index++;
				this.setTextOnly(newTxt);
			}
			else
			{
				done = true;
			}

			if (this.delayStutter > 0)
			{
				if (GameMgr.instance.isGamePaused() == true)
				{
					yield return null;
				}
				else
				{
					yield return new WaitForSeconds(this.delayStutter);
				}
			}
		}
	}

	/// <summary>
	/// Only the text and shadow materials get the shader's _ClipRect; the gamepad icon is not
	/// clipped.
	/// </summary>
	public override void setClipRect(Vector4 clipRect)
	{
		if (meshRenderer != null)
		{
			meshRenderer.material.SetVector("_ClipRect", clipRect);
		}
		if (meshRendererShadow != null)
		{
			meshRendererShadow.material.SetVector("_ClipRect", clipRect);
		}
	}

	public void setTextAnchor(TextAnchor txtAnchor)
	{
		init();
		textMesh.anchor = txtAnchor;
		if (createShadow == true)
		{
			textMeshShadow.anchor = txtAnchor;
		}


	}

	public void setTextAlignment(TextAlignment align)
	{
		init();
		textMesh.alignment = align;
		if (createShadow == true)
		{
			textMeshShadow.alignment = align;
		}
	}

	/// <summary>
	/// Keeps the text's RGB and changes only alpha; the shadow stays black with the same alpha.
	/// </summary>
	public void setTextAlpha(float a)
	{
		Color c = this.meshRenderer.material.color;
		this.meshRenderer.material.color = new Color(c.r, c.g, c.b, a);
		if (this.createShadow == true)
		{
			this.meshRendererShadow.material.color = new Color(0, 0, 0, a);
		}
	}

	public float getTextAlpha()
	{
		return this.meshRenderer.material.color.a;
	}
		
	public void setTextColor(Color c)
	{
		this.meshRenderer.material.color = c;
		if (this.createShadow == true)
		{
		}
	}

	public override void animateColors(SimpleGUIElementAnimator anim)
	{
		StartCoroutine(AnimateTextAlpha(anim));
	}

	/// <summary>
	/// First waits anim.startDelay in real time. Then, for each keyframe, t is elapsed divided by
	/// animTimes[index], squared for an ease-in (0.5 of 1 s gives 0.25), and only the alpha of a
	/// lerp toward colors[index] is applied. Each frame starts the lerp from the current colour, so
	/// the fades build on one another. animTimes needs at least as many entries as colors.
	/// </summary>
	public IEnumerator AnimateTextAlpha(SimpleGUIElementAnimator anim)
	{
		bool done = false;
		float currentTime = anim.startDelay;

		while (done == false)
		{
			if (currentTime <= 0)
			{
				done = true;
			}
			else
			{
				yield return null;
			}
			currentTime -= SimpleGUI.instance.timeDeltaReal;
		}


		done = false;

		float t = 0;
		currentTime = 0;

		int index = 0;

		while (done == false)
		{
			t = currentTime / anim.animTimes[index];
			
			if (t >= 1)
			{
				t = 1;
			}
			else
			{
				t *= t;
			}
			
			Color startColor = this.meshRenderer.material.color;
			Color animatedColor = Color.Lerp(startColor, anim.colors[index], t);
			this.setTextAlpha(animatedColor.a);
			
			currentTime += SimpleGUI.instance.timeDeltaReal;

			// A keyframe ends when t reaches 1, and the timer restarts for the next colour.
			if (t == 1)
			{
				index++;
				if (index < anim.colors.Length)
				{
					t = 0;
					currentTime = 0;
				}
				else
				{
					done = true;
				}
			}
			yield return null;
		}
		
		// Afterwards the label is hidden if it has been disabled, and laid out again otherwise.
		if (this.isEnabled == false)
		{
			this.hide(true);
		}
		else
		{
			this.layout();
		}
	}

	/// <summary>
	/// Turns the renderers back on, gives them this object's layer, tells the refresh handlers, and
	/// recomputes the screen rect from the new bounds.
	/// </summary>
	public override void onShow()
	{
		meshRenderer.enabled = true;
		this.textMesh.gameObject.layer = this.gameObject.layer;
		if (this.meshRendererShadow != null)
		{
			meshRendererShadow.enabled = true;
			this.textMeshShadow.gameObject.layer = this.gameObject.layer;
		}
		if (this.meshRendererButton != null)
		{
			this.meshRendererButton.enabled = true;
			this.meshRendererButton.gameObject.layer = this.gameObject.layer;
		}
		if (this.refreshHandlers != null)
		{
			foreach (SimpleEventHandler handler in this.refreshHandlers)
			{
				handler.onShowElement(this);
			}
		}

		this.calcScreenRect();
	}

	public override void onHide()
	{
		if (meshRenderer != null)
		{
			meshRenderer.enabled = false;
		}
		if (this.meshRendererShadow != null)
		{
			meshRendererShadow.enabled = false;
		}
		if (this.meshRendererButton != null)
		{
			this.meshRendererButton.enabled = false;
		}
	}

	/// <summary>
	/// The screen rect comes from the main text's world bounds only, so the shadow and icon are not
	/// included.
	/// </summary>
	public override void calcScreenRect()
	{
		screenLL = myCam.WorldToScreenPoint(this.meshRenderer.bounds.min);
		screenUR = myCam.WorldToScreenPoint(this.meshRenderer.bounds.max);
		r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
	}

	public override Vector2 getWorldSize()
	{
		return new Vector2(this.meshRenderer.bounds.size.x, this.meshRenderer.bounds.size.y);
	}
	
	public override Bounds getWorldBounds()
	{
		return this.meshRenderer.bounds;
	}

	public override Vector3 getWorldOffsetCenter()
	{
		return Vector3.zero;
	}

	/// <summary>
	/// Text no longer than the limit comes back unchanged with numLines 1, even if it has newlines.
	/// Otherwise each newline-separated line goes through parseLine, and every word in the output
	/// ends with a space and every line with "\n".
	/// </summary>
	public static string splitText(int charsPerTextLine, string text, out int numLines)
	{
		if (text.Length <= charsPerTextLine)
		{
			numLines = 1;
			return text;
		}

		StringBuilder sb = new StringBuilder();
		numLines = 0;
	
		string [] lines = text.Split("\n".ToCharArray());
		foreach (string line in lines)
		{
			int numLinesParsed = parseLine(charsPerTextLine, line, sb);
			numLines += numLinesParsed;
		}

		return sb.ToString();
	}

	/// <summary>
	/// Greedy wrap: with a limit of 10, "aaa bbb ccc" gives "aaa bbb \nccc \n" and returns 2. A
	/// first word longer than the limit is preceded by an empty line.
	/// </summary>
	private static int parseLine(int charsPerTextLine, string line, StringBuilder sb)
	{
		int numLines = 0;
		string [] words = line.Split(new char[] {' '});
		int currentLength = 0;
		for (int i = 0;i < words.Length;i++)
		{
			string sWord = words[i];
			
			if (currentLength + sWord.Length + 1 > charsPerTextLine)
			{
				sb.Append("\n");
				currentLength = 0;
				numLines++;
			}
			
			sb.Append(sWord + " ");
			currentLength += sWord.Length + 1;
		}
		sb.Append("\n");
		numLines++;

		return numLines;
	}

	/// <summary>
	/// Pads with spaces between s1 and s2 up to len characters: "HP", "10", 8 gives "HP    10". No
	/// spaces are added when they already reach len.
	/// </summary>
	public static string getTextWithSpacer(string s1, string s2, int len)
	{
		int strLen = s1.Length + s2.Length;

		System.Text.StringBuilder str = new System.Text.StringBuilder();
		str.Append(s1);
		for (int i = 0;i < len - strLen;i++)
		{
			str.Append(" ");
		}
		str.Append(s2);

		return str.ToString();
	}



}
