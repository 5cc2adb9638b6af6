/*
 * Only for hero targets, locates the Radar under the tagged UI root by a fixed child path and
 * starts its CalculateDirection coroutine by name.
 */
using gaia.rpg;
using UnityEngine;
using Helper;
using TaldaDor;
public class ShowRadar : Effect
{

		public ShowRadar ()
		{

		}

		public override void OnEffectApplied (GameObject target, GameObject src = null)
		{
				base.OnEffectApplied (target, src);

				if (target.tag == "Hero") {
					GameObject radar = GameObject.FindGameObjectWithTag ("UIRoot").transform.Find ("Camera/Anchor (Center)/Radar").gameObject;
						radar.GetComponent<Radar> ().StartCoroutine ("CalculateDirection");
				}

		}
		

}
