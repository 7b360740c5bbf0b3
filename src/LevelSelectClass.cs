/*
 * Each LoadLevelN method loads a fixed build-settings scene index of N plus 1, so LoadLevel1 opens
 * scene 2 and LoadLevel10 opens scene 11; reordering scenes in the build changes which level each
 * opens.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectClass : MonoBehaviour
{
	//load defined level from build settings
	public void LoadLevel1() {
		SceneManager.LoadScene (2);
	}
	public void LoadLevel2() {
		SceneManager.LoadScene (3);
	}
	public void LoadLevel3() {
		SceneManager.LoadScene (4);
	}
	public void LoadLevel4() {
		SceneManager.LoadScene (5);
	}
	public void LoadLevel5() {
		SceneManager.LoadScene (6);
	}
	public void LoadLevel6() {
		SceneManager.LoadScene (7);
	}
	public void LoadLevel7() {
		SceneManager.LoadScene (8);
	}
	public void LoadLevel8() {
		SceneManager.LoadScene (9);
	}
	public void LoadLevel9() {
		SceneManager.LoadScene (10);
	}
	public void LoadLevel10() {
		SceneManager.LoadScene (11);
	}
}
