using UnityEngine;
using System.Collections;

public class EnemyHealthBar : MonoBehaviour {

	public EnemyInstance enemy;
	public UISlider healthBar;

	private float adjustment;
	private Transform camTransform;
	private Transform thisTransform;
	
	void Start()
	{
		thisTransform.localScale = Vector3.one;

		camTransform = Camera.main.transform;
		adjustment = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot>().manualHeight / (float)Camera.main.pixelHeight;
	}

	void Awake()
	{
		// Cached here because Start uses thisTransform, and Awake runs before Start.
		thisTransform = transform;
	}
	
	public void UpdateHealthBar()
	{
		if( healthBar != null ) // Check to be sure it has a health bar attached.
		{
			if( enemy.health == enemy.maxHealth ) // At full health the bar is hidden.
			{
				healthBar.gameObject.SetActive(false);
			}
			else
			{ // Otherwise, we show the bar and tween its value towards the current share of health.
				healthBar.gameObject.SetActive(true);
				// Each call starts a new 0.2 s tween from the slider's current value toward
				// health/maxHealth. For example, 30/120 moves it to 0.25.
				StartCoroutine(TweenHealthBar(healthBar.sliderValue,((float)enemy.health / enemy.maxHealth),0.2f));
			}
		}
	}
	public IEnumerator TweenHealthBar( float currentValue, float destinationValue, float duration ){
		float t = 0;
		
		// t can pass 1 on the last frame. Lerp clamps it, so the bar ends on the destination.
		while( t < 1.0f ){
			t += Time.deltaTime / duration;
			healthBar.sliderValue = Mathf.Lerp(currentValue,destinationValue,t);
			yield return 0;
		}
		// Hides the whole object only after the tween has finished.
		if(enemy.health <= 0){
			gameObject.SetActive(false);
		}
	}
}
