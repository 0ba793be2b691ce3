/*
 * Hides a sibling object behind a clickable crate whose outline is green or red depending on
 * whether its question is unlocked. Clicking an unlocked crate plays an unboxing animation,
 * destroys the box two seconds later and grows the hidden sibling to full size over one second.
 * Clicking a locked crate hands the question to the UI.
 */
using UnityEngine;

public class DTCrateLock : MonoBehaviour {
	int questionIndex;
	public string nodeName;
	
	GameObject hiddenObject, box;
	
	bool init;
	
	float scaleTimer;
	bool scaling;
	
	Renderer crateRenderer;
	
	bool stopJitter;
	float jitterTimer = 1;
	
	// Use this for initialization
	void Start () {
		// The last sibling other than this object becomes the hidden object; with several
		// siblings, the last one in order wins.
		foreach(Transform child in transform.parent) {
			if(child.gameObject == gameObject) continue;
			hiddenObject = child.gameObject;
		}
		
		hiddenObject.transform.localScale = Vector3.one * 0.001f;
		
		box = transform.GetChild(0).gameObject;
		
		// The integer overload is used, so jitters come 1 to 4 whole seconds apart.
		jitterTimer = Random.Range(1, 5);
		
		init = true;
	}
	
	void OnEnable () {
		// On first enable this runs before Start, so box is still unassigned here.
		if(box) {
			box.transform.localPosition = Vector3.zero.WithY(-0.4325095f);
			box.transform.localRotation = Quaternion.Euler(0, -90, 0);
		}
		
	}
	
	
	// Update is called once per frame
	void Update () {
		if(scaling) {
			scaleTimer += Time.deltaTime;
		}
		// Lerp clamps t, so the scale rises from 0.001 at 0 s to 0.5 near 0.5 s and stays at 1
		// from 1 s onward; before a click, scaleTimer stays 0.
		hiddenObject.transform.localScale = Vector3.Lerp(Vector3.one * 0.001f, Vector3.one, scaleTimer / 1);
		
		if(transform.childCount > 0) {
			if(crateRenderer == null) {
				crateRenderer = transform.Find("box/Scaler/polySurface1").renderer;
			}
			
			crateRenderer.material.SetColor("_OutlineColor", DTQuestions.IsUnlocked(nodeName, questionIndex) ? Color.green : Color.red);
			
			jitterTimer -= Time.deltaTime;
			if(jitterTimer <= 0) {
				jitterTimer = Random.Range(1, 5);
				//jitter the box
				if(!stopJitter) {
					box.animation.Play("BoxJitter");
				}
			}
		}
		
	}
	
	void OnClick() {
		Debug.LogWarning("CLICKED: " + nodeName);
		
		if(DigitalToyUI.i.soloUI.activeSelf) return;
		
		if(DTQuestions.IsUnlocked(nodeName, questionIndex)) {
			if(box != null) {
				// Destruction is delayed two seconds so the Unboxing clip can play first.
				Destroy(box, 2);
				box.animation.Stop();
				box.animation.Play("Unboxing");
				
				scaleTimer = 0;
				scaling = true;
				stopJitter = true;
			}
			collider.enabled = false;
		}
		else {
			DTQuestions.SetQuestion(nodeName, questionIndex);
			DigitalToyUI.i.crateQuestion = this;
		}
	}
}
