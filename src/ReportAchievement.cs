/*
 * Reports achievement progress to the SocialPlatformManager found by tag, using the configurable
 * progressPerReport and achievementName fields.
 */
using UnityEngine;
using Helper;
using gaia.rpg;
using TaldaDor;
public class ReportAchievement : Effect
{
		public float progressPerReport = 100f;
		public string achievementName = string.Empty;

		public ReportAchievement ()
		{
		}

		public override void OnEffectApplied (GameObject target, GameObject src)
		{
				base.OnEffectApplied (target, src);
				// The manager is looked up again on every application rather than cached.
				GameObject go = GameObject.FindGameObjectWithTag ("SocialPlatformManager");
				SocialPlatformManager spm = go.GetComponent<SocialPlatformManager> ();
				// Reports progressPerReport for achievementName on each application.
				spm.ReportAchievement (this.progressPerReport, this.achievementName);

		}

}
