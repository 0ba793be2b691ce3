/*
 * On click, marks this answer done, reports it to DTQuestions and plays its sound; a correct
 * answer also requests the win panel fade.
 */
using UnityEngine;

public class DTAnswer : MonoBehaviour {
	public bool isGood;

	public UILabel label;
	public GameObject done;
	
	public AudioClip goodSound;
	public AudioClip badSound;
	
	private void Awake() {
		label = GetComponentInChildren<UILabel>();
	}
	
	private void OnClick() {
		Debug.Log("Answer Hit");
		done.SetActive(true);
		if (isGood) {
			DTQuestions.SelectGoodAnswer();
			NGUITools.PlaySound(goodSound);
			DTQuestions.showAWinner = true;
		}
		else {
			DTQuestions.SelectBadAnswer();
			NGUITools.PlaySound(badSound);
		}
	}
}
