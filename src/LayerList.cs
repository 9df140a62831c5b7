/*
 * Collects distinct Unity layer numbers and exposes them as a bitmask. The mask is rebuilt lazily
 * on read, and only after clear or addLayer has flagged a change, so layers 0 and 8 give 1 | 256 =
 * 257.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class LayerList{
	public List<int> listLayers = new List<int>();
	protected int myMask;
	protected bool listChanged;
	
	public int layerMask{
		get{
			if(listChanged){
				listChanged = false;
				myMask = 0;
				foreach(int value in listLayers){
					myMask |= (1 << value);
				}
			}
			return myMask;
		}
	}
	
	public void clear(){
		listLayers.Clear();
		listChanged = true;
	}
	
	public void addLayer(int layer){
		if(listLayers.Contains(layer) == false){
			listLayers.Add(layer);
			listChanged = true;
		}
	}
	
	public bool containsLayer(int n){
		return listLayers.Contains(n);
	}

}
