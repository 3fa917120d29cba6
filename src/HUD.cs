/*
 * Runs the screen flow from title to play to death, and owns the score text, the ammo icons and
 * the timed messages. On the title screen, a mouse press hides the title, starts GhostManager
 * spawning, marks the game active and fills the hero's ammo. After ShowDead, a press reloads the
 * current scene, which rebuilds every component's state. Other scripts reach the Show, Hide,
 * AddScore and SetAmmoCount methods through the static Instance that Awake sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HUD : MonoBehaviour {
	public static HUD Instance;
	
	public GameObject titleObject;
	public GameObject scoreContainer;
	public TextMesh ghostScoreText;
	public GameObject deadlyFloor;
	public GameObject moreBalls;
	public GameObject deadContainer;
	public TextMesh deadScoreText;
	public GameObject[] ballObjects;
	public bool isGameActive;
	
	private bool isDead;
	private bool isTitleScreen;
	private int score;
	
	void Awake() {
		Instance = this;
		isTitleScreen = true;
		scoreContainer.SetActive(false);
		ghostScoreText.text = "0";
		deadlyFloor.SetActive(false);
		moreBalls.SetActive(false);
		deadContainer.SetActive(false);
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		// GetMouseButton reads the held state, so the title is left on any frame the button is
		// down, not only on the press frame.
		if (isTitleScreen && Input.GetMouseButton(0)) {
			isTitleScreen = false;
			titleObject.SetActive(false);
			scoreContainer.SetActive(true);
			GhostManager.Instance.StartSpawning();
			isGameActive = true;
			HeroController.Instance.AddAmmo();
		}
		if (isDead && Input.GetMouseButton(0)) {
			SceneManager.LoadScene(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
		}
	}
	
	public void AddScore() {
		// Both the live text and the death-screen text are updated, so the death screen already
		// shows the final score.
		score += 1;
		ghostScoreText.text = score.ToString();
		deadScoreText.text = score.ToString();
	}
	
	public void SetAmmoCount(int count) {
		// Icons whose index is below count are shown. For example, count 3 with five icons shows
		// icons 0 to 2 and hides 3 and 4.
		for (var i = 0; i < ballObjects.Length; i++) {
			ballObjects[i].SetActive(i < count);
		}
	}
	
	public void ShowDead() {
		isGameActive = false;
		isDead = true;
		scoreContainer.SetActive(false);
		deadContainer.SetActive(true);
	}
	
	public void HideGetBox() {
		moreBalls.SetActive(false);
	}
	
	public void ShowGetBox() {
		moreBalls.SetActive(true);
	}
	
	public void HideDeadlyFloorMessage() {
		deadlyFloor.SetActive(false);
	}
	
	public void ShowDeadlyFloorMessage() {
		deadlyFloor.SetActive(true);
		// The warning hides itself after ten seconds.
		Invoke("HideDeadlyFloorMessage", 10f);
	}
}
