/*
 * Each frame, shows the lock child and enables the collider only while the focused toy's question
 * at questionIndex is unanswered; a click opens that question.
 */
using UnityEngine;

public class DTLock : MonoBehaviour {
	public int questionIndex;
	
	private GameObject mLock;
	
	private void Awake() {
		mLock = transform.GetChild(0).gameObject;
	}
	
	private void Update() {
		if (DigitalToyUI.FocusedToy == null) return;
		mLock.SetActive((collider.enabled = !DTQuestions.IsUnlocked(DigitalToyUI.FocusedToy.name, questionIndex)));
	}
	
	private void OnClick() {
		Debug.LogWarning("CLICKED");
		if (DigitalToyUI.FocusedToy == null) return;
		DTQuestions.SetQuestion(DigitalToyUI.FocusedToy.name, questionIndex);
	}
}
