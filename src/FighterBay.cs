/*
 * Weapon that launches fighters and stays unready while maxFighters of them are alive. Fire
 * records each launched object, and Update drops destroyed ones after base.Update so the cap check
 * overrides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FighterBay : Weapon {
	
	public int maxFighters;
	private List<GameObject> fighters = new List<GameObject>();
		
	protected override void Update () {
		base.Update();
		//Update fighters and count how many are currently alive.
		for(int i = fighters.Count-1; i >= 0; i--) {
			if(fighters[i] == null) {
				fighters.RemoveAt(i);
			}
		}
		
		if (fighters.Count >= maxFighters) {
			ready = false;
		}
	}
	
	public override GameObject Fire(GameObject target) {
		GameObject go = base.Fire(target);
		fighters.Add(go);
		return go;
	}
}
