/*
 * Shows LeanTween on a UI button. It tweens the button's anchored position, logs a float tween,
 * moves this object up one unit and tints the button from red to green. It then uses delays to
 * move, rotate, scale and rotate it back with an elastic ease. If no button is assigned it only
 * logs an error.
 */
using UnityEngine;

public class UIExampleCS : MonoBehaviour {
	public RectTransform button;
	
	void Start () {
		Debug.Log("For better examples unzip the 4.6_Examples folder!");
	
		// Show an error if no button is assigned
		if (button==null){
			Debug.LogError("Button not assigned! Create a new button via Hierarchy->Create->UI->Button. Then assign it to the button variable");
			return;
		}
	
		// Value tweens pass the interpolated value to the setOnUpdate callback on each update, and
		// the callback applies it.
		LeanTween.value( button.gameObject, button.anchoredPosition, new Vector2(200,100), 1f).setOnUpdate( (Vector2 val)=>{
            button.anchoredPosition = val;
        });
		
		// Tween a value from 1 to 0.5 and log it
		LeanTween.value( gameObject, 1f, 0.5f, 1f).setOnUpdate( (float volume)=>{
			Debug.Log("volume:"+volume);
		});
		
		// Move this object
		LeanTween.value( gameObject, gameObject.transform.position, gameObject.transform.position+new Vector3(0f,1f,0f), 1f).setOnUpdate( (Vector3 val)=>{
			gameObject.transform.position = val;
		});
		
		// Tween the button's image color from red to green
		LeanTween.value(gameObject, Color.red, Color.green, 1f).setOnUpdate( (Color val)=>{
			// The Image is looked up again on every update.
			UnityEngine.UI.Image img = (UnityEngine.UI.Image)button.gameObject.GetComponent(typeof(UnityEngine.UI.Image));
			img.color = val;
		});
		
		// Delays of 1, 2, 3 and 4 s with 1 s durations run these steps one after another.
		LeanTween.move ( button, new Vector3( 200,-100,0), 1f).setDelay(1f);
		LeanTween.rotateAround ( button, Vector3.forward, 90f, 1f).setDelay(2f);
		LeanTween.scale ( button, button.localScale*2f, 1f).setDelay(3f);
		LeanTween.rotateAround ( button, Vector3.forward, -90f, 1f).setDelay(4f).setEase(LeanTweenType.easeInOutElastic);
	}
}
