/*
 * Switches one renderer's materials among display modes while tracking a hidden flag for each
 * slot. On first use, initOriginal snapshots the renderer's material array and each material's
 * shader, and every mode is rebuilt from that snapshot. NORMAL, TRANSPARENT and STEALTH put the
 * snapshot array back and swap shaders on its non-hidden materials; FROZEN replaces non-hidden
 * slots with a shared frozen material; OUTLINED appends an outline material as an extra slot.
 * setIsHidden applies the hidden shader to one slot or restores the shader the current mode uses.
 * The static helpers apply a mode or an alpha across an object's hierarchy.
 */
using UnityEngine;

public class ShaderConfig : MonoBehaviour {

	public enum ShaderMode {
		NORMAL,
		TRANSPARENT,
		STEALTH,
		FROZEN,
		OUTLINED
	};

	/// <summary>
	/// Parallel arrays indexed by material slot, sized from the material count seen at the first
	/// initOriginal call.
	/// </summary>
	protected bool[] hidden;
	protected ShaderMode currentMode;
	protected Shader[] shaderOriginal;
	protected Material[] materialOriginal;

	void Awake() {
		if(GetComponent<Renderer>() == null) {
			return;
		}
	}

	protected void initOriginal() {
		if(shaderOriginal == null) {
			// Renderer.materials returns per-renderer material instances whose shaders are later
			// changed in place, so shaderOriginal is the only record of the starting shaders.
			materialOriginal = GetComponent<Renderer>().materials;
			hidden = new bool[materialOriginal.Length];
			shaderOriginal = new Shader[materialOriginal.Length];
			for(int i = 0; i < materialOriginal.Length; i++) {
				shaderOriginal[i] = materialOriginal[i].shader;
			}
		}
	}

	public void setIsHidden(int index, bool isHidden) {
		if(GetComponent<Renderer>() == null) {
			return;
		}
		initOriginal();
		// index must be below the snapshot's material count, or the array access throws.
		hidden[index] = isHidden;
		if(isHidden) {
			Material[] mats = GetComponent<Renderer>().materials;
			// The snapshot material goes back into the slot before its shader is replaced, so a
			// FROZEN slot stops using the shared frozen material.
			mats[index] =  materialOriginal[index];
			mats[index].shader = MyGameMgr.getInstance().shaderHidden;
			GetComponent<Renderer>().materials = mats;
		}
		else { 
			if(currentMode == ShaderMode.NORMAL) {
				GetComponent<Renderer>().materials[index].shader = shaderOriginal[index];
			}
			else if (currentMode == ShaderMode.TRANSPARENT) {
				GetComponent<Renderer>().materials[index].shader = MyGameMgr.getInstance().shaderTransparent;
			}
			else if (currentMode == ShaderMode.STEALTH) {
				GetComponent<Renderer>().materials[index].shader = MyGameMgr.getInstance().shaderStealth;
			}
			else if (currentMode == ShaderMode.FROZEN) {
				Material[] mats = GetComponent<Renderer>().materials;
				mats[index] = MyGameMgr.getInstance().matFrozen;
				GetComponent<Renderer>().materials = mats;
			}
			else if (currentMode == ShaderMode.OUTLINED) {
				GetComponent<Renderer>().materials[index].shader = shaderOriginal[index];
			}
		}
	}

	public void setMode(ShaderMode mode) {
		if(GetComponent<Renderer>() == null) {
			return;
		}
		initOriginal();
		currentMode = mode;
		if(currentMode == ShaderMode.NORMAL) {
			GetComponent<Renderer>().materials = materialOriginal;
			for(int i = 0; i < materialOriginal.Length; i++) {
				if(!hidden[i]) {
					materialOriginal[i].shader = shaderOriginal[i];
				}
			}
		}
		else if (currentMode == ShaderMode.TRANSPARENT) {
			GetComponent<Renderer>().materials = materialOriginal;
			for(int i = 0; i < materialOriginal.Length; i++) {
				if(!hidden[i]) {
					materialOriginal[i].shader = MyGameMgr.getInstance().shaderTransparent;
				}
			}
		}
		else if (currentMode == ShaderMode.STEALTH) {
			GetComponent<Renderer>().materials = materialOriginal;
			for(int i = 0; i < materialOriginal.Length; i++) {
				if(!hidden[i]) {
					materialOriginal[i].shader = MyGameMgr.getInstance().shaderStealth;
				}
			}
		}
		else if (currentMode == ShaderMode.FROZEN) {
			Material[] mats = new Material[materialOriginal.Length];
			for(int i = 0; i < mats.Length; i++) {
				if (!hidden[i]) {
					mats[i] = MyGameMgr.getInstance().matFrozen;
				}
				else {
					mats[i] = materialOriginal[i];
				}
			}
			GetComponent<Renderer>().materials = mats;
		}
		else if (currentMode == ShaderMode.OUTLINED) {
			// One slot longer than the snapshot; with two materials, the result is material 0,
			// material 1, then matOutline.
			Material[] mats = new Material[materialOriginal.Length+1];
			for(int i = 0; i < mats.Length; i++) {
				if(i < mats.Length-1) {
					mats[i] = materialOriginal[i];
				}
				else {
					mats[i] = MyGameMgr.getInstance().matOutline;
				}
			}
			GetComponent<Renderer>().materials = mats;
		}
	}

	public void setColor(Color c) {
		Material[] mats = GetComponent<Renderer>().materials;
		for(int i = 0; i < mats.Length; i++) {
			mats[i].color = c;
		}
	}

	public void setAlpha(float alpha) {
		if(GetComponent<Renderer>() == null) {
			return;
		}
		Material[] mats = GetComponent<Renderer>().materials;
		for(int i = 0; i < mats.Length; i++) {
			Color c = mats[i].color;
			// Only alpha changes; each material keeps its existing RGB.
			c.a = alpha;
			mats[i].color = c;
		}
	}

	public static void configureShaders(GameObject obj, ShaderMode mode) {
		// GetComponentsInChildren includes obj itself and, by default, only active children.
		ShaderConfig[] configs = obj.GetComponentsInChildren<ShaderConfig>();
		for(int i = 0; i < configs.Length; i++) {
			configs[i].setMode(mode);
		}
	}

	public static void configureShaderAlphas(GameObject obj, float alpha) {
		ShaderConfig[] configs = obj.GetComponentsInChildren<ShaderConfig>();
		for(int i = 0; i < configs.Length; i++) {
			configs[i].setAlpha(alpha);
		}
	}
}
